/*
 * Loads the driver's advanced display settings into this tab's controls, shows only the groups the
 * selected device supports, and handles Apply and Cancel for them. InitAdvancedDisplayTab stores
 * the main window in wndParent and fills the device combo. InitAdvancedDisplayControls then backs
 * up the settings object, hides every HDMI, TV and monitor group, and fills exactly one of those
 * families for the selected device. Apply and Cancel both work through the shared
 * advancedDisplaySettings object, and Cancel also uses the backup taken at init.
 * InitAdvancedDisplayTab must run first, because Apply and Cancel read wndParent without checking
 * it.
 */
namespace GfxUI
{
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Interop;
using System.Security.Principal;
using System.Windows.Forms;

//////////////////////////////////////////////////////////////////////////
//
// Class Name: AdvancedDisplayTab
// Description: Contains the implementation of the AdvancedDisplayTab
//
//////////////////////////////////////////////////////////////////////////
	public partial class AdvancedDisplayTab : GfxTabControl
	{
        /// <summary>
        /// Fills the TV groups from advTVSettings. A setting counts as unsupported when its
        /// MaxValue, MinValue, CurValue and DefValue are all zero, and StepValue is not checked.
        /// For example, Max 0, Min 0, Cur 0, Def 0 hides the panel, while Max 10, Min 0, Cur 0, Def
        /// 0 shows it with a 0..10 slider. After each related set of panels, the group box around
        /// them is hidden only if every panel in it was hidden.
        /// </summary>
        private void InitAdvancedTVControls(GCPAMainWindow parentWnd)
        {
            CAdvancedTVSettings TVSettings = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings;

            {   // Brightness

                // Brightness follows the all-zero rule, and its panel and text box are collapsed
                // or shown together.
                if (0 == TVSettings.Brightness.MaxValue && 0 == TVSettings.Brightness.MinValue && 0 == TVSettings.Brightness.CurValue && 0 == TVSettings.Brightness.DefValue)
                {
                    panelTVBrightness.Visibility = Visibility.Collapsed;
                    tvSettingsTextboxBrightness.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVBrightness.Visibility = Visibility.Visible;
                    tvSettingsTextboxBrightness.Visibility = Visibility.Visible;
                    // Maximum and Minimum are set before Value, so the slider's range coercion
                    // clamps the current value against the new range rather than against the range
                    // from an earlier device.
                    tvSettingsSliderBrightness.Maximum = TVSettings.Brightness.MaxValue;
                    tvSettingsSliderBrightness.Minimum = TVSettings.Brightness.MinValue;
                    tvSettingsSliderBrightness.TickFrequency = TVSettings.Brightness.StepValue;
                    tvSettingsSliderBrightness.Value = TVSettings.Brightness.CurValue;
                }
            }

            {   // Contrast

                if (0 == TVSettings.Contrast.MaxValue && 0 == TVSettings.Contrast.MinValue && 0 == TVSettings.Contrast.CurValue && 0 == TVSettings.Contrast.DefValue)
                {
                    panelTVContrast.Visibility = Visibility.Collapsed;
                    tvSettingsTextboxContrast.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVContrast.Visibility = Visibility.Visible;
                    tvSettingsTextboxContrast.Visibility = Visibility.Visible;
                    tvSettingsSliderContrast.Maximum = TVSettings.Contrast.MaxValue;
                    tvSettingsSliderContrast.Minimum = TVSettings.Contrast.MinValue;
                    tvSettingsSliderContrast.TickFrequency = TVSettings.Contrast.StepValue;
                    tvSettingsSliderContrast.Value = TVSettings.Contrast.CurValue;
                }
            }

            {   // Tilt

                if (0 == TVSettings.Tilt.MaxValue && 0 == TVSettings.Tilt.MinValue && 0 == TVSettings.Tilt.CurValue && 0 == TVSettings.Tilt.DefValue)
                {
                    panelTVTilt.Visibility = Visibility.Collapsed;
                    tvSettingsTextboxTilt.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVTilt.Visibility = Visibility.Visible;
                    tvSettingsTextboxTilt.Visibility = Visibility.Visible;
                    tvSettingsSliderTilt.Maximum = TVSettings.Tilt.MaxValue;
                    tvSettingsSliderTilt.Minimum = TVSettings.Tilt.MinValue;
                    tvSettingsSliderTilt.TickFrequency = TVSettings.Tilt.StepValue;
                    tvSettingsSliderTilt.Value = TVSettings.Tilt.CurValue;
                }
            }

            // The intensity group is hidden only when all three of Brightness, Contrast and Tilt
            // were hidden. If Brightness is hidden and Contrast is shown, the group stays visible.
            if ((Visibility.Collapsed == panelTVBrightness.Visibility) && (Visibility.Collapsed == panelTVContrast.Visibility) && (Visibility.Collapsed == panelTVTilt.Visibility))
            {
                grpBoxTVBasicIntensity.Visibility = Visibility.Collapsed;
                grpBoxTVBasicIntensityLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxTVBasicIntensity.Visibility = Visibility.Visible;
                grpBoxTVBasicIntensityLabel.Visibility = Visibility.Visible;
            }

            {   // BasicFlicker

                // Basic flicker has a single slider, so its group box is toggled directly rather
                // than through a panel.
                if (0 == TVSettings.BasicFlicker.MaxValue && 0 == TVSettings.BasicFlicker.MinValue && 0 == TVSettings.BasicFlicker.CurValue && 0 == TVSettings.BasicFlicker.DefValue)
                {
                    grpBoxTVBasicFiltering.Visibility = Visibility.Collapsed;
                }
                else
                {
                    grpBoxTVBasicFiltering.Visibility = Visibility.Visible;
                    grpBoxTVBasicFilteringLabel.Visibility = Visibility.Visible;
                    tvSettingsFlickerFilterSlider.Maximum = TVSettings.BasicFlicker.MaxValue;
                    tvSettingsFlickerFilterSlider.Minimum = TVSettings.BasicFlicker.MinValue;
                    tvSettingsFlickerFilterSlider.TickFrequency = TVSettings.BasicFlicker.StepValue;
                    tvSettingsFlickerFilterSlider.Value = TVSettings.BasicFlicker.CurValue;
                }
            }

            {   // HorizontalSize

                if (0 == TVSettings.HorizontalSize.MaxValue && 0 == TVSettings.HorizontalSize.MinValue && 0 == TVSettings.HorizontalSize.CurValue && 0 == TVSettings.HorizontalSize.DefValue)
                {
                    panelTVHSize.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVHSize.Visibility = Visibility.Visible;
                    tvSettingsSliderHSize.Maximum = TVSettings.HorizontalSize.MaxValue;
                    tvSettingsSliderHSize.Minimum = TVSettings.HorizontalSize.MinValue;
                    tvSettingsSliderHSize.TickFrequency = TVSettings.HorizontalSize.StepValue;
                    tvSettingsSliderHSize.Value = TVSettings.HorizontalSize.CurValue;
                }
            }

            {   // VerticalSize

                if (0 == TVSettings.VerticalSize.MaxValue && 0 == TVSettings.VerticalSize.MinValue && 0 == TVSettings.VerticalSize.CurValue && 0 == TVSettings.VerticalSize.DefValue)
                {
                    panelTVVSize.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVVSize.Visibility = Visibility.Visible;
                    tvSettingsSliderVSize.Maximum = TVSettings.VerticalSize.MaxValue;
                    tvSettingsSliderVSize.Minimum = TVSettings.VerticalSize.MinValue;
                    tvSettingsSliderVSize.TickFrequency = TVSettings.VerticalSize.StepValue;
                    tvSettingsSliderVSize.Value = TVSettings.VerticalSize.CurValue;
                }
            }

            // The size group stays visible if either the horizontal or the vertical size panel is
            // shown.
            if ((Visibility.Collapsed == panelTVHSize.Visibility) && (Visibility.Collapsed == panelTVVSize.Visibility))
            {
                grpBoxTVBasicSize.Visibility = Visibility.Collapsed;
                grpBoxTVBasicSizeLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxTVBasicSize.Visibility = Visibility.Visible;
                grpBoxTVBasicSizeLabel.Visibility = Visibility.Visible;
            }

            // The position group is shown for every TV device without any check on the settings.
            // Its buttons are set up at the end by DoTVPositionButtons.
            grpBoxTVBasicPosition.Visibility = Visibility.Visible;

            {   // Saturation

                if (0 == TVSettings.Saturation.MaxValue && 0 == TVSettings.Saturation.MinValue && 0 == TVSettings.Saturation.CurValue && 0 == TVSettings.Saturation.DefValue)
                {
                    panelTVSat.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVSat.Visibility = Visibility.Visible;
                    tvSettingsSatSlider.Maximum = TVSettings.Saturation.MaxValue;
                    tvSettingsSatSlider.Minimum = TVSettings.Saturation.MinValue;
                    tvSettingsSatSlider.TickFrequency = TVSettings.Saturation.StepValue;
                    tvSettingsSatSlider.Value = TVSettings.Saturation.CurValue;
                }
            }

            {   // Hue
                if (0 == TVSettings.Hue.MaxValue && 0 == TVSettings.Hue.MinValue && 0 == TVSettings.Hue.CurValue && 0 == TVSettings.Hue.DefValue)
                {
                    panelTVHue.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVHue.Visibility = Visibility.Visible;
                    tvSettingsHueSlider.Maximum = TVSettings.Hue.MaxValue;
                    tvSettingsHueSlider.Minimum = TVSettings.Hue.MinValue;
                    tvSettingsHueSlider.TickFrequency = TVSettings.Hue.StepValue;
                    tvSettingsHueSlider.Value = TVSettings.Hue.CurValue;
                }
            }

            // The color purity group depends only on the Saturation and Hue panels.
            if ((Visibility.Collapsed == panelTVSat.Visibility) && (Visibility.Collapsed == panelTVHue.Visibility))
            {
                grpBoxTVColorPurity.Visibility = Visibility.Collapsed;
                grpBoxTVColorPurityLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxTVColorPurity.Visibility = Visibility.Visible;
                grpBoxTVColorPurityLabel.Visibility = Visibility.Visible;
            }

            {   // Luma
                if (0 == TVSettings.Luma.MaxValue && 0 == TVSettings.Luma.MinValue && 0 == TVSettings.Luma.CurValue && 0 == TVSettings.Luma.DefValue)
                {
                    panelTVLuma.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVLuma.Visibility = Visibility.Visible;
                    tvSettingsLumaSlider.Maximum = TVSettings.Luma.MaxValue;
                    tvSettingsLumaSlider.Minimum = TVSettings.Luma.MinValue;
                    tvSettingsLumaSlider.TickFrequency = TVSettings.Luma.StepValue;
                    tvSettingsLumaSlider.Value = TVSettings.Luma.CurValue;
                }
            }

            {   // Chroma
                if (0 == TVSettings.Chroma.MaxValue && 0 == TVSettings.Chroma.MinValue && 0 == TVSettings.Chroma.CurValue && 0 == TVSettings.Chroma.DefValue)
                {
                    panelTVChroma.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVChroma.Visibility = Visibility.Visible;
                    tvSettingsChromaSlider.Maximum = TVSettings.Chroma.MaxValue;
                    tvSettingsChromaSlider.Minimum = TVSettings.Chroma.MinValue;
                    tvSettingsChromaSlider.TickFrequency = TVSettings.Chroma.StepValue;
                    tvSettingsChromaSlider.Value = TVSettings.Chroma.CurValue;
                }
            }

            // The color filtering group depends only on the Luma and Chroma panels.
            if ((Visibility.Collapsed == panelTVLuma.Visibility) && (Visibility.Collapsed == panelTVChroma.Visibility))
            {
                grpBoxTVColorFiltering.Visibility = Visibility.Collapsed;
                grpBoxTVColorFilteringLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxTVColorFiltering.Visibility = Visibility.Visible;
                grpBoxTVColorFilteringLabel.Visibility = Visibility.Visible;
            }

            {   // FlickerFilter and AdapFFilter
                // Both flicker filter settings use the same all-zero rule, and each one toggles
                // its own panel and text box.
                if (0 == TVSettings.AdvancedFlickerFilter.MaxValue && 0 == TVSettings.AdvancedFlickerFilter.MinValue && 0 == TVSettings.AdvancedFlickerFilter.CurValue && 0 == TVSettings.AdvancedFlickerFilter.DefValue)
                {
                    panelTVFlickerFilter.Visibility = Visibility.Collapsed;
                    tvAdvFFilterTextBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVFlickerFilter.Visibility = Visibility.Visible;
                    tvAdvFFilterTextBox.Visibility = Visibility.Visible;
                    tvAdvFFilterSlider.Maximum = TVSettings.AdvancedFlickerFilter.MaxValue;
                    tvAdvFFilterSlider.Minimum = TVSettings.AdvancedFlickerFilter.MinValue;
                    tvAdvFFilterSlider.TickFrequency = TVSettings.AdvancedFlickerFilter.StepValue;
                    tvAdvFFilterSlider.Value = TVSettings.AdvancedFlickerFilter.CurValue;
                }

                if (0 == TVSettings.AdvancedAdaptiveFlickerFilter.MaxValue && 0 == TVSettings.AdvancedAdaptiveFlickerFilter.MinValue && 0 == TVSettings.AdvancedAdaptiveFlickerFilter.CurValue && 0 == TVSettings.AdvancedAdaptiveFlickerFilter.DefValue)
                {
                    panelTVAdapFFilter.Visibility = Visibility.Collapsed;
                    tvAdvAdaptiveFFilterTextBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVAdapFFilter.Visibility = Visibility.Visible;
                    tvAdvAdaptiveFFilterTextBox.Visibility = Visibility.Visible;
                    tvAdvAdaptiveFFilterSlider.Maximum = TVSettings.AdvancedAdaptiveFlickerFilter.MaxValue;
                    tvAdvAdaptiveFFilterSlider.Minimum = TVSettings.AdvancedAdaptiveFlickerFilter.MinValue;
                    tvAdvAdaptiveFFilterSlider.TickFrequency = TVSettings.AdvancedAdaptiveFlickerFilter.StepValue;
                    tvAdvAdaptiveFFilterSlider.Value = TVSettings.AdvancedAdaptiveFlickerFilter.CurValue;
                }

                // The advanced filtering group is hidden only when both flicker filter panels were
                // collapsed just above.
                if ((Visibility.Collapsed == panelTVFlickerFilter.Visibility) && (Visibility.Collapsed == panelTVAdapFFilter.Visibility))
                {
                    grpBoxTVAdvancedFiltering.Visibility = Visibility.Collapsed;
                    grpBoxTVAdvancedFilteringLabel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    grpBoxTVAdvancedFiltering.Visibility = Visibility.Visible;
                    grpBoxTVAdvancedFilteringLabel.Visibility = Visibility.Visible;
                }
            }

            {   // Sharpness
                if (0 == TVSettings.Sharpness.MaxValue && 0 == TVSettings.Sharpness.MinValue && 0 == TVSettings.Sharpness.CurValue && 0 == TVSettings.Sharpness.DefValue)
                {
                    panelTVSharpness.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelTVSharpness.Visibility = Visibility.Visible;

                    tvAdvSharpnessSlider.Maximum = TVSettings.Sharpness.MaxValue;
                    tvAdvSharpnessSlider.Minimum = TVSettings.Sharpness.MinValue;
                    tvAdvSharpnessSlider.TickFrequency = TVSettings.Sharpness.StepValue;
                    tvAdvSharpnessSlider.Value = TVSettings.Sharpness.CurValue;
                }
            }

            {   // DotCrawl
                // DotCrawl uses the all-zero rule only to decide whether its panel is visible.
                // When visible, it becomes a checkbox rather than a slider.
                if (0 == TVSettings.DotCrawl.MaxValue && 0 == TVSettings.DotCrawl.MinValue && 0 == TVSettings.DotCrawl.CurValue && 0 == TVSettings.DotCrawl.DefValue)
                {
                    panelDotCrawl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    panelDotCrawl.Visibility = Visibility.Visible;

                    // The checkbox is ticked only when CurValue equals GFX_TRUE cast to uint.
                    // Every other value, including other non-zero values, leaves it unticked.
                    if ((uint)BoolValue.GFX_TRUE == TVSettings.DotCrawl.CurValue)
                    {
                        tvAdvDotCrawl.IsChecked = true;
                    }
                    else
                    {
                        tvAdvDotCrawl.IsChecked = false;
                    }
                }
            }

            // The clarity group is shown if either the Sharpness panel or the DotCrawl panel is
            // visible.
            if ((Visibility.Collapsed == panelTVSharpness.Visibility) && (Visibility.Collapsed == panelDotCrawl.Visibility))
            {
                grpBoxTVAdvancedClarity.Visibility = Visibility.Collapsed;
                grpBoxTVAdvancedClarityLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxTVAdvancedClarity.Visibility = Visibility.Visible;
                grpBoxTVAdvancedClarityLabel.Visibility = Visibility.Visible;
            }

            {   // Only Defaults Button remains
                // These two lines do not depend on the settings: the defaults group is always
                // shown for TV devices and the DAC group is always hidden.
                grpBoxTVDefaults.Visibility = Visibility.Visible;
                grpBoxTVAdvancedDAC.Visibility = Visibility.Collapsed;
            }

            // Runs last, after all TV groups have their final visibility.
            DoTVPositionButtons();
          
        }

