/*
 * Moves media profile data between this tab's controls and a profiles builder object owned by the
 * parent window, reached as wndParent.m_gfxFunc.m_builder.profilesData. GetMediaProfileData fills
 * that shared builder with query parameters and, for the default entry, the live media settings,
 * then returns a CProfilesData built from it. UpdateMediaProfileDatatoUI consumes such an object:
 * slider ranges come from the tab's m_MediaData, and values come from the profile, or mostly from
 * m_MediaData defaults for presets. SaveMediaProfileData first runs the same query path, then
 * rewrites the builder into an add-or-update request filled with the live media state. Loading and
 * saving both end by clearing the changed flag through UpdateDirtyBitForMediaProfiles, which acts
 * only in advanced mode.
 */
namespace GfxUI
{
    using System;
    using System.Windows;
    using GfxUI.Resources.UserControls;

    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {

        #region Media Get and Set methods

        // Private Member function to update Media settings based on profile data
        private void UpdateMediaProfileDatatoUI(CProfilesData profilesData)
        {

            // Slider ranges below are read from the tab's m_MediaData, while the values shown are
            // read from this profile's media data. In the preset branch, several enable flags in
            // SrvData are also overwritten with m_MediaData defaults before the controls are set
            // from them.
            ServiceLibrary.SrvMediaData SrvData = profilesData.mediaSettings.mediaData;
            // Each color slider gets its minimum, maximum and one step value from its range
            // descriptor. The step serves as tick frequency, small change and large change alike,
            // so arrow keys and page keys move the slider by the same amount.
            sliderMediaColorBrightness.Maximum = m_MediaData.cColor.sdBrightness.fMax;
            sliderMediaColorBrightness.Minimum = m_MediaData.cColor.sdBrightness.fMin;
            sliderMediaColorBrightness.TickFrequency = m_MediaData.cColor.sdBrightness.fStep;
            sliderMediaColorBrightness.LargeChange = m_MediaData.cColor.sdBrightness.fStep;
            sliderMediaColorBrightness.SmallChange = m_MediaData.cColor.sdBrightness.fStep;
            // With snapping on and no explicit tick list, user moves land on Minimum plus a whole
            // number of steps; for example, min -30 and step 5 allow -30, -25, -20 and so on.
            sliderMediaColorBrightness.IsSnapToTickEnabled = true;

            sliderMediaColorContrast.Maximum = m_MediaData.cColor.sdContrast.fMax;
            sliderMediaColorContrast.Minimum = m_MediaData.cColor.sdContrast.fMin;
            sliderMediaColorContrast.TickFrequency = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.LargeChange = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.SmallChange = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.IsSnapToTickEnabled = true;

            sliderMediaColorHue.Maximum = m_MediaData.cColor.sdHue.fMax;
            sliderMediaColorHue.Minimum = m_MediaData.cColor.sdHue.fMin;
            sliderMediaColorHue.TickFrequency = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.LargeChange = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.SmallChange = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.IsSnapToTickEnabled = true;

            sliderMediaColorSaturation.Maximum = m_MediaData.cColor.sdSaturation.fMax;
            sliderMediaColorSaturation.Minimum = m_MediaData.cColor.sdSaturation.fMin;
            sliderMediaColorSaturation.TickFrequency = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.LargeChange = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.SmallChange = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.IsSnapToTickEnabled = true;
            // The six total color control sliders repeat the same setup, each from its own
            // descriptor in m_MediaData.cColor.
            sliderTotalColorControlRed.Minimum = m_MediaData.cColor.sdRed.fMin;
            sliderTotalColorControlRed.Maximum = m_MediaData.cColor.sdRed.fMax;
            sliderTotalColorControlRed.TickFrequency = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.LargeChange = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.SmallChange = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.IsSnapToTickEnabled = true;

            sliderTotalColorControlGreen.Minimum = m_MediaData.cColor.sdGreen.fMin;
            sliderTotalColorControlGreen.Maximum = m_MediaData.cColor.sdGreen.fMax;
            sliderTotalColorControlGreen.TickFrequency = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.LargeChange = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.SmallChange = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.IsSnapToTickEnabled = true;

            sliderTotalColorControlBlue.Minimum = m_MediaData.cColor.sdBlue.fMin;
            sliderTotalColorControlBlue.Maximum = m_MediaData.cColor.sdBlue.fMax;
            sliderTotalColorControlBlue.TickFrequency = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.LargeChange = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.SmallChange = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.IsSnapToTickEnabled = true;

            sliderTotalColorControlYellow.Minimum = m_MediaData.cColor.sdYellow.fMin;
            sliderTotalColorControlYellow.Maximum = m_MediaData.cColor.sdYellow.fMax;
            sliderTotalColorControlYellow.TickFrequency = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.LargeChange = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.SmallChange = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.IsSnapToTickEnabled = true;

            sliderTotalColorControlCyan.Minimum = m_MediaData.cColor.sdCyan.fMin;
            sliderTotalColorControlCyan.Maximum = m_MediaData.cColor.sdCyan.fMax;
            sliderTotalColorControlCyan.TickFrequency = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.LargeChange = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.SmallChange = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.IsSnapToTickEnabled = true;

            sliderTotalColorControlMagenta.Minimum = m_MediaData.cColor.sdMagenta.fMin;
            sliderTotalColorControlMagenta.Maximum = m_MediaData.cColor.sdMagenta.fMax;
            sliderTotalColorControlMagenta.TickFrequency = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.LargeChange = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.SmallChange = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.IsSnapToTickEnabled = true;

            // The single denoise slider takes the luma range when the tab's noise reduction type
            // is 0 and the luma-and-chroma range when it is 1. Any other type leaves the slider's
            // previous range in place. The type checked here is m_MediaData's, not the profile's.
            if (0 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                sliderMediaQualityDenoise.Minimum = m_MediaData.cQuality.sdDenoiseLuma.fMin;
                sliderMediaQualityDenoise.Maximum = m_MediaData.cQuality.sdDenoiseLuma.fMax;
                sliderMediaQualityDenoise.TickFrequency = m_MediaData.cQuality.sdDenoiseLuma.fStep;
                sliderMediaQualityDenoise.IsSnapToTickEnabled = true;
                sliderMediaQualityDenoise.SmallChange = m_MediaData.cQuality.sdDenoiseLuma.fStep;
                sliderMediaQualityDenoise.LargeChange = m_MediaData.cQuality.sdDenoiseLuma.fStep;
            }
            else if (1 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                sliderMediaQualityDenoise.Minimum = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMin;
                sliderMediaQualityDenoise.Maximum = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMax;
                sliderMediaQualityDenoise.TickFrequency = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
                sliderMediaQualityDenoise.IsSnapToTickEnabled = true;
                sliderMediaQualityDenoise.SmallChange = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
                sliderMediaQualityDenoise.LargeChange = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
            }

            // Sharpness is not given a snap setting here, so it keeps whatever IsSnapToTickEnabled
            // value it already had.
            sliderMediaQualitySharpness.Minimum = m_MediaData.cQuality.sdSharpness.fMin;
            sliderMediaQualitySharpness.Maximum = m_MediaData.cQuality.sdSharpness.fMax;
            sliderMediaQualitySharpness.TickFrequency = m_MediaData.cQuality.sdSharpness.fStep;
            sliderMediaQualitySharpness.LargeChange = m_MediaData.cQuality.sdSharpness.fStep;
            sliderMediaQualitySharpness.SmallChange = m_MediaData.cQuality.sdSharpness.fStep;

            sliderMediaQualitySkinTone.Minimum = m_MediaData.cQuality.sdSkinTone.fMin;
            sliderMediaQualitySkinTone.Maximum = m_MediaData.cQuality.sdSkinTone.fMax;
            sliderMediaQualitySkinTone.TickFrequency = m_MediaData.cQuality.sdSkinTone.fStep;
            sliderMediaQualitySkinTone.IsSnapToTickEnabled = true;
            sliderMediaQualitySkinTone.SmallChange = m_MediaData.cQuality.sdSkinTone.fStep;
            sliderMediaQualitySkinTone.LargeChange = m_MediaData.cQuality.sdSkinTone.fStep;
            
            // The three scaling sliders work in percent, 0 to 100 in steps of 1, regardless of the
            // driver's own ranges. Driver values are converted into this scale further down.
            sliderMediaScalingVertical.Minimum = 0;
            sliderMediaScalingVertical.Maximum = 100;
            sliderMediaScalingVertical.TickFrequency = 1;
            sliderMediaScalingVertical.IsSnapToTickEnabled = true;
            sliderMediaScalingVertical.LargeChange = 1;
            sliderMediaScalingVertical.SmallChange = 1;

            sliderMediaScalingHorizontal.Minimum = 0;
            sliderMediaScalingHorizontal.Maximum = 100;
            sliderMediaScalingHorizontal.TickFrequency = 1;
            sliderMediaScalingHorizontal.IsSnapToTickEnabled = true;
            sliderMediaScalingHorizontal.LargeChange = 1;
            sliderMediaScalingHorizontal.SmallChange = 1;

            sliderMediaScalingDistortion.Minimum = 0;
            sliderMediaScalingDistortion.Maximum = 100;
            sliderMediaScalingDistortion.TickFrequency = 1;
            sliderMediaScalingDistortion.IsSnapToTickEnabled = true;
            sliderMediaScalingDistortion.LargeChange = 1;
            sliderMediaScalingDistortion.SmallChange = 1;

            // Preset profiles take brightness, contrast, hue and saturation from the profile and
            // most other controls from m_MediaData defaults. Custom profiles take every control
            // value from the profile's own media data.
            if( profilesData.mediaSettings.IsPresetProfile )
            {
                // A preset always shows the driver-settings item in the color combo, without
                // consulting the profile's video color flag.
                cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
                // Assigned values outside a slider's Minimum..Maximum are coerced into that range
                // by the WPF slider.
                sliderMediaColorBrightness.Value = SrvData.cColor.sdBrightness.fValue;
                sliderMediaColorContrast.Value = SrvData.cColor.sdContrast.fValue;
                sliderMediaColorHue.Value = SrvData.cColor.sdHue.fValue;
                sliderMediaColorSaturation.Value = SrvData.cColor.sdSaturation.fValue;

                // Each default is stored into SrvData first, and the checkbox then mirrors
                // SrvData, so the profile copy and the UI agree after loading.
                SrvData.cColor.cbTotalColorCorrection.bEnabled = m_MediaData.cColor.cbTotalColorCorrection.bDefault;
                if (SrvData.cColor.cbTotalColorCorrection.bEnabled)
                {
                    checkboxTotalColorControl.IsChecked = true;
                }
                else
                {
                     checkboxTotalColorControl.IsChecked = false;
                }

                sliderTotalColorControlRed.Value = m_MediaData.cColor.sdRed.fDefault;
                sliderTotalColorControlGreen.Value = m_MediaData.cColor.sdGreen.fDefault;
                sliderTotalColorControlBlue.Value = m_MediaData.cColor.sdBlue.fDefault;
                sliderTotalColorControlYellow.Value = m_MediaData.cColor.sdYellow.fDefault;
                sliderTotalColorControlCyan.Value = m_MediaData.cColor.sdCyan.fDefault;
                sliderTotalColorControlMagenta.Value = m_MediaData.cColor.sdMagenta.fDefault;

                // The noise reduction combo has three states: disabled shows the
                // application-settings item, and enabled shows the driver auto or driver custom
                // item depending on the auto-detect flag.
                SrvData.cQuality.cbNoiseReduction.bEnabled = m_MediaData.cQuality.cbNoiseReduction.bDefault;
                if (SrvData.cQuality.cbNoiseReduction.bEnabled)
                {
                    if (SrvData.cQuality.cbDenoiseAutoDetect.bEnabled == true)
                    {
                        cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
                    }
                    else
                    {
                        cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
                    }
                }
                else
                {
                    cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }
                SrvData.cQuality.cbDenoiseAutoDetect.bEnabled = m_MediaData.cQuality.cbDenoiseAutoDetect.bDefault;
                // uiNoiseReduction
                radioLuma.IsChecked = true;
                radioLumaChroma.IsChecked = false;
                // The preset path always selects luma denoising and shows the luma default, even
                // when the slider's range above was taken from the luma-and-chroma descriptor.
                sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLuma.fDefault;

                SrvData.cQuality.cbSharpness.bEnabled = m_MediaData.cQuality.cbSharpness.bDefault;

                // The sharpness combo uses the same three-way mapping as noise reduction, with the
                // optimal-sharpness flag choosing between auto and custom.
                if (SrvData.cQuality.cbSharpness.bEnabled)
                {
                    if (SrvData.cQuality.cbOptimalSharpness.bEnabled == true)
                    {
                        cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
                    }
                    else
                    {
                        cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
                    }
                }
                else
                {
                    cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }

                SrvData.cQuality.cbOptimalSharpness.bEnabled = m_MediaData.cQuality.cbOptimalSharpness.bDefault;
                sliderMediaQualitySharpness.Value = m_MediaData.cQuality.sdSharpness.fDefault;

                // Film mode detection, skin tone enhancement, auto contrast enhancement and image
                // stabilization each copy their default enable flag into SrvData, then check or
                // clear the matching checkbox.
                SrvData.cQuality.cbFilmModeDetection.bEnabled = m_MediaData.cQuality.cbFilmModeDetection.bDefault;

                if (SrvData.cQuality.cbFilmModeDetection.bEnabled)
                {
                    checkBoxMediaQualityFMD.IsChecked = true;
                }
                else
                {
                    checkBoxMediaQualityFMD.IsChecked = false;
                }
                SrvData.cQuality.cbSkinToneEnhancement.bEnabled = m_MediaData.cQuality.cbSkinToneEnhancement.bDefault;

                if (SrvData.cQuality.cbSkinToneEnhancement.bEnabled)
                {
                    checkboxSkinToneEnhancement.IsChecked = true;
                }
                else
                {
                    checkboxSkinToneEnhancement.IsChecked = false;
                }
                sliderMediaQualitySkinTone.Value = m_MediaData.cQuality.sdSkinTone.fDefault;

                SrvData.cQuality.cbAutoContrastEnhancement.bEnabled = m_MediaData.cQuality.cbAutoContrastEnhancement.bDefault;

                if (SrvData.cQuality.cbAutoContrastEnhancement.bEnabled)
                {
                    checkboxAutoContrastEnhancement.IsChecked = true;
                }
                else
                {
                    checkboxAutoContrastEnhancement.IsChecked = false;
                }
                SrvData.cQuality.cbImageStabilization.bEnabled = m_MediaData.cQuality.cbImageStabilization.bDefault;

                if (SrvData.cQuality.cbImageStabilization.bEnabled)
                {
                    checkboxImageStabilization.IsChecked = true;
                }
                else
                {
                    checkboxImageStabilization.IsChecked = false;
                }

                // When NLAS is enabled the image scaling combo shows driver settings; otherwise it
                // shows application settings. The three scaling sliders after it apply the percent
                // formula described at the custom branch to each descriptor's fDefault.
                SrvData.cScaling.cbNLAS.bEnabled = m_MediaData.cScaling.cbNLAS.bDefault;

                if (SrvData.cScaling.cbNLAS.bEnabled)
                {
                    cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
                }
                else
                {
                    cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }

                // Vertical Zoom in
                sliderMediaScalingVertical.Value = MediaUtils.round((m_MediaData.cScaling.sdVerticalCrop.fDefault - m_MediaData.cScaling.sdVerticalCrop.fMin) * 100 / (m_MediaData.cScaling.sdVerticalCrop.fMax - m_MediaData.cScaling.sdVerticalCrop.fMin));

                // Panning action
                sliderMediaScalingHorizontal.Value = MediaUtils.round((m_MediaData.cScaling.sdHLinearRegion.fDefault - m_MediaData.cScaling.sdHLinearRegion.fMin) * 100 / (m_MediaData.cScaling.sdHLinearRegion.fMax - m_MediaData.cScaling.sdHLinearRegion.fMin));
                
                // Distortion percent
                sliderMediaScalingDistortion.Value = MediaUtils.round((m_MediaData.cScaling.sdNonLinearCrop.fDefault - m_MediaData.cScaling.sdNonLinearCrop.fMin) * 100 / (m_MediaData.cScaling.sdNonLinearCrop.fMax - m_MediaData.cScaling.sdNonLinearCrop.fMin));

                // The gamut compression and expansion checkboxes follow their defaults, which are
                // first written into SrvData.
                SrvData.cGamut.cbGamutCompression.bEnabled = m_MediaData.cGamut.cbGamutCompression.bDefault;
                SrvData.cGamut.cbGamutExpansion.bEnabled = m_MediaData.cGamut.cbGamutExpansion.bDefault;
                if (SrvData.cGamut.cbGamutCompression.bEnabled)
                {
                    cbMediaGamutGC.IsChecked = true;
                }
                else
                {
                    cbMediaGamutGC.IsChecked = false;
                }
                if (SrvData.cGamut.cbGamutExpansion.bEnabled)
                {
                    cbMediaGamutGE.IsChecked = true;
                }
                else
                {
                    cbMediaGamutGE.IsChecked = false;
                }
                // Mode 0 or 1 selects the relative or the perceptual compression item, and
                // likewise the colorimetric or the global-bending expansion item. Any other mode
                // value leaves the combo selection unchanged.
                SrvData.cGamut.uiGamutCompressionVal = m_MediaData.cGamut.uiGamutCompressionDefVal;
                if (0 == SrvData.cGamut.uiGamutCompressionVal)
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCRelative");
                else if (1 == SrvData.cGamut.uiGamutCompressionVal)
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCPerceptual");

                SrvData.cGamut.uiGamutExpansionVal = m_MediaData.cGamut.uiGamutExpansionDefVal;
                if (0 == SrvData.cGamut.uiGamutExpansionVal)
                    comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEColorimetric");
                else if (1 == SrvData.cGamut.uiGamutExpansionVal)
                    comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEGlobalBending");
            }
            else
            {
                // For custom profiles, the color combo shows driver settings when the profile's
                // video color flag is on and application settings otherwise.
                if (SrvData.cColor.cbVideoColor.bEnabled)
                {
                    cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
                }
                else
                {
                    cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }
                sliderMediaColorBrightness.Value = SrvData.cColor.sdBrightness.fValue;

                sliderMediaColorContrast.Value = SrvData.cColor.sdContrast.fValue;

                sliderMediaColorHue.Value = SrvData.cColor.sdHue.fValue;

                sliderMediaColorSaturation.Value = SrvData.cColor.sdSaturation.fValue;

                if (SrvData.cColor.cbTotalColorCorrection.bEnabled)
                {
                    checkboxTotalColorControl.IsChecked = true;
                }
                else
                {
                    checkboxTotalColorControl.IsChecked = false;
                }
                // Total color values come straight from the profile, while the checkbox above
                // reflects the profile's total color correction flag.
                sliderTotalColorControlRed.Value = (SrvData.cColor.sdRed.fValue);
                sliderTotalColorControlGreen.Value = (SrvData.cColor.sdGreen.fValue);
                sliderTotalColorControlBlue.Value = (SrvData.cColor.sdBlue.fValue);
                sliderTotalColorControlCyan.Value = (SrvData.cColor.sdCyan.fValue);
                sliderTotalColorControlMagenta.Value = (SrvData.cColor.sdMagenta.fValue);
                sliderTotalColorControlYellow.Value = (SrvData.cColor.sdYellow.fValue);

                // This uses the same three-way combo mapping as the preset path, but both flags
                // come only from the profile.
                if (SrvData.cQuality.cbNoiseReduction.bEnabled)
                {
                    if (SrvData.cQuality.cbDenoiseAutoDetect.bEnabled == true)
                    {
                        cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
                    }
                    else
                    {
                        cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
                    }
                }
                else
                {
                    cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }

                // Unlike the preset path, the radio buttons and the denoise value follow the
                // profile's own noise reduction type. For a type other than 0 or 1, neither the
                // radios nor the value change.
                if (0 == SrvData.cQuality.uiNoiseReductionType)
                {
                    radioLuma.IsChecked = true;
                    radioLumaChroma.IsChecked = false;
                    sliderMediaQualityDenoise.Value = SrvData.cQuality.sdDenoiseLuma.fValue;
                }
                else if (1 == SrvData.cQuality.uiNoiseReductionType)
                {
                    radioLuma.IsChecked = false;
                    radioLumaChroma.IsChecked = true;
                    sliderMediaQualityDenoise.Value = SrvData.cQuality.sdDenoiseLumaAndChroma.fValue;
                }

                if (SrvData.cQuality.cbSharpness.bEnabled)
                {
                    if (SrvData.cQuality.cbOptimalSharpness.bEnabled == true)
                    {
                        cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
                    }
                    else
                    {
                        cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
                    }
                }
                else
                {
                    cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }
                // Sharpness and skin tone values come from the profile; their enable states are
                // set by the combo and checkbox logic around them.
                sliderMediaQualitySharpness.Value = SrvData.cQuality.sdSharpness.fValue;

                if (SrvData.cQuality.cbFilmModeDetection.bEnabled)
                {
                    checkBoxMediaQualityFMD.IsChecked = true;
                }
                else
                {
                    checkBoxMediaQualityFMD.IsChecked = false;
                }

                if (SrvData.cQuality.cbSkinToneEnhancement.bEnabled)
                {
                    checkboxSkinToneEnhancement.IsChecked = true;
                }
                else
                {
                    checkboxSkinToneEnhancement.IsChecked = false;
                }
                sliderMediaQualitySkinTone.Value = SrvData.cQuality.sdSkinTone.fValue;

                if (SrvData.cQuality.cbAutoContrastEnhancement.bEnabled)
                {
                    checkboxAutoContrastEnhancement.IsChecked = true;
                }
                else
                {
                    checkboxAutoContrastEnhancement.IsChecked = false;
                }

                if (SrvData.cQuality.cbImageStabilization.bEnabled)
                {
                    checkboxImageStabilization.IsChecked = true;
                }
                else
                {
                    checkboxImageStabilization.IsChecked = false;
                }

                // Media Image Scaling Options Combo box
                if (SrvData.cScaling.cbNLAS.bEnabled)
                {
                    cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
                }
                else
                {
                    cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
                }

                // Vertical Zoom in
                double nVertZoomIn = (((SrvData.cScaling.sdVerticalCrop.fValue - SrvData.cScaling.sdVerticalCrop.fMin) * 100) / (SrvData.cScaling.sdVerticalCrop.fMax - SrvData.cScaling.sdVerticalCrop.fMin));
                // Maps the driver's vertical crop value onto the 0-100 slider as (value - min) *
                // 100 / (max - min), rounded by MediaUtils.round. For example, min 0, max 20 and
                // value 5 give 25. The formula assumes max differs from min.
                sliderMediaScalingVertical.Value = MediaUtils.round(nVertZoomIn);

                // Panning action
                double nHorPanning = (((SrvData.cScaling.sdHLinearRegion.fValue - SrvData.cScaling.sdHLinearRegion.fMin) * 100) / (SrvData.cScaling.sdHLinearRegion.fMax - SrvData.cScaling.sdHLinearRegion.fMin));
                // Horizontal panning uses the same percent formula on the linear region
                // descriptor.
                sliderMediaScalingHorizontal.Value = MediaUtils.round(nHorPanning);

                // Distortion percent
                double nDistortionPer = (((SrvData.cScaling.sdNonLinearCrop.fValue - SrvData.cScaling.sdNonLinearCrop.fMin) * 100) / (SrvData.cScaling.sdNonLinearCrop.fMax - SrvData.cScaling.sdNonLinearCrop.fMin));
                // The distortion percentage uses the same percent formula on the non-linear crop
                // descriptor.
                sliderMediaScalingDistortion.Value = MediaUtils.round(nDistortionPer);

                if (SrvData.cGamut.cbGamutCompression.bEnabled)
                {
                    cbMediaGamutGC.IsChecked = true;
                }
                else
                {
                    cbMediaGamutGC.IsChecked = false;
                }
                if (SrvData.cGamut.cbGamutExpansion.bEnabled)
                {
                    cbMediaGamutGE.IsChecked = true;
                }
                else
                {
                    cbMediaGamutGE.IsChecked = false;
                }

                // Gamut modes map as in the preset path: 0 and 1 select a named combo item, and
                // any other value leaves the combo as it was.
                if (0 == SrvData.cGamut.uiGamutCompressionVal)
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCRelative");
                else if (1 == SrvData.cGamut.uiGamutCompressionVal)
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCPerceptual");

                if (0 == SrvData.cGamut.uiGamutExpansionVal)
                    comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEColorimetric");
                else if (1 == SrvData.cGamut.uiGamutExpansionVal)
                    comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEGlobalBending");

            }
            // Clears the changed flag once every control is populated, so the profile just loaded
            // counts as unmodified.
            UpdateDirtyBitForMediaProfiles(false);
        }


        // Private Member Function To Get the Video profile Data
        private CProfilesData GetMediaProfileData(string profileName)
        {
            // This is a fresh result object, but the work is done on the shared builder
            // profilesData: this method overwrites its fields, and the result is copied from it at
            // the end.
            CProfilesData profilesData = new CProfilesData();
            // These query fields remain set on the builder after the method returns.
            // SaveMediaProfileData relies on the same builder and overwrites them for its add
            // request.
            wndParent.m_gfxFunc.m_builder.profilesData.profileName = profileName;
            wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)ProfilesCenter.Category.Media_Settings;
            wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)ProfilesCenter.Operations.Query;
            // User profiles are marked non-preset with custom preference, and system profiles are
            // marked preset with default preference. A name that is neither keeps whatever flags
            // the builder already held.
            if (IsUserProfile(profileName))
            {
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile = false;
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (uint)ProfilesCenter.Preference.Custom;
            }
            else if (IsSystemProfile(profileName))
            {
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile = true;
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (uint)ProfilesCenter.Preference.Default;
            }

