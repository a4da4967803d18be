/*
 * Drives the advanced display settings object the way its tab does. A request code goes into
 * IsServiceReq, and assigning the object to its own AdvancedDisplayInstance hands it over: 1 reads
 * the chosen device into it, 2 writes its edits, and 3 does both. Pick runs the opening sequence,
 * then picks a display from GDGDeviceList by capability and reads it; Monitor, TV and Hdmi are its
 * three filters. Each fact edits one object, sends it, and then checks a fresh read made with a
 * new MainWindowJoin, so only what reached the device counts.
 */
using System;
using System.Linq;
using GfxUI;
using ServiceLibrary;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// The requests AdvancedDisplayTab makes, in the order it makes them, through the settings
    /// object, gfxFunc and the stand-in (the tab's WPF controls are left out).
    /// </summary>
    [Collection("stand-in")]
    public class AdvancedDisplayTests
    {
        /// <summary>
        /// The code must be set before the self-assignment, because the assignment acts on whatever
        /// request is in place at that moment.
        /// </summary>
        static void Send(CAdvancedDisplaySettings s, uint req)
        {
            s.IsServiceReq = req;
            s.AdvancedDisplayInstance = s;
        }

        // InitAdvancedDisplayTab, the combo pick (ComboBox_AdvancedDisplaySelectionChanged) and InitAdvancedDisplayControls.
        static CAdvancedDisplaySettings Pick(Func<CAdvancedDisplayDevice, bool> kind, gfxFunc f = null)
        {
            // Without a gfxFunc, a new MainWindowJoin is built, which gives the facts a second
            // object for reading back after a write.
            CAdvancedDisplaySettings s = (f ?? new MainWindowJoin().m_gfxFunc).m_builder.advancedDisplaySettings;
            s.IsServiceReq = 1u;
            // The supported-query flag is up only for the first hand-over, which fills
            // GDGDeviceList; it is lowered before a display is chosen and read.
            s.bIsSupportedToBeQueried = true;
            s.AdvancedDisplayInstance = s;
            s.bIsSupportedToBeQueried = false;
            // First throws when no listed display matches kind, so each filter relies on at least
            // one such display being present.
            s.DeviceID = new ServiceLibrary.CDevice(s.GDGDeviceList.First(kind).U32DeviceID);
            Send(s, 1u);
            return s;
        }

        /// <summary>
        /// Keeps monitors that offer MCCS but neither HDMI nor TV controls, so the monitor page is
        /// the one that gets filled.
        /// </summary>
        static CAdvancedDisplaySettings Monitor(gfxFunc f = null) { return Pick(d => d.IsMCCSSupported && !d.IsHDMISupported && !d.IsTVSettingsSupported, f); }
        static CAdvancedDisplaySettings TV() { return Pick(d => d.IsTVSettingsSupported && !d.IsHDMISupported); }
        static CAdvancedDisplaySettings Hdmi() { return Pick(d => d.IsHDMISupported); }

        /// <summary>
        /// Gives a value one away from the current one, stepping down only at the top. For example,
        /// Cur 50 with Max 100 gives 51, and Cur 100 with Max 100 gives 99.
        /// </summary>
        static uint Other(Utils.Values v) { return v.CurValue < v.MaxValue ? v.CurValue + 1 : v.CurValue - 1; }

        [Fact]
        public void DeviceList_HoldsOnlyCapableDisplays_OneOfEachKind()
        {
            CAdvancedDisplaySettings s = Monitor();
            // Every listed display offers at least one of the three kinds of control, and each
            // filter below finds a display.
            Assert.All(s.GDGDeviceList, d => Assert.True(d.IsMCCSSupported || d.IsTVSettingsSupported || d.IsHDMISupported));
            Assert.NotNull(Hdmi().advHDMISettings);
            Assert.NotEqual(0u, TV().advTVSettings.Brightness.MaxValue);
        }

        [Fact]
        public void MonitorSlider_IsWrittenAtApply_NotBefore()
        {
            CAdvancedDisplaySettings s = Monitor();
            uint was = s.advMonitorSettings.Brightness.CurValue, want = Other(s.advMonitorSettings.Brightness);
            s.advMonitorSettings.Brightness.CurValue = want;
            s.advMonitorSettings.Brightness.bIsChanged = true;
            // Before the write request, a fresh read still shows the old brightness even though s
            // holds the edit marked changed.
            Assert.Equal(was, Monitor().advMonitorSettings.Brightness.CurValue);
            Send(s, 2u);
            Assert.Equal(want, Monitor().advMonitorSettings.Brightness.CurValue);
        }

        [Fact]
        public void MonitorPosition_IsAppliedAtOnce_WithoutPendingSliderEdits()
        {
            CAdvancedDisplaySettings s = Monitor();
            uint contrast = s.advMonitorSettings.Contrast.CurValue, h = Other(s.advMonitorSettings.HorizontalPosition);
            s.advMonitorSettings.Contrast.CurValue = Other(s.advMonitorSettings.Contrast);
            s.advMonitorSettings.Contrast.bIsChanged = true;
            s.advMonitorSettings.HorizontalPosition.CurValue = h;
            s.advMonitorSettings.HorizontalPosition.bIsChanged = true;
            // The position request alone writes the position at once; the contrast edit, though
            // marked changed, is not written, as the second assertion shows.
            Send(s, (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.HORIZONTAL_POSITION_ADVANCEDDISPLAY);
            CAdvancedDisplaySettings read = Monitor();
            Assert.Equal(h, read.advMonitorSettings.HorizontalPosition.CurValue);
            Assert.Equal(contrast, read.advMonitorSettings.Contrast.CurValue);
        }

        [Fact]
        public void Degauss_IsDoneAtApply_AndTheRequestCleared()
        {
            CAdvancedDisplaySettings s = Monitor();
            Assert.True(s.advMonitorSettings.IsDegaussSupported);
            s.advMonitorSettings.IsDegaussRequired = (uint)BoolValue.GFX_TRUE;
            Send(s, 2u);
            // After the write, the degauss request reads back as false in the same object.
            Assert.Equal((uint)BoolValue.GFX_FALSE, s.advMonitorSettings.IsDegaussRequired);
        }

        [Fact]
        public void FactoryDefaults_RestoreTheMonitor_ThenTheTimedReloadShowsThem()
        {
            CAdvancedDisplaySettings s = Monitor();
            Assert.True(s.advMonitorSettings.IsFactDefSupported);
            // Request 0x02000002 followed by a read gives the brightness that later counts as the
            // factory value. The same pair is sent again after a changed brightness has been
            // written, and it must bring that value back.
            Send(s, 0x02000002u);
            Send(s, 1u);
            uint factory = s.advMonitorSettings.Brightness.CurValue;
            s.advMonitorSettings.Brightness.CurValue = Other(s.advMonitorSettings.Brightness);
            s.advMonitorSettings.Brightness.bIsChanged = true;
            Send(s, 2u);
            Send(s, 0x02000002u);
            Send(s, 1u);
            Assert.Equal(factory, s.advMonitorSettings.Brightness.CurValue);
        }

        [Fact]
        public void HdmiChoices_AreWrittenAtApply()
        {
            CAdvancedDisplaySettings s = Hdmi();
            CAdvancedHDMISettings h = s.advHDMISettings;
            // All three flag bits must be set for this display before its HDMI choices are
            // changed.
            Assert.Equal(0x1000u | 0x40000u | 0x800000u, h.Flags & (0x1000u | 0x40000u | 0x800000u));
            // 3 − x swaps aspect ratio 1 and 2, and (x + 1) % 3 cycles quantization 0→1→2→0, so
            // every value differs from the one read.
            h.PictureAspectRatio = 3u - h.PictureAspectRatio;
            h.QuantizationRange = (h.QuantizationRange + 1u) % 3u;
            h.ITContent = !h.ITContent;
            Send(s, 2u);
            CAdvancedHDMISettings read = Hdmi().advHDMISettings;
            Assert.Equal(new object[] { h.PictureAspectRatio, h.QuantizationRange, h.ITContent },
                         new object[] { read.PictureAspectRatio, read.QuantizationRange, read.ITContent });
        }

        [Fact]
        public void TvSlidersDotCrawlSizeAndPosition_AreWritten_AndRestoreDefaultsResetsThem()
        {
            CAdvancedDisplaySettings s = TV();
            CAdvancedTVSettings tv = s.advTVSettings;
            tv.Hue.CurValue = Other(tv.Hue);
            // DotCrawl holds 0 or 1, so 1 − x switches it.
            tv.DotCrawl.CurValue = 1u - tv.DotCrawl.CurValue;
            // Moves the position one step down, or one step up when it is already at MinValue, so
            // it stays in range.
            tv.HorizontalPosition.CurValue = tv.HorizontalPosition.CurValue > tv.HorizontalPosition.MinValue
                ? tv.HorizontalPosition.CurValue - tv.HorizontalPosition.StepValue : tv.HorizontalPosition.CurValue + tv.HorizontalPosition.StepValue;
            tv.HorizontalSize.CurValue = Other(tv.HorizontalSize);
            // Only the size is marked changed, yet the assertion expects hue, dot crawl and
            // position to be written as well.
            tv.HorizontalSize.bIsChanged = true;
            Send(s, 2u);
            CAdvancedTVSettings read = TV().advTVSettings;
            Assert.Equal(new[] { tv.Hue.CurValue, tv.DotCrawl.CurValue, tv.HorizontalPosition.CurValue, tv.HorizontalSize.CurValue },
                         new[] { read.Hue.CurValue, read.DotCrawl.CurValue, read.HorizontalPosition.CurValue, read.HorizontalSize.CurValue });

            // btnTVRestoreDefauls_Clicked
            foreach (Utils.Values v in new[] { tv.Hue, tv.DotCrawl, tv.HorizontalPosition, tv.HorizontalSize })
            {
                // Putting DefValue back and writing again is all the restore does here; the read
                // must then show the defaults.
                v.CurValue = v.DefValue;
            }
            Send(s, 2u);
            read = TV().advTVSettings;
            Assert.Equal(new[] { tv.Hue.DefValue, tv.DotCrawl.DefValue, tv.HorizontalPosition.DefValue, tv.HorizontalSize.DefValue },
                         new[] { read.Hue.CurValue, read.DotCrawl.CurValue, read.HorizontalPosition.CurValue, read.HorizontalSize.CurValue });
        }

        [Fact]
        public void Cancel_RestoresTheBackup_ThroughTheClonedObject()
        {
            gfxFunc f = new MainWindowJoin().m_gfxFunc;
            CAdvancedDisplaySettings s = Monitor(f);
            // The clone is taken straight after Pick's read, so it holds the unedited tilt and
            // IsServiceReq 1.
            CAdvancedDisplaySettings backup = (CAdvancedDisplaySettings)s.Clone();
            uint was = s.advMonitorSettings.Tilt.CurValue;

            s.advMonitorSettings.Tilt.CurValue = Other(s.advMonitorSettings.Tilt);
            s.advMonitorSettings.Tilt.bIsChanged = true;
            backup.advMonitorSettings.Tilt.bIsChanged = true;      // BackupCurrentFlagSettings
            Send(s, 2u);

            // OnAdvancedDisplayCancel: backup | 2 = 3, write then read
            f.m_builder.advancedDisplaySettings = (CAdvancedDisplaySettings)backup.Clone();
            f.m_builder.advancedDisplaySettings.IsServiceReq |= 2u;
            f.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = f.m_builder.advancedDisplaySettings;
            // The new read shows the tilt from before the edit, although the edited value had
            // already been written.
            Assert.Equal(was, Monitor().advMonitorSettings.Tilt.CurValue);
        }

        [Fact]
        public void UpsideDownDisplay_GivesTheHalfTurnOfBothArrowTables()
        {
            gfxFunc f = new MainWindowJoin().m_gfxFunc;
            // The topology is saved first and restored in finally, so the rotation does not carry
            // over into other facts even when an assertion fails.
            f.BackUpTopology();
            try
            {
                CDisplayConfig.CSystemConfig cfg = new CDisplayConfig.CSystemConfig();
                new CDisplayConfig().GetConfiguration(ref cfg);
                // Turns the first configured display half a turn before its settings are read
                // again.
                cfg.DispCfg[0].DisplayOrientation.Orientation = (uint)ADL_DISPLAY_ROTATION.ROTATION_180;
                Assert.True(new CDisplayConfig().SetConfiguration(cfg));
                CAdvancedDisplaySettings s = f.m_builder.advancedDisplaySettings;
                s.DeviceID = new CDevice(cfg.DispCfg[0].DisplayDev.U32DeviceID);
                // Reads into the builder's own object, because the display rotation is only picked
                // up on a read.
                Send(s, 1u);
                // Rotation 2: Left/Right and Up/Down trade places, no axis swap (DoTVPositionAndOrientation, DoMCCSPositionAndOrientation)
                Assert.Equal((uint)PositionOrientationFlags.MCCS_90_LEFT, s.Rotation);
            }
            finally
            {
                f.RestoreTopology();
            }
        }
    }
}
