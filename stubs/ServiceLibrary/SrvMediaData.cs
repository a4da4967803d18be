// Stand-in for the graphics driver's service library: the video (media) settings of the driver -
// colour, image quality, non-linear scaling, gamut - with their ranges, defaults and support
// flags. GetAllMediaInfo/SetAllMediaInfo read and write the simulated driver's one media state.
using System;

namespace ServiceLibrary
{
    /// <summary>
    /// A slider setting: value, range, step and default.
    /// </summary>
    public class SliderFeature : ICloneable
    {
        public double fValue;
        public double fMin;
        public double fMax;
        public double fStep;
        public double fDefault;

        public SliderFeature()
        {
        }

        internal SliderFeature(double min, double max, double step, double def)
        {
            fMin = min;
            fMax = max;
            fStep = step;
            fDefault = def;
            fValue = def;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Takes the value of a request, clamped to this setting's range.
        /// </summary>
        internal void Take(SliderFeature request)
        {
            fValue = Math.Max(fMin, Math.Min(fMax, request.fValue));
        }
    }

    public class SrvMediaData
    {
        public class videoColor : ICloneable
        {
            public CheckBoxFeature cbVideoColor = new CheckBoxFeature();
            public CheckBoxFeature cbTotalColorCorrection = new CheckBoxFeature();
            public SliderFeature sdBrightness = new SliderFeature();
            public SliderFeature sdContrast = new SliderFeature();
            public SliderFeature sdHue = new SliderFeature();
            public SliderFeature sdSaturation = new SliderFeature();
            public SliderFeature sdRed = new SliderFeature();
            public SliderFeature sdGreen = new SliderFeature();
            public SliderFeature sdBlue = new SliderFeature();
            public SliderFeature sdYellow = new SliderFeature();
            public SliderFeature sdCyan = new SliderFeature();
            public SliderFeature sdMagenta = new SliderFeature();

            public object Clone()
            {
                videoColor clone = (videoColor)MemberwiseClone();
                clone.cbVideoColor = (CheckBoxFeature)cbVideoColor.Clone();
                clone.cbTotalColorCorrection = (CheckBoxFeature)cbTotalColorCorrection.Clone();
                clone.sdBrightness = (SliderFeature)sdBrightness.Clone();
                clone.sdContrast = (SliderFeature)sdContrast.Clone();
                clone.sdHue = (SliderFeature)sdHue.Clone();
                clone.sdSaturation = (SliderFeature)sdSaturation.Clone();
                clone.sdRed = (SliderFeature)sdRed.Clone();
                clone.sdGreen = (SliderFeature)sdGreen.Clone();
                clone.sdBlue = (SliderFeature)sdBlue.Clone();
                clone.sdYellow = (SliderFeature)sdYellow.Clone();
                clone.sdCyan = (SliderFeature)sdCyan.Clone();
                clone.sdMagenta = (SliderFeature)sdMagenta.Clone();
                return clone;
            }

            internal void Take(videoColor request)
            {
                cbVideoColor.bEnabled = request.cbVideoColor.bEnabled;
                cbTotalColorCorrection.bEnabled = request.cbTotalColorCorrection.bEnabled;
                sdBrightness.Take(request.sdBrightness);
                sdContrast.Take(request.sdContrast);
                sdHue.Take(request.sdHue);
                sdSaturation.Take(request.sdSaturation);
                sdRed.Take(request.sdRed);
                sdGreen.Take(request.sdGreen);
                sdBlue.Take(request.sdBlue);
                sdYellow.Take(request.sdYellow);
                sdCyan.Take(request.sdCyan);
                sdMagenta.Take(request.sdMagenta);
            }
        }

        public class videoQuality : ICloneable
        {
            public CheckBoxFeature cbFilmModeDetection = new CheckBoxFeature();
            public CheckBoxFeature cbNoiseReduction = new CheckBoxFeature();
            public CheckBoxFeature cbDenoiseAutoDetect = new CheckBoxFeature();
            public CheckBoxFeature cbSharpness = new CheckBoxFeature();
            public CheckBoxFeature cbOptimalSharpness = new CheckBoxFeature();
            public CheckBoxFeature cbSkinToneEnhancement = new CheckBoxFeature();
            public CheckBoxFeature cbAutoContrastEnhancement = new CheckBoxFeature();
            public CheckBoxFeature cbImageStabilization = new CheckBoxFeature();
            public SliderFeature sdDenoiseLuma = new SliderFeature();
            public SliderFeature sdDenoiseLumaAndChroma = new SliderFeature();
            public SliderFeature sdSharpness = new SliderFeature();
            public SliderFeature sdSkinTone = new SliderFeature();
            /// <summary>
            /// 0 = luma, 1 = luma and chroma.
            /// </summary>
            public uint uiNoiseReductionType;
            public uint uiNoiseReductionTypeDef;

