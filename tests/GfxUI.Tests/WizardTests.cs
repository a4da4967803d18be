/*
 * Tests drive the display wizard's requests through a gfxFunc and CDisplayConfig, then read the
 * configuration back to check what was set. Func subscribes the builder's StatesChanged event to
 * callServiceLayer. ReadDevices sets the service-request flag and reassigns DisplayInstance before
 * the caller reads DeviceData. ApplyOpMode builds a topology from that data and applies it. Each
 * test saves the current system configuration first and sets it again at the end, so the settings
 * it changes are put back.
 */
using System.Linq;
using GfxUI;
using ServiceLibrary;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// The wizard's requests as its pages make them (src/Resources/UserControls/Wizard*.xaml.cs), through the main
    /// window's gfxFunc and the stand-in; the pages' WPF controls are left out.
    /// </summary>
    [Collection("stand-in")]
    public class WizardTests
    {
        // GCPAMainWindow.CreateDelegates / StatesChanged without the window; the wizard reads through the main window's gfxFunc.
        static gfxFunc Func()
        {
            gfxFunc f = new gfxFunc();
            // Each StatesChanged notification is passed by ref to callServiceLayer; without this
            // subscription nothing here forwards the builder's changes to it.
            f.m_builder.DisplaySettings.StatesChanged += o => f.callServiceLayer(ref o);
            return f;
        }

        // WizardFramework.ApplyCurrentPage: the display data read again after a display step.
        static CDeviceData ReadDevices(gfxFunc f)
        {
            // The flag is set before DisplayInstance is assigned, and the returned DeviceData is
            // what callers inspect after that assignment.
            f.m_builder.DisplaySettings.DeviceData.IsServiceReq = 1;
            f.m_builder.DisplaySettings.DisplayInstance = f.m_builder.DisplaySettings;
            return f.m_builder.DisplaySettings.DeviceData;
        }

        /// <summary>
        /// Reads the whole current configuration into a fresh object; tests keep one as "before" to
        /// set again when they finish.
        /// </summary>
        static CDisplayConfig.CSystemConfig Current()
        {
            CDisplayConfig.CSystemConfig config = new CDisplayConfig.CSystemConfig();
            new CDisplayConfig().GetConfiguration(ref config);
            return config;
        }

        // WizardDisplayOpModeSelection: cmbOpMode_SelectionChanged / cmbNumOfDev_SelectionChanged / updateDevicePanels, then ApplyChanges.
        static bool ApplyOpMode(gfxFunc f, eViewType view, ushort count, uint second = 0)
        {
            CDisplayConfig.CTopology topology = new CDisplayConfig.CTopology();
            new CDisplayConfig().GetConfiguration(ref topology);
            CDeviceData data = ReadDevices(f);
            topology.OpMode.ViewType = view;
            topology.OpMode.U16NActiveDevices = count;
            topology.U32NumOfPaths = count;
            data.CurConfig.OpMode.ViewType = view;
            data.CurConfig.OpMode.U16NActiveDevices = count;
            // Example: with one existing path and count 2, addPaths(1) adds the missing path so
            // PathInfo[0] and PathInfo[1] both exist for the copy below.
            if (topology.PathInfo.Count < count)
            {
                topology.addPaths((uint)(count - topology.PathInfo.Count));
            }
            // Validates from device row 0 first; when a second device is forced, validation runs
            // again from row 1 so the rest of the config is made to fit it.
            data.AvailableConfigs.MakeConfigValid(ref data.CurConfig, 0);
            if (0 != second)
            {
                // deviceCombo_SelectionChanged on the "second" row.
                data.CurConfig.ConfigElements.Devices[1].U32DeviceID = second;
                data.AvailableConfigs.MakeConfigValid(ref data.CurConfig, 1);
            }
            // Each of the first count paths takes the device ID the validated config chose for the
            // same row.
            for (int i = 0; i < count; i++)
            {
                topology.PathInfo[i].TargetDevice.U32DeviceID = data.CurConfig.ConfigElements.Devices[i].U32DeviceID;
            }

            CDisplayConfig.CSystemConfig config = new CDisplayConfig.CSystemConfig();
            topology.AssigImpOrdinal();
            // U32NumOfPaths was set to count above, so every active path gets a new mode object
            // before conversion.
            for (int i = 0; i < topology.U32NumOfPaths; i++)
            {
                topology.PathInfo[i].currentMode = new CDisplayConfig.CThreePipe_CMode();
            }
            topology.ConvertTopology(ref config);
            // The tests assert this result, so a refused configuration fails at the call site.
            return new CDisplayConfig().SetConfiguration(config);
        }

        [Fact]
        public void DisplayWizard_CloneOfTwo_IsSetAndReadBack()
        {
            CDisplayConfig.CSystemConfig before = Current();
            gfxFunc f = Func();

            Assert.True(ApplyOpMode(f, eViewType.eCloneView, 2));

            CDisplayConfig.CSystemConfig after = Current();
            Assert.True(after.OpMode.IsClone);
            Assert.Equal(2, after.OpMode.U16NActiveDevices);
            // Two different devices with equal, nonzero horizontal resolution are what the test
            // takes as a clone.
            Assert.NotEqual(after.DispCfg[0].DisplayDev.U32DeviceID, after.DispCfg[1].DisplayDev.U32DeviceID);
            Assert.Equal(after.DispCfg[0].Resolution.U16HzRes, after.DispCfg[1].Resolution.U16HzRes);
            Assert.True(after.DispCfg[0].Resolution.U16HzRes > 0);
            // WizardFramework then reads the devices again: the next page sees the clone.
            Assert.True(ReadDevices(f).CurConfig.OpMode.IsClone);
            new CDisplayConfig().SetConfiguration(before);
        }

        // WizardDisplayResolutionColorClone with a TV as second display: the TV-standard combo (PopulateSettings) and
        // ApplyChanges; the page reads the standard back through ResolutionData the next time.
        [Fact]
        public void CloneResolutionStep_SetsTheTVStandardChosenForATV()
        {
            CDisplayConfig.CSystemConfig before = Current();
            gfxFunc f = Func();
            // The test then requires the device passed as the second row to report IsTV.
            Assert.True(ApplyOpMode(f, eViewType.eCloneView, 2, 0x201));
            CDeviceData data = ReadDevices(f);
            Assert.True(data.CurConfig.ConfigElements.Devices[1].IsTV());
            CResolution tv = f.m_builder.DisplaySettings.ResolutionData.Resolutions[1];
            Assert.False(tv.IsHDTV);
            // Only standards the TV's mask accepts are offered; chosen is the first one that
            // differs from the current preferred standard, so reading it back shows a change, and
            // First throws if no other standard is offered.
            Utils.CIntStringPair[] offered = Utils.SDTVStandards.Where(s => s.IsSupported(tv.Mode.U32SupportedStandard)).ToArray();
            uint original = tv.Mode.U32PreferredStandard;
            Utils.CIntStringPair chosen = offered.First(s => s.u32Value != original);

            CDisplayConfig.CSystemConfig config = Current();
            config.DispCfg[1].TVParam.bIsHDTV = tv.IsHDTV;
            config.DispCfg[1].TVParam.u32Flags = 1 << 1;
            config.DispCfg[1].TVParam.u32TvStandard = chosen.u32Value;
            config.DispCfg[1].TVParam.u32AvbStandard = tv.GraphicsModes.u32SupportedTVStds;
            config.DispCfg[1].TVParam.u32TvFormat = 0xF9;
            Assert.True(new CDisplayConfig().SetConfiguration(config));

            ReadDevices(f);
            tv = f.m_builder.DisplaySettings.ResolutionData.Resolutions[1];
            Assert.Equal(chosen.u32Value, tv.Mode.U32PreferredStandard);
            // The bit index of the preferred standard within the supported mask must land on
            // chosen in the offered array.
            Assert.Equal(chosen, offered[Utils.GetBitIndexIn(tv.Mode.U32SupportedStandard, tv.Mode.U32PreferredStandard)]);
            // The original standard is set first, then the configuration saved before the test.
            config.DispCfg[1].TVParam.u32TvStandard = original;
            new CDisplayConfig().SetConfiguration(config);
            new CDisplayConfig().SetConfiguration(before);
        }
    }
}
