/*
 * Gives each adjustment control on the advanced display tab a help balloon. For each control, a
 * help text is fetched with Utils.LoadResource from a literal key and stored on the control
 * through GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText. The control's MouseEnter and
 * MouseLeave events are then wired to the static Utils.Enable_HelpBalloon_Handler and
 * Utils.Disable_HelpBalloon_Handler. The same two static method delegates go on every control,
 * with no per-control handler or lambda, so the only per-control data set up here is the help
 * text. The controls form a monitor group (mccsslider and btnMCCS fields) followed by a TV and
 * HDMI group, and several resource keys are used by both groups.
 */
namespace GfxUI
{
    #region Using directives

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Resources;
    using System.Windows.Markup;
    using System.Windows.Interop;

    #endregion

    /// <summary>
    /// Interaction logic for AdvancedDisplayTab.xaml
    /// </summary>
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        #region Public and Private Fields

        /// <summary>
        /// Each call appends a fresh pair of handler delegates to every listed control, because +=
        /// on an event adds to its invocation list rather than replacing it. A second call on the
        /// same tab would therefore make each balloon handler run twice per MouseEnter or
        /// MouseLeave, so run it once per tab instance. Every control field must already be
        /// assigned when it runs. The method reads no control values and changes no state besides
        /// help texts and event lists, so its order relative to loading device data into the
        /// controls does not matter.
        /// </summary>
        public void InitializeToolTipForADS()
        {
            // The work is strictly sequential. If any control field used from here down is null,
            // the event subscription on that control throws NullReferenceException at its
            // MouseEnter line. Controls handled before it keep their text and handlers, and it and
            // every control after it get nothing.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.comboAdvancedDisplayDeviceSelection, Utils.LoadResource("TT_Display_Header_Display_Name_Menu"));
            // The help text is set before the handlers are attached, so at no point does a control
            // have balloon handlers but no help text. The resource is looked up now, at setup
            // time, not each time the mouse enters.
            this.comboAdvancedDisplayDeviceSelection.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            // Every control gets MouseEnter and MouseLeave together in this method. When adding or
            // removing a control, keep the two subscriptions paired with its SetHelpText line so
            // enter and leave stay balanced.
            this.comboAdvancedDisplayDeviceSelection.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The Brightness key is used again for tvSettingsSliderBrightness in the TV group.
            // Editing that resource string changes the balloon on both the monitor slider and the
            // TV slider.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderBrightness, Utils.LoadResource("TT_Display_MonitorTV_Setting_Brightness_Slider"));
            this.mccssliderBrightness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderBrightness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The Contrast key is likewise shared with tvSettingsSliderContrast. A wording meant
            // only for the monitor slider would need a separate key here, not an edit of the
            // shared resource.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderContrast, Utils.LoadResource("TT_Display_MonitorTV_Setting_Contrast_Slider"));
            this.mccssliderContrast.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderContrast.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The Tilt key is shared with tvSettingsSliderTilt in the same way, giving three
            // monitor/TV pairs in a row that show identical texts.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderTilt, Utils.LoadResource("TT_Display_MonitorTV_Setting_Tilt_Slider"));
            this.mccssliderTilt.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderTilt.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The Size_H and Size_V keys serve both these monitor sliders and
            // tvSettingsSliderHSize and tvSettingsSliderVSize below. Renaming one of these keys
            // means changing both call sites.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderHorizontalSize, Utils.LoadResource("TT_Display_MonitorTV_Size_H_Slider"));
            this.mccssliderHorizontalSize.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderHorizontalSize.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderVerticalSize, Utils.LoadResource("TT_Display_MonitorTV_Size_V_Slider"));
            this.mccssliderVerticalSize.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderVerticalSize.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // From here to the position buttons, each monitor slider gets its own key, unused
            // elsewhere in this method. The lookup depends entirely on the literal text matching
            // the resource name, since nothing checks it at compile time.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderGeoHorizontal, Utils.LoadResource("TT_Display_MonitorTV_Misconverge_H_Slider"));
            this.mccssliderGeoHorizontal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderGeoHorizontal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderGeoVertical, Utils.LoadResource("TT_Display_MonitorTV_Misconverge_V_Slider"));
            this.mccssliderGeoVertical.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderGeoVertical.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The parallelogram, trapezoid and focus sliders each take a distinct Distortion key.
            // Changing one of these texts affects only that slider.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderParallelogram, Utils.LoadResource("TT_Display_MonitorTV_Distortion_Parallelogram_Slider"));
            this.mccssliderParallelogram.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderParallelogram.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderTrapezoid, Utils.LoadResource("TT_Display_MonitorTV_Distortion_Trapezoid_Slider"));
            this.mccssliderTrapezoid.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderTrapezoid.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderFocus, Utils.LoadResource("TT_Display_MonitorTV_Distortion_Focus_Slider"));
            this.mccssliderFocus.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderFocus.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The three gain sliders, and the three black-level sliders after them, use keys that
            // differ only in the R, G or B letter. A swapped letter would show one colour's text
            // on another colour's slider without any error from this code.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderGainRed, Utils.LoadResource("TT_Display_MonitorTV_VideoGain_R_Slider"));
            this.mccssliderGainRed.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderGainRed.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderGainGreen, Utils.LoadResource("TT_Display_MonitorTV_VideoGain_G_Slider"));
            this.mccssliderGainGreen.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderGainGreen.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderGainBlue, Utils.LoadResource("TT_Display_MonitorTV_VideoGain_B_Slider"));
            this.mccssliderGainBlue.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderGainBlue.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The black-level keys follow the same R, G, B pattern as the gain keys above but form
            // a separate VideoBlack family, so gain and black-level texts can differ per colour.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderBlacklevelRed, Utils.LoadResource("TT_Display_MonitorTV_VideoBlack_R_Slider"));
            this.mccssliderBlacklevelRed.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderBlacklevelRed.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderBlacklevelGreen, Utils.LoadResource("TT_Display_MonitorTV_VideoBlack_G_Slider"));
            this.mccssliderBlacklevelGreen.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderBlacklevelGreen.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderBlacklevelBlue, Utils.LoadResource("TT_Display_MonitorTV_VideoBlack_B_Slider"));
            this.mccssliderBlacklevelBlue.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderBlacklevelBlue.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The pincushion and linearity sliders come in four variants each: horizontal,
            // horizontal balance, vertical and vertical balance. That makes eight sliders with
            // eight separate keys.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderPincushionHorizontal, Utils.LoadResource("TT_Display_MonitorTV_Pincushion_H_Slider"));
            this.mccssliderPincushionHorizontal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderPincushionHorizontal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderPincushionHorizontalBal, Utils.LoadResource("TT_Display_MonitorTV_Pincushion_Hbal_Slider"));
            this.mccssliderPincushionHorizontalBal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderPincushionHorizontalBal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderPincushionVertical, Utils.LoadResource("TT_Display_MonitorTV_Pincushion_V_Slider"));
            this.mccssliderPincushionVertical.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderPincushionVertical.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderPincushionVerticalBal, Utils.LoadResource("TT_Display_MonitorTV_Pincushion_Vbal_Slide"));
            this.mccssliderPincushionVerticalBal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderPincushionVerticalBal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The linearity set mirrors the pincushion set above in control order and key pattern.
            // Adding a fifth variant to either set means adding a full block of three lines here.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderLinearityHorizontal, Utils.LoadResource("TT_Display_MonitorTV_Linearity_H_Slider"));
            this.mccssliderLinearityHorizontal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderLinearityHorizontal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderLinearityHorizontalBal, Utils.LoadResource("TT_Display_MonitorTV_Linearity_Hbal_Slider"));
            this.mccssliderLinearityHorizontalBal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderLinearityHorizontalBal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderLinearityVertical, Utils.LoadResource("TT_Display_MonitorTV_Linearity_V_Slider"));
            this.mccssliderLinearityVertical.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderLinearityVertical.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.mccssliderLinearityVerticalBal, Utils.LoadResource("TT_Display_MonitorTV_Linearity_Vbal_Slider"));
            this.mccssliderLinearityVerticalBal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.mccssliderLinearityVerticalBal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The four monitor position buttons use the Position keys that the four btnTVSettings
            // buttons reuse further down. As set here, both arrow pads show the same four texts.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSBasicUp, Utils.LoadResource("TT_Display_MonitorTV_Position_Up_Button"));
            this.btnMCCSBasicUp.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSBasicUp.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSBasicLeft, Utils.LoadResource("TT_Display_MonitorTV_Position_Left_Button"));
            this.btnMCCSBasicLeft.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSBasicLeft.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSBasicRight, Utils.LoadResource("TT_Display_MonitorTV_Position_Right_Button"));
            this.btnMCCSBasicRight.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSBasicRight.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSBasicDown, Utils.LoadResource("TT_Display_MonitorTV_Position_Down_Button"));
            this.btnMCCSBasicDown.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSBasicDown.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // Buttons get help exactly as sliders do. MouseEnter and MouseLeave are declared on
            // UIElement, so the same three-line block fits combo boxes, sliders, buttons and check
            // boxes alike.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSDegauss, Utils.LoadResource("TT_Display_MonitorTV_Setting_Degauss"));
            this.btnMCCSDegauss.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSDegauss.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The monitor factory-defaults button has its own ResetFactory key, separate from the
            // RestoreDefaults key that btnTVRDefaults uses below.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnMCCSFDefaults, Utils.LoadResource("TT_Display_MonitorTV_Setting_ResetFactory"));
            this.btnMCCSFDefaults.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnMCCSFDefaults.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // This starts the TV controls. Several keys below repeat monitor keys from above,
            // while the format, filter, colour, clarity, DAC, defaults and HDMI keys appear only
            // once in this method.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.comboAdvancedTVFormat, Utils.LoadResource("TT_Display_MonitorTV_TVFormat_Dropdown"));
            this.comboAdvancedTVFormat.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.comboAdvancedTVFormat.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // This block repeats the Brightness key from the monitor slider. The brightness,
            // contrast and tilt TV sliders are separate controls, so each still needs its own text
            // and handler pair even though the text matches the monitor one.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSliderBrightness, Utils.LoadResource("TT_Display_MonitorTV_Setting_Brightness_Slider"));
            this.tvSettingsSliderBrightness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSliderBrightness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSliderContrast, Utils.LoadResource("TT_Display_MonitorTV_Setting_Contrast_Slider"));
            this.tvSettingsSliderContrast.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSliderContrast.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSliderTilt, Utils.LoadResource("TT_Display_MonitorTV_Setting_Tilt_Slider"));
            this.tvSettingsSliderTilt.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSliderTilt.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The Flicker key set here is used again for tvAdvFFilterSlider a few blocks down,
            // while the adaptive flicker slider gets a key of its own.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsFlickerFilterSlider, Utils.LoadResource("TT_Display_MonitorTV_Filtering_Flicker_Slider"));
            this.tvSettingsFlickerFilterSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsFlickerFilterSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The luma and chroma filter sliders use Filter keys, not the Filtering keys of the
            // flicker sliders. The two key families are distinct strings.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsLumaSlider, Utils.LoadResource("TT_Display_MonitorTV_Filter_Luma_Slider"));
            this.tvSettingsLumaSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsLumaSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsChromaSlider, Utils.LoadResource("TT_Display_MonitorTV_Filter_Chroma_Slider"));
            this.tvSettingsChromaSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsChromaSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // This is the second use of the Flicker key within the TV group.
            // tvSettingsFlickerFilterSlider and tvAdvFFilterSlider therefore always show the same
            // help text.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvFFilterSlider, Utils.LoadResource("TT_Display_MonitorTV_Filtering_Flicker_Slider"));
            this.tvAdvFFilterSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvFFilterSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvAdaptiveFFilterSlider, Utils.LoadResource("TT_Display_MonitorTV_Filtering_Adaptive_Slider"));
            this.tvAdvAdaptiveFFilterSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvAdaptiveFFilterSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // These two blocks are the TV counterparts of the monitor size sliders and reuse their
            // Size_H and Size_V keys.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSliderHSize, Utils.LoadResource("TT_Display_MonitorTV_Size_H_Slider"));
            this.tvSettingsSliderHSize.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSliderHSize.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSliderVSize, Utils.LoadResource("TT_Display_MonitorTV_Size_V_Slider"));
            this.tvSettingsSliderVSize.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSliderVSize.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The TV position buttons are wired in the same up, left, right, down order as the
            // monitor buttons, with the same four keys.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnTVSettingsUp, Utils.LoadResource("TT_Display_MonitorTV_Position_Up_Button"));
            this.btnTVSettingsUp.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnTVSettingsUp.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnTVSettingsLeft, Utils.LoadResource("TT_Display_MonitorTV_Position_Left_Button"));
            this.btnTVSettingsLeft.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnTVSettingsLeft.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnTVSettingsRight, Utils.LoadResource("TT_Display_MonitorTV_Position_Right_Button"));
            this.btnTVSettingsRight.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnTVSettingsRight.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnTVSettingsDown, Utils.LoadResource("TT_Display_MonitorTV_Position_Down_Button"));
            this.btnTVSettingsDown.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnTVSettingsDown.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The saturation and hue sliders appear only in the TV group, so their keys are used
            // once.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsSatSlider, Utils.LoadResource("TT_Display_MonitorTV_Setting_Saturation_Slider"));
            this.tvSettingsSatSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsSatSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvSettingsHueSlider, Utils.LoadResource("TT_Display_MonitorTV_Setting_Hue_Slider"));
            this.tvSettingsHueSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvSettingsHueSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The sharpness slider and the dot-crawl check box share the Clarity key family but
            // get separate keys.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvSharpnessSlider, Utils.LoadResource("TT_Display_MonitorTV_Clarity_Sharpness_Slider"));
            this.tvAdvSharpnessSlider.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvSharpnessSlider.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // From here the controls are check boxes and buttons. Only their help text and mouse
            // events are set; their checked state is left untouched.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvDotCrawl, Utils.LoadResource("TT_Display_MonitorTV_Clarity_DotCrawl_CheckBox"));
            this.tvAdvDotCrawl.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvDotCrawl.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The five DAC check boxes each take their own key. Changing the text for one output
            // type leaves the other four as they are.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvRGB, Utils.LoadResource("TT_Display_MonitorTV_DAC_RGB_CheckBox"));
            this.tvAdvRGB.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvRGB.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvYC, Utils.LoadResource("TT_Display_MonitorTV_DAC_VC_CheckBox"));
            this.tvAdvYC.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvYC.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvHDTV, Utils.LoadResource("TT_Display_MonitorTV_DAC_HDTV_CheckBox"));
            this.tvAdvHDTV.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvHDTV.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvHDRGB, Utils.LoadResource("TT_Display_MonitorTV_DAC_HDRGB_CheckBox"));
            this.tvAdvHDRGB.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvHDRGB.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.tvAdvComposite, Utils.LoadResource("TT_Display_MonitorTV_DAC_Composite_CheckBox"));
            this.tvAdvComposite.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.tvAdvComposite.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The TV restore-defaults button uses its own key, independent of btnMCCSFDefaults.
            // The two buttons can carry different texts.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.btnTVRDefaults, Utils.LoadResource("TT_Display_MonitorTV_RestoreDefaults_TV_Button"));
            this.btnTVRDefaults.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.btnTVRDefaults.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            // The three HDMI controls end the list and are wired the same way. A control added to
            // the tab needs its own SetHelpText line and handler pair here; otherwise the two
            // balloon handlers are never attached to it by this method.
            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.cmbBoxAdvancedHDMIPAR, Utils.LoadResource("TT_Display_MonitorTV_HDMI_PAR"));
            this.cmbBoxAdvancedHDMIPAR.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.cmbBoxAdvancedHDMIPAR.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.cmbBoxAdvancedHDMIQRange, Utils.LoadResource("TT_Display_MonitorTV_HDMI_RGBQRANGE"));
            this.cmbBoxAdvancedHDMIQRange.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.cmbBoxAdvancedHDMIQRange.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

            GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.checkBoxAdvancedHDMIITContent, Utils.LoadResource("TT_Display_MonitorTV_HDMI_ITC"));
            this.checkBoxAdvancedHDMIITContent.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
            this.checkBoxAdvancedHDMIITContent.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
        }
        #endregion
    }
}