            public object Clone()
            {
                videoQuality clone = (videoQuality)MemberwiseClone();
                clone.cbFilmModeDetection = (CheckBoxFeature)cbFilmModeDetection.Clone();
                clone.cbNoiseReduction = (CheckBoxFeature)cbNoiseReduction.Clone();
                clone.cbDenoiseAutoDetect = (CheckBoxFeature)cbDenoiseAutoDetect.Clone();
                clone.cbSharpness = (CheckBoxFeature)cbSharpness.Clone();
                clone.cbOptimalSharpness = (CheckBoxFeature)cbOptimalSharpness.Clone();
                clone.cbSkinToneEnhancement = (CheckBoxFeature)cbSkinToneEnhancement.Clone();
                clone.cbAutoContrastEnhancement = (CheckBoxFeature)cbAutoContrastEnhancement.Clone();
                clone.cbImageStabilization = (CheckBoxFeature)cbImageStabilization.Clone();
                clone.sdDenoiseLuma = (SliderFeature)sdDenoiseLuma.Clone();
                clone.sdDenoiseLumaAndChroma = (SliderFeature)sdDenoiseLumaAndChroma.Clone();
                clone.sdSharpness = (SliderFeature)sdSharpness.Clone();
                clone.sdSkinTone = (SliderFeature)sdSkinTone.Clone();
                return clone;
            }

            internal void Take(videoQuality request)
            {
                cbFilmModeDetection.bEnabled = request.cbFilmModeDetection.bEnabled;
                cbNoiseReduction.bEnabled = request.cbNoiseReduction.bEnabled;
                cbDenoiseAutoDetect.bEnabled = request.cbDenoiseAutoDetect.bEnabled;
                cbSharpness.bEnabled = request.cbSharpness.bEnabled;
                cbOptimalSharpness.bEnabled = request.cbOptimalSharpness.bEnabled;
                cbSkinToneEnhancement.bEnabled = request.cbSkinToneEnhancement.bEnabled;
                cbAutoContrastEnhancement.bEnabled = request.cbAutoContrastEnhancement.bEnabled;
                cbImageStabilization.bEnabled = request.cbImageStabilization.bEnabled;
                sdDenoiseLuma.Take(request.sdDenoiseLuma);
                sdDenoiseLumaAndChroma.Take(request.sdDenoiseLumaAndChroma);
                sdSharpness.Take(request.sdSharpness);
                sdSkinTone.Take(request.sdSkinTone);
                uiNoiseReductionType = Math.Min(request.uiNoiseReductionType, 1u);
            }
        }

        public class videoScaling : ICloneable
        {
            /// <summary>
            /// Non-linear anamorphic scaling.
            /// </summary>
            public CheckBoxFeature cbNLAS = new CheckBoxFeature();
            public SliderFeature sdVerticalCrop = new SliderFeature();
            public SliderFeature sdHLinearRegion = new SliderFeature();
            public SliderFeature sdNonLinearCrop = new SliderFeature();

            public object Clone()
            {
                videoScaling clone = (videoScaling)MemberwiseClone();
                clone.cbNLAS = (CheckBoxFeature)cbNLAS.Clone();
                clone.sdVerticalCrop = (SliderFeature)sdVerticalCrop.Clone();
                clone.sdHLinearRegion = (SliderFeature)sdHLinearRegion.Clone();
                clone.sdNonLinearCrop = (SliderFeature)sdNonLinearCrop.Clone();
                return clone;
            }

            internal void Take(videoScaling request)
            {
                cbNLAS.bEnabled = request.cbNLAS.bEnabled;
                sdVerticalCrop.Take(request.sdVerticalCrop);
                sdHLinearRegion.Take(request.sdHLinearRegion);
                sdNonLinearCrop.Take(request.sdNonLinearCrop);
            }
        }

        public class videoGamut : ICloneable
        {
            public CheckBoxFeature cbGamutCompression = new CheckBoxFeature();
            public CheckBoxFeature cbGamutExpansion = new CheckBoxFeature();
            /// <summary>
            /// 0 = relative, 1 = perceptual.
            /// </summary>
            public uint uiGamutCompressionVal;
            public uint uiGamutCompressionDefVal;
            /// <summary>
            /// 0 = colorimetric, 1 = global bending.
            /// </summary>
            public uint uiGamutExpansionVal;
            public uint uiGamutExpansionDefVal;

            public object Clone()
            {
                videoGamut clone = (videoGamut)MemberwiseClone();
                clone.cbGamutCompression = (CheckBoxFeature)cbGamutCompression.Clone();
                clone.cbGamutExpansion = (CheckBoxFeature)cbGamutExpansion.Clone();
                return clone;
            }

            internal void Take(videoGamut request)
            {
                cbGamutCompression.bEnabled = request.cbGamutCompression.bEnabled;
                cbGamutExpansion.bEnabled = request.cbGamutExpansion.bEnabled;
                uiGamutCompressionVal = Math.Min(request.uiGamutCompressionVal, 1u);
                uiGamutExpansionVal = Math.Min(request.uiGamutExpansionVal, 1u);
            }
        }

