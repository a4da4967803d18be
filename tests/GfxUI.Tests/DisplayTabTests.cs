/*
 * Exercises the display tab's requests through DisplaySettings. Each fact edits data the way a
 * handler would, raises a request (2 or UPDATE_REQUEST to write), hands the data over through
 * ApplyInOneShot or by assigning ds to DisplayInstance, and checks the outcome with ReadDisplays.
 * The constructor saves the topology and sets a single view of LFP, and Dispose restores it, so
 * the facts do not leak adapter state into one another. SetConfiguration writes a configuration
 * and rereads at once, so res and ds match it before any edit.
 */
using System;
using System.Linq;
using GfxUI;
using ServiceLibrary;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// The display tab's requests that ServiceLayerTests does not already make, as the tab's
    /// handlers fill them (the WPF controls left out). Each test starts from the built-in panel
    /// alone and puts the topology back afterwards.
    /// </summary>
    [Collection("stand-in")]
    public class DisplayTabTests : IDisposable
    {
        const uint LFP = 0x301, CRT = 0x101, HDMI = 0x401, TV = 0x201;
        readonly gfxFunc f = new MainWindowJoin().m_gfxFunc;
        /// <summary>
        /// ds and res are looked up through f on every use, so they always follow the objects the
        /// builder currently holds.
        /// </summary>
        DisplaySettings ds { get { return f.m_builder.DisplaySettings; } }
        CResolutionData res { get { return ds.ResolutionData; } }

        public DisplayTabTests()
        {
            f.BackUpTopology();
            // Every fact starts from a single view of the LFP device alone.
            SetConfiguration(eViewType.eSingleView, LFP);
        }

        public void Dispose()
        {
            f.RestoreTopology();
        }

        // The driver picks each device's mode (0 x 0).
        void SetConfiguration(eViewType view, params uint[] devices)
        {
            CDisplayConfig.CSystemConfig config = new CDisplayConfig.CSystemConfig();
            config.OpMode.ViewType = view;
            // The active count must match the number of DispCfg entries filled in below.
            config.OpMode.U16NActiveDevices = (ushort)devices.Length;
            for (int i = 0; i < devices.Length; i++)
                config.DispCfg[i].DisplayDev = new CDevice(devices[i]);
            // A failed configuration stops the fact here, before any reading.
            Assert.True(new CDisplayConfig().SetConfiguration(config));
            ReadDisplays();
        }

        // InitDeviceControls (DisplaySettingsTab.ToolTips.cs)
        void ReadDisplays()
        {
            // The device read comes first; getCurTopology then loads selTopology, which the facts
            // edit in place.
            ds.DeviceData.IsServiceReq = 1;
            ds.DisplayInstance = ds;
            res.getCurTopology();
        }

        // The general page's handlers leave the flag set, and the tab's selector
        // (comboDisplayDeviceSelectorSelectionChanged) leaves it as it is; Apply reads it.
        [Fact]
        public void ModeEdit_IsAppliedOnlyWhilePending()
        {
            res.selTopology.PathInfo[0].currentMode.U16PixelDepth = 16;
            // With NO_UPDATE the depth edit is not applied, and the reread shows 32 again.
            res.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            f.ApplyInOneShot();
            ReadDisplays();
            Assert.Equal(32, res.selTopology.PathInfo[0].currentMode.U16PixelDepth);

            res.selTopology.PathInfo[0].currentMode.U16PixelDepth = 16;
            // The same edit with UPDATE_REQUEST reaches the display and reads back as 16.
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            f.ApplyInOneShot();
            ReadDisplays();
            Assert.Equal(16, res.selTopology.PathInfo[0].currentMode.U16PixelDepth);
        }

        // comboScalingSelectionChanged and the two scaling sliders (DisplaySettingsTab.ScalingAndColor.cs)
        [Fact]
        public void CustomScaling_KeepsItsXAndY()
        {
            // mode refers to the current mode inside selTopology, so the edits below are what
            // Apply sees.
            CDisplayConfig.CThreePipe_CMode mode = res.selTopology.PathInfo[0].currentMode;
            mode.compensationArgs.U16Compensation = (ushort)ADL_DISPLAY_SCALING.CUSTOM_SCALING;
            mode.compensationArgs.U16CustomX = 40;
            mode.compensationArgs.U16CustomY = 60;
            // Request 2 serves here where the previous fact used UPDATE_REQUEST.
            res.IsServiceReq = 2;
            f.ApplyInOneShot();
            ReadDisplays();
            CDisplayConfig.CCompensation applied = res.selTopology.PathInfo[0].currentMode.compensationArgs;
            Assert.Equal(new[] { (int)ADL_DISPLAY_SCALING.CUSTOM_SCALING, 40, 60 }, new int[] { applied.U16Compensation, applied.U16CustomX, applied.U16CustomY });
        }

        // checkboxTVFullScreen_Checked and chkxvYCCClicked (DisplaySettingsTab.ScalingAndColor.cs)
        [Fact]
        public void TVFullScreenAndXvYcc_AreAppliedAtApply()
        {
            // The indexes follow the order the devices are given here: 1 is the HDMI display and 2
            // the TV.
            SetConfiguration(eViewType.eExtendedView, LFP, HDMI, TV);
            Assert.True(res.Resolutions[1].COLORIMETRYSettings.bSupported);
            res.Resolutions[1].COLORIMETRYSettings.bEnabled = true;
            res.IsServiceReq = 2;
            ds.RotationScalingData.RotationScaling[2].Scaling.bisTVFullScreenEnabled = true;
            // Each rotation/scaling entry carries its own request, separate from res.IsServiceReq,
            // and both are read by the single ApplyInOneShot.
            ds.RotationScalingData.RotationScaling[2].IsServiceReq = 2;
            f.ApplyInOneShot();
            ReadDisplays();
            Assert.True(res.Resolutions[1].COLORIMETRYSettings.bEnabled);
            Assert.True(ds.RotationScalingData.RotationScaling[2].Scaling.bisTVFullScreenEnabled);
        }

        // comboPrimaryDevice_SelectionChanged -> DeviceSelectionChanged / UpdateTopology (DisplaySettingsTab.ModesAndDevices.cs)
        [Fact]
        public void ChosenPrimaryDevice_KeepsItsRole_AndIsApplied()
        {
            ds.DeviceData.CurConfig.OpMode.ViewType = eViewType.eExtendedView;
            ds.DeviceData.CurConfig.OpMode.U16NActiveDevices = 2;
            ds.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID = CRT;
            // MakeConfigValid fills in the second device for a CRT-first extended view, and the
            // check confirms it chose a different display.
            Assert.True(ds.DeviceData.AvailableConfigs.MakeConfigValid(ref ds.DeviceData.CurConfig, 0));
            uint second = ds.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID;
            Assert.NotEqual(CRT, second);

            res.selTopology.OpMode.ViewType = eViewType.eExtendedView;
            res.selTopology.OpMode.U16NActiveDevices = 2;
            res.selTopology.U32NumOfPaths = 2;
            // selTopology is widened to two paths by hand so that it matches the two-device
            // configuration.
            res.selTopology.addPaths(1);
            for (int i = 0; i < 2; i++)
            {
                // Fallbackmode step 2: a path whose device changed takes that device's optimal mode.
                CDevice device = res.selTopology.PathInfo[i].TargetDevice;
                device.U32DeviceID = ds.DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID;
                // Fills GraphicsModes for the path's new device; its optimal mode is then copied
                // field by field into the path.
                res.getGraphicsModeList(ref device);
                CDisplayConfig.COptimalMode optimal = res.GraphicsModes.optimalMode;
                CDisplayConfig.CThreePipe_CMode mode = res.selTopology.PathInfo[i].currentMode;
                mode.U16HzRes = optimal.U16OptimalHzRes;
                mode.U16VtRes = optimal.U16OptimalVtRes;
                mode.U16RefreshRate = optimal.U16OptimalRefreshRate;
                mode.U16PixelDepth = optimal.U16OptimalPixelDepth;
                mode.U16Rotation = optimal.U16OptimalRotation;
                mode.compensationArgs.U16Compensation = optimal.OptimalCompensation.U16Compensation;
            }
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            // Both the mode request and the device request are raised, so one apply writes the new
            // configuration together with its modes.
            ds.DeviceData.IsServiceReq = 2;
            f.ApplyInOneShot();
            ReadDisplays();
            // The CRT stays first, because it was placed first, and the device chosen by
            // MakeConfigValid stays second.
            Assert.Equal(new[] { CRT, second }, ds.DeviceData.CurConfig.ConfigElements.Devices.Take(2).Select(d => d.U32DeviceID));
        }

        // sliderDisplayHue / sliderDisplaySaturation / sliderColorProcessing (DisplaySettingsTab.ColorAndProfiles.cs, .ScalingAndColor.cs),
        // then btnColorRestoreDefaults_Click
        [Fact]
        public void HueSaturationAndGamut_AreLive_AndRestoreDefaultsResetsThem()
        {
            CColor color = ds.colorData.colors[0];
            // Each value is one above its default, so the reread can tell a write from a reset.
            color.Hue.I32CurrentValues[0] = color.Hue.I32DefaultValue + 1;
            color.Saturation.I32CurrentValues[0] = color.Saturation.I32CurrentValues[1] = color.Saturation.I32CurrentValues[2] = color.Saturation.I32DefaultValue + 1;
            color.gamutExpansion.GamutExpansionLevel = 2;
            // The colour entry's three requests and the collection's request are all raised before
            // the hand-over.
            color.IsServiceReq = color.IsHLSServiceReq = color.IsWGServiceReq = 2;
            ds.colorData.IsServiceReq = 2;
            // The hand-over alone writes the colours; no ApplyInOneShot is called in this fact.
            ds.DisplayInstance = ds;
            ReadDisplays();
            // colors[0] is fetched again so that the checks look at what the reread left there.
            color = ds.colorData.colors[0];
            Assert.Equal(new[] { color.Hue.I32DefaultValue + 1, color.Saturation.I32DefaultValue + 1, 2 },
                new[] { color.Hue.I32CurrentValues[0], color.Saturation.I32CurrentValues[2], (int)color.gamutExpansion.GamutExpansionLevel });

            color.Hue.I32CurrentValues[0] = color.Hue.I32DefaultValue;
            color.Saturation.I32CurrentValues[0] = color.Saturation.I32CurrentValues[1] = color.Saturation.I32CurrentValues[2] = color.Saturation.I32DefaultValue;
            color.gamutExpansion.GamutExpansionLevel = 5;
            color.IsServiceReq = color.IsHLSServiceReq = color.IsWGServiceReq = 2;
            ds.colorData.IsServiceReq = 2;
            ds.DisplayInstance = ds;
            ReadDisplays();
            color = ds.colorData.colors[0];
            // All three saturation channels must read back as default, along with hue channel 0.
            Assert.True(color.Saturation.IsSetToDefault() && color.Hue.I32CurrentValues[0] == color.Hue.I32DefaultValue);
            Assert.Equal(5u, color.gamutExpansion.GamutExpansionLevel);
        }

        // btnAddAdvMode_Click with its forced retry, ShowAdvancedModes, btnRemoveMode_Click (advanced)
        [Fact]
        public void AdvancedTimingWithShortBlanking_IsAddedOnlyWhenForced_ThenRemoved()
        {
            CCustomModes custom = ds.CustomModes;
            custom.DisplayDev = new CDevice(LFP);
            // A 1024×768 timing at 60 with 32-bit colour; the fact relies on the driver refusing
            // it unless addition is forced.
            custom.AdvCustomMode.AdvMode = new CDisplayConfig.CAdvCustomMode()
            {
                U32HActive = 1024, U32HFrontPorch = 8, U32HSyncWidth = 16, U32HBackPorch = 16,
                U32VActive = 768, U32VFrontPorch = 3, U32VSyncWidth = 5, U32VBackPorch = 20, DVScanRate = 60, U32Color = 32
            };
            Func<uint, bool, uint> send = (flags, force) =>
            {
                custom.IsServiceReq = 4u;
                custom.Flags = flags;
                custom.AdvCustomMode.IsForceModeAddition = force;
                ds.DisplayInstance = ds;
                // Returns the error code that the add request leaves in AdvCustomMode.
                return custom.AdvCustomMode.ErrorCode;
            };
            Func<int> listed = () =>
            {
                custom.IsServiceReq = 1u;
                custom.Flags = Utils.CUI_FLAG_ADV_MODE;
                ds.DisplayInstance = ds;
                // FindIndex gives −1 when no added mode is 1024 × 768, and otherwise its list
                // position.
                return custom.AdvCustomMode.AddedModes.FindIndex(m => m.U32HActive == 1024 && m.U32VActive == 768);
            };

            // Without force, the add fails with CUSTOM_MODE_TIMING and nothing is listed.
            Assert.Equal(CDisplayConfig.CUSTOM_MODE_TIMING, send(Utils.CUI_FLAG_ADV_MODE, false));
            Assert.Equal(-1, listed());
            Assert.Equal(0u, send(Utils.CUI_FLAG_ADV_MODE, true));
            custom.AdvCustomMode.RemoveModes.Clear();
            // RemoveModes takes list positions, so the index of the forced mode is queued for
            // removal.
            custom.AdvCustomMode.RemoveModes.Add(listed());
            // The remove flag is added to the advanced flag, and the mode is then gone from the
            // list.
            send(Utils.CUI_FLAG_ADV_MODE | Utils.CUI_FLAG_REMOVE_MODE, false);
            Assert.Equal(-1, listed());
        }
    }
}