        /// <summary>
        /// Fills the HDMI groups from advHDMISettings, showing each group only when its bit is set
        /// in Flags. Each test masks Flags with a single-bit constant and compares the result with
        /// that same constant. If the settings object is null or Flags is zero, nothing changes,
        /// and the groups stay collapsed by the HideAdvancedHDMIControls call that runs before this
        /// method.
        /// </summary>
        private void InitAdvancedHDMIControls(GCPAMainWindow parentWnd)
        {
            CAdvancedHDMISettings HDMISettings = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advHDMISettings;

            if ((HDMISettings != null) && (HDMISettings.Flags != 0))
            {
                // ITContent
                if (8388608u == (HDMISettings.Flags & 8388608u))
                {
                    // The checkbox copies ITContent directly, so the group must be made visible
                    // before its state matters to the user.
                    grpBoxAdvancedHDMIITContent.Visibility = Visibility.Visible;
                    if (HDMISettings.ITContent)
                    {
                        checkBoxAdvancedHDMIITContent.IsChecked = true;
                    }
                    else
                    {
                        checkBoxAdvancedHDMIITContent.IsChecked = false;
                    }
                }
                else
                {
                    grpBoxAdvancedHDMIITContent.Visibility = Visibility.Collapsed;
                }

                // Quantization Range
                if (262144u == (HDMISettings.Flags & 262144u))
                {
                    grpBoxAdvancedHDMIQRange.Visibility = Visibility.Visible;
                    // The list is cleared before the inserts, so running init more than once does
                    // not add the three entries again.
                    cmbBoxAdvancedHDMIQRange.Items.Clear();

                    cmbBoxAdvancedHDMIQRange.Items.Insert(0, Utils.LoadResource("HDMIQRangeDefault"));
                    cmbBoxAdvancedHDMIQRange.Items.Insert(1, Utils.LoadResource("HDMIQRangeLimited"));
                    cmbBoxAdvancedHDMIQRange.Items.Insert(2, Utils.LoadResource("HDMIQRangeFull"));

                    // QuantizationRange is used directly as an index into the list inserted above.
                    // For example, 0 selects the default entry, 1 the limited entry and 2 the full
                    // entry.
                    cmbBoxAdvancedHDMIQRange.SelectedIndex = (int)HDMISettings.QuantizationRange;
                }
                else
                {
                    grpBoxAdvancedHDMIQRange.Visibility = Visibility.Collapsed;
                }

                // Picture Aspect Ratio
                if (4096u == (HDMISettings.Flags & 4096u))
                {
                    // A PictureAspectRatio of zero leaves the group's visibility and selection
                    // unchanged. Non-zero values are 1-based, so 1 selects index 0 and 2 selects
                    // index 1.
                    if (0u != HDMISettings.PictureAspectRatio)
                    {
                        grpBoxAdvancedHDMIPAR.Visibility = Visibility.Visible;
                        cmbBoxAdvancedHDMIPAR.SelectedIndex = ((int)HDMISettings.PictureAspectRatio) - 1;
                    }
                }
                else
                {
                    grpBoxAdvancedHDMIPAR.Visibility = Visibility.Collapsed;
                }

                //dummy hiding the QRange Image & its check box
                cmbBoxAdvancedHDMIQRangeSampleImages.Visibility = Visibility.Collapsed;
                // These preview controls are hidden and the preview checkbox is disabled on every
                // HDMI init where Flags is non-zero, whatever bits are set.
                imgAdvancedHDMIQRangePreview.Visibility = Visibility.Collapsed;
                sepAdvancedHDMIImage.Visibility = Visibility.Collapsed;
                checkBoxAdvancedHDMIImagePreview.IsEnabled = false;
            }
        }

