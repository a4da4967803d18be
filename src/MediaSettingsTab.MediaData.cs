/*
 * Fills the media settings tabs from the service data in m_MediaData, and moves that data to and
 * from the shared CMediaSettings instance on the parent window's builder. Each Populate method
 * raises its own init flag, maps bSupported to group box visibility and bEnabled to check box or
 * combo box state, and loads slider ranges. It then refreshes the Restore Default control and
 * clears the flag. Apply copies m_MediaData into m_bckMediaData as the baseline; Cancel compares
 * the two and, on any difference, writes the backup back through SetAllMediaData and repopulates
 * the visible tabs. Tab switches record the selected tab and reload the live preview window with
 * that tab's sample image.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ServiceLibrary;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
        #region populate data
        //video color correction
        private void PopulateMediaQualitySettings()
        {
            // make sure we don't trigger unnecessary service calls
            bQualityInit = true;

            #region FilmModeDection
            // An unsupported feature hides its whole group box. A supported one is only made
            // visible when Utils.LoadResource returns a non-empty string for its key; with an
            // empty string this branch leaves the group box's visibility as it already was.
            if (m_MediaData.cQuality.cbFilmModeDetection.bSupported)
            {
                if (!Utils.LoadResource("MediaFMD").Equals(""))
                {
                    groupboxFMD.Visibility = Visibility.Visible;
                }
                // The check box mirrors bEnabled directly, whether or not the group box ended up
                // visible.
                if (m_MediaData.cQuality.cbFilmModeDetection.bEnabled)
                {
                    checkBoxMediaQualityFMD.IsChecked = true;
                }
                else
                {
                    checkBoxMediaQualityFMD.IsChecked = false;
                }
            }
            else
            {
                groupboxFMD.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region NoiseReduction
            if (m_MediaData.cQuality.cbNoiseReduction.bSupported)
            {
                // Unlike film mode detection, the group box is first forced visible and then
                // collapsed when the resource string is empty, so the result never depends on its
                // previous visibility.
                GroupBoxNR.Visibility = Visibility.Visible;
                if (Utils.LoadResource("MediaNoise").Equals(""))
                {
                    GroupBoxNR.Visibility = Visibility.Collapsed;
                }
                // Three-way mapping into one combo box: bEnabled false selects the
                // application-settings item, bEnabled with denoise auto-detect selects the driver
                // auto item, and bEnabled without auto-detect selects the driver custom item.
                // SelectedItem is given the resource string itself, so it only selects something
                // when the combo's items are those same strings.
                if (m_MediaData.cQuality.cbNoiseReduction.bEnabled)
                {
                    if (m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled)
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

                // uiNoiseReductionType decides which data set drives the single denoise slider: 0
                // uses sdDenoiseLuma, 1 uses sdDenoiseLumaAndChroma. Any other value leaves both
                // radio buttons and the slider exactly as they were.
                if (m_MediaData.cQuality.uiNoiseReductionType == 0)
                {
                    // The two radio buttons are set explicitly in both branches so exactly one of
                    // them ends up checked.
                    radioLuma.IsChecked = true;
                    radioLumaChroma.IsChecked = false;
                    sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLuma.fValue;
                    sliderMediaQualityDenoise.Minimum = m_MediaData.cQuality.sdDenoiseLuma.fMin;
                    sliderMediaQualityDenoise.Maximum = m_MediaData.cQuality.sdDenoiseLuma.fMax;
                    sliderMediaQualityDenoise.TickFrequency = m_MediaData.cQuality.sdDenoiseLuma.fStep;
                    // Snapping plus equal small and large changes means the slider, by mouse or
                    // keyboard, only ever moves in whole fStep increments of the luma range.
                    sliderMediaQualityDenoise.IsSnapToTickEnabled = true;
                    sliderMediaQualityDenoise.SmallChange = m_MediaData.cQuality.sdDenoiseLuma.fStep;
                    sliderMediaQualityDenoise.LargeChange = m_MediaData.cQuality.sdDenoiseLuma.fStep;
                }
                else if (m_MediaData.cQuality.uiNoiseReductionType == 1)
                {
                    radioLuma.IsChecked = false;
                    radioLumaChroma.IsChecked = true;
                    sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue;
                    sliderMediaQualityDenoise.Minimum = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMin;
                    sliderMediaQualityDenoise.Maximum = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fMax;
                    sliderMediaQualityDenoise.TickFrequency = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
                    // Same slider setup as the luma branch, but with the luma-and-chroma range and
                    // step, so switching type reloads limits as well as the value.
                    sliderMediaQualityDenoise.IsSnapToTickEnabled = true;
                    sliderMediaQualityDenoise.SmallChange = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
                    sliderMediaQualityDenoise.LargeChange = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fStep;
                }
            }
            else
            {
                GroupBoxNR.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region Sharpness
            if (m_MediaData.cQuality.cbSharpness.bSupported)
            {
                GroupBoxSharpness.Visibility = Visibility.Visible;
                if (Utils.LoadResource("MediaSharpness").Equals(""))
                {
                    GroupBoxSharpness.Visibility = Visibility.Collapsed;
                }
                // Same three-way combo mapping as noise reduction, with cbOptimalSharpness in the
                // role that denoise auto-detect plays there.
                if (m_MediaData.cQuality.cbSharpness.bEnabled)
                {
                    if (m_MediaData.cQuality.cbOptimalSharpness.bEnabled)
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
                // Value, range and step come straight from sdSharpness. IsSnapToTickEnabled is not
                // set here, so the slider keeps whatever snapping the markup or earlier code gave
                // it.
                sliderMediaQualitySharpness.Value = m_MediaData.cQuality.sdSharpness.fValue;
                sliderMediaQualitySharpness.Minimum = m_MediaData.cQuality.sdSharpness.fMin;
                sliderMediaQualitySharpness.Maximum = m_MediaData.cQuality.sdSharpness.fMax;
                sliderMediaQualitySharpness.TickFrequency = m_MediaData.cQuality.sdSharpness.fStep;
                sliderMediaQualitySharpness.LargeChange = m_MediaData.cQuality.sdSharpness.fStep;
                sliderMediaQualitySharpness.SmallChange = m_MediaData.cQuality.sdSharpness.fStep;
            }
            else
            {
                GroupBoxSharpness.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region ImageEnhancementSkinTone
            if (m_MediaData.cQuality.cbSkinToneEnhancement.bSupported)
            {
                // As with film mode detection, a supported feature with an empty resource string
                // keeps its previous visibility.
                if (!Utils.LoadResource("MediaImageEnhSTE").Equals(""))
                {
                    GroupBoxSTE.Visibility = Visibility.Visible;
                };

                // The check box also gates the slider and its text box, so when the enhancement is
                // off the stored value is still shown but cannot be edited.
                if (m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
                {
                    checkboxSkinToneEnhancement.IsChecked = true;
                    sliderMediaQualitySkinTone.IsEnabled = true;
                    textboxMediaQualitySTE.IsEnabled = true;
                }
                else
                {
                    checkboxSkinToneEnhancement.IsChecked = false;
                    sliderMediaQualitySkinTone.IsEnabled = false;
                    textboxMediaQualitySTE.IsEnabled = false;
                }
                // The range is loaded even when the enhancement is disabled, so checking the box
                // later exposes the service's stored value rather than a stale one.
                sliderMediaQualitySkinTone.Value = m_MediaData.cQuality.sdSkinTone.fValue;
                sliderMediaQualitySkinTone.Minimum = m_MediaData.cQuality.sdSkinTone.fMin;
                sliderMediaQualitySkinTone.Maximum = m_MediaData.cQuality.sdSkinTone.fMax;
                sliderMediaQualitySkinTone.TickFrequency = m_MediaData.cQuality.sdSkinTone.fStep;
                sliderMediaQualitySkinTone.LargeChange = m_MediaData.cQuality.sdSkinTone.fStep;
                sliderMediaQualitySkinTone.SmallChange = m_MediaData.cQuality.sdSkinTone.fStep;
            }
            else
            {
                GroupBoxSTE.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region AutoContrastEnhancement
            if (m_MediaData.cQuality.cbAutoContrastEnhancement.bSupported)
            {
                if (!Utils.LoadResource("MediaImageEnhACE").Equals(""))
                {
                    groupboxAutoContrastEnhancement.Visibility = Visibility.Visible;
                };

                // Auto contrast enhancement has no slider; only the check box reflects the service
                // state.
                if (m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled)
                {
                    checkboxAutoContrastEnhancement.IsChecked = true;
                }
                else
                {
                    checkboxAutoContrastEnhancement.IsChecked = false;
                }
            }
            else
            {
                groupboxAutoContrastEnhancement.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region ImageStabilization
            if (m_MediaData.cQuality.cbImageStabilization.bSupported)
            {
                if (!Utils.LoadResource("MediaImageEnhIS").Equals(""))
                {
                    groupboxImageStabilization.Visibility = Visibility.Visible;
                };

                // Image stabilization likewise has only an on/off state to show.
                if (m_MediaData.cQuality.cbImageStabilization.bEnabled)
                {
                    checkboxImageStabilization.IsChecked = true;
                }
                else
                {
                    checkboxImageStabilization.IsChecked = false;
                }

            }
            else
            {
                groupboxImageStabilization.Visibility = Visibility.Collapsed;
            }
            #endregion

            // update the Restore Default button's enabled/disabled state
            UpdateLivePreviewCheckBoxState();
            // Runs while bQualityInit is still set, so anything it changes is still treated as
            // part of initialisation.
            UpdateQualityDefaultControl();
            bQualityInit = false;
        }

        /// <summary>
        /// Reloads the scaling strings and settings when the scaling tab is shown. The test reads
        /// the tab item's Visibility property, not the event's new value, so it also runs when
        /// IsVisible turns false while Visibility is still Visible. IsInternalUpdate brackets the
        /// work; any exception is only written to debug output.
        /// </summary>
        private void MediaScalingTabItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MediaScalingTabItem.Visibility == Visibility.Visible)
            {
                try
                {
                    IsInternalUpdate = true;
                    LoadMediaScalingStrings();
                    PopulateMediaScalingSettings();
                    IsInternalUpdate = false;
                }
                catch (Exception err)
                {
                    Debug.WriteLine(err.ToString());
                }
            }
        }
        //populate image scaling settings  
        private void PopulateMediaScalingSettings()
        {
            // make sure we don't trigger unnecessary service calls
            bScalingInit = true;

            // NLAS enabled selects the driver-settings item, disabled selects the
            // application-settings item; there is no third state for scaling.
            if (m_MediaData.cScaling.cbNLAS.bEnabled)
            {
                cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaDriverSettings");
            }
            else
            {
                cbMediaISOptions.SelectedItem = Utils.LoadResource("MediaApplicationSettings");//this only applies to DMT modes
            }
            // All three scaling sliders use a fixed 0 to 100 scale in steps of 1, so each service
            // value is shown as a percentage of its own fMin..fMax range rather than in service
            // units.
            double fSliderMin = 0;
            double fSliderMax = 100;
            double fSliderStep = 1;
            double fPortion;

            #region VerticalScaling
            // Percentage of the way from fMin to fMax. For example fMin 0, fMax 200, fValue 50
            // gives (50 - 0) * 100 / 200 = 25, so the slider sits at 25 after MediaUtils.round.
            fPortion = ((m_MediaData.cScaling.sdVerticalCrop.fValue - m_MediaData.cScaling.sdVerticalCrop.fMin) * 100)
                         / (m_MediaData.cScaling.sdVerticalCrop.fMax - m_MediaData.cScaling.sdVerticalCrop.fMin);

            sliderMediaScalingVertical.Value = MediaUtils.round(fPortion);
            sliderMediaScalingVertical.Minimum = fSliderMin;
            sliderMediaScalingVertical.Maximum = fSliderMax;
            sliderMediaScalingVertical.TickFrequency = fSliderStep;
            sliderMediaScalingVertical.IsSnapToTickEnabled = true;
            // Fixed step of 1 on the 0 to 100 scale, independent of the service's own fStep.
            sliderMediaScalingVertical.LargeChange = 1;
            sliderMediaScalingVertical.SmallChange = 1;
            #endregion

            #region HorizontalScaling
            // Same percentage mapping, using the horizontal linear region values.
            fPortion = ((m_MediaData.cScaling.sdHLinearRegion.fValue - m_MediaData.cScaling.sdHLinearRegion.fMin) * 100)
                         / (m_MediaData.cScaling.sdHLinearRegion.fMax - m_MediaData.cScaling.sdHLinearRegion.fMin);

            sliderMediaScalingHorizontal.Value = MediaUtils.round(fPortion);
            sliderMediaScalingHorizontal.Minimum = fSliderMin;
            sliderMediaScalingHorizontal.Maximum = fSliderMax;
            sliderMediaScalingHorizontal.TickFrequency = fSliderStep;
            sliderMediaScalingHorizontal.IsSnapToTickEnabled = true;
            sliderMediaScalingHorizontal.LargeChange = 1;
            sliderMediaScalingHorizontal.SmallChange = 1;
            #endregion

            #region DistortionScaling
            // Same percentage mapping, using the non-linear crop values for the distortion slider.
            fPortion = ((m_MediaData.cScaling.sdNonLinearCrop.fValue - m_MediaData.cScaling.sdNonLinearCrop.fMin) * 100)
                         / (m_MediaData.cScaling.sdNonLinearCrop.fMax - m_MediaData.cScaling.sdNonLinearCrop.fMin);

            sliderMediaScalingDistortion.Value = MediaUtils.round(fPortion);
            sliderMediaScalingDistortion.Minimum = fSliderMin;
            sliderMediaScalingDistortion.Maximum = fSliderMax;
            sliderMediaScalingDistortion.TickFrequency = fSliderStep;
            sliderMediaScalingDistortion.IsSnapToTickEnabled = true;
            sliderMediaScalingDistortion.LargeChange = 1;
            sliderMediaScalingDistortion.SmallChange = 1;
            #endregion

            // update the Restore Default button's enabled/disabled state
            UpdateLivePreviewCheckBoxState();
            // Called while bScalingInit is still set, matching the order used for quality.
            UpdateScalingDefaultControl();
            bScalingInit = false;
        }

        /// <summary>
        /// Fills the gamut mapping tab. Compression support decides whether the main window's gamut
        /// tab exists at all; expansion is nested inside it, and its check box can only be on when
        /// compression is enabled.
        /// </summary>
        private void PopulateMediaGamutMappingSettings()
        {
            // make sure we don't trigger unnecessary service calls
            bGamutInit = true;

            if (m_MediaData.cGamut.cbGamutCompression.bSupported)
            {
                cbMediaGamutMappingLivePreview.IsEnabled = false;//we don't live preview gamut mapping
                // Both the main window's gamut tab and the compression group box become visible
                // only when the compression resource string is non-empty; otherwise they keep
                // their previous visibility.
                if (!Utils.LoadResource("MediaGamutCompression").Equals(""))
                {
                    ((GCPAMainWindow)AppLarrabeeControlPanel.GetAppWindow).tabcontrolMediaImageGamut.Visibility = Visibility.Visible;
                    grpBoxMediaGC.Visibility = Visibility.Visible;
                };

                // Compression off also forces the expansion check box off and its combo disabled,
                // matching the rule applied again in the expansion block below.
                if (m_MediaData.cGamut.cbGamutCompression.bEnabled)
                {
                    cbMediaGamutGC.IsChecked = true;
                    comboMediaGamutGC.IsEnabled = true;
                }
                else
                {
                    cbMediaGamutGC.IsChecked = false;
                    comboMediaGamutGC.IsEnabled = false;

                    cbMediaGamutGE.IsChecked = false;//automatically disable GamutExpansion
                    comboMediaGamutGE.IsEnabled = false;
                }


                // 0 selects the relative item and 1 the perceptual item; any other value leaves
                // the compression combo's selection unchanged.
                if (m_MediaData.cGamut.uiGamutCompressionVal == 0)
                {
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCRelative");
                }
                else if (m_MediaData.cGamut.uiGamutCompressionVal == 1)
                {
                    comboMediaGamutGC.SelectedItem = Utils.LoadResource("MediaGCPerceptual");
                }

                if (m_MediaData.cGamut.cbGamutExpansion.bSupported)
                {
                    if (!Utils.LoadResource("MediaGamutExpansion").Equals(""))
                    {
                        grpBoxMediaGE.Visibility = Visibility.Visible;
                    };

                    // Expansion's own bEnabled is honoured only when compression is enabled; with
                    // compression off, expansion shows unchecked regardless of its stored state.
                    if (m_MediaData.cGamut.cbGamutCompression.bEnabled)
                    {
                        if (m_MediaData.cGamut.cbGamutExpansion.bEnabled)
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
                        cbMediaGamutGE.IsChecked = false;//automatically disable GamutExpansion
                        comboMediaGamutGE.IsEnabled = false;
                    }


                    // 0 selects the colorimetric item and 1 the global bending item; other values
                    // leave the selection as it was.
                    if (m_MediaData.cGamut.uiGamutExpansionVal == 0)
                    {
                        comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEColorimetric");
                    }
                    else if (m_MediaData.cGamut.uiGamutExpansionVal == 1)
                    {
                        comboMediaGamutGE.SelectedItem = Utils.LoadResource("MediaGEGlobalBending");
                    }
                }
                else
                {
                    // Unsupported expansion hides only its own group box; compression stays
                    // available.
                    grpBoxMediaGE.Visibility = Visibility.Collapsed;
                }

                // update the Restore Default button's enabled/disabled state
                UpdateGamutDefaultControl();
            }
            else
            {
                // In this unsupported path UpdateGamutDefaultControl is not called; the
                // compression group and the whole gamut tab on the main window are collapsed
                // instead.
                grpBoxMediaGC.Visibility = Visibility.Collapsed;
                ((GCPAMainWindow)AppLarrabeeControlPanel.GetAppWindow).tabcontrolMediaImageGamut.Visibility = Visibility.Collapsed;//don't display the entire tab is gamut compression is not supported
            }
            // Cleared on both the supported and unsupported paths.
            bGamutInit = false;
        }

        /// <summary>
        /// Same pattern as the scaling handler: strings, then settings, inside IsInternalUpdate,
        /// with exceptions only logged; the test again reads Visibility rather than the new
        /// IsVisible value.
        /// </summary>
        private void MediaGamutMappingTabItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MediaGamutTabItem.Visibility == Visibility.Visible)
            {
                try
                {
                    IsInternalUpdate = true;
                    LoadMediaGamutMappingStrings();
                    PopulateMediaGamutMappingSettings();
                    IsInternalUpdate = false;
                }
                catch (Exception err)
                {
                    Debug.WriteLine(err.ToString());
                }
            }
        }
        #endregion

        #region get/set media data
        /// <summary>
        /// Prepares the shared service instance for a full read: IsServiceReq 1 and the AllMedia
        /// service, then the instance is assigned to its own MediaInstance property. It does not
        /// change m_MediaData. Returns true unless an assignment throws, in which case the
        /// exception is logged and false is returned.
        /// </summary>
        private bool GetAllMediaData()
        {
            bool ret = false;

            try
            {
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.IsServiceReq = 1u;
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.curService = CMediaSettings.Service.AllMedia;

                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.MediaInstance = wndParent.m_gfxFunc.m_builder.mediaSettingsInstance;
                

                ret = true;
            }
            catch (Exception err)
            {
                Debug.WriteLine(err.ToString());

            }
            return ret;
        }

        /// <summary>
        /// Pushes the whole backup back to the service: IsServiceReq 2 with AllMedia, then every
        /// section and uMediaCaps taken from m_bckMediaData. Returns false only if one of these
        /// steps throws.
        /// </summary>
        private bool SetAllMediaData()
        {
            bool ret = false;

            try
            {
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.IsServiceReq = 2u;
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.curService = CMediaSettings.Service.AllMedia;
                // Each section of the shared instance is replaced by Clone() of the matching
                // backup section, cast back to its section type.
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.cColor = (SrvMediaData.videoColor)m_bckMediaData.cColor.Clone();
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.cQuality = (SrvMediaData.videoQuality)m_bckMediaData.cQuality.Clone();
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.cScaling = (SrvMediaData.videoScaling)m_bckMediaData.cScaling.Clone();
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.cGamut = (SrvMediaData.videoGamut)m_bckMediaData.cGamut.Clone();
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.uMediaCaps = m_bckMediaData.uMediaCaps;
                // MediaInstance is assigned only after IsServiceReq, curService and the data
                // sections are set, the same order every get/set method here follows.
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.MediaInstance = wndParent.m_gfxFunc.m_builder.mediaSettingsInstance; 
                // m_MediaData now refers to the builder's shared instance, so later edits through
                // m_MediaData act on that object rather than on the backup.
                m_MediaData = wndParent.m_gfxFunc.m_builder.mediaSettingsInstance;
                ret = true;
            }
            catch (Exception err)
            {
                Debug.WriteLine(err.ToString());

            }
            return ret;
        }

        /// <summary>
        /// Sends only the current tab's section: IsServiceReq 2 with curService taken from
        /// iCurrentTab, so the tab index must line up with the numbering of CMediaSettings.Service.
        /// </summary>
        private bool SetMediaData()
        {
            bool ret = false;

            try
            {
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.IsServiceReq = 2u;
                // A plain int-to-enum cast; an index with no matching enum member still casts
                // without error.
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.curService = (CMediaSettings.Service)iCurrentTab;
                wndParent.m_gfxFunc.m_builder.mediaSettingsInstance.MediaInstance = wndParent.m_gfxFunc.m_builder.mediaSettingsInstance;
                ret = true;
            }
            catch (Exception err)
            {
                Debug.WriteLine(err.ToString());

            }
            return ret;
        }
        #endregion media data

        #region Event Handlers
        /// <summary>
        /// Apply only moves the baseline that Cancel rolls back to; it sends nothing to the service
        /// itself.
        /// </summary>
        public void OnApply()
        {
            //update the backup copy to latest updates
            m_bckMediaData = (CMediaSettings)m_MediaData.Clone();
        }
        /// <summary>
        /// Rolls back only when ComparebackUpData reports a difference; with no change since the
        /// last Apply nothing is sent and no control is reloaded.
        /// </summary>
        public void OnCancel()
        {
            if (!ComparebackUpData())
            {
                // The backup is written to the service first and m_MediaData is repointed there,
                // so the repopulation that follows reads the restored values.
                SetAllMediaData();
                InitializeMediaControls();
            }
        }
        /// <summary>
        /// Refills the tabs that are currently visible from m_MediaData, inside IsInternalUpdate;
        /// any exception is only written to debug output.
        /// </summary>
        private void InitializeMediaControls()
        {
            try
            {
                // These two tab items are set to zero height before any tab is repopulated.
                BasicColorEnhancementTabItem.Height = 0;
                ImageEnhancementTabItem.Height = 0;
                IsInternalUpdate = true;
                // Each tab is repopulated only if it is visible now; hidden tabs are refreshed by
                // their own IsVisibleChanged handlers when they are shown.
                if (BasicColorEnhancementTabItem.IsVisible)
                {
                    PopulateMediaColorSettings();
                }
                if (ImageEnhancementTabItem.IsVisible)
                {
                    PopulateMediaQualitySettings();
                }
                if (MediaScalingTabItem.IsVisible)//we don't save/cancel this tab
                {
                    PopulateMediaScalingSettings();
                }
                if (MediaGamutTabItem.IsVisible)
                {
                    PopulateMediaGamutMappingSettings();
                }
                IsInternalUpdate = false;
            }
            catch (Exception err)
            {
                Debug.WriteLine(err.ToString());
            }
        }
        //the following is called when we move between tabs
        private void TabControlMediaSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Raised for the whole handler and lowered at its end, including when the guard below
            // rejects the event.
            bInTabSwitchProcess = true;
            // Acts only once this control is loaded and visible, and only when the newly selected
            // item is a TabItem; other selection events still toggle bInTabSwitchProcess and
            // nothing more.
            if (
                this.IsLoaded &&
                this.IsVisible &&
                e.AddedItems.Count > 0 &&
                e.AddedItems[0] is TabItem)
            {
                TabItem ti = (TabItem)e.AddedItems[0];

                if (ti == BasicColorEnhancementTabItem)
                {
                    // iSelectedTab runs 0 to 3 in the order color, quality, scaling, gamut.
                    iSelectedTab = 0;
                    UpdateLivePreviewCheckBoxState();
                    // The preview is refreshed only when it is enabled, exists and is already on
                    // screen; otherwise only the check box and default-button states change.
                    if (bShowLivePreviewWindow && livePreviewWindow != null && livePreviewWindow.Visibility == Visibility.Visible)
                    {
                        // Hide, resize, reload the sample and then show again, so the window
                        // reappears at the size computed for the current settings.
                        livePreviewWindow.Hide();

                        CalculateLPWindowAndImageSize();//calculate height and width on current settings

                        // The bitmap is loaded only when the sample resource is non-empty, but the
                        // combo index below is set either way.
                        if (!Utils.LoadResource("MediaSample1").Equals(""))
                        {
                            LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);//load new images
                        }


                        livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                        UpdateMediaBitmap();

                        try
                        {
                            // WPF's Window.Show throws InvalidOperationException once a window has
                            // been closed, so in that case the preview window is rebuilt instead.
                            livePreviewWindow.Show();
                        }
                        catch (InvalidOperationException)
                        {
                            ReloadLivePreviewWindow();
                        }
                    }
                    UpdateColorDefaultControl();
                }
                else if (ti == ImageEnhancementTabItem)
                {
                    // Image enhancement uses the second sample image; color and scaling use the
                    // first.
                    iSelectedTab = 1;
                    UpdateLivePreviewCheckBoxState();
                    if (bShowLivePreviewWindow && livePreviewWindow != null && livePreviewWindow.Visibility == Visibility.Visible)
                    {
                        livePreviewWindow.Hide();

                        CalculateLPWindowAndImageSize();//calculate height and width on current settings

                        if (!Utils.LoadResource("MediaSample2").Equals(""))
                        {
                            LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);//load new images
                        }


                        livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_2;
                        UpdateMediaBitmap();
                        try
                        {
                            livePreviewWindow.Show();
                        }
                        catch (InvalidOperationException)
                        {
                            ReloadLivePreviewWindow();
                        }
                    }
                    UpdateQualityDefaultControl();
                }
                else if (ti == MediaScalingTabItem)
                {
                    // Same preview sequence as the color tab, again with the first sample image.
                    iSelectedTab = 2;
                    UpdateLivePreviewCheckBoxState();
                    if (bShowLivePreviewWindow && livePreviewWindow != null && livePreviewWindow.Visibility == Visibility.Visible)
                    {
                        livePreviewWindow.Hide();
                        CalculateLPWindowAndImageSize();//calculate height and width on current settings
                        if (!Utils.LoadResource("MediaSample1").Equals(""))
                        {
                            LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);//load new images
                        }

                        livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                        UpdateMediaBitmap();
                        try
                        {
                            livePreviewWindow.Show();
                        }
                        catch (InvalidOperationException)
                        {
                            ReloadLivePreviewWindow();
                        }
                    }
                    UpdateScalingDefaultControl();
                }
                else if (ti == MediaGamutTabItem)
                {
                    // Gamut mapping has no live preview, so the window is only hidden and not
                    // shown again.
                    iSelectedTab = 3;
                    UpdateLivePreviewCheckBoxState();
                    if (bShowLivePreviewWindow && livePreviewWindow != null && livePreviewWindow.Visibility == Visibility.Visible)
                    {
                        livePreviewWindow.Hide();
                    }
                    UpdateGamutDefaultControl();
                }
            }
            bInTabSwitchProcess = false;

        }

        /// <summary>
        /// Reinitialises media profiles when this tab control becomes visible, and only in Advanced
        /// mode.
        /// </summary>
        private void TabControlMediaSettings_VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsLoaded && this.IsVisible)
            {
                if (AppLarrabeeControlPanel.appMode == AppMode.Advanced)
                {
                    InitMediaProfiles();
                }
            }
        }

        //color enhancement "Restore Defaults" button
        private void ColorEnhancementRestore_Clicked(object sender, RoutedEventArgs e)
        {
            // Each Restore Defaults button hands straight to the matching service restore routine
            // for its tab.
            serviceColorRestoreDefault();
        }

        private void ImageEnhancementRestore_Clicked(object sender, RoutedEventArgs e)
        {
            serviceQualityRestoreDefault();
        }

        private void ImageScalingRestore_Clicked(object sender, RoutedEventArgs e)
        {
            serviceScalingRestoreDefault();
        }
        private void GamutMappingRestore_Clicked(object sender, RoutedEventArgs e)
        {
            serviceGamutRestoreDefault();
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Allocates a video_width by video_height grid and fills every cell with a new
        /// BitmapColor; at 360 by 360 that is 129,600 cells.
        /// </summary>
        void initStde()
        {
            m_STE_dec = new BitmapColor[video_width, video_height];

            for (int i = 0; i < video_width; ++i)
            {
                for (int j = 0; j < video_height; ++j)
                {
                    m_STE_dec[i, j] = new BitmapColor();
                }
            }
        }
        /// <summary>
        /// Safe to call twice: the null check skips the work once the grid has been released.
        /// </summary>
        void freeStde()
        {
            if (m_STE_dec != null)
            {
                // The loops use the current video_width and video_height, so these must be
                // unchanged since initStde or the indexes will not match the array's bounds.
                for (int i = 0; i < video_width; ++i)
                {
                    for (int j = 0; j < video_height; ++j)
                    {
                        m_STE_dec[i, j] = new BitmapColor();
                    }
                }
                m_STE_dec = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the backup and current data match on every listed comparison, and
        /// false at the first mismatch because the &amp;&amp; chain stops there. Scaling and
        /// quality are compared as whole objects through Utils.AreEqual and then again field by
        /// field, while color is compared only field by field.
        /// </summary>
        private bool ComparebackUpData()
        {
            if (Utils.AreEqual(m_bckMediaData.cScaling, m_MediaData.cScaling) &&
                     Utils.AreEqual(m_bckMediaData.cQuality, m_MediaData.cQuality) &&
                    Utils.AreEqual(m_bckMediaData.cColor.sdBrightness, m_MediaData.cColor.sdBrightness) &&
                    Utils.AreEqual(m_bckMediaData.cColor.sdContrast, m_MediaData.cColor.sdContrast) &&
                    Utils.AreEqual(m_bckMediaData.cColor.sdHue, m_MediaData.cColor.sdHue) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdSaturation, m_MediaData.cColor.sdSaturation) &&
                   m_bckMediaData.cColor.cbVideoColor.bEnabled == m_MediaData.cColor.cbVideoColor.bEnabled &&
                   m_bckMediaData.cColor.cbVideoColor.bSupported == m_MediaData.cColor.cbVideoColor.bSupported &&
                   m_bckMediaData.cColor.cbVideoColor.bDefault == m_MediaData.cColor.cbVideoColor.bDefault &&
                   m_bckMediaData.cColor.cbTotalColorCorrection.bEnabled == m_MediaData.cColor.cbTotalColorCorrection.bEnabled &&
                   m_bckMediaData.cColor.cbTotalColorCorrection.bSupported == m_MediaData.cColor.cbTotalColorCorrection.bSupported &&
                   m_bckMediaData.cColor.cbTotalColorCorrection.bDefault == m_MediaData.cColor.cbTotalColorCorrection.bDefault &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdRed, m_MediaData.cColor.sdRed) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdGreen, m_MediaData.cColor.sdGreen) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdBlue, m_MediaData.cColor.sdBlue) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdYellow, m_MediaData.cColor.sdYellow) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdCyan, m_MediaData.cColor.sdCyan) &&
                   Utils.AreEqual(m_bckMediaData.cColor.sdMagenta, m_MediaData.cColor.sdMagenta) &&
                   m_bckMediaData.cScaling.cbNLAS.bEnabled == m_MediaData.cScaling.cbNLAS.bEnabled &&
                   m_bckMediaData.cQuality.cbNoiseReduction.bEnabled == m_MediaData.cQuality.cbNoiseReduction.bEnabled &&
                   m_bckMediaData.cQuality.cbNoiseReduction.bSupported == m_MediaData.cQuality.cbNoiseReduction.bSupported &&
                   m_bckMediaData.cQuality.cbNoiseReduction.bDefault == m_MediaData.cQuality.cbNoiseReduction.bDefault &&
                   Utils.AreEqual(m_bckMediaData.cQuality.sdDenoiseLuma, m_MediaData.cQuality.sdDenoiseLuma) &&
                   Utils.AreEqual(m_bckMediaData.cQuality.sdDenoiseLumaAndChroma, m_MediaData.cQuality.sdDenoiseLumaAndChroma) &&
                   m_bckMediaData.cQuality.uiNoiseReductionType == m_MediaData.cQuality.uiNoiseReductionType &&
                   m_bckMediaData.cQuality.cbDenoiseAutoDetect.bEnabled == m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled &&
                   m_bckMediaData.cQuality.cbDenoiseAutoDetect.bSupported == m_MediaData.cQuality.cbDenoiseAutoDetect.bSupported &&
                   m_bckMediaData.cQuality.cbDenoiseAutoDetect.bDefault == m_MediaData.cQuality.cbDenoiseAutoDetect.bDefault &&
                   m_bckMediaData.cQuality.cbSharpness.bEnabled == m_MediaData.cQuality.cbSharpness.bEnabled &&
                   m_bckMediaData.cQuality.cbSharpness.bSupported == m_MediaData.cQuality.cbSharpness.bSupported &&
                   m_bckMediaData.cQuality.cbSharpness.bDefault == m_MediaData.cQuality.cbSharpness.bDefault &&
                   m_bckMediaData.cQuality.cbOptimalSharpness.bEnabled == m_MediaData.cQuality.cbOptimalSharpness.bEnabled &&
                   m_bckMediaData.cQuality.cbOptimalSharpness.bSupported == m_MediaData.cQuality.cbOptimalSharpness.bSupported &&
                   m_bckMediaData.cQuality.cbOptimalSharpness.bDefault == m_MediaData.cQuality.cbOptimalSharpness.bDefault &&
                   m_bckMediaData.cQuality.cbFilmModeDetection.bEnabled == m_MediaData.cQuality.cbFilmModeDetection.bEnabled &&
                   m_bckMediaData.cQuality.cbFilmModeDetection.bSupported == m_MediaData.cQuality.cbFilmModeDetection.bSupported &&
                   m_bckMediaData.cQuality.cbFilmModeDetection.bDefault == m_MediaData.cQuality.cbFilmModeDetection.bDefault &&
                   m_bckMediaData.cQuality.cbAutoContrastEnhancement.bEnabled == m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled &&
                   m_bckMediaData.cQuality.cbAutoContrastEnhancement.bSupported == m_MediaData.cQuality.cbAutoContrastEnhancement.bSupported &&
                   m_bckMediaData.cQuality.cbAutoContrastEnhancement.bDefault == m_MediaData.cQuality.cbAutoContrastEnhancement.bDefault &&
                   m_bckMediaData.cQuality.cbImageStabilization.bEnabled == m_MediaData.cQuality.cbImageStabilization.bEnabled &&
                   m_bckMediaData.cQuality.cbImageStabilization.bSupported == m_MediaData.cQuality.cbImageStabilization.bSupported &&
                   m_bckMediaData.cQuality.cbImageStabilization.bDefault == m_MediaData.cQuality.cbImageStabilization.bDefault &&
                   m_bckMediaData.cQuality.cbSkinToneEnhancement.bEnabled == m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled &&
                   m_bckMediaData.cQuality.cbSkinToneEnhancement.bSupported == m_MediaData.cQuality.cbSkinToneEnhancement.bSupported &&
                   m_bckMediaData.cQuality.cbSkinToneEnhancement.bDefault == m_MediaData.cQuality.cbSkinToneEnhancement.bDefault &&

                   //gamut
                   m_bckMediaData.cGamut.cbGamutCompression.bEnabled == m_MediaData.cGamut.cbGamutCompression.bEnabled &&
                   m_bckMediaData.cGamut.cbGamutCompression.bSupported == m_MediaData.cGamut.cbGamutCompression.bSupported &&
                   m_bckMediaData.cGamut.cbGamutCompression.bDefault == m_MediaData.cGamut.cbGamutCompression.bDefault &&
                   m_bckMediaData.cGamut.cbGamutExpansion.bEnabled == m_MediaData.cGamut.cbGamutExpansion.bEnabled &&
                   m_bckMediaData.cGamut.cbGamutExpansion.bSupported == m_MediaData.cGamut.cbGamutExpansion.bSupported &&
                   m_bckMediaData.cGamut.cbGamutExpansion.bDefault == m_MediaData.cGamut.cbGamutExpansion.bDefault &&
                   m_bckMediaData.cGamut.uiGamutCompressionVal == m_MediaData.cGamut.uiGamutCompressionVal &&
                   m_bckMediaData.cGamut.uiGamutExpansionVal == m_MediaData.cGamut.uiGamutExpansionVal
                   )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each timer tick signals livePreviewResetEvent so that whatever waits on it can go on;
        /// ticks before the event exists do nothing.
        /// </summary>
        private void TimerCallBackRoutinue(object sender, EventArgs e)
        {
            if (livePreviewResetEvent != null)
            {
                livePreviewResetEvent.Set();
            }
        }
        /// <summary>
        /// Sets the image sizes used by the color, quality and scaling algorithm objects, by
        /// MediaUtils and by this class. If neither flag is set, every size is left unchanged.
        /// </summary>
        private void SetWidthAndHeightForCModelAlgorithms()
        {
            if (bLoad180x180Image)
            {
                // With the 180 image, color and quality work on 180 by 180, scaling writes 150 by
                // 88 from an input 116 wide, and MediaUtils and this class record 180 by 180.
                m_Color.video_width = 180;
                m_Color.video_height = 180;
                m_Quality.video_width = 180;
                m_Quality.video_height = 180;
                m_Scaling.video_width = 150;
                m_Scaling.video_height = 88;
                m_Scaling.input_video_width = 116;
                MediaUtils.SetWidthAndHeight(180, 180);
                video_width = 180;
                video_height = 180;
            }
            else if (bLoad360x360Image)
            {
                // Checked only when the 180 flag is off, so the 180 size wins if both flags are
                // set; here the sizes are about double: 360 by 360, scaling output 304 by 176,
                // input width 232.
                m_Color.video_width = 360;
                m_Color.video_height = 360;
                m_Quality.video_width = 360;
                m_Quality.video_height = 360;
                m_Scaling.video_width = 304;
                m_Scaling.video_height = 176;
                m_Scaling.input_video_width = 232;
                MediaUtils.SetWidthAndHeight(360, 360);
                video_width = 360;
                video_height = 360;
            }
        }
    }
}
