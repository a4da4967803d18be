/*
 * Wires every settings object of the Builder to callServiceLayer, then drives display,
 * custom-mode, profile, 3D, hot-key and information requests the way the screens do. xUnit builds
 * a new ServiceLayerTests for each test, so each test gets its own gfxFunc. The constructor backs
 * up the topology, switches to a single view on LFP and reads the displays, and Dispose restores
 * the backup. Requests are sent by setting IsServiceReq and related fields and then assigning the
 * instance property. Mode and device changes go through ApplyInOneShot followed by ReadDisplays,
 * so each assertion checks what was read back rather than what was requested.
 */
using System;
using System.Linq;
using System.Windows;
using GfxUI;
using GfxUIUtils;
using ServiceLibrary;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// GCPAMainWindow's constructor and CreateDelegates without the window: every settings object
    /// of the Builder reaches gfxFunc.callServiceLayer through its StatesChanged event.
    /// (AnimateApply is left out: its delegate takes a WPF Visibility.)
    /// </summary>
    public class MainWindowJoin
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so m_builder exists when the
        /// handlers are attached.
        /// </summary>
        public gfxFunc m_gfxFunc = new gfxFunc();

        public MainWindowJoin()
        {
            Builder b = m_gfxFunc.m_builder;
            // Each event has its own delegate type, so the same StatesChanged method is wrapped in
            // the matching type for each subscription.
            b.DisplaySettings.StatesChanged += new DisplaySettings.StateChangedDelegate(StatesChanged);
            b.DisplaySettings.RotationScalingData.StatesChanged += new CRotationScalingData.StateChangedDelegate(StatesChanged);
            b.myThreeD.StatesChanged += new ThreeDSettings.StateChangedDelegate(StatesChanged);
            // The DC and AC power objects share one delegate instance.
            CPower.StateChangedDelegate powerStateChanged = new CPower.StateChangedDelegate(StatesChanged);
            b.powerSettingsDC.StatesChanged += powerStateChanged;
            b.powerSettingsAC.StatesChanged += powerStateChanged;
            b.infoSettings.StatesChanged += new CInformation.StateChangedDelegate(StatesChanged);
            b.mediaSettingsInstance.StatesChanged += new CMediaSettings.StateChangedDelegate(StatesChanged);
            b.hkeySettings.StatesChanged += new HotKeySettings.StateChangedDelegate(StatesChanged);
            b.advancedDisplaySettings.StatesChanged += new CAdvancedDisplaySettings.StateChangedDelegate(StatesChanged);
            b.profilesList.StatesChanged += new CProfilesList.StateChangedDelegate(StatesChanged);
            b.profilesData.StatesChanged += new CProfilesData.StateChangedDelegate(StatesChanged);
        }

        public void StatesChanged(object aService)
        {
            // aService is a parameter, so a replacement assigned by callServiceLayer through ref
            // changes only this local.
            m_gfxFunc.callServiceLayer(ref aService);
        }
    }

    /// <summary>
    /// The display, profile, 3D and preference requests as the screens make them. Each test starts
    /// from the built-in panel alone and puts the topology back afterwards.
    /// </summary>
    [Collection("stand-in")]
    public class ServiceLayerTests : IDisposable
    {
        /// <summary>
        /// The device IDs are used both to build CDevice targets and to compare against U32DeviceID
        /// in read-back data.
        /// </summary>
        const uint LFP = 0x301, CRT = 0x101;
        readonly gfxFunc f = new MainWindowJoin().m_gfxFunc;
        /// <summary>
        /// A property rather than a stored reference, so a DisplaySettings object replaced in the
        /// Builder is still the one used.
        /// </summary>
        DisplaySettings ds { get { return f.m_builder.DisplaySettings; } }
        CResolutionData res { get { return ds.ResolutionData; } }

        public ServiceLayerTests()
        {
            // The backup is taken before the single-view configuration is set, so Dispose puts
            // back the topology that was there before the test.
            f.BackUpTopology();
            CDisplayConfig.CSystemConfig single = new CDisplayConfig.CSystemConfig();
            single.OpMode.ViewType = eViewType.eSingleView;
            single.OpMode.U16NActiveDevices = 1;
            single.DispCfg[0].DisplayDev = new CDevice(LFP);
            // If the single-view configuration is refused, the constructor fails and the test does
            // not run.
            Assert.True(new CDisplayConfig().SetConfiguration(single));
            ReadDisplays();
        }

        public void Dispose()
        {
            f.RestoreTopology();
        }

        // DisplaySettingsTab.InitDeviceControls
        void ReadDisplays()
        {
            // Request 1 with the DisplayInstance assignment reads the devices, and getCurTopology
            // fills selTopology. The code goes back to 0 so that later DisplayInstance assignments
            // in the same test do not carry this device request.
            ds.DeviceData.IsServiceReq = 1;
            ds.DisplayInstance = ds;
            res.getCurTopology();
            ds.DeviceData.IsServiceReq = 0;
        }

        static void SetMode(CDisplayConfig.CThreePipe_CMode mode, ushort h, ushort v, ushort rate, ushort depth)
        {
            // Edits the mode object it is given; rotation, compensation and other fields on it are
            // left as they were.
            mode.U16HzRes = h;
            mode.U16VtRes = v;
            mode.U16RefreshRate = rate;
            mode.U16PixelDepth = depth;
        }

        // the combos of the general settings page, then Apply
        void ApplyMode(ushort h, ushort v, ushort rate, ushort depth)
        {
            // Only path 0 is edited. After ApplyInOneShot the displays are read again, so
            // Resolutions shows what the driver accepted.
            SetMode(res.selTopology.PathInfo[0].currentMode, h, v, rate, depth);
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            f.ApplyInOneShot();
            ReadDisplays();
        }

        // UpdateTopology (DisplaySettingsTab.ModesAndDevices.cs): the op-mode and device combos, then Apply
        void ApplyTwoDevices(eViewType view, ushort h, ushort v)
        {
            res.selTopology.OpMode.ViewType = view;
            res.selTopology.OpMode.U16NActiveDevices = 2;
            // Two paths: addPaths(1) appends the second one, which targets CRT, and both get the
            // same mode at 60 Hz and 32 bits.
            res.selTopology.U32NumOfPaths = 2;
            res.selTopology.addPaths(1);
            res.selTopology.PathInfo[1].TargetDevice.U32DeviceID = CRT;
            SetMode(res.selTopology.PathInfo[0].currentMode, h, v, 60, 32);
            SetMode(res.selTopology.PathInfo[1].currentMode, h, v, 60, 32);
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            // Request 2 on DeviceData goes with the device change, while the constructor's
            // ReadDisplays uses 1 to read.
            ds.DeviceData.IsServiceReq = 2;
            f.ApplyInOneShot();
            ReadDisplays();
        }

        [Fact]
        public void DisplayRead_FillsEachSlotForItsActiveDevice()
        {
            // In single view, slot 0 holds LFP and slot 1 has device ID 0.
            CResolution r = res.Resolutions[0];
            Assert.Equal(LFP, ds.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID);
            Assert.Equal(LFP, r.DisplayDev.U32DeviceID);
            Assert.Equal(LFP, ds.colorData.colors[0].device.U32DeviceID);
            Assert.Contains(ds.CustomModes.DeviceList, d => d.U32DeviceID == LFP && d.IsBasicSupported);
            Assert.Contains(r.GraphicsModes.SortedModeList, m => m.U16HzRes == r.Mode.U16HzRes && m.U16VtRes == r.Mode.U16VtRes);
            Assert.Equal((double)r.Mode.U16HzRes, ds.DeviceData.PositionData[0].Width);
            Assert.True(r.MBMSettings.bSupported);
            Assert.Equal(0u, res.Resolutions[1].DisplayDev.U32DeviceID);
        }

        [Fact]
        public void ResolutionRefreshAndDepth_AreAppliedTogether()
        {
            ApplyMode(1440, 900, 40, 16);
            CDisplayConfig.CMode mode = res.Resolutions[0].Mode;
            Assert.Equal(new[] { 1440, 900, 40, 16 }, new int[] { mode.U16HzRes, mode.U16VtRes, mode.U16RefreshRate, mode.U16PixelDepth });
            // After the apply and read, the resolution request flag is back at NO_UPDATE.
            Assert.Equal(MODE_UPDATE_STATE.NO_UPDATE, res.IsServiceReq);
        }

        [Fact]
        public void Rotation_TurnsTheDesktop()
        {
            // Set before ApplyMode, which changes only the four size fields, so the rotation goes
            // out with the mode.
            res.selTopology.PathInfo[0].currentMode.U16Rotation = (ushort)ADL_DISPLAY_ROTATION.ROTATION_090;
            ApplyMode(1440, 900, 60, 32);
            Assert.Equal((uint)ADL_DISPLAY_ROTATION.ROTATION_090, ds.RotationScalingData.RotationScaling[0].Rotation.CurrentRotation);
            // After a 90-degree turn, the width of the 1440x900 desktop becomes 900, the vertical
            // size.
            Assert.Equal(900.0, ds.DeviceData.PositionData[0].Width);
        }

        [Fact]
        public void Scaling_IsKeptWithTheMode()
        {
            // Compensation is set on the same mode object, so ApplyMode sends it along with
            // 1024x768.
            res.selTopology.PathInfo[0].currentMode.compensationArgs.U16Compensation = (ushort)ADL_DISPLAY_SCALING.CENTER_IMAGE;
            ApplyMode(1024, 768, 60, 32);
            Assert.Equal((uint)ADL_DISPLAY_SCALING.CENTER_IMAGE, ds.RotationScalingData.RotationScaling[0].Scaling.u32CurrentAspectOption);
        }

        [Fact]
        public void Extended_PlacesTheSecondDisplayWhereTheLayoutPutIt()
        {
            // The CRT is placed at x 0 and the panel at x 1024, each 1024 wide; the read-back X
            // values must keep this layout.
            ds.DeviceData.PositionData[1] = new Rect(0, 0, 1024, 768);
            ds.DeviceData.PositionData[0] = new Rect(1024, 0, 1024, 768);
            ApplyTwoDevices(eViewType.eExtendedView, 1024, 768);
            Assert.True(ds.DeviceData.CurConfig.OpMode.IsExtended);
            Assert.Equal(CRT, res.Resolutions[1].DisplayDev.U32DeviceID);
            Assert.Equal(new[] { 1024.0, 0.0 }, new[] { ds.DeviceData.PositionData[0].X, ds.DeviceData.PositionData[1].X });
        }

        [Fact]
        public void Clone_ShowsOneSizeOnBoth_AndRefusesTwoSizes()
        {
            ApplyTwoDevices(eViewType.eCloneView, 1024, 768);
            Assert.True(ds.DeviceData.CurConfig.OpMode.IsClone);
            Assert.Equal(new[] { 1024, 1024 }, new int[] { res.Resolutions[0].Mode.U16HzRes, res.Resolutions[1].Mode.U16HzRes });

            // Only path 1 asks for 800x600; after applying and reading, it still shows 1024, so
            // the clone keeps a single size.
            SetMode(res.selTopology.PathInfo[1].currentMode, 800, 600, 60, 32);
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            f.ApplyInOneShot();
            ReadDisplays();
            Assert.Equal(1024, res.Resolutions[1].Mode.U16HzRes);
        }

        // Choosing Clone on the general page (UpdateTopology, DisplaySettingsTab.ModesAndDevices.cs): the
        // path takes the optimal mode of its clone list, then Apply.
        [Fact]
        public void CloneChoice_TakesTheLargestModeBothDisplaysShow()
        {
            ApplyTwoDevices(eViewType.eCloneView, 1024, 768);
            CDevice panel = new CDevice(LFP);
            // Fills res.GraphicsModes for the panel, including optimalMode, before both paths are
            // set to it.
            res.getGraphicsModeList(ref panel);
            CDisplayConfig.COptimalMode optimal = res.GraphicsModes.optimalMode;
            for (int i = 0; i < 2; i++)
            {
                SetMode(res.selTopology.PathInfo[i].currentMode, optimal.U16OptimalHzRes, optimal.U16OptimalVtRes, optimal.U16OptimalRefreshRate, optimal.U16OptimalPixelDepth);
            }
            res.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            f.ApplyInOneShot();
            ReadDisplays();
            // The optimal width equals the width of the last entry in SortedModeList, and both
            // displays are read back at that width.
            Assert.Equal(res.GraphicsModes.SortedModeList.Last().U16HzRes, optimal.U16OptimalHzRes);
            Assert.Equal(new int[] { optimal.U16OptimalHzRes, optimal.U16OptimalHzRes }, new int[] { res.Resolutions[0].Mode.U16HzRes, res.Resolutions[1].Mode.U16HzRes });
        }

        [Fact]
        public void Brightness_ChangesTheGammaRampAtOnce()
        {
            // colour handlers of DisplaySettingsTab.ScalingAndColor.cs
            CColor color = ds.colorData.colors[0];
            // Clones are taken so that later changes to the ramp and the values do not alter the
            // saved copies.
            ushort[] before = (ushort[])color.gammaRamp.Red.Clone();
            int[] was = (int[])color.Brightness.I32CurrentValues.Clone();
            // Each value moves by one, up unless it is already at the maximum, so every value
            // changes; with a maximum of 100, a value of 100 becomes 99 and 50 becomes 51.
            color.Brightness.I32CurrentValues = was.Select(b => b < color.Brightness.I32MaxValue ? b + 1 : b - 1).ToArray();
            color.IsServiceReq = 2;
            ds.colorData.IsServiceReq = 2;
            // Request 0 on rotation and scaling keeps the assignment below limited to the colour
            // write.
            ds.RotationScalingData.IsServiceReq = 0;
            ds.DisplayInstance = ds;
            // The ramp changes on the DisplayInstance assignment itself, without ApplyInOneShot.
            Assert.NotEqual(before, color.gammaRamp.Red);

            // Restoring the saved values must give back the saved ramp exactly.
            color.Brightness.I32CurrentValues = was;
            color.IsServiceReq = 2;
            ds.colorData.IsServiceReq = 2;
            ds.DisplayInstance = ds;
            Assert.Equal(before, color.gammaRamp.Red);
        }

        // btnAddBasicMode_Click / ShowBasicModes / btnRemoveMode_Click (DisplaySettingsTab.cs, .CustomModes.cs)
        uint AddBasicMode(uint device, uint h, uint v, bool force)
        {
            CCustomModes custom = ds.CustomModes;
            custom.DisplayDev = new CDevice(device);
            // A basic mode at 60 Hz and 32 bits; request 4 with the basic-mode flag adds it, and
            // an ErrorCode of 0 means it was accepted.
            custom.BasicCustomMode.Mode = new CDisplayConfig.CBasicCustomMode() { U32HActive = h, U32VActive = v, U32RR = 60, U32Color = 32 };
            custom.IsServiceReq = 4u;
            custom.Flags = Utils.CUI_FLAG_BASIC_MODE;
            custom.BasicCustomMode.IsForceModeAddition = force;
            ds.DisplayInstance = ds;
            return custom.BasicCustomMode.ErrorCode;
        }

        void ShowBasicModes()
        {
            ds.CustomModes.IsServiceReq = 1;
            ds.CustomModes.Flags = Utils.CUI_FLAG_BASIC_MODE;
            ds.DisplayInstance = ds;
        }

        void RemoveBasicMode(int index)
        {
            // Cleared first, so only this index is removed; ShowBasicModes then refreshes
            // AddedModes.
            ds.CustomModes.BasicCustomMode.RemoveModes.Clear();
            ds.CustomModes.BasicCustomMode.RemoveModes.Add(index);
            ds.CustomModes.IsServiceReq = 4u;
            ds.CustomModes.Flags = Utils.CUI_FLAG_BASIC_MODE | Utils.CUI_FLAG_REMOVE_MODE;
            ds.DisplayInstance = ds;
            ShowBasicModes();
        }

        [Fact]
        public void CustomMode_IsAddedListedTimedAndRemoved_AndOneTooLargeIsRefused()
        {
            Assert.Equal(0u, AddBasicMode(LFP, 1152, 720, false));
            // The resolution request of 1 goes with the next DisplayInstance assignment, so the
            // panel's mode list is read again and includes 1152x720.
            res.IsServiceReq = 1u;
            ShowBasicModes();
            int index = ds.CustomModes.BasicCustomMode.AddedModes.FindIndex(m => m.U32HActive == 1152);
            Assert.True(index >= 0);
            Assert.Contains(res.Resolutions[0].GraphicsModes.SortedModeList, m => m.U16HzRes == 1152 && m.U16VtRes == 720);

            // comboRemoveMode_SelectionChanged on the advanced page
            ds.CustomModes.AdvCustomMode.BasicMode.Assign(ds.CustomModes.BasicCustomMode.AddedModes[index]);
            ds.CustomModes.IsServiceReq = 1u;
            // The timing flag fills AdvMode from the basic mode assigned just above.
            ds.CustomModes.Flags = Utils.CUI_FLAG_GET_TIMING;
            ds.DisplayInstance = ds;
            Assert.Equal(1152u, ds.CustomModes.AdvCustomMode.AdvMode.U32HActive);

            RemoveBasicMode(index);
            Assert.DoesNotContain(ds.CustomModes.BasicCustomMode.AddedModes, m => m.U32HActive == 1152);

            // On the panel, 1920x1200 is refused as out of range.
            Assert.Equal(CDisplayConfig.CUSTOM_MODE_OUT_OF_RANGE, AddBasicMode(LFP, 1920, 1200, false));
        }

        [Fact]
        public void CustomModeAboveNative_IsRefusedUntilForced()
        {
            Assert.Equal(CDisplayConfig.CUSTOM_MODE_ABOVE_NATIVE, AddBasicMode(CRT, 1400, 1050, false));
            // The forced addition succeeds, and the mode is removed again so it does not stay on
            // the CRT.
            Assert.Equal(0u, AddBasicMode(CRT, 1400, 1050, true));
            ShowBasicModes();
            RemoveBasicMode(ds.CustomModes.BasicCustomMode.AddedModes.FindIndex(m => m.U32HActive == 1400));
        }

        // GetDisplayProfileData (DisplaySettingsTab.ColorAndProfiles.cs)
        CProfilesData GetDisplayProfile(string name)
        {
            // Uses the Builder's shared CProfilesData, so fields such as bValidProfilesOnly keep
            // earlier values unless the read sets them.
            CProfilesData p = f.m_builder.profilesData;
            p.profileName = name;
            p.uiProfileCategory = 0;
            p.uiProfileOps = 1;
            p.displaySettings.uiProfilePreference = 1;
            p.IsServiceReq = 1;
            p.ProfilesInstance = p;
            return p;
        }

        // GetProfilesList (DisplaySettingsTab.ColorAndProfiles.cs)
        string[] DisplayProfileNames()
        {
            CProfilesList list = f.m_builder.profilesList;
            list.ProfileCategory = (ServiceLibrary.Utils.CUI_PROFILE_CATEGORY)0;
            list.IsServiceReq = 1;
            list.ProfilesListInstance = list;
            return list.userProfiles;
        }

        void SendProfile(uint ops, string name, string newName, uint request)
        {
            CProfilesData p = f.m_builder.profilesData;
            p.uiProfileCategory = (uint)CGfxGlobals.GFX_UI_PROFILE_CATEGORY.GFX_UI_PROFILE_CATEGORY_WD_DISPLAY;
            p.uiProfileOps = ops;
            p.profileName = name;
            p.newProfileName = newName;
            p.IsServiceReq = request;
            p.ProfilesInstance = p;
        }

        [Fact]
        public void DisplayProfile_IsCreatedListedRenamedReadAndDeleted()
        {
            // CreateNewDisplayProfile (DisplaySettingsTabHelper.cs)
            CProfilesData p = f.m_builder.profilesData;
            // Fills the request with the current system configuration and a clone of the panel's
            // colour data, so later colour edits do not reach the profile.
            new CDisplayConfig().GetConfiguration(ref p.displaySettings.sysConfig);
            p.displaySettings.colorData[0] = (CColor)ds.colorData.colors[0].Clone();
            uint request = (uint)CGfxGlobals.GFX_UI_PROFILE_SERVICE_REQ.GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES;
            SendProfile((uint)CGfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_CREATE, "Desk", null, request);
            Assert.Contains("Desk", DisplayProfileNames());

            // The request block is changed before the rename; reading the profile back still gives
            // 1440, so the rename does not store this block's configuration.
            p.displaySettings.sysConfig.DispCfg[0].Resolution.U16HzRes = 1;   // the request block is reused
            SendProfile((uint)CGfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_RENAME, "Desk", "Sofa", request);
            Assert.Equal(new[] { "Sofa" }, DisplayProfileNames().Where(n => n == "Desk" || n == "Sofa"));

            CProfilesData read = GetDisplayProfile("Sofa");
            Assert.True(read.bValidProfilesOnly);
            Assert.Equal(1440, read.displaySettings.sysConfig.DispCfg[0].Resolution.U16HzRes);
            Assert.Equal(LFP, read.displaySettings.colorData[0].device.U32DeviceID);

            // Delete uses request 2 instead of the all-profiles request used above.
            SendProfile((uint)CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_DELETE, "Sofa", null, 2);
            Assert.DoesNotContain("Sofa", DisplayProfileNames());
        }

        [Fact]
        public void UnknownDisplayProfile_IsNotValid()
        {
            // Set to true first, so the assertion shows that the failed read itself clears the
            // flag.
            f.m_builder.profilesData.bValidProfilesOnly = true;   // left over from an earlier read
            Assert.False(GetDisplayProfile("No such profile").bValidProfilesOnly);
        }

        [Fact]
        public void ThreeD_IsReadWrittenAndRestoredThroughTheBackupClone()
        {
            // InitialiseControls, UpdateThreeDSettings, OnCancel (ThreeDSettingsTab.xaml.cs)
            ThreeDSettings t = f.m_builder.myThreeD;
            t.IsServiceReq = 1;
            t.D3DInstance = t;
            // The backup is cloned after the read, before any edits.
            ThreeDSettings backup = (ThreeDSettings)t.Clone();
            Assert.Equal(1u, t.I32BasicDef);
            // Picks 3 when the value is 2 and 2 otherwise, so the written value always differs
            // from the stored one.
            uint anisotropic = t.I32AnisotropicVal == 2u ? 3u : 2u;

            t.I32AnisotropicVal = anisotropic;
            t.I32BasicVal = 3;   // GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM
            t.IsServiceReq = 2;
            t.D3DInstance = t;
            // Zeroed before the read, so the assertion proves the value came back from the read
            // and not from the object.
            t.I32AnisotropicVal = 0;
            t.IsServiceReq = 1;
            t.D3DInstance = t;
            Assert.Equal(anisotropic, t.I32AnisotropicVal);

            // Writes a clone of the backup through the Builder's object; t is still the old
            // object, and reading through it shows the restored value.
            f.m_builder.myThreeD = (ThreeDSettings)backup.Clone();
            f.m_builder.myThreeD.IsServiceReq = 2;
            f.m_builder.myThreeD.D3DInstance = f.m_builder.myThreeD;
            t.IsServiceReq = 1;
            t.D3DInstance = t;
            Assert.Equal(backup.I32AnisotropicVal, t.I32AnisotropicVal);
        }

        [Fact]
        public void ApplyThenRevert_RestoresModeAndPanelPowerSaving()
        {
            // GCPAMainWindow.OnApply, then the confirmation answered with Cancel
            bool mbm = res.Resolutions[0].MBMSettings.bEnabled;
            // Replaces the constructor's backup with the single-view state, which both
            // RestoreTopology here and Dispose then restore.
            f.BackUpTopology();
            res.Resolutions[0].MBMSettings.bEnabled = !mbm;
            ApplyMode(1024, 768, 60, 32);
            // The new mode and the flipped MBM flag must both be read back before the restore.
            Assert.Equal(new object[] { 1024, !mbm }, new object[] { (int)res.Resolutions[0].Mode.U16HzRes, res.Resolutions[0].MBMSettings.bEnabled });

            f.RestoreTopology();
            ReadDisplays();
            Assert.Equal(new object[] { 1440, mbm }, new object[] { (int)res.Resolutions[0].Mode.U16HzRes, res.Resolutions[0].MBMSettings.bEnabled });
        }

        // ToolsTab: InitHotKeys, OnHotKeysApply
        HotKeySettings SendHotKeys(uint request)
        {
            HotKeySettings hotKeys = f.m_builder.hkeySettings;
            hotKeys.IsServiceReq = request;
            hotKeys.HotKeyInstance = hotKeys;
            return hotKeys;
        }

        [Fact]
        public void HotKey_IsWrittenAndReadBack_ButNotOntoAnotherHotKeysCombination()
        {
            // Reads the hot keys, raises the last key by one, writes, and reads back.
            HotKeySettings hotKeys = SendHotKeys(1);
            HotKeySettings.HotKey last = hotKeys.HotKeys.Last();
            uint key = last.Key;
            last.Key = key + 1;
            SendHotKeys(2);
            Assert.Equal(key + 1, SendHotKeys(1).HotKeys.Last().Key);

            // Gives the last hot key the same key and modifiers as the first; after the write, the
            // read-back key is still key + 1, so the duplicate was not stored.
            hotKeys.HotKeys.Last().Key = hotKeys.HotKeys[0].Key;
            hotKeys.HotKeys.Last().Modifiers = hotKeys.HotKeys[0].Modifiers;
            SendHotKeys(2);
            Assert.Equal(key + 1, SendHotKeys(1).HotKeys.Last().Key);
            // Puts the original key back for later tests.
            hotKeys.HotKeys.Last().Key = key;
            SendHotKeys(2);
        }

        [Fact]
        public void InformationCenter_ListsTheActiveDisplays()
        {
            CInformation information = f.m_builder.infoSettings;
            information.IsServiceReq = 1;
            information.InformationInstance = information;
            // The panel's entry is found by its display string, and its value begins with the
            // current 1440 x 900 mode; the CRT, which is not active, has no entry.
            Assert.Contains(information.Items, item => item.Key == Utils.GetDeviceDisplayStrings(LFP) && item.Value.StartsWith("1440 x 900"));
            Assert.DoesNotContain(information.Items, item => item.Key == Utils.GetDeviceDisplayStrings(CRT));
        }
    }
}
