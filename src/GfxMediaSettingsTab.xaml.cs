/*
 * Wires help-balloon text to the media settings controls and refreshes the color and image
 * enhancement panes each time their tab items become visible. InitializeMediaToolTips gives each
 * listed control a localized help string and a MouseEnter/MouseLeave handler pair from Utils. On
 * the color pane, support flags in m_MediaData.cColor decide which group boxes appear, and each
 * slider takes its value, range and step from a matching entry in that model. The shared
 * IsInternalUpdate flag is raised while values are written programmatically and lowered
 * afterwards, and PopulateTCCSettings also sets and clears it on its own. Exceptions raised during
 * a refresh are caught and dropped inside the visibility handlers.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
        #region Init

        /// <summary>
        /// Initializes the tool tips in the media settings.
        /// </summary>
        private void InitializeMediaToolTips()
        {
            //
            // Basic Color Enhancement
            //

            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaColorEnhancementLivePreview, Utils.LoadResource("TT_Video_ColorEnhance_AutoPreview_CheckBox"));
            // Each control gets the same three steps: store the text in the help attached
            // property, then subscribe the shared enter and leave handlers. Because += is used,
            // running this method a second time would attach every handler twice.
            cbMediaColorEnhancementLivePreview.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            // MouseLeave gets the Disable counterpart of the Enable handler above, so the pair
            // brackets the time the pointer is over the control.
            cbMediaColorEnhancementLivePreview.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The image enhancement and scaling live-preview boxes reuse the color enhancement
            // auto-preview resource key, so all three show the same help text.
            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaImageEnhancementLivePreview, Utils.LoadResource("TT_Video_ColorEnhance_AutoPreview_CheckBox"));
            cbMediaImageEnhancementLivePreview.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaImageEnhancementLivePreview.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaImageScalingLivePreview, Utils.LoadResource("TT_Video_ColorEnhance_AutoPreview_CheckBox"));
            cbMediaImageScalingLivePreview.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaImageScalingLivePreview.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // All three restore buttons share one resource key, so editing that string changes the
            // help for every pane's restore button at once.
            HelpProvider.HelpAttachedProperties.SetHelpText(btnMediaColorEnhancementRestore, Utils.LoadResource("TT_Main_Restore_Button_NoHide"));
            btnMediaColorEnhancementRestore.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            btnMediaColorEnhancementRestore.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(btnMediaImageEnhancementRestore, Utils.LoadResource("TT_Main_Restore_Button_NoHide"));
            btnMediaImageEnhancementRestore.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            btnMediaImageEnhancementRestore.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(btnMediaScalingRestore, Utils.LoadResource("TT_Main_Restore_Button_NoHide"));
            btnMediaScalingRestore.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            btnMediaScalingRestore.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // This is the combo whose selection PopulateProcAmp later sets from
            // cbVideoColor.bEnabled.
            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaCEProcAmpOptions, Utils.LoadResource("TT_Video_ColorEnhance_OverrideApp_ComboBox"));
            cbMediaCEProcAmpOptions.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaCEProcAmpOptions.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The four ProcAmp sliders each get their own key here. Their values and ranges are
            // not set in this method; PopulateProcAmp fills them from m_MediaData when the color
            // tab item becomes visible.
            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaColorBrightness, Utils.LoadResource("TT_Video_ColorEnhance_Brightness_Slider"));
            sliderMediaColorBrightness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaColorBrightness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaColorContrast, Utils.LoadResource("TT_Video_ColorEnhance_Contrast_Slider"));
            sliderMediaColorContrast.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaColorContrast.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaColorHue, Utils.LoadResource("TT_Video_ColorEnhance_Hue_Slider"));
            sliderMediaColorHue.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaColorHue.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaColorSaturation, Utils.LoadResource("TT_Video_ColorEnhance_Saturation_Slider"));
            sliderMediaColorSaturation.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaColorSaturation.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // This checkbox decides the gray-out state of the six color sliders that follow;
            // PopulateMediaColorSettings sets its checked state from
            // cbTotalColorCorrection.bEnabled.
            HelpProvider.HelpAttachedProperties.SetHelpText(checkboxTotalColorControl, Utils.LoadResource("TT_Video_ColorEnhance_TotalColor_CheckBox"));
            checkboxTotalColorControl.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            checkboxTotalColorControl.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The red through magenta sliders each get their own key, while PopulateTCCSettings
            // fills their values and ranges from the sdRed to sdMagenta entries.
            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlRed, Utils.LoadResource("TT_Video_ColorEnhance_Red_Slider"));
            sliderTotalColorControlRed.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlRed.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlGreen, Utils.LoadResource("TT_Video_ColorEnhance_Green_Slider"));
            sliderTotalColorControlGreen.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlGreen.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlBlue, Utils.LoadResource("TT_Video_ColorEnhance_Blue_Slider"));
            sliderTotalColorControlBlue.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlBlue.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlYellow, Utils.LoadResource("TT_Video_ColorEnhance_Yellow_Slider"));
            sliderTotalColorControlYellow.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlYellow.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlCyan, Utils.LoadResource("TT_Video_ColorEnhance_Cyan_Slider"));
            sliderTotalColorControlCyan.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlCyan.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderTotalColorControlMagenta, Utils.LoadResource("TT_Video_ColorEnhance_Magenta_Slider"));
            sliderTotalColorControlMagenta.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderTotalColorControlMagenta.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);


            //
            // Media Enhancement
            //

            HelpProvider.HelpAttachedProperties.SetHelpText(checkBoxMediaQualityFMD, Utils.LoadResource("TT_Video_ImageEnhance_FilmMode_Detect_CheckBox"));
            checkBoxMediaQualityFMD.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            checkBoxMediaQualityFMD.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaNoiseReduction, Utils.LoadResource("TT_Video_ImageEnhance_NoiseReduct_ComboBox"));
            cbMediaNoiseReduction.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaNoiseReduction.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaQualityDenoise, Utils.LoadResource("TT_Video_ImageEnhance_NoiseReduct_Slider"));
            sliderMediaQualityDenoise.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaQualityDenoise.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaSharpness, Utils.LoadResource("TT_Video_ImageEnhance_Sharpness_AppSettingOnly_ComboBox"));
            cbMediaSharpness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaSharpness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaQualitySharpness, Utils.LoadResource("TT_Video_ImageEnhance_Sharpness_Slider"));
            sliderMediaQualitySharpness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaQualitySharpness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The auto contrast, skin tone and image stabilization controls are wired the same
            // way, each with its own key.
            HelpProvider.HelpAttachedProperties.SetHelpText(checkboxAutoContrastEnhancement, Utils.LoadResource("TT_Video_ImageEnhance_AutoContrast_CheckBox"));
            checkboxAutoContrastEnhancement.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            checkboxAutoContrastEnhancement.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaQualitySkinTone, Utils.LoadResource("TT_Video_SkinTone_Slider"));
            sliderMediaQualitySkinTone.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaQualitySkinTone.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(checkboxSkinToneEnhancement, Utils.LoadResource("TT_Video_ImageEnhance_SkinTone_CheckBox"));
            checkboxSkinToneEnhancement.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            checkboxSkinToneEnhancement.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(checkboxImageStabilization, Utils.LoadResource("TT_Video_ImageEnhance_IS_CheckBox"));
            checkboxImageStabilization.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            checkboxImageStabilization.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(radioLuma, Utils.LoadResource("TT_Video_ImageEnhance_Luma"));
            radioLuma.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            radioLuma.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(radioLumaChroma, Utils.LoadResource("TT_Video_ImageEnhance_Luma_Chroma"));
            radioLumaChroma.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            radioLumaChroma.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // cbMediaISOptions and the three sliders after it take their text from ImageScale
            // keys, even though they are wired inside this block.
            HelpProvider.HelpAttachedProperties.SetHelpText(cbMediaISOptions, Utils.LoadResource("TT_Video_ImageScale_LetterBox_ComboBox"));
            cbMediaISOptions.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            cbMediaISOptions.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaScalingVertical, Utils.LoadResource("TT_Video_ImageScale_VerticalCrop_Slider"));
            sliderMediaScalingVertical.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaScalingVertical.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaScalingHorizontal, Utils.LoadResource("TT_Video_ImageScale_UniformScaleReg_Slider"));
            sliderMediaScalingHorizontal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaScalingHorizontal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(sliderMediaScalingDistortion, Utils.LoadResource("TT_Video_ImageScale_HorizStretch_Slider"));
            sliderMediaScalingDistortion.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            sliderMediaScalingDistortion.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);


            HelpProvider.HelpAttachedProperties.SetHelpText(comboMediaGamutGE, Utils.LoadResource("TT_Video_ImageEnhance_GE_Combobox"));
            comboMediaGamutGE.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            comboMediaGamutGE.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            HelpProvider.HelpAttachedProperties.SetHelpText(comboMediaGamutGC, Utils.LoadResource("TT_Video_ImageEnhance_GC_Combobox"));
            comboMediaGamutGC.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            // The gamut combos are the last controls wired. A control added to the XAML gets no
            // help balloon until a matching block is added here.
            comboMediaGamutGC.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
        }

        #endregion

        #region Media Colorenhancement
        /// <summary>
        /// Visibility changed event, this function re-loads the values from
        /// the driver if the ME color tab becomes visible
        /// </summary>
        /// <param name="sender">
        /// An object that represents the event sender.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void BasicColorEnhancementTabItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires both when the item shows and when it hides. The test reads
            // the item's own Visibility property rather than e.NewValue, so the reload runs
            // whenever that property is Visible at the moment of the change.
            if (BasicColorEnhancementTabItem.Visibility == Visibility.Visible)
            {
                // Any exception from the refresh is caught and discarded. The tab still opens, and
                // the controls keep whatever values were written before the failure.
                try
                {
                    IsInternalUpdate = true; // avoid slider event handler
                    // Copies values out of m_MediaData into the group boxes, checkbox and sliders,
                    // then updates the live preview and restore controls.
                    PopulateMediaColorSettings();
                    // Reached only when the refresh succeeds. If total color correction is
                    // supported, PopulateTCCSettings has already cleared the flag by this point.
                    IsInternalUpdate = false;

                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Populate the color enhancement settings
        /// </summary>
        private void PopulateMediaColorSettings()
        {
            // A group is shown only when the model marks its feature supported. Visibility.Hidden
            // keeps the group's layout space, unlike Collapsed, so the rest of the pane does not
            // shift.
            if (m_MediaData.cColor.cbVideoColor.bSupported)
            {
                // Becoming Visible also needs a non-empty MediaStandardColorCorrection resource.
                // When the string is empty, the group's current Visibility is left untouched, but
                // the sliders are still filled.
                if (!(Utils.LoadResource("MediaStandardColorCorrection").Equals("")))
                {
                    GroupBoxProcAmp.Visibility = Visibility.Visible;
                }
                PopulateProcAmp();
            }
            else
            {
                GroupBoxProcAmp.Visibility = Visibility.Hidden;
            }

            // Total color correction uses its own support flag, separate from ProcAmp, so either
            // group can be shown without the other.
            if (m_MediaData.cColor.cbTotalColorCorrection.bSupported)
            {
                if (!(Utils.LoadResource("MediaColorTCC").Equals("")))
                {
                    GroupBoxProcTCC.Visibility = Visibility.Visible;
                }
                // The checkbox mirrors bEnabled. For example, bEnabled false gives IsChecked
                // false, which routes to ColorTCCGrayout(true) below.
                checkboxTotalColorControl.IsChecked = m_MediaData.cColor.cbTotalColorCorrection.bEnabled;

                // IsChecked is a nullable bool, so comparing with true sends both false and null
                // to the else branch.
                if (checkboxTotalColorControl.IsChecked == true)
                {
                    // enable sliders
                    ColorTCCGrayout(false);
                }
                else
                {
                    // disable sliders
                    ColorTCCGrayout(true);
                }

                // Slider values are filled after the gray-out state is chosen. PopulateTCCSettings
                // clears IsInternalUpdate when it exits, so the two update calls below run with
                // the flag false even when the caller raised it.
                PopulateTCCSettings();
            }
            else
            {
                // When the feature is unsupported, only the visibility changes. The checkbox and
                // TCC sliders keep whatever values they held before.
                GroupBoxProcTCC.Visibility = Visibility.Hidden;
            }

            // Update state of live preview CheckBox
            UpdateLivePreviewCheckBoxState();

            // Set state of Restore control
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Populate the ProcAmp control
        /// </summary>
        private void PopulateProcAmp()
        {
            // bEnabled picks the combo entry. True selects the loaded driver-settings string and
            // false selects the application-settings string, so the selection is compared against
            // localized text, not an index.
            if (m_MediaData.cColor.cbVideoColor.bEnabled)
            {
                cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
            }
            else
            {
                cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
            }

            // Brightness
            sliderMediaColorBrightness.Value = m_MediaData.cColor.sdBrightness.fValue;
            // Value is assigned before the range. WPF's RangeBase coerces Value into
            // Minimum..Maximum and re-coerces it from the assigned value as each bound changes, so
            // the final value lands inside the model's range.
            sliderMediaColorBrightness.Minimum = m_MediaData.cColor.sdBrightness.fMin;
            sliderMediaColorBrightness.Maximum = m_MediaData.cColor.sdBrightness.fMax;
            // TickFrequency equals fStep so that snapping lands on model steps. With fMin 0, fMax
            // 100 and fStep 10, a drag to 37 snaps to 40.
            sliderMediaColorBrightness.TickFrequency = m_MediaData.cColor.sdBrightness.fStep;
            sliderMediaColorBrightness.IsSnapToTickEnabled = true;
            // Large and small changes both equal one step, so a track click or arrow key moves
            // exactly one tick. With fStep 10, that is 40 to 50.
            sliderMediaColorBrightness.LargeChange = m_MediaData.cColor.sdBrightness.fStep;
            sliderMediaColorBrightness.SmallChange = m_MediaData.cColor.sdBrightness.fStep;

            // Contrast
            sliderMediaColorContrast.Value = m_MediaData.cColor.sdContrast.fValue;
            // Contrast repeats the brightness setup from sdContrast. Here snapping is switched on
            // after the change sizes rather than before them.
            sliderMediaColorContrast.Minimum = m_MediaData.cColor.sdContrast.fMin;
            sliderMediaColorContrast.Maximum = m_MediaData.cColor.sdContrast.fMax;
            sliderMediaColorContrast.TickFrequency = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.LargeChange = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.SmallChange = m_MediaData.cColor.sdContrast.fStep;
            sliderMediaColorContrast.IsSnapToTickEnabled = true;
            // Hue
            sliderMediaColorHue.Value = m_MediaData.cColor.sdHue.fValue;
            // Snapping counts steps from Minimum, which matters if hue has a negative range. With
            // fMin -30 and fStep 5, a drag to -12 lies between -15 and -10 and snaps to the nearer
            // -10.
            sliderMediaColorHue.Minimum = m_MediaData.cColor.sdHue.fMin;
            sliderMediaColorHue.Maximum = m_MediaData.cColor.sdHue.fMax;
            sliderMediaColorHue.TickFrequency = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.LargeChange = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.SmallChange = m_MediaData.cColor.sdHue.fStep;
            sliderMediaColorHue.IsSnapToTickEnabled = true;
            // Saturation
            sliderMediaColorSaturation.Value = m_MediaData.cColor.sdSaturation.fValue;
            // Saturation takes its value, bounds and step from sdSaturation with the same snapping
            // and one-step changes as the other ProcAmp sliders.
            sliderMediaColorSaturation.Minimum = m_MediaData.cColor.sdSaturation.fMin;
            sliderMediaColorSaturation.Maximum = m_MediaData.cColor.sdSaturation.fMax;
            sliderMediaColorSaturation.TickFrequency = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.LargeChange = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.SmallChange = m_MediaData.cColor.sdSaturation.fStep;
            sliderMediaColorSaturation.IsSnapToTickEnabled = true;
        }

        /// <summary>
        /// Populate the TCC control
        /// </summary>
        private void PopulateTCCSettings()
        {
            // The method raises IsInternalUpdate itself, so its slider writes are guarded even
            // when it is called without the visibility handler around it.
            IsInternalUpdate = true;

            // Red
            sliderTotalColorControlRed.Value = m_MediaData.cColor.sdRed.fValue;
            // As with ProcAmp, Value is set before its bounds and relies on RangeBase coercion to
            // settle inside fMin..fMax.
            sliderTotalColorControlRed.Minimum = m_MediaData.cColor.sdRed.fMin;
            sliderTotalColorControlRed.Maximum = m_MediaData.cColor.sdRed.fMax;
            // Each TCC slider steps and snaps by its own fStep. With fMin -50, fMax 50 and fStep
            // 5, a drag to 12 lies between 10 and 15 and snaps to 10.
            sliderTotalColorControlRed.TickFrequency = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.LargeChange = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.SmallChange = m_MediaData.cColor.sdRed.fStep;
            sliderTotalColorControlRed.IsSnapToTickEnabled = true;

            // Green
            sliderTotalColorControlGreen.Value = m_MediaData.cColor.sdGreen.fValue;
            // Green follows the same value-then-range-then-step order from sdGreen.
            sliderTotalColorControlGreen.Minimum = m_MediaData.cColor.sdGreen.fMin;
            sliderTotalColorControlGreen.Maximum = m_MediaData.cColor.sdGreen.fMax;
            sliderTotalColorControlGreen.TickFrequency = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.LargeChange = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.SmallChange = m_MediaData.cColor.sdGreen.fStep;
            sliderTotalColorControlGreen.IsSnapToTickEnabled = true;

            // Blue
            sliderTotalColorControlBlue.Value = m_MediaData.cColor.sdBlue.fValue;
            // Blue follows the same order from sdBlue. The six blocks are kept identical in shape,
            // so a property added to one belongs in all of them.
            sliderTotalColorControlBlue.Minimum = m_MediaData.cColor.sdBlue.fMin;
            sliderTotalColorControlBlue.Maximum = m_MediaData.cColor.sdBlue.fMax;
            sliderTotalColorControlBlue.TickFrequency = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.LargeChange = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.SmallChange = m_MediaData.cColor.sdBlue.fStep;
            sliderTotalColorControlBlue.IsSnapToTickEnabled = true;

            // Yellow
            sliderTotalColorControlYellow.Value = m_MediaData.cColor.sdYellow.fValue;
            // Yellow, cyan and magenta repeat the block from their own sdYellow, sdCyan and
            // sdMagenta entries.
            sliderTotalColorControlYellow.Minimum = m_MediaData.cColor.sdYellow.fMin;
            sliderTotalColorControlYellow.Maximum = m_MediaData.cColor.sdYellow.fMax;
            sliderTotalColorControlYellow.TickFrequency = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.LargeChange = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.SmallChange = m_MediaData.cColor.sdYellow.fStep;
            sliderTotalColorControlYellow.IsSnapToTickEnabled = true;
            // Cyan
            sliderTotalColorControlCyan.Value = m_MediaData.cColor.sdCyan.fValue;
            sliderTotalColorControlCyan.Minimum = m_MediaData.cColor.sdCyan.fMin;
            sliderTotalColorControlCyan.Maximum = m_MediaData.cColor.sdCyan.fMax;
            sliderTotalColorControlCyan.TickFrequency = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.LargeChange = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.SmallChange = m_MediaData.cColor.sdCyan.fStep;
            sliderTotalColorControlCyan.IsSnapToTickEnabled = true;
            // Magenta
            sliderTotalColorControlMagenta.Value = m_MediaData.cColor.sdMagenta.fValue;
            sliderTotalColorControlMagenta.Minimum = m_MediaData.cColor.sdMagenta.fMin;
            sliderTotalColorControlMagenta.Maximum = m_MediaData.cColor.sdMagenta.fMax;
            sliderTotalColorControlMagenta.TickFrequency = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.LargeChange = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.SmallChange = m_MediaData.cColor.sdMagenta.fStep;
            sliderTotalColorControlMagenta.IsSnapToTickEnabled = true;

            // The flag is set to false outright rather than restored to its earlier value, so a
            // caller that raised it before calling here sees it false afterwards.
            IsInternalUpdate = false;
        }
        #endregion

        #region Media Enhancement
        /// <summary>
        /// Visibility changed event, this function re-loads the values from
        /// the driver if the ME tab becomes visible
        /// </summary>
        /// <param name="sender">
        /// An object that represents the event sender.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void ImageEnhancementTabItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same pattern as the color pane: reload only when the item's own Visibility is
            // Visible, with IsInternalUpdate raised and any exception swallowed.
            if (ImageEnhancementTabItem.Visibility == Visibility.Visible)
            {
                try
                {
                    IsInternalUpdate = true;

                    // Strings are loaded first, so whatever LoadMediaQualityStrings puts in place
                    // already exists when PopulateMediaQualitySettings writes the settings.
                    LoadMediaQualityStrings();
                    PopulateMediaQualitySettings();

                    // Reached only if both calls succeed. An exception jumps straight to the empty
                    // catch and skips this line.
                    IsInternalUpdate = false;

                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
    }
}