        /// <summary>
        /// Entry point for the tab. It stores the main window, asks for the settings, and lists the
        /// devices that have at least one advanced feature. When there are no devices, it shows the
        /// no-support message and hides every settings group.
        /// </summary>
        public void InitAdvancedDisplayTab()
        {
            // Apply and Cancel rely on wndParent being set here, and the cast requires the
            // application's main window to be a GCPAMainWindow.
            wndParent = (GCPAMainWindow)System.Windows.Application.Current.MainWindow;

            {   // Advanced Tab Control Code Starts Here
                // If there is no settings object, the tab is left exactly as it was and the device
                // combo is not cleared.
                if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings)
                {
                    // bIsSupportedToBeQueried is true only while AdvancedDisplayInstance is
                    // assigned, and it is reset straight after. Later assignments, such as the one
                    // in InitAdvancedDisplayControls, therefore see it as false.
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 1u;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.bIsSupportedToBeQueried = true;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.bIsSupportedToBeQueried = false;

                    int index = 0;
                    // The combo is cleared first, so calling this method again does not add
                    // devices twice.
                    comboAdvancedDisplayDeviceSelection.Items.Clear();
                    if (0 < wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList.Count)
                    {
                        // The device list group is made visible only when the AdvDispDevice
                        // resource string is not empty.
                        if (!Utils.LoadResource("AdvDispDevice").Equals(""))
                        {
                            grpBoxMCCSDeviceList.Visibility = Visibility.Visible;
                        }

                        // Only devices that support MCCS, TV settings or HDMI are added. Because
                        // some devices can be skipped, combo positions do not match positions in
                        // GDGDeviceList.
                        for (index = 0; index < (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList.Count); index++)
                        {
                            if ((wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList[index].IsMCCSSupported)
                                || (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList[index].IsTVSettingsSupported)
                                || (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList[index].IsHDMISupported))
                            {
                                comboAdvancedDisplayDeviceSelection.Items.Add(wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList[index]);
                            }
                        }

                        // Selects the first listed device, which the later control setup reads
                        // through SelectedItem.
                        comboAdvancedDisplayDeviceSelection.SelectedIndex = 0;
                    }
                    else
                    {
                        // With an empty device list, all three families of groups are hidden, and
                        // only the no-support message group is shown in place of the device
                        // picker.
                        lblMCCSNoSupportMessage.Content = Utils.LoadResource("MCCSNoSupportMessage");

                        HideAdvancedMonitorPanels();

                        HideTVSettingsPanels();

                        HideAdvancedHDMIControls();

                        grpBoxMCCSDeviceList.Visibility = Visibility.Collapsed;
                        grpBoxMCCSNoSupport.Visibility = Visibility.Visible;
                    }

                }
            }   // Advanced Tab Control Code Ends Here
        }

