/*
 * Handles the color, scaling and gamut controls of the media settings tab by keeping the controls
 * and the shared m_MediaData structure in step. Change handlers convert a control's state into a
 * data value. When the value differs, they write it, push it with SetMediaData, mark media
 * profiles dirty and refresh the live preview if it is shown. The restore-default services copy
 * each default back into the data, push it, reset the controls and profile selector, and
 * recalculate the matching restore button. The bScalingInit and bGamutInit flags let controls be
 * set from code without writing data or dirtying profiles. FillMediaDataWithFixedCaps loads the
 * fixed ranges, defaults and steps that the mappings rely on.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
        /// <summary>
        /// Resets both color groups, the video color (ProcAmp) sliders and the total color
        /// correction sliders, to their defaults. It then pushes the data and mirrors it into the
        /// controls.
        /// </summary>
        private void serviceColorRestoreDefault()
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            // Restore default
            m_MediaData.cColor.cbVideoColor.bEnabled = m_MediaData.cColor.cbVideoColor.bDefault;
            m_MediaData.cColor.cbTotalColorCorrection.bEnabled = m_MediaData.cColor.cbTotalColorCorrection.bDefault;
            m_MediaData.cColor.sdRed.fValue = m_MediaData.cColor.sdRed.fDefault;
            m_MediaData.cColor.sdGreen.fValue = m_MediaData.cColor.sdGreen.fDefault;
            m_MediaData.cColor.sdBlue.fValue = m_MediaData.cColor.sdBlue.fDefault;
            m_MediaData.cColor.sdYellow.fValue = m_MediaData.cColor.sdYellow.fDefault;
            m_MediaData.cColor.sdCyan.fValue = m_MediaData.cColor.sdCyan.fDefault;
            m_MediaData.cColor.sdMagenta.fValue = m_MediaData.cColor.sdMagenta.fDefault;

            m_MediaData.cColor.sdHue.fValue = m_MediaData.cColor.sdHue.fDefault;
            m_MediaData.cColor.sdBrightness.fValue = m_MediaData.cColor.sdBrightness.fDefault;
            m_MediaData.cColor.sdSaturation.fValue = m_MediaData.cColor.sdSaturation.fDefault;
            m_MediaData.cColor.sdContrast.fValue = m_MediaData.cColor.sdContrast.fDefault;

            SetMediaData();

            // Need this refresh since restore just a data set based on default value
            UpdateMediaCurrentSettingsData();

            // Points the profile selector back at its default entry. If that entry is missing from
            // the items, IndexOf yields -1 and the selection is cleared.
            if (profileSelector != null)
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));

            // The ProcAmp options combo reflects whether driver-side video color is enabled:
            // driver settings when enabled, application settings otherwise.
            if (m_MediaData.cColor.cbVideoColor.bEnabled == true)
            {
                cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
            }
            else
            {
                cbMediaCEProcAmpOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
            }

            // Color sliders take the data values directly, with no percentage mapping. Brightness,
            // for example, ranges from -100 to 100 as set in FillMediaDataWithFixedCaps.
            sliderMediaColorBrightness.Value = m_MediaData.cColor.sdBrightness.fValue;
            sliderMediaColorContrast.Value = m_MediaData.cColor.sdContrast.fValue;
            sliderMediaColorHue.Value = m_MediaData.cColor.sdHue.fValue;
            sliderMediaColorSaturation.Value = m_MediaData.cColor.sdSaturation.fValue;

            checkboxTotalColorControl.IsChecked = m_MediaData.cColor.cbTotalColorCorrection.bEnabled;
            sliderTotalColorControlRed.Value = m_MediaData.cColor.sdRed.fValue;
            sliderTotalColorControlGreen.Value = m_MediaData.cColor.sdGreen.fValue;
            sliderTotalColorControlBlue.Value = m_MediaData.cColor.sdBlue.fValue;
            sliderTotalColorControlYellow.Value = m_MediaData.cColor.sdYellow.fValue;
            sliderTotalColorControlCyan.Value = m_MediaData.cColor.sdCyan.fValue;
            sliderTotalColorControlMagenta.Value = m_MediaData.cColor.sdMagenta.fValue;
            // Runs after the sliders and checkbox are assigned, so the restore button reflects the
            // data as it stands once any handlers raised by those assignments have run.
            UpdateColorDefaultControl();

            if(bShowLivePreviewWindow)
                UpdateLivePreviewWindow();       
        }
      
        /// <summary>
        /// One restore button serves both color groups. It is enabled when any value in either
        /// group differs from its default.
        /// </summary>
        private void UpdateColorDefaultControl()
        {
            // Starts disabled. Either of the two checks below can turn it on, and neither turns it
            // back off.
            btnMediaColorEnhancementRestore.IsEnabled = false;
            if (m_MediaData.cColor.sdHue.fValue != m_MediaData.cColor.sdHue.fDefault ||
                m_MediaData.cColor.sdBrightness.fValue != m_MediaData.cColor.sdBrightness.fDefault || 
                m_MediaData.cColor.sdSaturation.fValue != m_MediaData.cColor.sdSaturation.fDefault ||
                m_MediaData.cColor.sdContrast.fValue != m_MediaData.cColor.sdContrast.fDefault ||
                m_MediaData.cColor.cbVideoColor.bEnabled != m_MediaData.cColor.cbVideoColor.bDefault)
            {
                btnMediaColorEnhancementRestore.IsEnabled = true;
            }

            // Second group: the total color correction switch and its six per-hue sliders.
            if (m_MediaData.cColor.cbTotalColorCorrection.bEnabled != m_MediaData.cColor.cbTotalColorCorrection.bDefault ||
                m_MediaData.cColor.sdRed.fValue != m_MediaData.cColor.sdRed.fDefault || 
                m_MediaData.cColor.sdGreen.fValue != m_MediaData.cColor.sdGreen.fDefault || 
                m_MediaData.cColor.sdBlue.fValue != m_MediaData.cColor.sdBlue.fDefault ||
                m_MediaData.cColor.sdYellow.fValue != m_MediaData.cColor.sdYellow.fDefault || 
                m_MediaData.cColor.sdCyan.fValue != m_MediaData.cColor.sdCyan.fDefault || 
                m_MediaData.cColor.sdMagenta.fValue != m_MediaData.cColor.sdMagenta.fDefault)
            {
                btnMediaColorEnhancementRestore.IsEnabled = true;
            }
        }

        /// <summary>
        /// Maps the vertical crop slider's 0 to 100 position onto the data range and writes it when
        /// it changes.
        /// </summary>
        private void sliderMediaScalingVertical_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = 2;
            double sliderData;
            double RealData = 0;
            sliderData = sliderMediaScalingVertical.Value;

            // The slider is treated as a percentage of the span. With the fixed range 0 to 1,
            // slider 25 gives 0 + 25 × (1 − 0) / 100 = 0.25. If the computation throws, 0 is used.
            try { RealData = (m_MediaData.cScaling.sdVerticalCrop.fMin + sliderData * (m_MediaData.cScaling.sdVerticalCrop.fMax - m_MediaData.cScaling.sdVerticalCrop.fMin) / 100); }
            catch (Exception) { RealData = 0; }

            // During initialisation the slider is only being set from existing data, so nothing is
            // written. The inequality test skips redundant pushes and dirty marks when the mapped
            // value already matches.
            if (bScalingInit == false && m_MediaData.cScaling.sdVerticalCrop.fValue != RealData)
            {
                m_MediaData.cScaling.sdVerticalCrop.fValue = RealData;
                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (bShowLivePreviewWindow)
                    UpdateLivePreviewWindow();

            }

            // Runs even when nothing was written, so the restore button also tracks slider moves
            // made during initialisation.
            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// Horizontal linear region slider, mapped the same way as the vertical crop slider.
        /// </summary>
        private void sliderMediaScalingHorizontal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = 2;
            double sliderData;
            double RealData = 0;
            sliderData = sliderMediaScalingHorizontal.Value;
            // With the fixed range 0.11 to 0.75, slider 50 gives 0.11 + 50 × 0.64 / 100 = 0.43,
            // and slider 0 gives the default 0.11.
            try { RealData = (m_MediaData.cScaling.sdHLinearRegion.fMin + sliderData * (m_MediaData.cScaling.sdHLinearRegion.fMax - m_MediaData.cScaling.sdHLinearRegion.fMin) / 100); }
            catch (Exception) { RealData = 0; }

            if (bScalingInit == false && m_MediaData.cScaling.sdHLinearRegion.fValue != RealData)
            {
                m_MediaData.cScaling.sdHLinearRegion.fValue = RealData;
                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (bShowLivePreviewWindow)
                    UpdateLivePreviewWindow();
            }

            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// Distortion slider, which drives the non-linear crop value with the same percentage
        /// mapping.
        /// </summary>
        private void sliderMediaScalingDistortion_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = 2;
            double sliderData;
            double RealData = 0;
            sliderData = sliderMediaScalingDistortion.Value;

            // With the fixed range 0 to 0.40, slider 50 gives 0 + 50 × 0.40 / 100 = 0.20.
            try { RealData = (m_MediaData.cScaling.sdNonLinearCrop.fMin + sliderData * (m_MediaData.cScaling.sdNonLinearCrop.fMax - m_MediaData.cScaling.sdNonLinearCrop.fMin) / 100); }
            catch (Exception) { RealData = 0; }

            if (bScalingInit == false && m_MediaData.cScaling.sdNonLinearCrop.fValue != RealData)
            {
                m_MediaData.cScaling.sdNonLinearCrop.fValue = RealData;
                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (bShowLivePreviewWindow)
                    UpdateLivePreviewWindow();
            }

            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// Switches scaling between application and driver control. The selection is compared as a
        /// string against the localized resource text.
        /// </summary>
        private void comboMediaISOptions_SelectionChanged(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 2;
            // Application settings gray out the scaling sliders and clear cbNLAS. The grayout
            // happens even during initialisation, so the UI matches the selection; only the data
            // write is guarded.
            if (Utils.LoadResource("MediaApplicationSettings") == (string)cbMediaISOptions.SelectedItem)
            {
                ScalingGrayout(true);
                if (bScalingInit == false)
                {
                    m_MediaData.cScaling.cbNLAS.bEnabled = false;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (bShowLivePreviewWindow)
                        UpdateLivePreviewWindow();
                }

            }
            else if (Utils.LoadResource("MediaDriverSettings") == (string)cbMediaISOptions.SelectedItem)
            {
                // Driver settings re-enable the sliders and set cbNLAS. A selection matching
                // neither resource string changes nothing but the restore button state.
                ScalingGrayout(false);
                if (bScalingInit == false)
                {
                    m_MediaData.cScaling.cbNLAS.bEnabled = true;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (bShowLivePreviewWindow)
                        UpdateLivePreviewWindow();
                }
            }

            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// Checking the override turns cbNLAS on. The data is written only when it was off, so
        /// re-checking does not push or dirty profiles again.
        /// </summary>
        private void checkBoxMediaScalingOverride_Checked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 2;
            if (bScalingInit == false)
            {
                if (m_MediaData.cScaling.cbNLAS.bEnabled == false)
                {
                    m_MediaData.cScaling.cbNLAS.bEnabled = true;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (bShowLivePreviewWindow)
                        UpdateLivePreviewWindow();
                }
            }

            // Enabling the sliders is outside the init guard, so the controls follow the checkbox
            // even while values are being loaded.
            ScalingGrayout(false);
            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// Mirror of the checked handler: clears cbNLAS if it was set, then grays the sliders out.
        /// </summary>
        private void checkBoxMediaScalingOverride_Unchecked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 2;
            if (bScalingInit == false)
            {
                if (m_MediaData.cScaling.cbNLAS.bEnabled == true)
                {
                    m_MediaData.cScaling.cbNLAS.bEnabled = false;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (bShowLivePreviewWindow)
                        UpdateLivePreviewWindow();
                }
            }

            ScalingGrayout(true);
            UpdateScalingDefaultControl();
        }

        /// <summary>
        /// true disables, and false enables, the slider, text box and label of each of the three
        /// scaling settings together, so a trio never ends up partly enabled.
        /// </summary>
        private void ScalingGrayout(bool bgrayout)
        {
            if (bgrayout == true)
            {
                sliderMediaScalingVertical.IsEnabled = false;
                textboxMediaScalingVertical.IsEnabled = false;
                lbMediaVCrop.IsEnabled = false;
                sliderMediaScalingHorizontal.IsEnabled = false;
                textboxMediaScalingHorizontal.IsEnabled = false;
                lbMediaHorzStretchFactor.IsEnabled = false;
                sliderMediaScalingDistortion.IsEnabled = false;
                textboxMediaScalingDistortion.IsEnabled = false;
                lbMediaUniscaleRegion.IsEnabled = false;
            }
            else
            {
                sliderMediaScalingVertical.IsEnabled = true;
                textboxMediaScalingVertical.IsEnabled = true;
                lbMediaVCrop.IsEnabled = true;
                sliderMediaScalingHorizontal.IsEnabled = true;
                textboxMediaScalingHorizontal.IsEnabled = true;
                lbMediaHorzStretchFactor.IsEnabled = true;
                sliderMediaScalingDistortion.IsEnabled = true;
                textboxMediaScalingDistortion.IsEnabled = true;
                lbMediaUniscaleRegion.IsEnabled = true;
            }
        }

        /// <summary>
        /// Resets the three scaling values and the cbNLAS flag to their defaults, then moves the
        /// controls to match.
        /// </summary>
        private void serviceScalingRestoreDefault()
        {
            iCurrentTab = 2;
            // Data is reset before the sliders move, so any change handler raised by these
            // assignments compares against values that are already defaults.
            m_MediaData.cScaling.sdVerticalCrop.fValue = m_MediaData.cScaling.sdVerticalCrop.fDefault;
            m_MediaData.cScaling.sdHLinearRegion.fValue = m_MediaData.cScaling.sdHLinearRegion.fDefault;
            m_MediaData.cScaling.sdNonLinearCrop.fValue = m_MediaData.cScaling.sdNonLinearCrop.fDefault;
            m_MediaData.cScaling.cbNLAS.bEnabled = m_MediaData.cScaling.cbNLAS.bDefault;

            // Inverse of the handlers' mapping: (value − min) × 100 / (max − min), rounded by
            // MediaUtils.round. For the horizontal region's default 0.11 with min 0.11, this gives
            // 0. If the computation throws, the slider goes to 0.
            try { sliderMediaScalingVertical.Value = MediaUtils.round(((m_MediaData.cScaling.sdVerticalCrop.fValue - m_MediaData.cScaling.sdVerticalCrop.fMin) * 100 / (m_MediaData.cScaling.sdVerticalCrop.fMax - m_MediaData.cScaling.sdVerticalCrop.fMin))); }
            catch (Exception) { sliderMediaScalingVertical.Value = 0; }

            try
            {
                sliderMediaScalingHorizontal.Value = MediaUtils.round(((m_MediaData.cScaling.sdHLinearRegion.fValue - m_MediaData.cScaling.sdHLinearRegion.fMin) * 100 / (m_MediaData.cScaling.sdHLinearRegion.fMax - m_MediaData.cScaling.sdHLinearRegion.fMin)));
            }
            catch (Exception) { sliderMediaScalingHorizontal.Value = 0; }

            try
            {
                sliderMediaScalingDistortion.Value = MediaUtils.round(((m_MediaData.cScaling.sdNonLinearCrop.fValue - m_MediaData.cScaling.sdNonLinearCrop.fMin) * 100 / (m_MediaData.cScaling.sdNonLinearCrop.fMax - m_MediaData.cScaling.sdNonLinearCrop.fMin)));
            }
            catch (Exception) { sliderMediaScalingDistortion.Value = 0; }

            // cbNLAS chooses the combo entry: driver settings when enabled, application settings
            // otherwise.
            if (m_MediaData.cScaling.cbNLAS.bEnabled == true)
            {
                cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
            }
            else
            {
                cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
            }            

            // Pushes after the controls have been set, so the final default values are sent again
            // even if a handler pushed along the way.
            SetMediaData();

            // Need this refresh since restore just a data set based on default value
            UpdateMediaCurrentSettingsData();

            if (profileSelector != null)
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));

            UpdateScalingDefaultControl();

            if(bShowLivePreviewWindow)
                UpdateLivePreviewWindow();
        }

        /// <summary>
        /// Enables the scaling restore button when any of the three scaling values, or the cbNLAS
        /// flag, differs from its default.
        /// </summary>
        private void UpdateScalingDefaultControl()
        {
            if (m_MediaData.cScaling.sdVerticalCrop.fValue != m_MediaData.cScaling.sdVerticalCrop.fDefault ||
                m_MediaData.cScaling.sdHLinearRegion.fValue != m_MediaData.cScaling.sdHLinearRegion.fDefault ||
                m_MediaData.cScaling.sdNonLinearCrop.fValue != m_MediaData.cScaling.sdNonLinearCrop.fDefault ||
                m_MediaData.cScaling.cbNLAS.bEnabled != m_MediaData.cScaling.cbNLAS.bDefault)
            {
                btnMediaScalingRestore.IsEnabled = true;
            }
            else
            {
                btnMediaScalingRestore.IsEnabled = false;
            }

        }

        /// <summary>
        /// Shared handler for checking and unchecking gamut compression. It casts the sender, so it
        /// expects to be raised by a CheckBox.
        /// </summary>
        private void checkboxGC_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 3;
            CheckBox cbCheck = sender as CheckBox;
            if (bGamutInit != true)
            {
                // The compression mode combo is usable only while compression is checked.
                if (cbCheck.IsChecked == true)
                {
                    comboMediaGamutGC.IsEnabled = true;

                    if (m_MediaData.cGamut.cbGamutCompression.bEnabled != true)
                    {
                        m_MediaData.cGamut.cbGamutCompression.bEnabled = true;
                        SetMediaData();
                    }
                }
                else
                {
                    comboMediaGamutGC.IsEnabled = false;
                    if (m_MediaData.cGamut.cbGamutCompression.bEnabled != false)
                    {
                        m_MediaData.cGamut.cbGamutCompression.bEnabled = false;
                        // Expansion depends on compression, so turning compression off also
                        // unchecks the expansion box. That raises the expansion handler, which can
                        // clear the expansion flag in turn.
                        cbMediaGamutGE.IsChecked = false;
                        SetMediaData();
                    }

                }
                // Runs on every non-init toggle, including one where the data already matched the
                // checkbox.
                UpdateDirtyBitForMediaProfiles(true);
                UpdateGamutDefaultControl();
            }

        }

        /// <summary>
        /// Shared handler for checking and unchecking gamut expansion.
        /// </summary>
        private void checkboxGE_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 3;
            CheckBox cbCheck = sender as CheckBox;
            if (bGamutInit != true)
            {
                if (cbCheck.IsChecked == true)
                {
                    if (m_MediaData.cGamut.cbGamutExpansion.bEnabled != true)
                    {
                        // Expansion requires compression. If compression is off, it is forced on
                        // in the data and its checkbox is checked, keeping the two in agreement
                        // before expansion is enabled.
                        if (m_MediaData.cGamut.cbGamutCompression.bEnabled != true)
                        {
                            m_MediaData.cGamut.cbGamutCompression.bEnabled = true;
                            cbMediaGamutGC.IsChecked = true;
                        }
                        comboMediaGamutGE.IsEnabled = true;
                        m_MediaData.cGamut.cbGamutExpansion.bEnabled = true;
                        SetMediaData();
                    }
                }
                else
                {
                    // Unchecking expansion clears only expansion. Compression stays as it was.
                    if (m_MediaData.cGamut.cbGamutExpansion.bEnabled != false)
                    {
                        m_MediaData.cGamut.cbGamutExpansion.bEnabled = false;
                        comboMediaGamutGE.IsEnabled = false;
                        SetMediaData();
                    }
                }
                UpdateDirtyBitForMediaProfiles(true);
                UpdateGamutDefaultControl();
            }

        }

        /// <summary>
        /// Maps the compression combo to a stored code: the "MediaGCRelative" entry stores 0 and
        /// "MediaGCPerceptual" stores 1. Any other selection leaves the code unchanged.
        /// </summary>
        private void comboMediaGamutGC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 3;

            if (Utils.LoadResource("MediaGCRelative") == (string)comboMediaGamutGC.SelectedItem)
            {
                if (bGamutInit == false)
                {
                    m_MediaData.cGamut.uiGamutCompressionVal = 0;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }
            else if (Utils.LoadResource("MediaGCPerceptual") == (string)comboMediaGamutGC.SelectedItem)
            {
                if (bGamutInit == false)
                {
                    m_MediaData.cGamut.uiGamutCompressionVal = 1;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }

            UpdateGamutDefaultControl();
        }

        /// <summary>
        /// Maps the expansion combo to a stored code: the "MediaGEColorimetric" entry stores 0 and
        /// "MediaGEGlobalBending" stores 1. Any other selection leaves the code unchanged.
        /// </summary>
        private void comboMediaGamutGE_SelectionChanged(object sender, RoutedEventArgs e)
        {
            iCurrentTab = 3;

            if (Utils.LoadResource("MediaGEColorimetric") == (string)comboMediaGamutGE.SelectedItem)
            {
                if (bGamutInit == false)
                {
                    m_MediaData.cGamut.uiGamutExpansionVal = 0;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }
            else if (Utils.LoadResource("MediaGEGlobalBending") == (string)comboMediaGamutGE.SelectedItem)
            {
                if (bGamutInit == false)
                {
                    m_MediaData.cGamut.uiGamutExpansionVal = 1;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }

            UpdateGamutDefaultControl();
        }

        /// <summary>
        /// Restores both gamut switches and both mode codes from their defaults, pushes them, then
        /// rebuilds the checkboxes and combos to match.
        /// </summary>
        private void serviceGamutRestoreDefault()
        {
            iCurrentTab = 3;
            m_MediaData.cGamut.uiGamutExpansionVal = m_MediaData.cGamut.uiGamutExpansionDefVal;
            m_MediaData.cGamut.uiGamutCompressionVal = m_MediaData.cGamut.uiGamutCompressionDefVal;
            m_MediaData.cGamut.cbGamutCompression.bEnabled = m_MediaData.cGamut.cbGamutCompression.bDefault;
            m_MediaData.cGamut.cbGamutExpansion.bEnabled = m_MediaData.cGamut.cbGamutExpansion.bDefault;
            SetMediaData();

            // With compression off, expansion is cleared in the UI as well, keeping the rule that
            // expansion needs compression.
            if (m_MediaData.cGamut.cbGamutCompression.bEnabled == true)
            {
                cbMediaGamutGC.IsChecked = true;
                comboMediaGamutGC.IsEnabled = true;
            }
            else
            {
                cbMediaGamutGC.IsChecked = false;
                comboMediaGamutGC.IsEnabled = false;

                cbMediaGamutGE.IsChecked = false;
                comboMediaGamutGE.IsEnabled = false;
            }

            // Raises bGamutInit while the combos and the expansion checkbox are set from data, so
            // their handlers neither write data nor mark profiles dirty.
            bGamutInit = true;
            if (m_MediaData.cGamut.uiGamutCompressionVal == 0)
            {
                comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCRelative");
            }
            else if (1 == m_MediaData.cGamut.uiGamutCompressionVal)
            {
                comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCPerceptual");
            }

            // Expansion is shown as checked only when both compression and expansion are enabled
            // in the restored data.
            if (m_MediaData.cGamut.cbGamutCompression.bEnabled == true)
            {
                if (m_MediaData.cGamut.cbGamutExpansion.bEnabled == true)
                {
                    cbMediaGamutGE.IsChecked = true;
                    comboMediaGamutGE.IsEnabled = true;
                }
                else
                {
                    cbMediaGamutGE.IsChecked = false;
                    comboMediaGamutGE.IsEnabled = false;
                }
            }
            else
            {
                cbMediaGamutGE.IsChecked = false;
                comboMediaGamutGE.IsEnabled = false;
            }

            // Codes 0 and 1 select the matching combo entries. Any other code leaves the current
            // selection in place.
            if (m_MediaData.cGamut.uiGamutExpansionVal == 0)
            {
                comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEColorimetric"); ;
            }
            else if (1 == m_MediaData.cGamut.uiGamutExpansionVal)
            {
                comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEGlobalBending"); ;
            }
            // Cleared before the refresh and restore-button update, so later user changes are
            // handled normally.
            bGamutInit = false;

            // Need this refresh since restore just a data set based on default value
            UpdateMediaCurrentSettingsData();

            if (profileSelector != null)
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));

            UpdateGamutDefaultControl();
        }

        /// <summary>
        /// Enables the gamut restore button when either mode code or either switch differs from its
        /// default.
        /// </summary>
        private void UpdateGamutDefaultControl()
        {

            if (m_MediaData.cGamut.uiGamutExpansionVal != m_MediaData.cGamut.uiGamutExpansionDefVal ||
                m_MediaData.cGamut.uiGamutCompressionVal != m_MediaData.cGamut.uiGamutCompressionDefVal ||
                m_MediaData.cGamut.cbGamutCompression.bEnabled != m_MediaData.cGamut.cbGamutCompression.bDefault ||
                m_MediaData.cGamut.cbGamutExpansion.bEnabled != m_MediaData.cGamut.cbGamutExpansion.bDefault)
            {
                btnMediaGamutRestore.IsEnabled = true;
            }
            else
            {
                btnMediaGamutRestore.IsEnabled = false;
            }
        }

        /// <summary>
        /// Fills m_MediaData with fixed capability flags, ranges, defaults and steps, which the
        /// slider mappings and restore-default logic read.
        /// </summary>
        private void FillMediaDataWithFixedCaps()
        {
            /**** Quality page ****/
            // Denoise
            m_MediaData.cQuality.cbFilmModeDetection.Set();
            m_MediaData.cQuality.cbDenoiseAutoDetect.Set();

            // Set noise reduction caps
            m_MediaData.cQuality.cbNoiseReduction.Set();

            // Sharpness optimization
            m_MediaData.cQuality.cbOptimalSharpness.Set();

            // Sharpness
            m_MediaData.cQuality.cbSharpness.Clear();
            m_MediaData.uMediaCaps = 65535;
            m_MediaData.cQuality.cbSharpness.Set();

            // Both denoise strengths run from 0 to 64 in steps of 1 and start at 0. Sharpness uses
            // the same pattern with a maximum of 256.
            m_MediaData.cQuality.sdDenoiseLuma.fDefault = 0;
            m_MediaData.cQuality.sdDenoiseLuma.fMax = 64;
            m_MediaData.cQuality.sdDenoiseLuma.fMin = 0;
            m_MediaData.cQuality.sdDenoiseLuma.fValue = 0;
            m_MediaData.cQuality.sdDenoiseLuma.fStep = 1;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fDefault = 0;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMax = 64;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMin = 0;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue = 0;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep = 1;

            m_MediaData.cQuality.sdSharpness.fDefault = 0;
            m_MediaData.cQuality.sdSharpness.fMax = 256;
            m_MediaData.cQuality.sdSharpness.fMin = 0;
            m_MediaData.cQuality.sdSharpness.fValue = 0;
            m_MediaData.cQuality.sdSharpness.fStep = 1;
            /**** Color page ****/
            // Video color programming
            m_MediaData.cColor.cbVideoColor.Set();
            // The color controls get their limits here: brightness from -100 to 100, hue from -180
            // to 180, and contrast and saturation from 0 to 10.
            m_MediaData.cColor.sdBrightness.fDefault = 0;
            m_MediaData.cColor.sdBrightness.fMax = 100;
            m_MediaData.cColor.sdBrightness.fMin = -100;
            m_MediaData.cColor.sdBrightness.fValue = 0;
            m_MediaData.cColor.sdBrightness.fStep = 1;
            m_MediaData.cColor.sdContrast.fDefault = 0;
            m_MediaData.cColor.sdContrast.fMin = 0;
            m_MediaData.cColor.sdContrast.fMax = 10;
            m_MediaData.cColor.sdContrast.fValue = 0;
            m_MediaData.cColor.sdContrast.fStep = 1;
            m_MediaData.cColor.sdHue.fDefault = 0;
            m_MediaData.cColor.sdHue.fMax = 180;
            m_MediaData.cColor.sdHue.fMin = -180;
            m_MediaData.cColor.sdHue.fValue = 0;
            m_MediaData.cColor.sdHue.fStep = 1;
            m_MediaData.cColor.sdSaturation.fDefault = 1;
            m_MediaData.cColor.sdSaturation.fMax = 10;
            m_MediaData.cColor.sdSaturation.fMin = 0;
            m_MediaData.cColor.sdSaturation.fValue = 0;
            m_MediaData.cColor.sdSaturation.fStep = 1;

            // These steps replace the step of 1 assigned above. Brightness gets (100 − (−100)) /
            // 10 = 20, saturation (10 − 0) / 100 = 0.1, contrast 0.1, and hue (180 − (−180)) / 10
            // = 36.
            m_MediaData.cColor.sdBrightness.fStep = (m_MediaData.cColor.sdBrightness.fMax - m_MediaData.cColor.sdBrightness.fMin) / 10;
            m_MediaData.cColor.sdSaturation.fStep = (m_MediaData.cColor.sdSaturation.fMax - m_MediaData.cColor.sdSaturation.fMin) / 100;
            m_MediaData.cColor.sdContrast.fStep = (m_MediaData.cColor.sdContrast.fMax - m_MediaData.cColor.sdContrast.fMin) / 100;
            m_MediaData.cColor.sdHue.fStep = (m_MediaData.cColor.sdHue.fMax - m_MediaData.cColor.sdHue.fMin) / 10;

            /**** Scaling page ****/
            //Scaling
            m_MediaData.cScaling.cbNLAS.Set();

            //Horizontal linear scaling ratio 
            m_MediaData.cScaling.sdHLinearRegion.fDefault = 0.11;
            // The horizontal linear region spans 0.11 to 0.75, with its default and value both at
            // the minimum, so a restored slider sits at position 0.
            m_MediaData.cScaling.sdHLinearRegion.fMax = 0.75;
            m_MediaData.cScaling.sdHLinearRegion.fMin = 0.11;
            m_MediaData.cScaling.sdHLinearRegion.fStep = 1;
            m_MediaData.cScaling.sdHLinearRegion.fValue = 0.11;

            //Non-linear region - distortion level
            m_MediaData.cScaling.sdNonLinearCrop.fDefault = 0;
            // The non-linear crop spans 0 to 0.40 and starts at 0.
            m_MediaData.cScaling.sdNonLinearCrop.fMax = 0.40;
            m_MediaData.cScaling.sdNonLinearCrop.fMin = 0;
            m_MediaData.cScaling.sdNonLinearCrop.fStep = 1;
            m_MediaData.cScaling.sdNonLinearCrop.fValue = 0;

            //Vertical crop level
            m_MediaData.cScaling.sdVerticalCrop.fDefault = 0;
            // The vertical crop spans 0 to 1, so slider percentages convert directly, for example
            // slider 40 gives 0.40.
            m_MediaData.cScaling.sdVerticalCrop.fMax = 1;
            m_MediaData.cScaling.sdVerticalCrop.fMin = 0;
            m_MediaData.cScaling.sdVerticalCrop.fStep = 1;
            m_MediaData.cScaling.sdVerticalCrop.fValue = 0;
        }

    }
}
