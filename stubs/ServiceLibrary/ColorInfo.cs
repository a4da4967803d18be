// Stand-in for the graphics driver's service library: the colour settings of a display
// (gamma, brightness, contrast per channel; hue and saturation; gamut expansion) and the gamma
// ramp the driver computes from them. Get/Set read and change the simulated adapter's device.
using System;

namespace ServiceLibrary
{
    public class CheckBoxFeature : ICloneable
    {
        public bool bSupported;
        public bool bEnabled;
        public bool bDefault;

        /// <summary>
        /// Marks the feature as supported.
        /// </summary>
        public void Set()
        {
            bSupported = true;
        }

        public void Clear()
        {
            bSupported = false;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class GamutExpansion : CheckBoxFeature
    {
        public uint GamutExpansionLevel;
    }

    /// <summary>
    /// One colour property with a value per channel (red, green, blue) and its range.
    /// </summary>
    public class ColorFeature : ICloneable
    {
        public int[] I32CurrentValues = new int[3];
        public int I32DefaultValue;
        public int I32MinValue;
        public int I32MaxValue;

        public bool IsSetToDefault()
        {
            foreach (int value in I32CurrentValues)
            {
                if (value != I32DefaultValue)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsAllColorChannelsValueSame()
        {
            return I32CurrentValues[0] == I32CurrentValues[1] && I32CurrentValues[1] == I32CurrentValues[2];
        }

        public object Clone()
        {
            ColorFeature clone = (ColorFeature)MemberwiseClone();
            clone.I32CurrentValues = (int[])I32CurrentValues.Clone();
            return clone;
        }
    }

    /// <summary>
    /// The 256-entry lookup table per channel the display hardware applies (0..65535).
    /// </summary>
    public class GammaRamp : ICloneable
    {
        public ushort[] Red = new ushort[256];
        public ushort[] Green = new ushort[256];
        public ushort[] Blue = new ushort[256];

        public object Clone()
        {
            GammaRamp clone = new GammaRamp();
            clone.Red = (ushort[])Red.Clone();
            clone.Green = (ushort[])Green.Clone();
            clone.Blue = (ushort[])Blue.Clone();
            return clone;
        }

        /// <summary>
        /// Table of one channel: gamma (x100), then contrast (percent, 50 = unchanged) about
        /// mid-grey, then brightness (-50..50 of full scale).
        /// </summary>
        internal static ushort[] Compute(int gamma, int brightness, int contrast)
        {
            ushort[] table = new ushort[256];
            for (int i = 0; i < 256; i++)
            {
                double value = Math.Pow(i / 255.0, 100.0 / gamma);
                value = (value - 0.5) * (contrast / 50.0) + 0.5 + brightness / 100.0;
                value = Math.Max(0.0, Math.Min(1.0, value));
                table[i] = (ushort)Math.Round(value * 65535);
            }
            return table;
        }
    }

    public class CColorData
    {
        /// <summary>
        /// COLCOMP_MAX is the number of colour components (red, green, blue).
        /// </summary>
        public enum enumColorComponent : uint
        {
            COLCOMP_MAX = 3
        }
    }

    public class ColorInfo
    {
        internal const int GAMMA = 0;
        internal const int BRIGHTNESS = 1;
        internal const int CONTRAST = 2;
        internal const int HUE = 3;
        internal const int SATURATION = 4;

        /// <summary>
        /// Minimum, maximum and default of gamma (x100), brightness, contrast, hue, saturation.
        /// </summary>
        internal static readonly int[,] Ranges = new int[,] { { 40, 400, 100 }, { -50, 50, 0 }, { 0, 100, 50 }, { -30, 30, 0 }, { 0, 100, 50 } };

        public CDevice device = new CDevice();
        public ColorFeature Gamma = new ColorFeature();
        public ColorFeature Brightness = new ColorFeature();
        public ColorFeature Contrast = new ColorFeature();
        public ColorFeature Hue = new ColorFeature();
        public ColorFeature Saturation = new ColorFeature();
        public GammaRamp gammaRamp = new GammaRamp();
        public GamutExpansion gamutExpansion;
        public bool bGammaSupport;
        public bool bHLSSupport;
        public uint selectedColor;

        /// <summary>
        /// Reads the colour settings, ranges, support flags and gamma ramp of device. False when
        /// device is not an attached display.
        /// </summary>
        public bool GetColorInfo()
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            bGammaSupport = d.GammaSupported;
            bHLSSupport = d.HLSSupported;
            Gamma = Feature(d, GAMMA);
            Brightness = Feature(d, BRIGHTNESS);
            Contrast = Feature(d, CONTRAST);
            Hue = Feature(d, HUE);
            Saturation = Feature(d, SATURATION);
            gammaRamp = Ramp(d);
            gamutExpansion = null;
            if (d.GamutSupported)
            {
                gamutExpansion = new GamutExpansion();
                gamutExpansion.bSupported = true;
                gamutExpansion.bEnabled = d.GamutEnabled;
                gamutExpansion.GamutExpansionLevel = d.GamutLevel;
            }
            return true;
        }

        /// <summary>
        /// Sends gamma, brightness and contrast to the device and reads back the gamma ramp
        /// computed from them. Values are clamped to their ranges.
        /// </summary>
        public bool SetGammaRamp()
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.GammaSupported || Gamma == null || Brightness == null || Contrast == null)
            {
                return false;
            }
            Store(d, GAMMA, Gamma);
            Store(d, BRIGHTNESS, Brightness);
            Store(d, CONTRAST, Contrast);
            gammaRamp = Ramp(d);
            return true;
        }

        /// <summary>
        /// Sends hue and saturation to the device (only where it supports them).
        /// </summary>
        public bool SetHueSaturation()
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.HLSSupported || Hue == null || Saturation == null)
            {
                return false;
            }
            Store(d, HUE, Hue);
            Store(d, SATURATION, Saturation);
            return true;
        }

        /// <summary>
        /// Sends the gamut expansion switch and level (0..10) to the device.
        /// </summary>
        public bool SetGamutExpansion()
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.GamutSupported || gamutExpansion == null)
            {
                return false;
            }
            d.GamutEnabled = gamutExpansion.bEnabled;
            d.GamutLevel = Math.Min(gamutExpansion.GamutExpansionLevel, 10u);
            return true;
        }

        private static ColorFeature Feature(SimDevice d, int property)
        {
            ColorFeature feature = new ColorFeature();
            feature.I32MinValue = Ranges[property, 0];
            feature.I32MaxValue = Ranges[property, 1];
            feature.I32DefaultValue = Ranges[property, 2];
            feature.I32CurrentValues = (int[])d.Color[property].Clone();
            return feature;
        }

        private static void Store(SimDevice d, int property, ColorFeature feature)
        {
            for (int i = 0; i < 3; i++)
            {
                d.Color[property][i] = Math.Max(Ranges[property, 0], Math.Min(Ranges[property, 1], feature.I32CurrentValues[i]));
            }
        }

        private static GammaRamp Ramp(SimDevice d)
        {
            GammaRamp ramp = new GammaRamp();
            ramp.Red = GammaRamp.Compute(d.Color[GAMMA][0], d.Color[BRIGHTNESS][0], d.Color[CONTRAST][0]);
            ramp.Green = GammaRamp.Compute(d.Color[GAMMA][1], d.Color[BRIGHTNESS][1], d.Color[CONTRAST][1]);
            ramp.Blue = GammaRamp.Compute(d.Color[GAMMA][2], d.Color[BRIGHTNESS][2], d.Color[CONTRAST][2]);
            return ramp;
        }
    }
}