        /// <summary>
        /// Prepares the settings object, saves a clone as the backup for Cancel, and then fills the
        /// controls for the device chosen in the combo. The backup is taken before any controls are
        /// changed, so Cancel returns to the state from this call.
        /// </summary>
        private void InitAdvancedDisplayControls(GCPAMainWindow wndParent)
        {
            // Unlike InitAdvancedDisplayTab, this sets bIsSupportedToBeQueried to false before
            // reassigning AdvancedDisplayInstance, with IsServiceReq set to 1.
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.bIsSupportedToBeQueried = false;
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 1u;
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;

            bkpUpAdvancedDisplaySettings = (CAdvancedDisplaySettings)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Clone();

            // SelectedIndex is -1 when nothing is selected, and this check stops SelectedItem
            // from being read then. The combo lists only supported devices, so its item, not
            // GDGDeviceList at the same index, is the selected device.
            if ((0 <= comboAdvancedDisplayDeviceSelection.SelectedIndex) && (0 < wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.GDGDeviceList.Count))
            {
                // Every family of groups is hidden first, so panels left over from a previously
                // selected device do not stay visible next to the new device's panels.
                grpBoxMCCSNoSupport.Visibility = Visibility.Collapsed;

                HideAdvancedMonitorPanels();

                HideTVSettingsPanels();

                HideAdvancedHDMIControls();

                // Only one family is filled, checked in the order HDMI, then TV, then MCCS. A
                // device that supports both HDMI and TV settings therefore shows only the HDMI
                // groups.
                if (((CAdvancedDisplayDevice)comboAdvancedDisplayDeviceSelection.SelectedItem).IsHDMISupported)
                {
                    InitAdvancedHDMIControls(wndParent);
                }
                else if (((CAdvancedDisplayDevice)comboAdvancedDisplayDeviceSelection.SelectedItem).IsTVSettingsSupported)
                {
                    InitAdvancedTVControls(wndParent);
                }
                else if (((CAdvancedDisplayDevice)comboAdvancedDisplayDeviceSelection.SelectedItem).IsMCCSSupported)
                {
                    InitAdvancedMonitorControls(wndParent);
                }
            }

            // Strings are loaded from resources on every call, including when no device is
            // selected.
            LoadStringsFromResource();
        }

