/*
 * Serves the settings screens by reading driver and monitor state into request objects and writing
 * their changes back. callServiceLayer picks a handler by the object's type, and each handler
 * reads an IsServiceReq code: for most types 1 reads and 2 writes, 4 adds or removes custom modes,
 * and the advanced display codes are treated as bits. Display reads take one configuration
 * snapshot and walk every slot up to MAX_TARGETS, filling slot i from the i-th active device and
 * resetting the slots beyond. ApplyInOneShot later commits the pending display, mode and TV
 * full-screen changes, and BackUpTopology must run before it for RestoreTopology to revert them.
 * Profiles are stored and fetched as copies.
 */
using System.Collections.Generic;
using System.Windows;
using ServiceLibrary;

namespace GfxUI
{
    /// <summary>
    /// The service layer under the screens. Each settings object of m_builder hands itself to
    /// callServiceLayer when its ...Instance property is set; the request is served at once, so the
    /// screen reads the answer on its next line.
    /// </summary>
    public class gfxFunc
    {
        /// <summary>
        /// Holds the settings objects the screens share; ApplyInOneShot reads its DisplaySettings
        /// rather than a passed request, so pending display edits have to live in this instance.
        /// </summary>
        public Builder m_builder = new Builder();

        /// <summary>
        /// One configuration helper serves every read and write in this class, so all handlers
        /// reach the driver through the same object.
        /// </summary>
        private CDisplayConfig m_displayConfig = new CDisplayConfig();
        /// <summary>
        /// Replaced whole by each BackUpTopology; until the first call it is the empty object
        /// created here, and that is what RestoreTopology would apply.
        /// </summary>
        private CBackUpDisplayData m_backUpData = new CBackUpDisplayData();

        /// <summary>
        /// Factory defaults of the monitor: handled before the write bit it also carries.
        /// </summary>
        internal const uint MCCS_FACTORY_RESET_REQUEST = 0x02000002;

        /// <summary>
        /// Fills the mobile-chipset flag on both the DC and AC power objects, asking Settings
        /// separately for each.
        /// </summary>
        public gfxFunc()
        {
            // The main window decides on the power blade before any tab asks for power settings.
            m_builder.powerSettingsDC.bIsChipsetMobile = Settings.IsMobileChipset();
            m_builder.powerSettingsAC.bIsChipsetMobile = Settings.IsMobileChipset();
        }

        public ulong GetChipsetID()
        {
            // ReadInformation shows this id in hexadecimal.
            return ChipSetCheck.UlChipsetID;
        }

        /// <summary>
        /// True when another adapter renders (switchable graphics); 3D and media are then hidden.
        /// </summary>
        public bool IsATIRendering()
        {
            uint value = 0;
            // The registry read must succeed and the value be non-zero, so a missing entry counts
            // as no other adapter rendering.
            return Settings.GetDriverRegDWORD("ATIRendering", ref value) && (0 != value);
        }

        /// <summary>
        /// IsServiceReq 1 reads into the same object, 2 writes; the other codes are per type.
        /// </summary>
        public void callServiceLayer(ref object aService)
        {
            // The type tests run in this order and only the first match is served; an object of no
            // listed type is left untouched. The reference is never replaced, so results come back
            // through the object's own fields.
            if (aService is DisplaySettings)
            {
                ServeDisplay((DisplaySettings)aService);
            }
            else if (aService is CRotationScalingData)
            {
                ReadRotationScaling((CRotationScalingData)aService);
            }
            else if (aService is ThreeDSettings)
            {
                ServeThreeD((ThreeDSettings)aService);
            }
            else if (aService is CInformation)
            {
                // Information is read-only: any code other than 1 does nothing.
                if (1 == ((CInformation)aService).IsServiceReq)
                    ReadInformation((CInformation)aService);
            }
            else if (aService is HotKeySettings)
            {
                ServeHotKeys((HotKeySettings)aService);
            }
            else if (aService is CMediaSettings)
            {
                // Media settings serve themselves, with curService telling them which media data
                // to get or set.
                CMediaSettings media = (CMediaSettings)aService;
                if (1 == media.IsServiceReq)
                    media.GetMediaInfo((uint)media.curService);
                else if (2 == media.IsServiceReq)
                    media.SetMediaInfo((uint)media.curService);
            }
            else if (aService is CAdvancedDisplaySettings)
            {
                ServeAdvancedDisplay((CAdvancedDisplaySettings)aService);
            }
            else if (aService is CProfilesList)
            {
                CProfilesList list = (CProfilesList)aService;
                if (1 == list.IsServiceReq)
                {
                    // User and system profiles of the one category are fetched by two separate
                    // calls, the last argument choosing the set.
                    list.userProfiles = CGDIBuilder.GetProfileNames((uint)list.ProfileCategory, false);
                    list.systemProfiles = CGDIBuilder.GetProfileNames((uint)list.ProfileCategory, true);
                }
            }
            else if (aService is CProfilesData)
            {
                ServeProfiles((CProfilesData)aService);
            }
        }