            // Reads the live media settings. If this fails, neither branch below runs, so the
            // builder keeps its earlier media data and no service request is set.
            CMediaSettings mediaData = new CMediaSettings();
            bool retValue = mediaData.GetAllMediaInfo();
            if (retValue == true)
            {
                // The default combo entry stands for the live settings rather than a stored
                // profile. They are copied group by group into the builder and marked non-preset,
                // so UpdateMediaProfileDatatoUI shows them through its custom branch.
                if (Utils.LoadResource("ProfileComboDefault") == profileName)
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile = false;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cColor = mediaData.cColor;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cQuality = mediaData.cQuality;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cScaling = mediaData.cScaling;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cGamut = mediaData.cGamut;
                }
                else
                {
                    // Any other name is requested with GetAllMediaData, and the builder is
                    // assigned to its own ProfilesInstance to carry that request.
                    wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)ProfilesCenter.ServiceReq.GetAllMediaData;
                    wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
                }
            }

            // Copies the builder's media settings, name, category and operation into the result;
            // backupProfilesdata keeps only the name.
            profilesData.mediaSettings = wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings;
            profilesData.profileName = wndParent.m_gfxFunc.m_builder.profilesData.profileName;
            profilesData.uiProfileCategory = wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory;
            profilesData.uiProfileOps = wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps;
            backupProfilesdata.profileName = profilesData.profileName;

            return profilesData;
        }

        //Private Member Function to Save the Video profile Data
        private void SaveMediaProfileData(string ProfileName)
        {
            // Nothing is saved without a parent window or for the default combo entry, since that
            // entry shows live settings rather than a stored profile.
            if ((null != wndParent) && (ProfileName != Utils.LoadResource("ProfileComboDefault")))
            {
                // This call matters for its side effects as well: it loads the builder for this
                // name and reports whether the name is a preset.
                CProfilesData profilesData = GetMediaProfileData(ProfileName);
                // A preset system profile returns here, so it is never stored or overwritten.
                if (profilesData.mediaSettings.IsPresetProfile && IsSystemProfile(ProfileName))
                {
                    // Default profile. Do not store this profile.
                    return;
                }

                try
                {
                    // Composing the profile name
                    // Initiate Service Call w/ update config parameter to addUpdate Video Data
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)ProfilesCenter.Category.Media_Settings;

                    // The builder used by the query above becomes an add-or-update request for the
                    // same name, stored as a custom, non-preset profile with version 1.
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)ProfilesCenter.Operations.AddUpdate;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (uint)ProfilesCenter.Preference.Custom;

                    // set the profilename to be saved
                    wndParent.m_gfxFunc.m_builder.profilesData.profileName = ProfileName;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile = false;

                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiVersion = 1;       // update the current version no.

                    // The data saved is the live media state from GetAllMediaInfo, not the values
                    // the query above loaded.
                    CMediaSettings mediaData = new CMediaSettings();
                    bool retValue = mediaData.GetAllMediaInfo();
                    if (retValue == true)
                    {
                        wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cColor = mediaData.cColor;
                        wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cQuality = mediaData.cQuality;
                        wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cScaling = mediaData.cScaling;
                        wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cGamut = mediaData.cGamut;
                    }
                    else
                    {
                        // On read failure a warning is shown, but the add request below is still
                        // issued with whatever media data the builder already holds.
                        string msg = Utils.LoadResource("ProfilesErrorInvalidData");
                        GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                    }

                    // The add request is handed over the same way as the query: the request kind
                    // is set and the builder is assigned to its own ProfilesInstance.
                    wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)ProfilesCenter.ServiceReq.AddAllMediaData;
                    wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;


                    //Reset dirty bit & Set Profile Selection combo
                    UpdateDirtyBitForMediaProfiles(false);
                    // The profile list is rebuilt first, then the saved name is selected by index.
                    // IndexOf returns -1 when the name is missing, and that index clears the
                    // selection.
                    UpdateMediaProfilesCombo();
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(wndParent.m_gfxFunc.m_builder.profilesData.profileName);

                }
                catch (Exception ex)
                {
                    // Any exception in the save sequence is written to the console and reported
                    // with the add-profile error text. If it occurs before the reset above, the
                    // changed flag stays as it was.
                    System.Console.WriteLine(ex.Message);
                    string msg = Utils.LoadResource("ProfilesErrorAdd");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                }
            }
        }

        /// <summary>
        /// Sets the builder's media bIsValueChanged flag to bSet. It does nothing outside advanced
        /// mode or when there is no parent window.
        /// </summary>
        public void UpdateDirtyBitForMediaProfiles( bool bSet)
        {
            if (AppMode.Advanced != AppLarrabeeControlPanel.appMode )
                return;

            if (null != wndParent)
            {
                if (bSet == true)
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.bIsValueChanged = true;
                }
                else
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.bIsValueChanged = false;
                }
            }
        }

        //Private function to display dialog to get profile name
        private string LaunchMediaProfileNameDialog()
        {
            // Returns an empty string unless the dialog result is true, so callers must treat an
            // empty name as a cancelled dialog.
            string profileName = string.Empty;
            ProfileNameDialog profileNameDialog = new ProfileNameDialog(Utils.LoadResource("ProfileDialogHeaderNew"), false);
            bool? dialogResult = profileNameDialog.ShowDialog();
            if (dialogResult == true)
            {
                profileName = profileNameDialog.ProfileName;
            }
            return profileName;
        }
        #endregion
    }
}