        /// <summary>
        /// Collapses the four HDMI group boxes. InitAdvancedHDMIControls later shows only those
        /// enabled by Flags.
        /// </summary>
        private void HideAdvancedHDMIControls()
        {
            grpBoxAdvancedHDMIITContent.Visibility = Visibility.Collapsed;
            grpBoxAdvancedHDMIPAR.Visibility = Visibility.Collapsed;
            grpBoxAdvancedHDMIQRange.Visibility = Visibility.Collapsed;
            grpBoxAdvancedHDMIQRangeImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Collapses every TV group box and its label. InitAdvancedTVControls never shows the
        /// format group again.
        /// </summary>
        private void HideTVSettingsPanels()
        {
            grpBoxTVFormat.Visibility = Visibility.Collapsed;
            grpBoxTVBasicIntensity.Visibility = Visibility.Collapsed;
            grpBoxTVBasicFiltering.Visibility = Visibility.Collapsed;
            grpBoxTVBasicPosition.Visibility = Visibility.Collapsed;
            grpBoxTVBasicSize.Visibility = Visibility.Collapsed;
            grpBoxTVColorFiltering.Visibility = Visibility.Collapsed;
            grpBoxTVColorPurity.Visibility = Visibility.Collapsed;
            grpBoxTVAdvancedClarity.Visibility = Visibility.Collapsed;
            grpBoxTVAdvancedDAC.Visibility = Visibility.Collapsed;
            grpBoxTVAdvancedFiltering.Visibility = Visibility.Collapsed;
            grpBoxTVDefaults.Visibility = Visibility.Collapsed;
           
            grpBoxTVBasicIntensityLabel.Visibility = Visibility.Collapsed;
            grpBoxTVBasicFilteringLabel.Visibility = Visibility.Collapsed;
            grpBoxTVBasicSizeLabel.Visibility = Visibility.Collapsed;
            grpBoxTVColorFilteringLabel.Visibility = Visibility.Collapsed;
            grpBoxTVColorPurityLabel.Visibility = Visibility.Collapsed;
            grpBoxTVAdvancedClarityLabel.Visibility = Visibility.Collapsed;
            grpBoxTVAdvancedFilteringLabel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Collapses every monitor group box and its label, as well as the degauss and defaults
        /// groups.
        /// </summary>
        private void HideAdvancedMonitorPanels()
        {
            grpBoxMonitorPosition.Visibility = Visibility.Collapsed;
            grpBoxMonitorSettings.Visibility = Visibility.Collapsed;
            grpBoxMonitorSize.Visibility = Visibility.Collapsed;
            grpBoxMonitorVideoBlack.Visibility = Visibility.Collapsed;
            grpBoxMonitorVideoGain.Visibility = Visibility.Collapsed;
            grpBoxMonitorDistortion.Visibility = Visibility.Collapsed;
            grpBoxMonitorMisconvergence.Visibility = Visibility.Collapsed;
            grpBoxMonitorPincushion.Visibility = Visibility.Collapsed;
            grpBoxMonitorLinearity.Visibility = Visibility.Collapsed;

            grpBoxMonitorSettingsLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorSizeLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorVideoBlackLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorVideoGainLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorDistortionLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorMisconvergenceLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorPincushionLabel.Visibility = Visibility.Collapsed;
            grpBoxMonitorLinearityLabel.Visibility = Visibility.Collapsed;

            grpBoxMonitorDegauss.Visibility = Visibility.Collapsed;
            grpBoxMonitorDefaults.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Calls BackupCurrentFlagSettings first, then sets IsServiceReq to 2 and reassigns
        /// AdvancedDisplayInstance. It does not refresh bkpUpAdvancedDisplaySettings, so a later
        /// Cancel returns to the state saved at the last InitAdvancedDisplayControls, not the state
        /// just applied.
        /// </summary>
        public void OnAdvancedDisplayApply()
        {
            if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings)
            {
                BackupCurrentFlagSettings();
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2u;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
            }
        }

        /// <summary>
        /// Restores the settings saved at the last init and rebuilds the controls from them. It
        /// does nothing if there is no backup (the tab was never initialised, so wndParent may
        /// still be unset) or no current settings object.
        /// </summary>
        public void OnAdvancedDisplayCancel()
        {
            // If both checks pass, the restored object replaces the current one in the builder.
            if ((null != bkpUpAdvancedDisplaySettings) && (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings))
            {
                // The backup is cloned rather than assigned directly, so the backup itself stays
                // unchanged and a second Cancel restores the same state again.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings = (CAdvancedDisplaySettings)bkpUpAdvancedDisplaySettings.Clone();   // Yep. Restore the Backup
                // OR keeps whatever IsServiceReq bits the backup held and adds 2. For example, a
                // backup taken with 1 becomes 3, whereas Apply assigns exactly 2.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq |= 2u;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;

                // bAdvDisplayInit is true only while the controls are rebuilt from the restored
                // copy, and it is cleared once that rebuild returns. The rebuild also takes a new
                // backup from the restored object.
                bAdvDisplayInit = true;
                InitAdvancedDisplayControls(wndParent);
                bAdvDisplayInit = false;
            }
        }
	}
}
