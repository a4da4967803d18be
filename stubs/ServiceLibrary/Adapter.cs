// Stand-in for the graphics driver itself: one simulated adapter with its display devices and
// the state the driver keeps for them (topology, modes, positions, colour, custom modes, monitor
// control, TV and HDMI values). Every service-library class reads and changes this one state.
using System;
using System.Collections.Generic;

namespace ServiceLibrary
{
    internal class SimResolution
    {
        public ushort H;
        public ushort V;
        public ushort[] Rates;
        public bool Interlaced;

        public SimResolution(ushort h, ushort v, bool interlaced, params ushort[] rates)
        {
            H = h;
            V = v;
            Interlaced = interlaced;
            Rates = rates;
        }
    }

    /// <summary>
    /// One monitor-control (MCCS VCP) continuous control: current, maximum and factory value.
    /// </summary>
    internal class SimVcp
    {
        public uint Cur;
        public uint Max;
        public uint Factory;

        public SimVcp(uint max, uint factory)
        {
            Max = max;
            Cur = factory;
            Factory = factory;
        }
    }

    /// <summary>
    /// One TV picture parameter with its range, step and default.
    /// </summary>
    internal class SimTVValue
    {
        public uint Min;
        public uint Max;
        public uint Step;
        public uint Def;
        public uint Cur;

        public SimTVValue(uint min, uint max, uint step, uint def)
        {
            Min = min;
            Max = max;
            Step = step;
            Def = def;
            Cur = def;
        }
    }

    /// <summary>
    /// A custom mode the user added to a device: the mode, its full timing and which page
    /// (basic or advanced) added it.
    /// </summary>
    internal class SimCustomMode
    {
        public CDisplayConfig.CBasicCustomMode Mode;
        public CDisplayConfig.CAdvCustomMode Timing;
        public bool Advanced;
        public SimResolution Resolution;
        /// <summary>
        /// False when the device already listed the mode's rate before it was added.
        /// </summary>
        public bool AddedRate;
    }

    internal class SimDevice
    {
        public uint Id;
        public List<SimResolution> Modes = new List<SimResolution>();
        public ushort NativeH;
        public ushort NativeV;
        public ushort NativeRate;
        public ushort DepthMask = 0x0C;
        public ushort RotationMask;
        public ushort ScalingMask = (ushort)ADL_DISPLAY_SCALING.NO_SCALING;
        public ushort PreferredScaling = (ushort)ADL_DISPLAY_SCALING.NO_SCALING;
        public ushort MinRate;
        public ushort MaxRate;
        public ushort MaxH;
        public ushort MaxV;
        public double MaxPixelClock;
        public bool InterlaceSupported;
        public bool CustomModesSupported;

        // current state
        public CDisplayConfig.CThreePipe_CMode Mode = new CDisplayConfig.CThreePipe_CMode();
        public int Left;
        public int Top;
        public int[][] Color = new int[5][];
        public bool GammaSupported = true;
        public bool HLSSupported;
        public bool GamutSupported;
        public bool GamutEnabled;
        public uint GamutLevel = 5;
        public bool MBMSupported;
        public bool MBMEnabled;
        public uint ColorimetryType;
        public bool ColorimetryEnabled;
        public List<SimCustomMode> CustomModes = new List<SimCustomMode>();
        public Dictionary<byte, SimVcp> Vcp;
        public bool DegaussSupported;
        public bool FactoryResetSupported;
        public Dictionary<TVParam.eTVControl, SimTVValue> TV;
        public uint TVStandard;
        public uint TVAvailableStandards;
        public bool TVComposite;
        public bool TVIsHDTV;
        public uint TVFormat;
        public bool TVFullScreen;
        public bool HDMI;
        public uint HDMIPictureAspectRatio;
        public uint HDMIQuantizationRange;
        public bool HDMIITContent;

        public SimDevice(uint id)
        {
            Id = id;
            ResetColor();
        }

        public CDevice Device
        {
            get { return new CDevice(Id); }
        }

        public void ResetColor()
        {
            for (int c = 0; c < Color.Length; c++)
            {
                Color[c] = new int[3];
                for (int i = 0; i < 3; i++)
                {
                    Color[c][i] = ColorInfo.Ranges[c, 2];
                }
            }
        }