        #region Display
        private void ServeDisplay(DisplaySettings ds)
        {
            // Colour writes run only when the whole colour data is flagged; inside, each colour
            // has three separate write flags for the gamma ramp, hue and saturation, and gamut
            // expansion.
            if (MODE_UPDATE_STATE.UPDATE_REQUEST == ds.colorData.IsServiceReq)
            {
                foreach (CColor color in ds.colorData.colors)
                {
                    if (2 == color.IsServiceReq)
                        color.SetGammaRamp();
                    if (2 == color.IsHLSServiceReq)
                        color.SetHueSaturation();
                    if (2 == color.IsWGServiceReq)
                        color.SetGamutExpansion();
                    // All three flags are reset after the pass, even on a colour that had none
                    // set, so a later request does not replay a write.
                    color.IsServiceReq = 0;
                    color.IsHLSServiceReq = 0;
                    color.IsWGServiceReq = 0;
                }
                ds.colorData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            }

            CCustomModes custom = ds.CustomModes;
            // The advanced flag chooses both the page a change acts on and the list a read fills.
            bool bAdvanced = 0 != (custom.Flags & Utils.CUI_FLAG_ADV_MODE);
            // Code 4 changes the mode list: with the remove flag it drops each index in the page's
            // RemoveModes, otherwise it adds one mode and leaves the result in the page's
            // ErrorCode.
            if (4 == custom.IsServiceReq)
            {
                CCustomModeBaseClass page = bAdvanced ? (CCustomModeBaseClass)custom.AdvCustomMode : custom.BasicCustomMode;
                if (0 != (custom.Flags & Utils.CUI_FLAG_REMOVE_MODE))
                {
                    foreach (int index in page.RemoveModes)
                        m_displayConfig.RemoveCustomMode(custom.DisplayDev, index, bAdvanced);
                }
                else if (bAdvanced)
                {
                    page.ErrorCode = m_displayConfig.AddCustomMode(custom.DisplayDev, custom.AdvCustomMode.AdvMode, page.IsForceModeAddition);
                }
                else
                {
                    page.ErrorCode = m_displayConfig.AddCustomMode(custom.DisplayDev, custom.BasicCustomMode.Mode, page.IsForceModeAddition);
                }
                custom.IsServiceReq = 0;
            }
            else if (1 == custom.IsServiceReq)
            {
                // The timing flag wins over the advanced flag: it computes the timing for
                // AdvCustomMode.BasicMode into AdvMode in place, and no mode list is read.
                if (0 != (custom.Flags & Utils.CUI_FLAG_GET_TIMING))
                    m_displayConfig.GetCustomModeTiming(custom.DisplayDev, custom.AdvCustomMode.BasicMode, ref custom.AdvCustomMode.AdvMode);
                else if (bAdvanced)
                    custom.AdvCustomMode.AddedModes = m_displayConfig.GetCustomModes(custom.DisplayDev, true);
                else
                    custom.BasicCustomMode.AddedModes = m_displayConfig.GetCustomModes(custom.DisplayDev, false);
                custom.IsServiceReq = 0;
            }

            // ReadDisplays also refreshes resolutions and rotation and scaling, so a device read
            // brings those up to date as well.
            if (1 == ds.DeviceData.IsServiceReq)
            {
                ReadDisplays(ds);
                ds.DeviceData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            }
            // A resolution-only read refreshes just the modes, leaving positions, colours and
            // custom-mode devices as they were.
            if (1 == ds.ResolutionData.IsServiceReq)
            {
                ReadResolutions(ds.ResolutionData);
                ds.ResolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            }
        }

        /// <summary>
        /// Everything the display tab shows, slot i being the i-th active device.
        /// </summary>
        private void ReadDisplays(DisplaySettings ds)
        {
            // The local snapshot drives the per-slot loop; CurConfig is filled by a separate call
            // for the screen to keep.
            CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
            m_displayConfig.GetConfiguration(ref sysConfig);
            m_displayConfig.GetConfiguration(ref ds.DeviceData.CurConfig);
            m_displayConfig.GetAvailableConfigs(ref ds.DeviceData.AvailableConfigs);
            ds.DeviceData.AvailableDevices = m_displayConfig.GetAvailableDevices();
            // The custom-mode list is rebuilt on each read and holds only capable devices, so its
            // indexes do not match slot numbers.
            ds.CustomModes.DeviceList.Clear();
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CDevice device = ActiveDevice(sysConfig, i);
                Rect position = new Rect();
                // An unused slot keeps the empty Rect with zero width, which ApplyInOneShot treats
                // as unsized and leaves in its left-to-right place.
                if (0 != device.U32DeviceID)
                    CFuncRectangle.CopyToRect(sysConfig.DispCfg[i].Position, ref position);
                ds.DeviceData.PositionData[i] = position;

                CColor color = ds.colorData.colors[i];
                // The colour object is pointed at this slot's device before GetColorInfo, so an
                // unused slot queries device id 0.
                color.device = device;
                // On a failed query the support flags are cleared, so support reported for an
                // earlier device does not remain.
                if (!color.GetColorInfo())
                {
                    color.bGammaSupport = false;
                    color.bHLSSupport = false;
                    color.gamutExpansion = null;
                }

                bool bBasic = false, bAdvanced = false, bInterlaced = false;
                CCustomModeDevice customDevice = new CCustomModeDevice(device.U32DeviceID);
                // A device enters the list only if the query succeeds and basic or advanced modes
                // are allowed; interlaced support alone is not enough.
                if (m_displayConfig.GetCustomModeSupport(device, ref bBasic, ref bAdvanced, ref bInterlaced, customDevice.SupportedStandards) && (bBasic || bAdvanced))
                {
                    customDevice.IsBasicSupported = bBasic;
                    customDevice.IsAdvancedSupported = bAdvanced;
                    customDevice.IsInterlacedSupported = bInterlaced;
                    ds.CustomModes.DeviceList.Add(customDevice);
                }
            }
            // Each of these reads takes its own configuration snapshot.
            ReadResolutions(ds.ResolutionData);
            ReadRotationScaling(ds.RotationScalingData);
        }