        public const uint MEDIA_COLOR = 0;
        public const uint MEDIA_QUALITY = 1;
        public const uint MEDIA_SCALING = 2;
        public const uint MEDIA_GAMUT = 3;
        public const uint MEDIA_ALL = 4;

        /// <summary>
        /// The driver's media state, the same for every SrvMediaData.
        /// </summary>
        private static SrvMediaData driver = Defaults();

        public videoColor cColor = new videoColor();
        public videoQuality cQuality = new videoQuality();
        public videoScaling cScaling = new videoScaling();
        public videoGamut cGamut = new videoGamut();
        public uint uMediaCaps;

        public bool GetAllMediaInfo()
        {
            return GetMediaInfo(MEDIA_ALL);
        }

        public bool SetAllMediaInfo()
        {
            return SetMediaInfo(MEDIA_ALL);
        }

        /// <summary>
        /// Reads one section (MEDIA_COLOR..MEDIA_GAMUT) or all (MEDIA_ALL) of the driver's
        /// media settings into this object.
        /// </summary>
        public bool GetMediaInfo(uint section)
        {
            if (section > MEDIA_ALL)
            {
                return false;
            }
            if (section == MEDIA_COLOR || section == MEDIA_ALL)
            {
                cColor = (videoColor)driver.cColor.Clone();
            }
            if (section == MEDIA_QUALITY || section == MEDIA_ALL)
            {
                cQuality = (videoQuality)driver.cQuality.Clone();
            }
            if (section == MEDIA_SCALING || section == MEDIA_ALL)
            {
                cScaling = (videoScaling)driver.cScaling.Clone();
            }
            if (section == MEDIA_GAMUT || section == MEDIA_ALL)
            {
                cGamut = (videoGamut)driver.cGamut.Clone();
            }
            uMediaCaps = driver.uMediaCaps;
            return true;
        }

        /// <summary>
        /// Writes the values (switches, slider values clamped to their ranges, choices) of one
        /// section or of all to the driver. Ranges, defaults and support stay the driver's.
        /// </summary>
        public bool SetMediaInfo(uint section)
        {
            if (section > MEDIA_ALL)
            {
                return false;
            }
            if (section == MEDIA_COLOR || section == MEDIA_ALL)
            {
                driver.cColor.Take(cColor);
            }
            if (section == MEDIA_QUALITY || section == MEDIA_ALL)
            {
                driver.cQuality.Take(cQuality);
            }
            if (section == MEDIA_SCALING || section == MEDIA_ALL)
            {
                driver.cScaling.Take(cScaling);
            }
            if (section == MEDIA_GAMUT || section == MEDIA_ALL)
            {
                driver.cGamut.Take(cGamut);
            }
            return true;
        }

        /// <summary>
        /// The driver's power-on media state: every feature supported, values at their defaults.
        /// </summary>
        internal static SrvMediaData Defaults()
        {
            SrvMediaData data = new SrvMediaData();
            videoColor c = data.cColor;
            c.sdBrightness = new SliderFeature(-100, 100, 1, 0);
            c.sdContrast = new SliderFeature(0, 10, 0.1, 1);
            c.sdHue = new SliderFeature(-180, 180, 1, 0);
            c.sdSaturation = new SliderFeature(0, 10, 0.1, 1);
            c.sdRed = new SliderFeature(0, 255, 1, 128);
            c.sdGreen = new SliderFeature(0, 255, 1, 128);
            c.sdBlue = new SliderFeature(0, 255, 1, 128);
            c.sdYellow = new SliderFeature(0, 255, 1, 128);
            c.sdCyan = new SliderFeature(0, 255, 1, 128);
            c.sdMagenta = new SliderFeature(0, 255, 1, 128);
            videoQuality q = data.cQuality;
            q.sdDenoiseLuma = new SliderFeature(0, 64, 1, 0);
            q.sdDenoiseLumaAndChroma = new SliderFeature(0, 64, 1, 0);
            q.sdSharpness = new SliderFeature(0, 256, 1, 44);
            q.sdSkinTone = new SliderFeature(0, 9, 1, 3);
            videoScaling s = data.cScaling;
            s.sdVerticalCrop = new SliderFeature(0, 1, 0.01, 0);
            s.sdHLinearRegion = new SliderFeature(0.11, 0.75, 0.01, 0.11);
            s.sdNonLinearCrop = new SliderFeature(0, 0.40, 0.01, 0);
            foreach (CheckBoxFeature feature in new CheckBoxFeature[] { c.cbVideoColor, c.cbTotalColorCorrection, q.cbFilmModeDetection,
                q.cbNoiseReduction, q.cbDenoiseAutoDetect, q.cbSharpness, q.cbOptimalSharpness, q.cbSkinToneEnhancement,
                q.cbAutoContrastEnhancement, q.cbImageStabilization, s.cbNLAS, data.cGamut.cbGamutCompression, data.cGamut.cbGamutExpansion })
            {
                feature.Set();
            }
            data.uMediaCaps = 0xFFFF;
            return data;
        }
    }
}
