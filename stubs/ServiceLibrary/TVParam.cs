// Stand-in for the graphics driver's service library: TV output parameters (standard, format,
// overscan, the TV picture controls, full-screen scaling), read from and written to the simulated
// adapter's TV device.
using System;

namespace ServiceLibrary
{
    public class TVParam
    {
        /// <summary>
        /// The TV picture controls, one per adjustable value of the TV page.
        /// </summary>
        public enum eTVControl : uint
        {
            Brightness,
            Contrast,
            Tilt,
            HorizontalSize,
            VerticalSize,
            HorizontalPosition,
            VerticalPosition,
            BasicFlicker,
            Saturation,
            Chroma,
            Hue,
            Luma,
            Sharpness,
            AdvancedAdaptiveFlickerFilter,
            AdvancedFlickerFilter,
            DotCrawl
        }

        public class CVideoParameter
        {
            public CDevice curDevice = new CDevice();
            public bool bIsHDTV;
            public bool bIsComposite;
            public uint u32TVStandard;
            public uint u32AvailableTVStandard;
            public uint u32OverScanX;
            public uint u32OverScanY;
            public uint u32TvFormat;
        }

        /// <summary>
        /// SD standards with 525 lines (NTSC-M, NTSC-J, PAL-M); the others have 625.
        /// </summary>
        private const uint LINES_525 = (1u << 0) | (1u << 1) | (1u << 6);
        private const uint ALL_SD = 0x1FF;

        /// <summary>
        /// Reads the TV standard, format and overscan of curDevice; false when it is not a TV.
        /// </summary>
        public static bool GetVideoParameter(ref CVideoParameter videoParameter)
        {
            SimDevice d = Adapter.Find(videoParameter.curDevice.U32DeviceID);
            if (d == null || d.TV == null)
            {
                return false;
            }
            videoParameter.bIsHDTV = d.TVIsHDTV;
            videoParameter.bIsComposite = d.TVComposite;
            videoParameter.u32TVStandard = d.TVStandard;
            videoParameter.u32AvailableTVStandard = d.TVAvailableStandards;
            videoParameter.u32OverScanX = d.TV[eTVControl.HorizontalSize].Cur;
            videoParameter.u32OverScanY = d.TV[eTVControl.VerticalSize].Cur;
            videoParameter.u32TvFormat = d.TVFormat;
            return true;
        }

        /// <summary>
        /// The standards a TV can switch to from standard: over a composite connection only those
        /// with the same number of lines, otherwise every SD standard.
        /// </summary>
        public static uint GetAvailBits(uint standard, bool isComposite)
        {
            if (!isComposite)
            {
                return ALL_SD;
            }
            return (standard & LINES_525) != 0 ? LINES_525 : ALL_SD & ~LINES_525;
        }

        /// <summary>
        /// Reads one TV control of device; false when the device is not a TV.
        /// </summary>
        public static bool GetTVValue(CDevice device, uint id, ref uint cur, ref uint min, ref uint max, ref uint def, ref uint step)
        {
            SimTVValue value = Find(device, id);
            if (value == null)
            {
                return false;
            }
            cur = value.Cur;
            min = value.Min;
            max = value.Max;
            def = value.Def;
            step = value.Step;
            return true;
        }

        /// <summary>
        /// Sets one TV control; the value is clamped to the control's range.
        /// </summary>
        public static bool SetTVValue(CDevice device, uint id, uint newValue)
        {
            SimTVValue value = Find(device, id);
            if (value == null)
            {
                return false;
            }
            value.Cur = Math.Max(value.Min, Math.Min(value.Max, newValue));
            return true;
        }

        public static bool GetTVFullScreen(CDevice device, ref bool enabled)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || d.TV == null)
            {
                return false;
            }
            enabled = d.TVFullScreen;
            return true;
        }

        public static bool SetTVFullScreen(CDevice device, bool enabled)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || d.TV == null)
            {
                return false;
            }
            d.TVFullScreen = enabled;
            return true;
        }

        private static SimTVValue Find(CDevice device, uint id)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || d.TV == null || !d.TV.ContainsKey((eTVControl)id))
            {
                return null;
            }
            return d.TV[(eTVControl)id];
        }
    }
}