        private void ReadResolutions(CResolutionData resolutionData)
        {
            CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
            m_displayConfig.GetConfiguration(ref sysConfig);
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CResolution resolution = resolutionData.Resolutions[i];
                CDevice device = ActiveDevice(sysConfig, i);
                uint colorimetryType = 0;
                CDisplayConfig.CDeviceInfo deviceInfo = new CDisplayConfig.CDeviceInfo();
                deviceInfo.DisplayDev = device;
                // Every field is reset before the unused-slot check, so a slot whose device went
                // away shows no modes, no MBM or colorimetry support and no native mode instead of
                // the old device's data.
                resolution.DisplayDev = device;
                resolution.Mode = new CDisplayConfig.CMode();
                resolution.GraphicsModes = new CDisplayConfig.CSortedModeList();
                resolution.MBMSettings = new CheckBoxFeature();
                resolution.COLORIMETRYSettings = new CheckBoxFeature();
                resolution.NativeMode = new CDisplayConfig.CMode();
                resolution.IsHDTV = false;
                resolution.IsXvycc = false;
                if (0 == device.U32DeviceID)
                    continue;
                resolution.Mode.Assign(sysConfig.DispCfg[i].Resolution);
                resolution.IsHDTV = sysConfig.DispCfg[i].TVParam.bIsHDTV;
                // These calls fill the fresh objects created above in place.
                m_displayConfig.getGraphicsModes(device, ref resolution.GraphicsModes);
                m_displayConfig.GetMBM(device, ref resolution.MBMSettings);
                Settings.GetCOLORIMETRYInfo(device, ref resolution.COLORIMETRYSettings, ref colorimetryType);
                // Type bit 0x1 is xvYCC, 0x2 YCbCr.
                resolution.IsXvycc = 0 != (colorimetryType & 0x1);
                // The native mode is copied only when the device info call succeeds; otherwise it
                // stays the empty mode.
                if (m_displayConfig.GetDisplayDeviceInfo(ref deviceInfo))
                    resolution.NativeMode.Assign(deviceInfo.NativeMode);
            }
        }

        private void ReadRotationScaling(CRotationScalingData rotationScalingData)
        {
            CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
            m_displayConfig.GetConfiguration(ref sysConfig);
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CRotationScaling rotationScaling = rotationScalingData.RotationScaling[i];
                CDisplayConfig.CDispCfg cfg = sysConfig.DispCfg[i];
                rotationScaling.DisplayDev = ActiveDevice(sysConfig, i);
                // Both are cleared before the empty-slot check, so a slot that lost its device
                // keeps no old rotation or scaling.
                rotationScaling.Rotation.Clear();
                rotationScaling.Scaling.Clear();
                if (0 == rotationScaling.DisplayDev.U32DeviceID)
                    continue;
                // Rotation, aspect option and custom X and Y scaling come straight from the slot's
                // configuration; only TV full screen needs its own driver query.
                rotationScaling.Rotation.CurrentRotation = cfg.DisplayOrientation.Orientation;
                rotationScaling.Scaling.u32CurrentAspectOption = cfg.Scaling.u32AspectOption;
                rotationScaling.Scaling.customScalingX.u32CustomActionCurrent = cfg.Scaling.u32DevCurrentXX;
                rotationScaling.Scaling.customScalingY.u32CustomActionCurrent = cfg.Scaling.u32DevCurrentYY;
                TVParam.GetTVFullScreen(rotationScaling.DisplayDev, ref rotationScaling.Scaling.bisTVFullScreenEnabled);
            }
        }

        /// <summary>
        /// A copy of the i-th active device, or a device with id 0 for an unused slot.
        /// </summary>
        private static CDevice ActiveDevice(CDisplayConfig.CSystemConfig sysConfig, int i)
        {
            // With two active devices, slots 0 and 1 return devices and slot 2 onward gets id 0,
            // even if DispCfg still holds data there.
            if (i < sysConfig.OpMode.U16NActiveDevices)
                return new CDevice(sysConfig.DispCfg[i].DisplayDev.U32DeviceID);
            return new CDevice();
        }

        /// <summary>
        /// Commits the pending display changes in one configuration set: the view, devices, modes,
        /// rotation and scaling of ResolutionData.selTopology with the positions of DeviceData;
        /// then MBM, xvYCC and TV full screen.
        /// </summary>
        public void ApplyInOneShot()
        {
            DisplaySettings ds = m_builder.DisplaySettings;
            CResolutionData resolutionData = ds.ResolutionData;
            bool bModes = MODE_UPDATE_STATE.UPDATE_REQUEST == resolutionData.IsServiceReq;
            bool bDevices = MODE_UPDATE_STATE.UPDATE_REQUEST == ds.DeviceData.IsServiceReq;
            // Modes and devices share one SetConfiguration, so a pending request of either kind
            // applies the whole selected topology.
            if (bModes || bDevices)
            {
                CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
                // The configuration starts from the selected topology, not from the driver's
                // current state.
                resolutionData.selTopology.ConvertTopology(ref sysConfig);
                // The loop stops at the smaller of the active count and MAX_TARGETS, so a large
                // count cannot index past the arrays.
                for (int i = 0; i < sysConfig.OpMode.U16NActiveDevices && i < CDisplayConfig.MAX_TARGETS; i++)
                {
                    // Positions only count in the extended view; a slot the layout never sized
                    // keeps the left-to-right place.
                    if (sysConfig.OpMode.IsExtended && 0 < ds.DeviceData.PositionData[i].Width)
                    {
                        // Rect is a value type, so this edits a copy and PositionData keeps its
                        // own size. Only the layout's corner is kept; width and height come from
                        // the topology's rectangle, for example ILeft 0 and IRight 1920 give a
                        // width of 1920.
                        Rect position = ds.DeviceData.PositionData[i];
                        position.Width = sysConfig.DispCfg[i].Position.IRight - sysConfig.DispCfg[i].Position.ILeft;
                        position.Height = sysConfig.DispCfg[i].Position.IBottom - sysConfig.DispCfg[i].Position.ITop;
                        CFuncRectangle.CopyFromRect(ref sysConfig.DispCfg[i].Position, position);
                    }
                }
                m_displayConfig.SetConfiguration(sysConfig);
            }
            // MBM and xvYCC are written only for a mode request, after the topology, and only
            // where the slot read found the feature supported.
            if (bModes)
            {
                foreach (CResolution resolution in resolutionData.Resolutions)
                {
                    if (resolution.MBMSettings.bSupported)
                        m_displayConfig.SetMBM(resolution.DisplayDev, resolution.MBMSettings.bEnabled);
                    if (resolution.COLORIMETRYSettings.bSupported)
                        Settings.SetCOLORIMETRYInfo(resolution.DisplayDev, resolution.COLORIMETRYSettings.bEnabled);
                }
            }
            // TV full screen is applied per slot whatever the mode or device flags say, and each
            // served slot's flag is cleared.
            foreach (CRotationScaling rotationScaling in ds.RotationScalingData.RotationScaling)
            {
                if (MODE_UPDATE_STATE.UPDATE_REQUEST == rotationScaling.IsServiceReq)
                {
                    TVParam.SetTVFullScreen(rotationScaling.DisplayDev, rotationScaling.Scaling.bisTVFullScreenEnabled);
                    rotationScaling.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
                }
            }
            // Both flags are cleared even when nothing was pending, so a second call does nothing
            // until the screens flag a change again.
            resolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            ds.DeviceData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
        }

        /// <summary>
        /// Keeps the configuration from before Apply, so the confirmation dialog can revert it.
        /// </summary>
        public void BackUpTopology()
        {
            // A new backup replaces the previous one, so only the latest backup can be restored.
            m_backUpData = new CBackUpDisplayData();
            m_displayConfig.GetConfiguration(ref m_backUpData.BackUpSysConfig);
            // The same configuration is read twice: once as the system configuration
            // RestoreTopology applies and once as the topology copy.
            m_displayConfig.GetConfiguration(ref m_backUpData.BackupTopology);
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                uint colorimetryType = 0;
                // MBM and colorimetry are saved per slot for the devices active at backup time;
                // unused slots query device id 0.
                CDevice device = ActiveDevice(m_backUpData.BackUpSysConfig, i);
                m_displayConfig.GetMBM(device, ref m_backUpData.MBMSettings[i]);
                Settings.GetCOLORIMETRYInfo(device, ref m_backUpData.COLORIMETRYSettings[i], ref colorimetryType);
                m_backUpData.isXvycc[i] = 0 != (colorimetryType & 0x1);
            }
        }

        public void RestoreTopology()
        {
            // The saved configuration goes back first, then each slot's MBM and colorimetry for
            // the devices active at backup time.
            m_displayConfig.SetConfiguration(m_backUpData.BackUpSysConfig);
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CDevice device = ActiveDevice(m_backUpData.BackUpSysConfig, i);
                // A feature is restored only where the backup found it supported.
                if (m_backUpData.MBMSettings[i].bSupported)
                    m_displayConfig.SetMBM(device, m_backUpData.MBMSettings[i].bEnabled);
                if (m_backUpData.COLORIMETRYSettings[i].bSupported)
                    Settings.SetCOLORIMETRYInfo(device, m_backUpData.COLORIMETRYSettings[i].bEnabled);
            }
        }
        #endregion

        private void ServeThreeD(ThreeDSettings threeD)
        {
            ThreeDParams values = new ThreeDParams();
            // Values and defaults are copied only when Get3D succeeds; on failure the object keeps
            // what it had.
            if (1 == threeD.IsServiceReq && ThreeDParams.Get3D(ref values))
            {
                threeD.I32BasicVal = values.Basic;
                threeD.I32VertexProcessingVal = values.VertexProcessing;
                threeD.I32TextureQualityVal = values.TextureQuality;
                threeD.I32AnisotropicVal = values.Anisotropic;
                threeD.I32VSyncVal = values.VSync;
                threeD.I32BasicDef = values.BasicDef;
                threeD.I32VertexProcessingDef = values.VertexProcessingDef;
                threeD.I32TextureQualityDef = values.TextureQualityDef;
                threeD.I32AnisotropicDef = values.AnisotropicDef;
                threeD.I32VSyncDef = values.VSyncDef;
            }
            else if (2 == threeD.IsServiceReq)
            {
                // A write sends only the five current values; defaults are never written back.
                values.Basic = threeD.I32BasicVal;
                values.VertexProcessing = threeD.I32VertexProcessingVal;
                values.TextureQuality = threeD.I32TextureQualityVal;
                values.Anisotropic = threeD.I32AnisotropicVal;
                values.VSync = threeD.I32VSyncVal;
                ThreeDParams.Set3D(values);
            }
        }

        private void ServeHotKeys(HotKeySettings hotKeys)
        {
            if (1 == hotKeys.IsServiceReq)
            {
                // The list is rebuilt in HotKeyParams order, so entry i holds hot key i.
                hotKeys.HotKeys.Clear();
                for (int i = 0; i < HotKeyParams.Count; i++)
                {
                    HotKeySettings.HotKey hotKey = new HotKeySettings.HotKey();
                    HotKeyParams.GetHotKey(i, ref hotKey.Name, ref hotKey.Key, ref hotKey.Modifiers);
                    hotKeys.HotKeys.Add(hotKey);
                }
            }
            else if (2 == hotKeys.IsServiceReq)
            {
                // Writes go by position, so the list must keep the order the read produced; names
                // are not sent.
                for (int i = 0; i < hotKeys.HotKeys.Count; i++)
                    HotKeyParams.SetHotKey(i, hotKeys.HotKeys[i].Key, hotKeys.HotKeys[i].Modifiers);
            }
        }

        /// <summary>
        /// The chipset, the operating system and the mode of each active display.
        /// </summary>
        private void ReadInformation(CInformation information)
        {
            CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
            m_displayConfig.GetConfiguration(ref sysConfig);
            // The list is rebuilt on every read: chipset, then operating system, then one entry
            // per active display in slot order.
            information.Items.Clear();
            // The id is formatted as uppercase hexadecimal without padding; for example 10818
            // becomes 0x2A42.
            information.Items.Add(new KeyValuePair<string, string>(Utils.LoadResource("InformationChipset"), string.Format("0x{0:X}", GetChipsetID())));
            information.Items.Add(new KeyValuePair<string, string>(Utils.LoadResource("InformationOperatingSystem"), System.Environment.OSVersion.VersionString));
            for (int i = 0; i < sysConfig.OpMode.U16NActiveDevices && i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CDisplayConfig.CMode mode = sysConfig.DispCfg[i].Resolution;
                // The display-mode resource is a format string taking horizontal and vertical
                // resolution, refresh rate and pixel depth as arguments 0 to 3.
                information.Items.Add(new KeyValuePair<string, string>(Utils.GetDeviceDisplayStrings(sysConfig.DispCfg[i].DisplayDev.U32DeviceID),
                    string.Format(Utils.LoadResource("InformationDisplayMode"), mode.U16HzRes, mode.U16VtRes, mode.U16RefreshRate, mode.U16PixelDepth)));
            }
        }

        #region Advanced display
        private void ServeAdvancedDisplay(CAdvancedDisplaySettings advanced)
        {
            // Exact codes are checked first: the factory reset and the two position codes each
            // make one monitor write and return, skipping the bit handling below.
            uint request = advanced.IsServiceReq;
            CDevice device = advanced.DeviceID;
            CAdvancedMonitorSettings monitor = advanced.advMonitorSettings;
            // Without this return the reset request would also fall into WriteAdvancedDisplay and
            // push every changed monitor value and all TV values.
            if (MCCS_FACTORY_RESET_REQUEST == request)
            {
                if (null != device)
                    MCCS.SetVCP(device, MCCSConstants.VCP_FACTORY_RESET, 1);
                return;
            }
            if ((uint)IADL_SERVICE_EXIT_REQUEST_TYPE.HORIZONTAL_POSITION_ADVANCEDDISPLAY == request)
            {
                if (null != device)
                    MCCS.SetVCP(device, MCCSConstants.VCP_H_POSITION, monitor.HorizontalPosition.CurValue);
                return;
            }
            if ((uint)IADL_SERVICE_EXIT_REQUEST_TYPE.VERTICAL_POSITION_ADVANCEDDISPLAY == request)
            {
                if (null != device)
                    MCCS.SetVCP(device, MCCSConstants.VCP_V_POSITION, monitor.VerticalPosition.CurValue);
                return;
            }
            // 3 (Cancel) writes the restored values, then reads them back.
            if (0 != (request & 2) && null != device)
                WriteAdvancedDisplay(advanced);
            // Reads either list the capable displays or, with a device selected, read that
            // device's values.
            if (0 != (request & 1))
            {
                // A list request never reads a single device's values, even when a device is set.
                if (advanced.bIsSupportedToBeQueried)
                    ListAdvancedDisplays(advanced);
                else if (null != device)
                    ReadAdvancedDisplay(advanced);
            }
        }

        /// <summary>
        /// The attached displays that have monitor control, TV settings or HDMI settings.
        /// </summary>
        private void ListAdvancedDisplays(CAdvancedDisplaySettings advanced)
        {
            CDisplayConfig.CAvailableConfigs configs = new CDisplayConfig.CAvailableConfigs();
            m_displayConfig.GetAvailableConfigs(ref configs);
            // The list is cleared before the early return, so a failed lookup leaves it empty
            // rather than holding the previous entries.
            advanced.GDGDeviceList.Clear();
            // Only single-view configurations are scanned; each view holds one device, so
            // Devices[0] is that display.
            int single = configs.GetIndexOf(eViewType.eSingleView);
            if (0 > single)
                return;
            foreach (CDisplayConfig.CAvailableViews views in configs.AvailableViewTypesList[single].AvailableViewsList)
            {
                foreach (CDisplayConfig.CConfigElements view in views.ViewList)
                {
                    bool bMCCS = false, bTV = false, bHDMI = false;
                    CAdvancedDisplayDevice device = new CAdvancedDisplayDevice(view.Devices[0].U32DeviceID);
                    Settings.GetDeviceCaps(device, ref bMCCS, ref bTV, ref bHDMI);
                    device.IsMCCSSupported = bMCCS;
                    device.IsTVSettingsSupported = bTV;
                    device.IsHDMISupported = bHDMI;
                    // A display with none of the three capabilities is dropped, though its flags
                    // are filled in before the check.
                    if (bMCCS || bTV || bHDMI)
                        advanced.GDGDeviceList.Add(device);
                }
            }
        }

        private void ReadAdvancedDisplay(CAdvancedDisplaySettings advanced)
        {
            CDevice device = advanced.DeviceID;
            CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
            m_displayConfig.GetConfiguration(ref sysConfig);
            // Rotation stays 0 when the device is not among the active ones.
            advanced.Rotation = 0;
            for (int i = 0; i < sysConfig.OpMode.U16NActiveDevices && i < CDisplayConfig.MAX_TARGETS; i++)
            {
                if (sysConfig.DispCfg[i].DisplayDev.U32DeviceID == device.U32DeviceID)
                    advanced.Rotation = AdvancedRotation(sysConfig.DispCfg[i].DisplayOrientation.Orientation);
            }

            // Index i pairs MonitorCodes[i] with the i-th control; for example index 5 is
            // VCP_H_POSITION and HorizontalPosition.
            Utils.Values[] monitorValues = MonitorValues(advanced.advMonitorSettings);
            for (int i = 0; i < monitorValues.Length; i++)
            {
                uint cur = 0, max = 0;
                MCCS.GetVCP(device, MonitorCodes[i], ref cur, ref max);
                // The minimum is set to 0 while the maximum and current value come from the
                // monitor; cur and max restart at 0 for each control so nothing carries over from
                // the previous one.
                monitorValues[i].MinValue = 0;
                monitorValues[i].MaxValue = max;
                monitorValues[i].CurValue = cur;
                // Clearing bIsChanged marks the fresh values as unedited, so the next write sends
                // only later changes.
                monitorValues[i].bIsChanged = false;
            }
            bool bDegauss = false, bFactoryReset = false;
            MCCS.GetMCCSCaps(device, ref bDegauss, ref bFactoryReset);
            advanced.advMonitorSettings.IsDegaussSupported = bDegauss;
            advanced.advMonitorSettings.IsFactDefSupported = bFactoryReset;

            Utils.Values[] tvValues = TVValues(advanced.advTVSettings);
            // The id passed to TVParam is the array index; all five numbers are zeroed before the
            // query.
            for (uint id = 0; id < tvValues.Length; id++)
            {
                Utils.Values value = tvValues[id];
                value.CurValue = value.MinValue = value.MaxValue = value.DefValue = value.StepValue = 0;
                TVParam.GetTVValue(device, id, ref value.CurValue, ref value.MinValue, ref value.MaxValue, ref value.DefValue, ref value.StepValue);
                value.bIsChanged = false;
            }

            uint flags = 0, pictureAspectRatio = 0, quantizationRange = 0;
            bool bITContent = false;
            // Set to null first, so a device without HDMI data reports null and
            // WriteAdvancedDisplay then skips HDMI.
            advanced.advHDMISettings = null;
            if (Settings.GetHDMI(device, ref flags, ref pictureAspectRatio, ref quantizationRange, ref bITContent))
            {
                advanced.advHDMISettings = new CAdvancedHDMISettings();
                advanced.advHDMISettings.Flags = flags;
                advanced.advHDMISettings.PictureAspectRatio = pictureAspectRatio;
                advanced.advHDMISettings.QuantizationRange = quantizationRange;
                advanced.advHDMISettings.ITContent = bITContent;
            }
        }

        /// <summary>
        /// The tab's arrow tables take 2 for the half turn and 1 / 4 for the quarter turns.
        /// </summary>
        private static uint AdvancedRotation(uint orientation)
        {
            // For example a display turned 270 degrees gives 4; any other orientation not listed
            // gives 0.
            switch (orientation)
            {
                case (uint)ADL_DISPLAY_ROTATION.ROTATION_090:
                    return 1;
                case (uint)ADL_DISPLAY_ROTATION.ROTATION_180:
                    return 2;
                case (uint)ADL_DISPLAY_ROTATION.ROTATION_270:
                    return 4;
                default:
                    return 0;
            }
        }

        private void WriteAdvancedDisplay(CAdvancedDisplaySettings advanced)
        {
            CDevice device = advanced.DeviceID;
            CAdvancedMonitorSettings monitor = advanced.advMonitorSettings;
            Utils.Values[] monitorValues = MonitorValues(monitor);
            // Only controls flagged as changed are written, each to the VCP code at the same
            // index, and the flag is cleared after the write.
            for (int i = 0; i < monitorValues.Length; i++)
            {
                if (monitorValues[i].bIsChanged)
                {
                    MCCS.SetVCP(device, MonitorCodes[i], monitorValues[i].CurValue);
                    monitorValues[i].bIsChanged = false;
                }
            }
            // Degauss is a one-shot request: it sends 1 and resets the flag so it is not repeated.
            if ((uint)BoolValue.GFX_TRUE == monitor.IsDegaussRequired)
            {
                MCCS.SetVCP(device, MCCSConstants.VCP_DEGAUSS, 1);
                monitor.IsDegaussRequired = (uint)BoolValue.GFX_FALSE;
            }

            Utils.Values[] tvValues = TVValues(advanced.advTVSettings);
            // Unlike the monitor loop, every TV control is written on each call, whether or not it
            // changed.
            for (uint id = 0; id < tvValues.Length; id++)
            {
                TVParam.SetTVValue(device, id, tvValues[id].CurValue);
                tvValues[id].bIsChanged = false;
            }

            // HDMI is written only when the last read found HDMI settings; Flags is not sent.
            if (null != advanced.advHDMISettings)
                Settings.SetHDMI(device, advanced.advHDMISettings.PictureAspectRatio, advanced.advHDMISettings.QuantizationRange, advanced.advHDMISettings.ITContent);
        }

        /// <summary>
        /// Must stay in step with MonitorValues: both list 26 entries, and the same index names the
        /// same control in each.
        /// </summary>
        private static readonly byte[] MonitorCodes = new byte[]
        {
            MCCSConstants.VCP_BRIGHTNESS, MCCSConstants.VCP_CONTRAST, MCCSConstants.VCP_TILT,
            MCCSConstants.VCP_H_SIZE, MCCSConstants.VCP_V_SIZE, MCCSConstants.VCP_H_POSITION, MCCSConstants.VCP_V_POSITION,
            MCCSConstants.VCP_VIDEO_GAIN_RED, MCCSConstants.VCP_VIDEO_GAIN_GREEN, MCCSConstants.VCP_VIDEO_GAIN_BLUE,
            MCCSConstants.VCP_BLACK_LEVEL_RED, MCCSConstants.VCP_BLACK_LEVEL_GREEN, MCCSConstants.VCP_BLACK_LEVEL_BLUE,
            MCCSConstants.VCP_PARALLELOGRAM, MCCSConstants.VCP_TRAPEZOID, MCCSConstants.VCP_FOCUS,
            MCCSConstants.VCP_H_CONVERGENCE, MCCSConstants.VCP_V_CONVERGENCE,
            MCCSConstants.VCP_H_PINCUSHION, MCCSConstants.VCP_H_PINCUSHION_BALANCE,
            MCCSConstants.VCP_V_PINCUSHION, MCCSConstants.VCP_V_PINCUSHION_BALANCE,
            MCCSConstants.VCP_H_LINEARITY, MCCSConstants.VCP_H_LINEARITY_BALANCE,
            MCCSConstants.VCP_V_LINEARITY, MCCSConstants.VCP_V_LINEARITY_BALANCE
        };

        /// <summary>
        /// The monitor controls in the order of MonitorCodes.
        /// </summary>
        private static Utils.Values[] MonitorValues(CAdvancedMonitorSettings m)
        {
            // A new array on each call holding the settings' own entries, so loops can walk codes
            // and controls by one index.
            return new Utils.Values[]
            {
                m.Brightness, m.Contrast, m.Tilt,
                m.HorizontalSize, m.VerticalSize, m.HorizontalPosition, m.VerticalPosition,
                m.VideoGainRed, m.VideoGainGreen, m.VideoGainBlue,
                m.VideoBlackRed, m.VideoBlackGreen, m.VideoBlackBlue,
                m.Parallelogram, m.Trapezoid, m.Focus,
                m.MisconvergenceHorizontal, m.MisconvergenceVertical,
                m.PincushionHorizontal, m.PincushionHorizontalBalance,
                m.PincushionVertical, m.PincushionVerticalBalance,
                m.LinearityHorizontal, m.LinearityHorizontalBalance,
                m.LinearityVertical, m.LinearityVerticalBalance
            };
        }

        /// <summary>
        /// The TV controls indexed by TVParam.eTVControl.
        /// </summary>
        private static Utils.Values[] TVValues(CAdvancedTVSettings t)
        {
            // Sixteen entries; each one's position is the control id sent to TVParam, so
            // reordering changes which control a value reaches.
            return new Utils.Values[]
            {
                t.Brightness, t.Contrast, t.Tilt, t.HorizontalSize, t.VerticalSize,
                t.HorizontalPosition, t.VerticalPosition, t.BasicFlicker, t.Saturation, t.Chroma,
                t.Hue, t.Luma, t.Sharpness, t.AdvancedAdaptiveFlickerFilter, t.AdvancedFlickerFilter, t.DotCrawl
            };
        }
        #endregion

        #region Profiles
        /// <summary>
        /// Display profiles hold the configuration and colours, media profiles the media data.
        /// The store keeps copies, so later edits of the request do not change a stored profile.
        /// </summary>
        private void ServeProfiles(CProfilesData profiles)
        {
            // The media category takes the media data path; every other category is handled as a
            // display profile.
            uint category = profiles.uiProfileCategory;
            bool bMedia = (uint)CGDIBuilder.PROFILE_CATEGORY.PROF_CAT_MEDIA == category;
            // An operation not listed below does nothing.
            switch (profiles.uiProfileOps)
            {
                case (uint)CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_GET:
                    // When the stored object does not match the category, the request's settings
                    // stay as they were.
                    object stored = CGDIBuilder.GetProfile(category, profiles.profileName);
                    // Starts false, so a media profile, a missing one or one of the wrong type
                    // leaves it false; it turns true only for a display profile whose devices are
                    // all attached.
                    profiles.bValidProfilesOnly = false;
                    if (bMedia && stored is SrvMediaData)
                    {
                        profiles.mediaSettings.mediaData = CopyMediaData((SrvMediaData)stored);
                    }
                    else if (!bMedia && stored is CProfilesDisplaySettings)
                    {
                        profiles.displaySettings = CopyDisplayProfile((CProfilesDisplaySettings)stored);
                        profiles.bValidProfilesOnly = FitsAttachedDisplays(profiles.displaySettings.sysConfig);
                    }
                    break;
                case (uint)CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_ADD:
                    if (bMedia)
                        CGDIBuilder.AddProfile(category, profiles.profileName, CopyMediaData(profiles.mediaSettings.mediaData));
                    else
                        CGDIBuilder.AddProfile(category, profiles.profileName, CopyDisplayProfile(profiles.displaySettings));
                    break;
                case (uint)CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_RENAME:
                    // Rename and delete act by name only and use no settings data.
                    CGDIBuilder.RenameProfile(category, profiles.profileName, profiles.newProfileName);
                    break;
                case (uint)CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_DELETE:
                    CGDIBuilder.DeleteProfile(category, profiles.profileName);
                    break;
            }
        }

        private static SrvMediaData CopyMediaData(SrvMediaData source)
        {
            SrvMediaData copy = new SrvMediaData();
            // Each of the four video parts is cloned separately so the copy shares none of them
            // with the source; uMediaCaps is copied by assignment.
            copy.cColor = (SrvMediaData.videoColor)source.cColor.Clone();
            copy.cQuality = (SrvMediaData.videoQuality)source.cQuality.Clone();
            copy.cScaling = (SrvMediaData.videoScaling)source.cScaling.Clone();
            copy.cGamut = (SrvMediaData.videoGamut)source.cGamut.Clone();
            copy.uMediaCaps = source.uMediaCaps;
            return copy;
        }

        private static CProfilesDisplaySettings CopyDisplayProfile(CProfilesDisplaySettings source)
        {
            CProfilesDisplaySettings copy = new CProfilesDisplaySettings();
            copy.uiVersion = source.uiVersion;
            copy.uiProfilePreference = source.uiProfilePreference;
            copy.bIsValueChanged = source.bIsValueChanged;
            // The configuration is cloned and each colour slot cloned on its own; null slots are
            // skipped and keep what the new object holds.
            copy.sysConfig = (CDisplayConfig.CSystemConfig)source.sysConfig.Clone();
            for (int i = 0; i < CDisplayConfig.MAX_TARGETS; i++)
            {
                if (null != source.colorData[i])
                    copy.colorData[i] = (CColor)((CColor)source.colorData[i]).Clone();
            }
            return copy;
        }

        /// <summary>
        /// A stored display profile can be applied only while each of its devices is attached.
        /// </summary>
        private bool FitsAttachedDisplays(CDisplayConfig.CSystemConfig sysConfig)
        {
            // The result is used as a bit mask in which device kind k is bit k-1.
            uint attached = m_displayConfig.GetAvailableDevices();
            for (int i = 0; i < sysConfig.OpMode.U16NActiveDevices && i < CDisplayConfig.MAX_TARGETS; i++)
            {
                CDevice device = sysConfig.DispCfg[i].DisplayDev;
                // Kind 0 fails at once; kind 3 tests 1u << 2 = 0x4, so a mask of 0x5 passes and
                // 0x3 fails. One missing device rejects the profile, and a profile with no active
                // devices passes.
                if (0 == device.Kind || 0 == (attached & (1u << (int)(device.Kind - 1))))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
