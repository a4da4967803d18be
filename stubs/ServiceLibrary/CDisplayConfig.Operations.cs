// Stand-in for the graphics driver's service library: CDisplayConfig's requests (read and set the
// configuration, mode lists, optimal and native modes, advised configurations, custom modes),
// each answered from the simulated adapter (Adapter.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ServiceLibrary
{
    public partial class CDisplayConfig
    {
        /// <summary>
        /// Orientation a system configuration may give for "not rotated".
        /// </summary>
        public const uint ORIENTATION_NOT_ROTATED = 8;

        public const uint CUSTOM_MODE_OK = 0;
        /// <summary>Size outside what the device can show at all.</summary>
        public const uint CUSTOM_MODE_OUT_OF_RANGE = 21;
        /// <summary>Larger than the device's native mode (can be forced).</summary>
        public const uint CUSTOM_MODE_ABOVE_NATIVE = 22;
        /// <summary>Rate outside the device's rate range (can be forced).</summary>
        public const uint CUSTOM_MODE_RATE_RANGE = 23;
        /// <summary>Timing whose blanking is shorter than the device needs (can be forced).</summary>
        public const uint CUSTOM_MODE_TIMING = 24;
        public const uint CUSTOM_MODE_BANDWIDTH = 25;
        public const uint CUSTOM_MODE_MEMORY = 26;
        /// <summary>Interlaced mode on a device without interlaced modes, or the device takes no custom modes.</summary>
        public const uint CUSTOM_MODE_NOT_SUPPORTED = 27;

        public class CBasicCustomMode
        {
            public uint U32HActive;
            public uint U32VActive;
            public uint U32RR;
            public uint U32Color;
            public bool BScanType;
            public uint U32TimingAlgo;
            /// <summary>
            /// Underscan in percent of the active size.
            /// </summary>
            public uint U32Underscan;

            public uint U32HEffective
            {
                get { return U32HActive * (100 - Math.Min(U32Underscan, 100u)) / 100; }
            }

            public uint U32VEffective
            {
                get { return U32VActive * (100 - Math.Min(U32Underscan, 100u)) / 100; }
            }

            public bool IsValid
            {
                get { return U32HActive > 0 && U32VActive > 0 && U32RR > 0 && U32Color > 0; }
            }

            public void Assign(CBasicCustomMode src)
            {
                U32HActive = src.U32HActive;
                U32VActive = src.U32VActive;
                U32RR = src.U32RR;
                U32Color = src.U32Color;
                BScanType = src.BScanType;
                U32TimingAlgo = src.U32TimingAlgo;
                U32Underscan = src.U32Underscan;
            }
        }

        /// <summary>
        /// A full timing. The totals, pixel clock (MHz) and horizontal rate (kHz) follow from the
        /// active sizes, porches, syncs and the vertical rate (Hz).
        /// </summary>
        public class CAdvCustomMode
        {
            public uint U32HActive;
            public uint U32VActive;
            public uint U32HFrontPorch;
            public uint U32HBackPorch;
            public uint U32HSyncWidth;
            public uint U32VFrontPorch;
            public uint U32VBackPorch;
            public uint U32VSyncWidth;
            public bool BHSyncPolarity;
            public bool BVSyncPolarity;
            public bool BScanType;
            public double DVScanRate;
            public uint U32Color;

            public uint U32HTotal
            {
                get { return U32HActive + U32HFrontPorch + U32HSyncWidth + U32HBackPorch; }
            }

            public uint U32VTotal
            {
                get { return U32VActive + U32VFrontPorch + U32VSyncWidth + U32VBackPorch; }
            }

            public double DPixelClock
            {
                get { return Math.Round(U32HTotal * (double)U32VTotal * DVScanRate / (BScanType ? 2e6 : 1e6), 2); }
            }

            public double DHScanRate
            {
                get { return U32HTotal == 0 ? 0 : Math.Round(DPixelClock * 1000 / U32HTotal, 2); }
            }

            public bool IsValid
            {
                get { return U32HActive > 0 && U32VActive > 0 && U32HSyncWidth > 0 && U32VSyncWidth > 0 && DVScanRate > 0; }
            }

            internal object MemberwiseCopy()
            {
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// Reads the current topology into the given object: view, active devices in order,
        /// their modes.
        /// </summary>
        public bool GetConfiguration(ref CTopology topology)
        {
            if (topology == null)
            {
                topology = new CTopology();
            }
            topology.PathInfo.Clear();
            topology.OpMode.ViewType = Adapter.ViewType;
            topology.OpMode.U16NActiveDevices = (ushort)Adapter.Active.Count;
            topology.U32NumOfPaths = (uint)Adapter.Active.Count;
            topology.bIsIDDCRotSupported = false;
            for (int i = 0; i < Adapter.Active.Count; i++)
            {
                SimDevice d = Adapter.Find(Adapter.Active[i]);
                CPathInfo path = new CPathInfo();
                path.TargetDevice = d.Device;
                path.SourceID = Adapter.ViewType == eViewType.eCloneView ? 0u : (uint)i;
                path.EModeInfoType = ModeInfoType.FLAGSPARSE;
                path.currentMode.copyMode(ref d.Mode, ref path.currentMode);
                path.optimalMode = Optimal(d);
                topology.PathInfo.Add(path);
            }
            return true;
        }

        /// <summary>
        /// Reads the current configuration with positions, orientation, scaling and TV values.
        /// </summary>
        public bool GetConfiguration(ref CSystemConfig sysConfig)
        {
            if (sysConfig == null)
            {
                sysConfig = new CSystemConfig();
            }
            for (int i = 0; i < MAX_TARGETS; i++)
            {
                sysConfig.DispCfg[i] = new CDispCfg();
            }
            sysConfig.OpMode.ViewType = Adapter.ViewType;
            sysConfig.OpMode.U16NActiveDevices = (ushort)Adapter.Active.Count;
            for (int i = 0; i < Adapter.Active.Count; i++)
            {
                SimDevice d = Adapter.Find(Adapter.Active[i]);
                CDispCfg cfg = sysConfig.DispCfg[i];
                cfg.DisplayDev = d.Device;
                cfg.Resolution.U16HzRes = d.Mode.U16HzRes;
                cfg.Resolution.U16VtRes = d.Mode.U16VtRes;
                cfg.Resolution.U16RefreshRate = d.Mode.U16RefreshRate;
                cfg.Resolution.BInterlaceFlag = d.Mode.BInterlaceFlag;
                cfg.Resolution.U16PixelDepth = d.Mode.U16PixelDepth;
                int width;
                int height;
                d.DesktopSize(out width, out height);
                cfg.Position.ILeft = d.Left;
                cfg.Position.ITop = d.Top;
                cfg.Position.IRight = d.Left + width;
                cfg.Position.IBottom = d.Top + height;
                cfg.DisplayOrientation.Orientation = d.Mode.U16Rotation;
                cfg.Scaling.u32AspectOption = d.Mode.compensationArgs.U16Compensation;
                cfg.Scaling.u32DevCurrentXX = d.Mode.compensationArgs.U16CustomX;
                cfg.Scaling.u32DevCurrentYY = d.Mode.compensationArgs.U16CustomY;
                if (d.TV != null)
                {
                    cfg.Resolution.U32PreferredStandard = d.TVStandard;
                    cfg.Resolution.U32SupportedStandard = d.TVAvailableStandards;
                    cfg.TVParam.bIsHDTV = d.TVIsHDTV;
                    cfg.TVParam.u32TvStandard = d.TVStandard;
                    cfg.TVParam.u32AvbStandard = TVParam.GetAvailBits(d.TVStandard, d.TVComposite);
                    cfg.TVParam.u32TvFormat = d.TVFormat;
                    cfg.TVParam.u32OverScanX = d.TV[TVParam.eTVControl.HorizontalSize].Cur;
                    cfg.TVParam.u32OverScanY = d.TV[TVParam.eTVControl.VerticalSize].Cur;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the operating mode and the active devices in order.
        /// </summary>
        public bool GetConfiguration(ref CConfig config)
        {
            if (config == null)
            {
                config = new CConfig();
            }
            config.ConfigElements = new CConfigElements();
            config.OpMode.ViewType = Adapter.ViewType;
            config.OpMode.U16NActiveDevices = (ushort)Adapter.Active.Count;
            for (int i = 0; i < Adapter.Active.Count; i++)
            {
                config.ConfigElements.Devices[i].U32DeviceID = Adapter.Active[i];
            }
            return true;
        }

        private const uint WM_DISPLAYCHANGE = 0x007E;

        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(uint threadId, EnumThreadWndProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        /// <summary>
        /// Sets the configuration when the devices, view and modes fit (see Adapter.Apply) and
        /// the TV standards asked for are ones the TV offers; otherwise nothing changes and the
        /// answer is false. When the configuration changes, WM_DISPLAYCHANGE is posted to the
        /// calling thread's top-level windows, as Windows does after a driver's change (on
        /// Windows only).
        /// </summary>
        public bool SetConfiguration(CSystemConfig sysConfig)
        {
            List<uint> ids = new List<uint>();
            List<CThreePipe_CMode> modes = new List<CThreePipe_CMode>();
            List<CRectangle> positions = new List<CRectangle>();
            List<SimDevice> devices = new List<SimDevice>();
            for (int i = 0; i < sysConfig.OpMode.U16NActiveDevices && i < MAX_TARGETS; i++)
            {
                devices.Add(Adapter.Find(sysConfig.DispCfg[i].DisplayDev.U32DeviceID));
            }
            CMode common = null;
            if (sysConfig.OpMode.IsClone && !devices.Contains(null))
            {
                common = CommonMode(devices);
            }
            for (int i = 0; i < devices.Count; i++)
            {
                CDispCfg cfg = sysConfig.DispCfg[i];
                ids.Add(cfg.DisplayDev.U32DeviceID);
                CThreePipe_CMode mode = new CThreePipe_CMode();
                SimDevice d = devices[i];
                if (d != null && (cfg.Resolution.U16HzRes == 0 || cfg.Resolution.U16VtRes == 0))
                {
                    // No size asked for: the driver picks the device's native mode, in the clone
                    // view the largest mode all devices show.
                    cfg.Resolution = Native(d);
                    if (common != null)
                    {
                        cfg.Resolution.U16HzRes = common.U16HzRes;
                        cfg.Resolution.U16VtRes = common.U16VtRes;
                        cfg.Resolution.U16RefreshRate = common.U16RefreshRate;
                    }
                }
                mode.U16HzRes = cfg.Resolution.U16HzRes;
                mode.U16VtRes = cfg.Resolution.U16VtRes;
                mode.U16RefreshRate = cfg.Resolution.U16RefreshRate;
                mode.BInterlaceFlag = cfg.Resolution.BInterlaceFlag;
                mode.U16PixelDepth = cfg.Resolution.U16PixelDepth;
                // A system configuration may also say "not rotated" with 8.
                mode.U16Rotation = cfg.DisplayOrientation.Orientation == ORIENTATION_NOT_ROTATED ? (ushort)ADL_DISPLAY_ROTATION.ROTATION_000 : (ushort)cfg.DisplayOrientation.Orientation;
                mode.compensationArgs.U16Compensation = (ushort)cfg.Scaling.u32AspectOption;
                mode.compensationArgs.U16CustomX = (ushort)cfg.Scaling.u32DevCurrentXX;
                mode.compensationArgs.U16CustomY = (ushort)cfg.Scaling.u32DevCurrentYY;
                if (d != null && mode.compensationArgs.U16Compensation == 0)
                {
                    mode.compensationArgs.U16Compensation = d.PreferredScaling;
                }
                if (d != null && d.TV != null && cfg.TVParam.u32TvStandard != 0 && (cfg.TVParam.u32TvStandard & d.TVAvailableStandards) != cfg.TVParam.u32TvStandard)
                {
                    return false;
                }
                modes.Add(mode);
                positions.Add(cfg.Position);
            }
            string before = State();
            if (!Adapter.Apply(sysConfig.OpMode.ViewType, ids, modes, positions))
            {
                return false;
            }
            foreach (uint id in ids)
            {
                SimDevice d = Adapter.Find(id);
                CTVParam tv = sysConfig.DispCfg[ids.IndexOf(id)].TVParam;
                if (d.TV != null && tv.u32TvStandard != 0)
                {
                    d.TVStandard = tv.u32TvStandard;
                    d.TVIsHDTV = tv.bIsHDTV;
                    d.TVFormat = tv.u32TvFormat;
                }
            }
            if (State() != before && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SimDevice first = Adapter.Find(Adapter.Active[0]);
                int width;
                int height;
                first.DesktopSize(out width, out height);
                IntPtr wParam = (IntPtr)first.Mode.U16PixelDepth;
                IntPtr lParam = (IntPtr)(width | (height << 16));
                // Windows itself sends WM_DISPLAYCHANGE to every top-level window after a display
                // mode change. This stub instead posts it, and only to the top-level windows of
                // the thread that called SetConfiguration. Windows on other threads or in other
                // processes get nothing here. The posted message is handled only when this thread
                // next pumps messages, after this call has returned.
                EnumThreadWindows(GetCurrentThreadId(), (hWnd, unused) => { PostMessage(hWnd, WM_DISPLAYCHANGE, wParam, lParam); return true; }, IntPtr.Zero);
            }
            return true;
        }

        /// <summary>
        /// The view, the active devices in order and what each shows (mode, place, TV standard).
        /// </summary>
        private static string State()
        {
            string state = Adapter.ViewType.ToString();
            foreach (uint id in Adapter.Active)
            {
                SimDevice d = Adapter.Find(id);
                state += string.Join(",", id, d.Mode.U16HzRes, d.Mode.U16VtRes, d.Mode.U16RefreshRate, d.Mode.BInterlaceFlag, d.Mode.U16PixelDepth, d.Mode.U16Rotation,
                    d.Mode.compensationArgs.U16Compensation, d.Mode.compensationArgs.U16CustomX, d.Mode.compensationArgs.U16CustomY, d.Left, d.Top, d.TVStandard, d.TVIsHDTV, d.TVFormat) + ";";
            }
            return state;
        }

        /// <summary>
        /// The modes of the path marked PLSPARSE. In the clone view only the sizes every active
        /// device of the topology can show are listed, with the depths and rotations they all
        /// take, and the largest mode they all list is the optimal one.
        /// </summary>
        public bool getGraphicsModes(ref CTopology topology, ref CThreePipe_CSortedModeList modeList)
        {
            CPathInfo requested = topology.PathInfo.Find(p => p.EModeInfoType == ModeInfoType.PLSPARSE);
            SimDevice d = requested == null ? null : Adapter.Find(requested.TargetDevice.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            modeList = new CThreePipe_CSortedModeList();
            List<SimDevice> clone = new List<SimDevice>();
            ushort depthMask = d.DepthMask;
            ushort rotationMask = d.RotationMask;
            foreach (CPathInfo other in topology.OpMode.IsClone ? topology.PathInfo : new List<CPathInfo>())
            {
                SimDevice o = Adapter.Find(other.TargetDevice.U32DeviceID);
                if (o != null)
                {
                    clone.Add(o);
                    depthMask &= o.DepthMask;
                    rotationMask &= o.RotationMask;
                }
            }
            foreach (SimResolution r in Sorted(d))
            {
                if (!clone.TrueForAll(o => o.Find(r.H, r.V, false) != null || o.Find(r.H, r.V, true) != null))
                {
                    modeList.u32flags = 2;
                    continue;
                }
                int index = modeList.FindXYResolutionIndex(r.H, r.V);
                CThreePipe_CSortedMode entry;
                if (index == -1)
                {
                    entry = new CThreePipe_CSortedMode();
                    entry.U16HzRes = r.H;
                    entry.U16VtRes = r.V;
                    modeList.SortedModeList.Add(entry);
                }
                else
                {
                    entry = modeList.SortedModeList[index];
                }
                foreach (ushort rate in r.Rates)
                {
                    CThreePipe_CSortedModeDetails details = new CThreePipe_CSortedModeDetails();
                    details.SupportedRefreshRate.u16RefreshRate = rate;
                    details.SupportedRefreshRate.IsInterlaced = r.Interlaced;
                    details.BIsInterlaced = r.Interlaced;
                    details.U16PixelDepth = depthMask;
                    details.SupportedCompensation.U16Compensation = d.ScalingMask;
                    // A custom scaling starts from the device's current one (100 percent if none).
                    details.SupportedCompensation.U16CustomX = d.Mode.compensationArgs.U16CustomX == 0 ? (ushort)100 : d.Mode.compensationArgs.U16CustomX;
                    details.SupportedCompensation.U16CustomY = d.Mode.compensationArgs.U16CustomY == 0 ? (ushort)100 : d.Mode.compensationArgs.U16CustomY;
                    details.SupportedRotation = rotationMask;
                    if (r.H != d.NativeH || r.V != d.NativeV)
                    {
                        details.PreferredCompensation = new CCompensation();
                        details.PreferredCompensation.U16Compensation = d.PreferredScaling;
                    }
                    entry.ModeInfo.Add(details);
                }
            }
            modeList.optimalMode = Optimal(d);
            CMode common = clone.Count > 0 ? CommonMode(clone) : null;
            if (common != null)
            {
                modeList.optimalMode.U16OptimalHzRes = common.U16HzRes;
                modeList.optimalMode.U16OptimalVtRes = common.U16VtRes;
                modeList.optimalMode.U16OptimalRefreshRate = common.U16RefreshRate;
            }
            return true;
        }

        /// <summary>
        /// The modes of one device with the TV standards it offers (the wizard's lists). For a
        /// device of the current clone view only the sizes every cloned device shows.
        /// </summary>
        public bool getGraphicsModes(CDevice device, ref CSortedModeList modeList)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            bool cloned = Adapter.ViewType == eViewType.eCloneView && Adapter.Active.Contains(d.Id);
            modeList = new CSortedModeList();
            modeList.u32SupportedTVStds = d.TV == null ? 0 : d.TVAvailableStandards;
            foreach (SimResolution r in Sorted(d))
            {
                if (cloned && !Adapter.Active.TrueForAll(id => Adapter.Find(id).Find(r.H, r.V, false) != null || Adapter.Find(id).Find(r.H, r.V, true) != null))
                {
                    continue;
                }
                CSortedMode entry = modeList.SortedModeList.Find(m => m.U16HzRes == r.H && m.U16VtRes == r.V);
                if (entry == null)
                {
                    entry = new CSortedMode();
                    entry.U16HzRes = r.H;
                    entry.U16VtRes = r.V;
                    entry.U32SupportedStandard = modeList.u32SupportedTVStds;
                    modeList.SortedModeList.Add(entry);
                }
                foreach (ushort rate in r.Rates)
                {
                    CScanRate scanRate = new CScanRate();
                    scanRate.u16RefreshRate = rate;
                    scanRate.IsInterlaced = r.Interlaced;
                    entry.ScanRateList.Add(scanRate);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the optimal (native) mode of one path of the topology.
        /// </summary>
        public bool GetOptimalMode(ref CTopology topology, int path)
        {
            if (path < 0 || path >= topology.PathInfo.Count)
            {
                return false;
            }
            SimDevice d = Adapter.Find(topology.PathInfo[path].TargetDevice.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            topology.PathInfo[path].optimalMode = Optimal(d);
            return true;
        }

        /// <summary>
        /// The native mode of DisplayDev; false for a device that is not attached.
        /// </summary>
        public bool GetDisplayDeviceInfo(ref CDeviceInfo deviceInfo)
        {
            SimDevice d = Adapter.Find(deviceInfo.DisplayDev.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            deviceInfo.NativeMode = Native(d);
            return true;
        }

        /// <summary>
        /// Advises a configuration for the view and devices of InSysConfig: in the clone view
        /// the largest size all devices show, otherwise each device's native mode. False when the
        /// devices or their number do not fit the view. Unless bIsCfgOnly, the advised
        /// configuration is also set.
        /// </summary>
        public bool ValidateAdviseConfigMode(ref CValidateAdviceCfgMode configInfo)
        {
            CSystemConfig input = configInfo.InSysConfig;
            int count = input.OpMode.U16NActiveDevices;
            if (!Adapter.CountFits(input.OpMode.ViewType, count))
            {
                return false;
            }
            List<SimDevice> devices = new List<SimDevice>();
            for (int i = 0; i < count; i++)
            {
                SimDevice d = Adapter.Find(input.DispCfg[i].DisplayDev.U32DeviceID);
                if (d == null || devices.Contains(d))
                {
                    return false;
                }
                devices.Add(d);
            }
            CSystemConfig output = new CSystemConfig();
            output.OpMode.ViewType = input.OpMode.ViewType;
            output.OpMode.U16NActiveDevices = (ushort)count;
            CMode common = null;
            if (input.OpMode.IsClone)
            {
                common = CommonMode(devices);
                if (common == null)
                {
                    return false;
                }
            }
            int left = 0;
            for (int i = 0; i < count; i++)
            {
                CDispCfg cfg = output.DispCfg[i];
                cfg.DisplayDev = devices[i].Device;
                cfg.Resolution = Native(devices[i]);
                if (common != null)
                {
                    cfg.Resolution.U16HzRes = common.U16HzRes;
                    cfg.Resolution.U16VtRes = common.U16VtRes;
                    cfg.Resolution.U16RefreshRate = common.U16RefreshRate;
                }
                cfg.Scaling.u32AspectOption = devices[i].PreferredScaling;
                cfg.Position.ILeft = input.OpMode.IsExtended ? left : 0;
                cfg.Position.IRight = cfg.Position.ILeft + cfg.Resolution.U16HzRes;
                cfg.Position.IBottom = cfg.Resolution.U16VtRes;
                left += cfg.Resolution.U16HzRes;
            }
            configInfo.OutSysConfig = output;
            if (!configInfo.bIsCfgOnly)
            {
                return SetConfiguration(output);
            }
            return true;
        }

        /// <summary>
        /// Every view the attached devices allow, with every ordered choice of devices for each
        /// number of active devices.
        /// </summary>
        public bool GetAvailableConfigs(ref CAvailableConfigs configs)
        {
            configs = new CAvailableConfigs();
            List<SimDevice> attached = Adapter.Devices;
            foreach (eViewType view in new eViewType[] { eViewType.eSingleView, eViewType.eCloneView, eViewType.eExtendedView })
            {
                CAvailableViewType viewType = new CAvailableViewType();
                viewType.ViewType = view;
                for (int count = 1; count <= Math.Min(attached.Count, Adapter.MAX_ACTIVE); count++)
                {
                    if (!Adapter.CountFits(view, count))
                    {
                        continue;
                    }
                    CAvailableViews views = new CAvailableViews();
                    views.u16NActiveDevices = (ushort)count;
                    AddOrders(attached, new List<uint>(), count, views.ViewList);
                    viewType.AvailableViewsList.Add(views);
                }
                if (viewType.AvailableViewsList.Count > 0)
                {
                    configs.AvailableViewTypesList.Add(viewType);
                }
            }
            return true;
        }

        private static void AddOrders(List<SimDevice> attached, List<uint> chosen, int count, List<CConfigElements> list)
        {
            if (chosen.Count == count)
            {
                CConfigElements elements = new CConfigElements();
                for (int i = 0; i < count; i++)
                {
                    elements.Devices[i].U32DeviceID = chosen[i];
                }
                list.Add(elements);
                return;
            }
            foreach (SimDevice d in attached)
            {
                if (!chosen.Contains(d.Id))
                {
                    chosen.Add(d.Id);
                    AddOrders(attached, chosen, count, list);
                    chosen.RemoveAt(chosen.Count - 1);
                }
            }
        }

        /// <summary>
        /// The kinds of the attached devices: bit (kind - 1) for each (CDevice.KIND_...).
        /// </summary>
        public uint GetAvailableDevices()
        {
            uint mask = 0;
            foreach (SimDevice d in Adapter.Devices)
            {
                mask |= 1u << (int)(d.Device.Kind - 1);
            }
            return mask;
        }

        /// <summary>
        /// The panel's power-saving backlight modulation (MBM): supported and on.
        /// </summary>
        public bool GetMBM(CDevice device, ref CheckBoxFeature mbm)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            mbm.bSupported = d.MBMSupported;
            mbm.bEnabled = d.MBMEnabled;
            return true;
        }

        public bool SetMBM(CDevice device, bool enable)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.MBMSupported)
            {
                return false;
            }
            d.MBMEnabled = enable;
            return true;
        }

        /// <summary>
        /// Custom mode support of a device and the timing standards a basic mode can use
        /// (U32TimingAlgo is the index into them).
        /// </summary>
        public bool GetCustomModeSupport(CDevice device, ref bool basicSupported, ref bool advancedSupported, ref bool interlacedSupported, List<string> standards)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            basicSupported = d.CustomModesSupported;
            advancedSupported = d.CustomModesSupported;
            interlacedSupported = d.CustomModesSupported && d.InterlaceSupported;
            standards.Clear();
            if (d.CustomModesSupported)
            {
                standards.Add("CVT");
                standards.Add("CVT-RB");
                standards.Add("GTF");
            }
            return true;
        }

        /// <summary>
        /// The custom modes added from the basic page (advanced false) or the advanced page.
        /// </summary>
        public List<CBasicCustomMode> GetCustomModes(CDevice device, bool advanced)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            List<CBasicCustomMode> modes = new List<CBasicCustomMode>();
            if (d == null)
            {
                return modes;
            }
            foreach (SimCustomMode m in d.CustomModes)
            {
                if (m.Advanced == advanced)
                {
                    CBasicCustomMode copy = new CBasicCustomMode();
                    copy.Assign(m.Mode);
                    modes.Add(copy);
                }
            }
            return modes;
        }

        /// <summary>
        /// The full timing of a custom mode of the device (found by size, rate, depth and scan type).
        /// </summary>
        public bool GetCustomModeTiming(CDevice device, CBasicCustomMode mode, ref CAdvCustomMode timing)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            SimCustomMode found = d == null ? null : d.CustomModes.Find(m => SameMode(m.Mode, mode));
            if (found == null)
            {
                return false;
            }
            timing = (CAdvCustomMode)found.Timing.MemberwiseCopy();
            return true;
        }

        /// <summary>
        /// Adds a custom mode from the basic page; its timing is worked out from the sizes, the
        /// rate and the timing standard. Returns one of the CUSTOM_MODE_ codes.
        /// </summary>
        public uint AddCustomMode(CDevice device, CBasicCustomMode mode, bool force)
        {
            CAdvCustomMode timing = new CAdvCustomMode();
            timing.U32HActive = mode.U32HEffective;
            timing.U32VActive = mode.U32VEffective;
            uint hBlank = mode.U32TimingAlgo == 1 ? 160u : (mode.U32HEffective / 5 + 7) / 8 * 8;
            timing.U32HFrontPorch = hBlank / 4;
            timing.U32HSyncWidth = hBlank / 8;
            timing.U32HBackPorch = hBlank - timing.U32HFrontPorch - timing.U32HSyncWidth;
            timing.U32VFrontPorch = 3;
            timing.U32VSyncWidth = 5;
            timing.U32VBackPorch = Math.Max(6u, mode.U32VEffective / 40);
            timing.DVScanRate = mode.U32RR;
            timing.BScanType = mode.BScanType;
            timing.BVSyncPolarity = mode.U32TimingAlgo != 1;
            timing.U32Color = mode.U32Color;
            CBasicCustomMode stored = new CBasicCustomMode();
            stored.Assign(mode);
            return AddCustom(device, stored, timing, false, force);
        }

        /// <summary>
        /// Adds a custom mode from the advanced page (a full timing). Returns one of the
        /// CUSTOM_MODE_ codes.
        /// </summary>
        public uint AddCustomMode(CDevice device, CAdvCustomMode timing, bool force)
        {
            CBasicCustomMode mode = new CBasicCustomMode();
            mode.U32HActive = timing.U32HActive;
            mode.U32VActive = timing.U32VActive;
            mode.U32RR = (uint)Math.Round(timing.DVScanRate);
            mode.U32Color = timing.U32Color;
            mode.BScanType = timing.BScanType;
            return AddCustom(device, mode, (CAdvCustomMode)timing.MemberwiseCopy(), true, force);
        }

        /// <summary>
        /// Removes the index-th custom mode of the basic (advanced false) or advanced page.
        /// </summary>
        public bool RemoveCustomMode(CDevice device, int index, bool advanced)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            List<SimCustomMode> page = d.CustomModes.FindAll(m => m.Advanced == advanced);
            if (index < 0 || index >= page.Count)
            {
                return false;
            }
            d.CustomModes.Remove(page[index]);
            SimResolution r = page[index].Resolution;
            if (page[index].AddedRate && !d.CustomModes.Exists(m => m.Resolution == r && m.Mode.U32RR == page[index].Mode.U32RR))
            {
                List<ushort> rates = new List<ushort>(r.Rates);
                rates.Remove((ushort)page[index].Mode.U32RR);
                r.Rates = rates.ToArray();
                if (r.Rates.Length == 0)
                {
                    d.Modes.Remove(r);
                }
            }
            return true;
        }

        private uint AddCustom(CDevice device, CBasicCustomMode mode, CAdvCustomMode timing, bool advanced, bool force)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.CustomModesSupported || (mode.BScanType && !d.InterlaceSupported))
            {
                return CUSTOM_MODE_NOT_SUPPORTED;
            }
            if (!mode.IsValid || !timing.IsValid || timing.U32HActive < 320 || timing.U32VActive < 200 || timing.U32HActive > d.MaxH || timing.U32VActive > d.MaxV)
            {
                return CUSTOM_MODE_OUT_OF_RANGE;
            }
            if (timing.DPixelClock > d.MaxPixelClock)
            {
                return CUSTOM_MODE_BANDWIDTH;
            }
            if ((ulong)timing.U32HActive * timing.U32VActive * (mode.U32Color / 8) > Adapter.VideoMemory)
            {
                return CUSTOM_MODE_MEMORY;
            }
            if (!force)
            {
                if (timing.U32HActive > d.NativeH || timing.U32VActive > d.NativeV)
                {
                    return CUSTOM_MODE_ABOVE_NATIVE;
                }
                if (mode.U32RR < d.MinRate || mode.U32RR > d.MaxRate)
                {
                    return CUSTOM_MODE_RATE_RANGE;
                }
                if (advanced && (timing.U32HTotal - timing.U32HActive < 80 || timing.U32VTotal - timing.U32VActive < 6))
                {
                    return CUSTOM_MODE_TIMING;
                }
            }
            if (d.CustomModes.Exists(m => SameMode(m.Mode, mode)))
            {
                return CUSTOM_MODE_OK;
            }
            SimCustomMode custom = new SimCustomMode();
            custom.Mode = mode;
            custom.Timing = timing;
            custom.Advanced = advanced;
            custom.Resolution = d.Find((ushort)timing.U32HActive, (ushort)timing.U32VActive, mode.BScanType);
            if (custom.Resolution == null)
            {
                custom.Resolution = new SimResolution((ushort)timing.U32HActive, (ushort)timing.U32VActive, mode.BScanType);
                d.Modes.Add(custom.Resolution);
            }
            custom.AddedRate = !SimDevice.HasRate(custom.Resolution, (ushort)mode.U32RR);
            if (custom.AddedRate)
            {
                List<ushort> rates = new List<ushort>(custom.Resolution.Rates);
                rates.Add((ushort)mode.U32RR);
                rates.Sort();
                custom.Resolution.Rates = rates.ToArray();
            }
            d.CustomModes.Add(custom);
            return CUSTOM_MODE_OK;
        }

        private static bool SameMode(CBasicCustomMode a, CBasicCustomMode b)
        {
            return a.U32HEffective == b.U32HEffective && a.U32VEffective == b.U32VEffective && a.U32RR == b.U32RR && a.U32Color == b.U32Color && a.BScanType == b.BScanType;
        }

        /// <summary>
        /// The largest progressive mode (size and rate) every device lists, or null.
        /// </summary>
        private static CMode CommonMode(List<SimDevice> devices)
        {
            CMode common = null;
            foreach (SimResolution r in Sorted(devices[0]))
            {
                foreach (ushort rate in r.Interlaced ? new ushort[0] : r.Rates)
                {
                    if (devices.TrueForAll(d => d.Find(r.H, r.V, false) != null && Array.IndexOf(d.Find(r.H, r.V, false).Rates, rate) >= 0))
                    {
                        common = new CMode();
                        common.U16HzRes = r.H;
                        common.U16VtRes = r.V;
                        common.U16RefreshRate = rate;
                    }
                }
            }
            return common;
        }

        private static List<SimResolution> Sorted(SimDevice d)
        {
            List<SimResolution> list = new List<SimResolution>(d.Modes);
            list.Sort((a, b) => a.H != b.H ? a.H.CompareTo(b.H) : a.V != b.V ? a.V.CompareTo(b.V) : a.Interlaced.CompareTo(b.Interlaced));
            return list;
        }

        private static COptimalMode Optimal(SimDevice d)
        {
            COptimalMode optimal = new COptimalMode();
            optimal.U16OptimalHzRes = d.NativeH;
            optimal.U16OptimalVtRes = d.NativeV;
            optimal.U16OptimalRefreshRate = d.NativeRate;
            optimal.U16OptimalPixelDepth = 32;
            optimal.U16OptimalRotation = (ushort)ADL_DISPLAY_ROTATION.ROTATION_000;
            optimal.OptimalCompensation.U16Compensation = d.PreferredScaling;
            optimal.OptimalCompensation.U16CustomX = 100;
            optimal.OptimalCompensation.U16CustomY = 100;
            return optimal;
        }

        private static CMode Native(SimDevice d)
        {
            CMode mode = new CMode();
            mode.U16HzRes = d.NativeH;
            mode.U16VtRes = d.NativeV;
            mode.U16RefreshRate = d.NativeRate;
            mode.U16PixelDepth = 32;
            if (d.TV != null)
            {
                mode.U32SupportedStandard = d.TVAvailableStandards;
                mode.U32PreferredStandard = d.TVStandard;
            }
            return mode;
        }
    }
}