        /// <summary>
        /// The listed resolution with that size and scan type, or null.
        /// </summary>
        public SimResolution Find(ushort h, ushort v, bool interlaced)
        {
            foreach (SimResolution r in Modes)
            {
                if (r.H == h && r.V == v && r.Interlaced == interlaced)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the device lists the mode: size, rate, depth, rotation and scaling.
        /// </summary>
        public bool Supports(CDisplayConfig.CThreePipe_CMode mode)
        {
            SimResolution r = Find(mode.U16HzRes, mode.U16VtRes, mode.BInterlaceFlag);
            if (r == null || !HasRate(r, mode.U16RefreshRate))
            {
                return false;
            }
            if (0 == (DepthMask & DepthBit(mode.U16PixelDepth)))
            {
                return false;
            }
            if ((RotationMask & mode.U16Rotation) != mode.U16Rotation)
            {
                return false;
            }
            ushort compensation = mode.compensationArgs == null ? (ushort)0 : mode.compensationArgs.U16Compensation;
            return (ScalingMask & compensation) == compensation;
        }

        public static bool HasRate(SimResolution r, ushort rate)
        {
            foreach (ushort listed in r.Rates)
            {
                if (listed == rate)
                {
                    return true;
                }
            }
            return false;
        }

        public static ushort DepthBit(ushort depth)
        {
            ushort bit = 0;
            for (int i = 0; i < 4; i++)
            {
                if ((4 << i) == depth)
                {
                    bit = (ushort)(1 << i);
                }
            }
            return bit;
        }

        /// <summary>
        /// Width and height on the desktop: a quarter turn swaps them.
        /// </summary>
        public void DesktopSize(out int width, out int height)
        {
            bool quarter = Mode.U16Rotation == (ushort)ADL_DISPLAY_ROTATION.ROTATION_090 || Mode.U16Rotation == (ushort)ADL_DISPLAY_ROTATION.ROTATION_270;
            width = quarter ? Mode.U16VtRes : Mode.U16HzRes;
            height = quarter ? Mode.U16HzRes : Mode.U16VtRes;
        }
    }

    /// <summary>
    /// The simulated adapter. It starts with the built-in panel alone (single view) and the other
    /// three devices connected, as after a fresh boot.
    /// </summary>
    internal static class Adapter
    {
        public const uint LFP = 0x301;
        public const uint CRT = 0x101;
        public const uint HDMI = 0x401;
        public const uint TV = 0x201;
        public const int MAX_ACTIVE = 3;
        public const uint FAMILY = 0x10;

        public static List<SimDevice> Devices = new List<SimDevice>();
        public static eViewType ViewType;
        public static List<uint> Active = new List<uint>();
        public static ulong VideoMemory = 64UL * 1024 * 1024;

        static Adapter()
        {
            SimDevice lfp = new SimDevice(LFP);
            lfp.Modes.Add(new SimResolution(800, 600, false, 60));
            lfp.Modes.Add(new SimResolution(1024, 768, false, 60));
            lfp.Modes.Add(new SimResolution(1280, 800, false, 60));
            lfp.Modes.Add(new SimResolution(1280, 1024, false, 60));
            lfp.Modes.Add(new SimResolution(1440, 900, false, 60, 40));
            lfp.NativeH = 1440;
            lfp.NativeV = 900;
            lfp.NativeRate = 60;
            lfp.RotationMask = (ushort)(ADL_DISPLAY_ROTATION.ROTATION_090 | ADL_DISPLAY_ROTATION.ROTATION_180 | ADL_DISPLAY_ROTATION.ROTATION_270);
            lfp.ScalingMask = (ushort)(ADL_DISPLAY_SCALING.ASPEXT_RATIO | ADL_DISPLAY_SCALING.CENTER_IMAGE | ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION | ADL_DISPLAY_SCALING.CUSTOM_SCALING);
            lfp.PreferredScaling = (ushort)ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION;
            lfp.MinRate = 40;
            lfp.MaxRate = 60;
            lfp.MaxH = 1440;
            lfp.MaxV = 900;
            lfp.MaxPixelClock = 120;
            lfp.HLSSupported = true;
            lfp.GamutSupported = true;
            lfp.MBMSupported = true;
            lfp.CustomModesSupported = true;
            Devices.Add(lfp);

            SimDevice crt = new SimDevice(CRT);
            crt.Modes.Add(new SimResolution(640, 480, false, 60, 75, 85));
            crt.Modes.Add(new SimResolution(800, 600, false, 60, 75, 85));
            crt.Modes.Add(new SimResolution(1024, 768, false, 60, 75, 85));
            crt.Modes.Add(new SimResolution(1280, 1024, false, 60, 75));
            crt.Modes.Add(new SimResolution(1600, 1200, false, 60));
            crt.NativeH = 1280;
            crt.NativeV = 1024;
            crt.NativeRate = 75;
            crt.DepthMask = 0x0E;
            crt.MinRate = 50;
            crt.MaxRate = 85;
            crt.MaxH = 1600;
            crt.MaxV = 1200;
            crt.MaxPixelClock = 165;
            crt.InterlaceSupported = true;
            crt.CustomModesSupported = true;
            crt.Vcp = new Dictionary<byte, SimVcp>();
            foreach (byte code in MCCSConstants.ContinuousControls)
            {
                crt.Vcp[code] = new SimVcp(100, 50);
            }
            crt.Vcp[MCCSConstants.VCP_CONTRAST] = new SimVcp(100, 75);
            crt.Vcp[MCCSConstants.VCP_H_POSITION] = new SimVcp(255, 128);
            crt.Vcp[MCCSConstants.VCP_V_POSITION] = new SimVcp(255, 128);
            crt.DegaussSupported = true;
            crt.FactoryResetSupported = true;
            Devices.Add(crt);

            SimDevice hdmi = new SimDevice(HDMI);
            hdmi.Modes.Add(new SimResolution(640, 480, false, 60));
            hdmi.Modes.Add(new SimResolution(720, 480, false, 60));
            hdmi.Modes.Add(new SimResolution(800, 600, false, 60));
            hdmi.Modes.Add(new SimResolution(1024, 768, false, 60));
            hdmi.Modes.Add(new SimResolution(1280, 720, false, 50, 60));
            hdmi.Modes.Add(new SimResolution(1920, 1080, true, 25, 30));
            hdmi.Modes.Add(new SimResolution(1920, 1080, false, 24, 50, 60));
            hdmi.NativeH = 1920;
            hdmi.NativeV = 1080;
            hdmi.NativeRate = 60;
            hdmi.ScalingMask = (ushort)(ADL_DISPLAY_SCALING.NO_SCALING | ADL_DISPLAY_SCALING.ASPEXT_RATIO | ADL_DISPLAY_SCALING.CENTER_IMAGE);
            hdmi.MinRate = 24;
            hdmi.MaxRate = 60;
            hdmi.MaxH = 1920;
            hdmi.MaxV = 1080;
            hdmi.MaxPixelClock = 165;
            hdmi.InterlaceSupported = true;
            hdmi.HDMI = true;
            hdmi.HDMIPictureAspectRatio = 2;
            hdmi.ColorimetryType = 0x1;
            Devices.Add(hdmi);

            SimDevice tv = new SimDevice(TV);
            tv.Modes.Add(new SimResolution(640, 480, false, 60));
            tv.Modes.Add(new SimResolution(720, 480, false, 60));
            tv.Modes.Add(new SimResolution(800, 600, false, 60));
            tv.Modes.Add(new SimResolution(1024, 768, false, 60));
            tv.NativeH = 720;
            tv.NativeV = 480;
            tv.NativeRate = 60;
            tv.GammaSupported = false;
            tv.ScalingMask = (ushort)ADL_DISPLAY_SCALING.NO_SCALING;
            tv.MinRate = 60;
            tv.MaxRate = 60;
            tv.MaxH = 1024;
            tv.MaxV = 768;
            tv.MaxPixelClock = 40;
            tv.TVStandard = 1u << 0;
            tv.TVAvailableStandards = 0x1FF;
            tv.TVComposite = true;
            tv.TV = new Dictionary<TVParam.eTVControl, SimTVValue>();
            foreach (TVParam.eTVControl p in Enum.GetValues(typeof(TVParam.eTVControl)))
            {
                tv.TV[p] = new SimTVValue(0, 100, 1, 50);
            }
            tv.TV[TVParam.eTVControl.HorizontalPosition] = new SimTVValue(0, 40, 2, 20);
            tv.TV[TVParam.eTVControl.VerticalPosition] = new SimTVValue(0, 40, 2, 20);
            tv.TV[TVParam.eTVControl.HorizontalSize] = new SimTVValue(0, 20, 1, 10);
            tv.TV[TVParam.eTVControl.VerticalSize] = new SimTVValue(0, 20, 1, 10);
            tv.TV[TVParam.eTVControl.DotCrawl] = new SimTVValue(0, 1, 1, 0);
            Devices.Add(tv);

            foreach (SimDevice d in Devices)
            {
                SetNative(d);
            }
            ViewType = eViewType.eSingleView;
            Active.Add(LFP);
        }

        private static void SetNative(SimDevice d)
        {
            d.Mode = new CDisplayConfig.CThreePipe_CMode();
            d.Mode.U16HzRes = d.NativeH;
            d.Mode.U16VtRes = d.NativeV;
            d.Mode.U16RefreshRate = d.NativeRate;
            d.Mode.U16PixelDepth = 32;
            d.Mode.U16Rotation = (ushort)ADL_DISPLAY_ROTATION.ROTATION_000;
            d.Mode.compensationArgs.U16Compensation = d.PreferredScaling;
            d.Left = 0;
            d.Top = 0;
        }

        /// <summary>
        /// The connected device with that ID, or null.
        /// </summary>
        public static SimDevice Find(uint id)
        {
            return Devices.Find(d => d.Id == id);
        }

        /// <summary>
        /// Number of devices a view shows: single one, clone and extended two or three.
        /// </summary>
        public static bool CountFits(eViewType view, int count)
        {
            if (view == eViewType.eSingleView)
            {
                return count == 1;
            }
            if (view == eViewType.eCloneView || view == eViewType.eExtendedView)
            {
                return count >= 2 && count <= MAX_ACTIVE;
            }
            return false;
        }

        /// <summary>
        /// Checks a requested configuration (view, devices in order, one mode each) against the
        /// devices and views; on success it becomes the adapter state. Positions apply in the
        /// extended view only. Returns false and changes nothing when anything does not fit.
        /// </summary>
        public static bool Apply(eViewType view, List<uint> ids, List<CDisplayConfig.CThreePipe_CMode> modes, List<CDisplayConfig.CRectangle> positions)
        {
            if (!CountFits(view, ids.Count) || modes.Count != ids.Count)
            {
                return false;
            }
            for (int i = 0; i < ids.Count; i++)
            {
                SimDevice d = Find(ids[i]);
                if (d == null || ids.IndexOf(ids[i]) != i || !d.Supports(modes[i]))
                {
                    return false;
                }
                // A clone shows one desktop, so every device runs the same size.
                if (view == eViewType.eCloneView && (modes[i].U16HzRes != modes[0].U16HzRes || modes[i].U16VtRes != modes[0].U16VtRes))
                {
                    return false;
                }
            }
            ulong memory = 0;
            for (int i = 0; i < ids.Count; i++)
            {
                if (view != eViewType.eCloneView || i == 0)
                {
                    memory += (ulong)modes[i].U16HzRes * modes[i].U16VtRes * (ulong)(modes[i].U16PixelDepth / 8);
                }
            }
            if (memory > VideoMemory)
            {
                return false;
            }

            int left = 0;
            for (int i = 0; i < ids.Count; i++)
            {
                SimDevice d = Find(ids[i]);
                CDisplayConfig.CThreePipe_CMode mode = new CDisplayConfig.CThreePipe_CMode();
                CDisplayConfig.CThreePipe_CMode requested = modes[i];
                mode.copyMode(ref requested, ref mode);
                d.Mode = mode;
                int width;
                int height;
                d.DesktopSize(out width, out height);
                if (view == eViewType.eExtendedView && positions != null && positions[i] != null && (positions[i].IRight - positions[i].ILeft) > 0)
                {
                    d.Left = positions[i].ILeft;
                    d.Top = positions[i].ITop;
                }
                else if (view == eViewType.eExtendedView)
                {
                    d.Left = left;
                    d.Top = 0;
                }
                else
                {
                    d.Left = 0;
                    d.Top = 0;
                }
                left += width;
            }
            ViewType = view;
            Active = new List<uint>(ids);
            return true;
        }
    }
}
