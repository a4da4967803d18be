/*
 * Handles the image-enhancement and colour-control pages of the media tab, keeping the shared
 * m_MediaData model in step with sliders, combo boxes, radios and check boxes. Most handlers
 * follow one path: record the current page, skip writes while a guard flag is set (bQualityInit on
 * the quality page, IsInternalUpdate for most colour controls), compare the control with the
 * model, store the new value, call SetMediaData, mark the media profiles dirty and refresh the
 * live preview when it is shown. They then refresh the restore button from the model. The gray-out
 * helpers switch groups of controls on or off together without touching the model. Restoring
 * defaults copies every default field into the model first, then pushes the model back into the
 * controls through DefaultQualityControlSettings.
 */
using System.Windows;
using System.Windows.Controls;

namespace GfxUI
{
    public partial class MediaSettingsTab : GfxUI.GfxTabControl
    {
        /// <summary>
        /// Copies the sharpness slider into the model only when the two differ at two-decimal
        /// resolution. Both sides are multiplied by 100 and truncated to int, so a stored 1.234 and
        /// a slider at 1.239 both become 123 and nothing is written. A slider at 1.239 against a
        /// stored 1.221 gives 123 versus 122, and the unscaled slider value 1.239 is stored.
        /// </summary>
        private void sliderMediaQualitySharpness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The page stamp is set first and unconditionally, so it is also set when the event
            // comes from code filling the controls.
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            int iLocalFValue = (int)(m_MediaData.cQuality.sdSharpness.fValue * 100);
            int iFValue = (int)(sliderMediaQualitySharpness.Value * 100);

            // While bQualityInit is set, controls are being loaded from the model, so no value is
            // written back, no profile is marked dirty and no data is pushed.
            if ((false == bQualityInit) && (iLocalFValue != iFValue))
            {
                // The model is written before SetMediaData so the pushed data already holds the
                // new sharpness. The dirty mark and preview refresh follow.
                m_MediaData.cQuality.sdSharpness.fValue = sliderMediaQualitySharpness.Value;
                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            // Runs on every path, including guarded and unchanged ones, so the restore button
            // always reflects the model after the event.
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Passing true disables both the sharpness slider and its textbox; false enables both.
        /// Only IsEnabled changes, never the model.
        /// </summary>
        private void SharpnessGrayOut(bool grayout)
        {
            if (false != grayout)
            {
                sliderMediaQualitySharpness.IsEnabled = false;
                textboxMediaQualitySharpness.IsEnabled = false;
            }
            else
            {
                sliderMediaQualitySharpness.IsEnabled = true;
                textboxMediaQualitySharpness.IsEnabled = true;
            }
        }

        /// <summary>
        /// Maps the three noise-reduction entries onto two model flags. Application settings clears
        /// NoiseReduction and DenoiseAutoDetect, driver auto sets both, and driver custom sets
        /// NoiseReduction and clears auto-detect. Only custom leaves the denoise controls usable.
        /// Each entry is found by comparing SelectedItem with the resource string, so the combo
        /// must hold exactly those strings. An item matching none of them changes nothing except
        /// the restore-button refresh.
        /// </summary>
        private void comboMediaNoiseReduction_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            if (Utils.LoadResource("MediaApplicationSettings") == (string)cbMediaNoiseReduction.SelectedItem)
            {
                // Gray-out comes before the init guard so the controls follow the selection even
                // while they are being loaded.
                DenoiseGrayOut(true);
                // This branch writes only when noise reduction was on. The auto and custom
                // branches write every time they are chosen outside initialisation, even if the
                // flags already match.
                if ((false == bQualityInit) && (true == m_MediaData.cQuality.cbNoiseReduction.bEnabled))
                {
                    m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled = false;
                    m_MediaData.cQuality.cbNoiseReduction.bEnabled = false;
                    // Setting IsChecked to true raises the radio's Checked event when it was not
                    // already checked, so its Checked handler runs here, before the SetMediaData
                    // call below.
                    radioLuma.IsChecked = true;

                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            else if (Utils.LoadResource("MediaDriverAutoSettings") == (string)cbMediaNoiseReduction.SelectedItem)
            {
                DenoiseGrayOut(true);
                if (false == bQualityInit)
                {
                    m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled = true;
                    m_MediaData.cQuality.cbNoiseReduction.bEnabled = true;

                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            else if (Utils.LoadResource("MediaDriverCustomSettings") == (string)cbMediaNoiseReduction.SelectedItem)
            {
                // Custom is the only entry that unlocks the radios and the denoise slider.
                DenoiseGrayOut(false);
                if (false == bQualityInit)
                {
                    m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled = false;
                    m_MediaData.cQuality.cbNoiseReduction.bEnabled = true;

                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Passing true disables both reduction-type radios and the denoise slider and textbox. The
        /// noise-reduction combo is not included, so the user can still leave the mode that caused
        /// the gray-out.
        /// </summary>
        private void DenoiseGrayOut(bool grayout)
        {
            if (false != grayout)
            {
                radioLuma.IsEnabled = false;
                radioLumaChroma.IsEnabled = false;
                sliderMediaQualityDenoise.IsEnabled = false;
                textboxMediaQualityDenoise.IsEnabled = false;
            }
            else
            {
                radioLuma.IsEnabled = true;
                radioLumaChroma.IsEnabled = true;
                sliderMediaQualityDenoise.IsEnabled = true;
                textboxMediaQualityDenoise.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stores the denoise slider in the field chosen by uiNoiseReductionType: 0 writes the luma
        /// value, 1 writes both the luma and the luma-and-chroma values. Any other type leaves the
        /// model untouched. The restore-button refresh sits inside the change branches, so
        /// unchanged, guarded or unknown-type events leave the button as it was.
        /// </summary>
        private void sliderMediaQualityDenoise_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;

            // The values are compared as floats, so differences finer than float precision count
            // as equal. For example, 50.0000001 and 50.0000002 both become 50f and nothing is
            // written.
            float fLocalSdDenoiseLumaValue = (float)m_MediaData.cQuality.sdDenoiseLuma.fValue;
            float fSliderValue = (float)sliderMediaQualityDenoise.Value;
            float fsdDenoiseLumaAndChromaValue = (float)m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue;

            if (false == bQualityInit)
            {
                if (0 == m_MediaData.cQuality.uiNoiseReductionType)
                {
                    if (fLocalSdDenoiseLumaValue != fSliderValue)
                    {
                        m_MediaData.cQuality.sdDenoiseLuma.fValue = sliderMediaQualityDenoise.Value;
                        SetMediaData();
                        UpdateDirtyBitForMediaProfiles(true);

                        if (true == bShowLivePreviewWindow)
                        {
                            UpdateLivePreviewWindow();
                        }

                        UpdateQualityDefaultControl();
                    }
                }
                else if (1 == m_MediaData.cQuality.uiNoiseReductionType)
                {
                    // In combined mode the test uses the combined value only, even though both
                    // fields are written below.
                    if (fsdDenoiseLumaAndChromaValue != fSliderValue)
                    {
                        // The luma field is kept equal to the combined value in this mode, so a
                        // later switch to luma-only starts from the same level.
                        m_MediaData.cQuality.sdDenoiseLuma.fValue = sliderMediaQualityDenoise.Value;
                        m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue = sliderMediaQualityDenoise.Value;

                        SetMediaData();
                        UpdateDirtyBitForMediaProfiles(true);

                        if (true == bShowLivePreviewWindow)
                        {
                            UpdateLivePreviewWindow();
                        }
                        UpdateQualityDefaultControl();
                    }
                }
            }
        }

        /// <summary>
        /// Selecting luma-only sets type 0 and copies the slider's current position into the luma
        /// value, rather than loading the stored luma value into the slider. With the slider at 40
        /// and luma stored at 10, luma becomes 40.
        /// </summary>
        private void rb_MediaLuma_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            if (false == bQualityInit)
            {
                m_MediaData.cQuality.uiNoiseReductionType = 0;
                // Because the slider value is carried across, switching modes never moves the
                // slider.
                m_MediaData.cQuality.sdDenoiseLuma.fValue = sliderMediaQualityDenoise.Value;

                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Same as the luma radio, but it sets type 1 and writes only the combined value. The luma
        /// field keeps whatever it held.
        /// </summary>
        private void rb_MediaLumaAndChroma_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            if (false == bQualityInit)
            {
                m_MediaData.cQuality.uiNoiseReductionType = 1;
                m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue = sliderMediaQualityDenoise.Value;

                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Expects sender to be a CheckBox. IsChecked is a nullable bool, so an indeterminate
        /// (null) state fails every true test and is handled as unchecked. The textbox is enabled
        /// from the box on every event, including during initialisation, while the slider is only
        /// changed on user toggles.
        /// </summary>
        private void checkboxSkinToneEnhancement_CheckedOrUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            CheckBox checkbox = sender as CheckBox;
            if (true == checkbox.IsChecked)
            {
                textboxMediaQualitySTE.IsEnabled = true;
            }
            else
            {
                textboxMediaQualitySTE.IsEnabled = false;
            }

            // The model is written only on a real transition, but the dirty mark, preview refresh
            // and restore-button refresh run on every user toggle, even when the model already
            // matched.
            if (false == bQualityInit)
            {
                if (true == checkbox.IsChecked)
                {
                    if (false == m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
                    {
                        m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled = true;
                        sliderMediaQualitySkinTone.IsEnabled = true;
                        // Resetting the slider to 3 raises its ValueChanged event if the value
                        // actually changes. With bQualityInit clear, that handler stores 3 in
                        // sdSkinTone and pushes it before this SetMediaData runs. The slider is
                        // enabled before the reset here and disabled after it in the other branch.
                        sliderMediaQualitySkinTone.Value = 3;
                        SetMediaData();
                    }
                }
                else
                {
                    if (true == m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
                    {
                        m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled = false;
                        sliderMediaQualitySkinTone.Value = 3;
                        sliderMediaQualitySkinTone.IsEnabled = false;
                        SetMediaData();
                    }
                }
                UpdateDirtyBitForMediaProfiles(true);
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }

                UpdateQualityDefaultControl();
            }
        }

        /// <summary>
        /// Uses the same float comparison as the denoise slider. The stored value is the unscaled
        /// double from the slider.
        /// </summary>
        private void sliderMediaQualitySkinTone_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            float lsdskinToneValue = (float)m_MediaData.cQuality.sdSkinTone.fValue;
            float sdskinToneValue = (float)sliderMediaQualitySkinTone.Value;
            // Both the init guard and a real difference are needed before anything is written. The
            // restore refresh below runs either way.
            if ((false == bQualityInit) && (lsdskinToneValue != sdskinToneValue))
            {
                m_MediaData.cQuality.sdSkinTone.fValue = sliderMediaQualitySkinTone.Value;
                SetMediaData();
                UpdateDirtyBitForMediaProfiles(true);

                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Follows the same transition pattern as the skin-tone box but has no companion control.
        /// On this path only the dirty mark and restore button follow the toggle; the live preview
        /// is not refreshed.
        /// </summary>
        private void checkboxImageStabilization_CheckedOrUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            CheckBox checkbox = sender as CheckBox;
            // A null IsChecked counts as unchecked here too, and a sender that is not a CheckBox
            // leaves checkbox null.
            if (false == bQualityInit)
            {
                if (true == checkbox.IsChecked)
                {
                    if (false == m_MediaData.cQuality.cbImageStabilization.bEnabled)
                    {
                        m_MediaData.cQuality.cbImageStabilization.bEnabled = true;
                        SetMediaData();
                    }
                }
                else
                {
                    if (true == m_MediaData.cQuality.cbImageStabilization.bEnabled)
                    {
                        m_MediaData.cQuality.cbImageStabilization.bEnabled = false;
                        SetMediaData();
                    }
                }
                UpdateDirtyBitForMediaProfiles(true);

                UpdateQualityDefaultControl();
            }
        }

        /// <summary>
        /// Same transition logic as image stabilization, plus a live-preview refresh after the
        /// dirty mark.
        /// </summary>
        private void checkboxAutoContrastEnhancement_CheckedOrUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            CheckBox checkbox = sender as CheckBox;
            if (false == bQualityInit)
            {
                if (true == checkbox.IsChecked)
                {
                    if (false == m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled)
                    {
                        m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled = true;
                        SetMediaData();
                    }
                }
                else
                {
                    if (true == m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled)
                    {
                        m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled = false;
                        SetMediaData();
                    }
                }
                UpdateDirtyBitForMediaProfiles(true);
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
                UpdateQualityDefaultControl();
            }
        }

        /// <summary>
        /// Resets every quality field, flag and noise-reduction type to its stored default, then
        /// loads those values into the controls. It then pushes the data, refreshes the
        /// current-settings data, points the profile selector at the default profile and refreshes
        /// the restore button and preview. The model is written first so
        /// DefaultQualityControlSettings reads the defaults rather than the old values.
        /// </summary>
        private void serviceQualityRestoreDefault()
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            m_MediaData.cQuality.cbFilmModeDetection.bEnabled = m_MediaData.cQuality.cbFilmModeDetection.bDefault;
            m_MediaData.cQuality.cbSharpness.bEnabled = m_MediaData.cQuality.cbSharpness.bDefault;
            m_MediaData.cQuality.cbOptimalSharpness.bEnabled = m_MediaData.cQuality.cbOptimalSharpness.bDefault;
            m_MediaData.cQuality.sdSharpness.fValue = m_MediaData.cQuality.sdSharpness.fDefault;
            m_MediaData.cQuality.cbNoiseReduction.bEnabled = m_MediaData.cQuality.cbNoiseReduction.bDefault;
            m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled = m_MediaData.cQuality.cbDenoiseAutoDetect.bDefault;
            m_MediaData.cQuality.uiNoiseReductionType = m_MediaData.cQuality.uiNoiseReductionTypeDef;
            m_MediaData.cQuality.sdDenoiseLuma.fValue = m_MediaData.cQuality.sdDenoiseLuma.fDefault;
            m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fDefault;
            m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled = m_MediaData.cQuality.cbSkinToneEnhancement.bDefault;
            m_MediaData.cQuality.sdSkinTone.fValue = m_MediaData.cQuality.sdSkinTone.fDefault;
            m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled = m_MediaData.cQuality.cbAutoContrastEnhancement.bDefault;
            m_MediaData.cQuality.cbImageStabilization.bEnabled = m_MediaData.cQuality.cbImageStabilization.bDefault;
            DefaultQualityControlSettings();
            // Radios and the denoise slider are set for the restored type. A type other than 0 or
            // 1 leaves them as they are.
            if (0 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                radioLuma.IsChecked = true;
                radioLumaChroma.IsChecked = false;
                sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLuma.fValue;
            }
            else if (1 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                radioLuma.IsChecked = false;
                radioLumaChroma.IsChecked = true;
                sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue;
            }

            // The push happens only after the model and the controls have both been set, so one
            // SetMediaData carries the full default set.
            SetMediaData();
            UpdateMediaCurrentSettingsData();
            // The profile selector may be absent. When it is present, the selection moves to the
            // entry whose text equals the ProfileComboDefault resource. If no entry matches,
            // IndexOf returns -1, and setting SelectedIndex to -1 clears the selection.
            if (profileSelector != null)
            {
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
            }
            // After a full reset every compared field equals its default, so this normally
            // disables the restore button.
            UpdateQualityDefaultControl();

            if (true == bShowLivePreviewWindow)
            {
                UpdateLivePreviewWindow();
            }
        }

        /// <summary>
        /// Pushes the quality model into the controls, using the reverse of the combo handlers'
        /// mappings. Sharpness reads cbSharpness and cbOptimalSharpness; noise reduction reads
        /// cbNoiseReduction and cbDenoiseAutoDetect. With NoiseReduction on and auto-detect off,
        /// the custom entry is selected.
        /// </summary>
        private void DefaultQualityControlSettings()
        {
            checkBoxMediaQualityFMD.IsChecked = m_MediaData.cQuality.cbFilmModeDetection.bEnabled;
            sliderMediaQualitySharpness.Value = m_MediaData.cQuality.sdSharpness.fValue;

            // When the main flag is off, the application entry wins whatever the auto flag holds.
            // For example, Sharpness off with OptimalSharpness on still shows application
            // settings.
            if (false == m_MediaData.cQuality.cbSharpness.bEnabled)
            {
                cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
            }
            else if (true == m_MediaData.cQuality.cbOptimalSharpness.bEnabled)
            {
                cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
            }
            else
            {
                cbMediaSharpness.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
            }

            if (false == m_MediaData.cQuality.cbNoiseReduction.bEnabled)
            {
                cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaApplicationSettings");
            }
            else if (true == m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled)
            {
                cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverAutoSettings");
            }
            else
            {
                cbMediaNoiseReduction.SelectedItem = Utils.LoadResource("MediaDriverCustomSettings");
            }

            // The denoise slider takes the luma value for type 0 and the combined value for type
            // 1. Any other type leaves the slider and radios unchanged.
            if (0 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLuma.fValue;
                radioLuma.IsChecked = true;
                radioLumaChroma.IsChecked = false;

            }
            else if (1 == m_MediaData.cQuality.uiNoiseReductionType)
            {
                radioLuma.IsChecked = false;
                radioLumaChroma.IsChecked = true;
                sliderMediaQualityDenoise.Value = m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue;
            }

            checkboxSkinToneEnhancement.IsChecked = m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled;
            sliderMediaQualitySkinTone.Value = m_MediaData.cQuality.sdSkinTone.fValue;
            // The slider's enabled state is set from the model here because the skin-tone check
            // box handler only changes it on user toggles.
            if (false == m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
            {
                sliderMediaQualitySkinTone.IsEnabled = false;
            }
            else
            {
                sliderMediaQualitySkinTone.IsEnabled = true;
            }

            // These assignments raise the check boxes' events only when IsChecked actually
            // changes.
            checkboxAutoContrastEnhancement.IsChecked = m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled;
            checkboxImageStabilization.IsChecked = m_MediaData.cQuality.cbImageStabilization.bEnabled;
        }

        /// <summary>
        /// Enables the restore button when any compared quality field differs from its default, and
        /// disables it when all match. Float fields are compared exactly, so a sharpness of
        /// 0.5000001 against a default of 0.5 keeps the button enabled.
        /// </summary>
        private void UpdateQualityDefaultControl()
        {
            if ((m_MediaData.cQuality.cbFilmModeDetection.bEnabled != m_MediaData.cQuality.cbFilmModeDetection.bDefault) ||
                (m_MediaData.cQuality.cbSharpness.bEnabled != m_MediaData.cQuality.cbSharpness.bDefault) ||
                (m_MediaData.cQuality.cbOptimalSharpness.bEnabled != m_MediaData.cQuality.cbOptimalSharpness.bDefault) ||
                (m_MediaData.cQuality.sdSharpness.fValue != m_MediaData.cQuality.sdSharpness.fDefault) ||
                (m_MediaData.cQuality.cbNoiseReduction.bEnabled != m_MediaData.cQuality.cbNoiseReduction.bDefault) ||
                (m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled != m_MediaData.cQuality.cbDenoiseAutoDetect.bDefault) ||
                (m_MediaData.cQuality.uiNoiseReductionType != m_MediaData.cQuality.uiNoiseReductionTypeDef) ||
                (m_MediaData.cQuality.sdDenoiseLuma.fValue != m_MediaData.cQuality.sdDenoiseLuma.fDefault) ||
                (m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue != m_MediaData.cQuality.sdDenoiseLumaAndChroma.fDefault) ||
                (m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled != m_MediaData.cQuality.cbAutoContrastEnhancement.bDefault) ||
                (m_MediaData.cQuality.cbImageStabilization.bEnabled != m_MediaData.cQuality.cbImageStabilization.bDefault) ||
                (m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled != m_MediaData.cQuality.cbSkinToneEnhancement.bDefault))
            {
                btnMediaImageEnhancementRestore.IsEnabled = true;
            }
            else
            {
                btnMediaImageEnhancementRestore.IsEnabled = false;
            }
        }

        /// <summary>
        /// Color handlers use IsInternalUpdate instead of bQualityInit. Like brightness, the hue,
        /// saturation and contrast sliders send and preview their values in every mode; only the
        /// dirty mark depends on a profile selector.
        /// </summary>
        private void sliderMediaColorHue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // No guard flag is checked here, so this stamp and the comparison below also run for
            // internal updates.
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            float lsdHueValue = (float)m_MediaData.cColor.sdHue.fValue;
            float sdHueValue = (float)sliderMediaColorHue.Value;

            // When the slider already equals the model after float conversion, nothing is sent and
            // only the colour restore state is refreshed.
            if (lsdHueValue != sdHueValue)
            {
                m_MediaData.cColor.sdHue.fValue = sliderMediaColorHue.Value;
                // Without a profile selector, the change is still stored, pushed and previewed but
                // not marked dirty. Here the dirty mark comes before SetMediaData.
                if (profileSelector != null)
                {
                    UpdateDirtyBitForMediaProfiles(true);
                }
                SetMediaData();
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }

            // Runs on every path, including unchanged ones.
            UpdateColorDefaultControl();
        }

        private void sliderMediaColorSaturation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            float lsdSaturationValue = (float)m_MediaData.cColor.sdSaturation.fValue;
            float sdSaturationValue = (float)sliderMediaColorSaturation.Value;

            // Uses the same float-converted comparison as hue, so differences finer than float
            // precision are ignored.
            if (lsdSaturationValue != sdSaturationValue)
            {
                m_MediaData.cColor.sdSaturation.fValue = sliderMediaColorSaturation.Value;
                // Marking dirty depends on a profile selector being present, just as for hue.
                if (profileSelector != null)
                {
                    UpdateDirtyBitForMediaProfiles(true);
                }
                SetMediaData();
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateColorDefaultControl();
        }

        private void sliderMediaColorContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            float lsdContrastValue = (float)m_MediaData.cColor.sdContrast.fValue;
            float sdContrastValue = (float)sliderMediaColorContrast.Value;

            // A contrast change is stored in the model before SetMediaData so the push includes
            // it.
            if (lsdContrastValue != sdContrastValue)
            {
                m_MediaData.cColor.sdContrast.fValue = sliderMediaColorContrast.Value;
                if (profileSelector != null)
                {
                    UpdateDirtyBitForMediaProfiles(true);
                }
                SetMediaData();
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateColorDefaultControl();
        }

        private void sliderMediaColorBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            float lsdBrightnessValue = (float)m_MediaData.cColor.sdBrightness.fValue;
            float sdBrightnessValue = (float)sliderMediaColorBrightness.Value;

            // Brightness uses the same float comparison, dirty-mark condition and push order as
            // hue.
            if (lsdBrightnessValue != sdBrightnessValue)
            {
                m_MediaData.cColor.sdBrightness.fValue = sliderMediaColorBrightness.Value;
                if (profileSelector != null)
                {
                    UpdateDirtyBitForMediaProfiles(true);
                }
                SetMediaData();
                if (true == bShowLivePreviewWindow)
                {
                    UpdateLivePreviewWindow();
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Maps the two ProcAmp entries onto cbVideoColor: application settings clears it and
        /// driver settings sets it. The sliders are grayed out for application settings and enabled
        /// for driver settings. Gray-out follows the selection even during internal updates, but
        /// the model is written only when IsInternalUpdate is clear. An item matching neither
        /// resource string only triggers the restore refresh.
        /// </summary>
        private void comboMediaCEProcAmpOptions_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (Utils.LoadResource("MediaApplicationSettings") == (string)cbMediaCEProcAmpOptions.SelectedItem)
            {
                ColorProcAmpGrayout(true);
                if (false == IsInternalUpdate)
                {
                    // The flag is written without checking its old value, so choosing the entry
                    // again still pushes data and marks profiles dirty.
                    m_MediaData.cColor.cbVideoColor.bEnabled = false;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            else if (Utils.LoadResource("MediaDriverSettings") == (string)cbMediaCEProcAmpOptions.SelectedItem)
            {
                // Unlike the quality combos, there is a single driver entry here rather than
                // separate auto and custom entries.
                ColorProcAmpGrayout(false);
                if (false == IsInternalUpdate)
                {
                    m_MediaData.cColor.cbVideoColor.bEnabled = true;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }

            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Passing true disables the slider, value textbox and label for brightness, contrast, hue
        /// and saturation as one group; false enables them. The ProcAmp combo itself stays usable.
        /// </summary>
        private void ColorProcAmpGrayout(bool bGrayout)
        {
            if (false != bGrayout)
            {
                sliderMediaColorBrightness.IsEnabled = false;
                textboxMediaColorBrightnessValue.IsEnabled = false;
                lbMediaBrightness.IsEnabled = false;

                sliderMediaColorContrast.IsEnabled = false;
                textboxMediaColorContrastValue.IsEnabled = false;
                lbMediaContrast.IsEnabled = false;

                sliderMediaColorHue.IsEnabled = false;
                textboxMediaColorHueValue.IsEnabled = false;
                lbMediaHue.IsEnabled = false;

                sliderMediaColorSaturation.IsEnabled = false;
                textboxMediaColorSaturationValue.IsEnabled = false;
                lbMediaSaturation.IsEnabled = false;
            }
            else
            {
                sliderMediaColorBrightness.IsEnabled = true;
                textboxMediaColorBrightnessValue.IsEnabled = true;
                lbMediaBrightness.IsEnabled = true;

                sliderMediaColorContrast.IsEnabled = true;
                textboxMediaColorContrastValue.IsEnabled = true;
                lbMediaContrast.IsEnabled = true;

                sliderMediaColorHue.IsEnabled = true;
                textboxMediaColorHueValue.IsEnabled = true;
                lbMediaHue.IsEnabled = true;

                sliderMediaColorSaturation.IsEnabled = true;
                textboxMediaColorSaturationValue.IsEnabled = true;
                lbMediaSaturation.IsEnabled = true;
            }
        }

        /// <summary>
        /// All of this handler's work, including gray-out, is inside the IsInternalUpdate guard, so
        /// during internal updates the enabled state of the colour sliders is left as it was. The
        /// model is written and the preview refreshed only on a real transition, while the dirty
        /// mark and restore refresh run on every user toggle. A null IsChecked is handled as
        /// unchecked.
        /// </summary>
        private void checkboxTotalColorControl_CheckedOrUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            CheckBox checkbox = sender as CheckBox;
            if (false == IsInternalUpdate)
            {
                if (true == checkbox.IsChecked)
                {
                    if (false == m_MediaData.cColor.cbTotalColorCorrection.bEnabled)
                    {
                        m_MediaData.cColor.cbTotalColorCorrection.bEnabled = true;
                        SetMediaData();

                        if (true == bShowLivePreviewWindow)
                        {
                            UpdateLivePreviewWindow();
                        }
                    }
                    // Gray-out follows the box even when the model already held the same value.
                    ColorTCCGrayout(false);
                }
                else
                {
                    if (true == m_MediaData.cColor.cbTotalColorCorrection.bEnabled)
                    {
                        m_MediaData.cColor.cbTotalColorCorrection.bEnabled = false;
                        SetMediaData();

                        if (true == bShowLivePreviewWindow)
                        {
                            UpdateLivePreviewWindow();
                        }
                    }
                    ColorTCCGrayout(true);
                }
                UpdateDirtyBitForMediaProfiles(true);

                UpdateColorDefaultControl();
            }
        }

        /// <summary>
        /// Passing true disables the slider, value label and name label for each of red, green,
        /// blue, yellow, cyan and magenta; false enables them all.
        /// </summary>
        private void ColorTCCGrayout(bool bGrayout)
        {
            if (false != bGrayout)
            {
                sliderTotalColorControlRed.IsEnabled = false;
                lblTotalColorControlRedValue.IsEnabled = false;
                lblTotalColorControlRed.IsEnabled = false;

                sliderTotalColorControlGreen.IsEnabled = false;
                lblTotalColorControlGreenValue.IsEnabled = false;
                lblTotalColorControlGreen.IsEnabled = false;

                sliderTotalColorControlBlue.IsEnabled = false;
                lblTotalColorControlBlueValue.IsEnabled = false;
                lblTotalColorControlBlue.IsEnabled = false;

                sliderTotalColorControlYellow.IsEnabled = false;
                lblTotalColorControlYellowValue.IsEnabled = false;
                lblTotalColorControlYellow.IsEnabled = false;

                sliderTotalColorControlCyan.IsEnabled = false;
                lblTotalColorControlCyanValue.IsEnabled = false;
                lblTotalColorControlCyan.IsEnabled = false;

                sliderTotalColorControlMagenta.IsEnabled = false;
                lblTotalColorControlMagentaValue.IsEnabled = false;
                lblTotalColorControlMagenta.IsEnabled = false;
            }
            else
            {
                sliderTotalColorControlRed.IsEnabled = true;
                lblTotalColorControlRedValue.IsEnabled = true;
                lblTotalColorControlRed.IsEnabled = true;

                sliderTotalColorControlGreen.IsEnabled = true;
                lblTotalColorControlGreenValue.IsEnabled = true;
                lblTotalColorControlGreen.IsEnabled = true;

                sliderTotalColorControlBlue.IsEnabled = true;
                lblTotalColorControlBlueValue.IsEnabled = true;
                lblTotalColorControlBlue.IsEnabled = true;

                sliderTotalColorControlYellow.IsEnabled = true;
                lblTotalColorControlYellowValue.IsEnabled = true;
                lblTotalColorControlYellow.IsEnabled = true;

                sliderTotalColorControlCyan.IsEnabled = true;
                lblTotalColorControlCyanValue.IsEnabled = true;
                lblTotalColorControlCyan.IsEnabled = true;

                sliderTotalColorControlMagenta.IsEnabled = true;
                lblTotalColorControlMagentaValue.IsEnabled = true;
                lblTotalColorControlMagenta.IsEnabled = true;
            }
        }

        /// <summary>
        /// Compares the model and slider doubles directly, without converting to float, so any
        /// difference at all is written. The IsInternalUpdate guard blocks writes during internal
        /// updates, but the restore refresh still runs.
        /// </summary>
        private void sliderTotalColorControlRed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                // Only a real difference triggers the push, dirty mark and preview, so setting the
                // slider to its current value does nothing here.
                if (m_MediaData.cColor.sdRed.fValue != sliderTotalColorControlRed.Value)
                {
                    m_MediaData.cColor.sdRed.fValue = sliderTotalColorControlRed.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Green follows red exactly: the same guard, exact double comparison and order of push,
        /// dirty mark and preview.
        /// </summary>
        private void sliderTotalColorControlGreen_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                if (m_MediaData.cColor.sdGreen.fValue != sliderTotalColorControlGreen.Value)
                {
                    m_MediaData.cColor.sdGreen.fValue = sliderTotalColorControlGreen.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Blue uses the same pattern, with the restore refresh outside the guard.
        /// </summary>
        private void sliderTotalColorControlBlue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                if (m_MediaData.cColor.sdBlue.fValue != sliderTotalColorControlBlue.Value)
                {
                    m_MediaData.cColor.sdBlue.fValue = sliderTotalColorControlBlue.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Magenta stores the unscaled slider value and pushes it only when it differs from the
        /// model.
        /// </summary>
        private void sliderTotalColorControlMagenta_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                if (m_MediaData.cColor.sdMagenta.fValue != sliderTotalColorControlMagenta.Value)
                {
                    m_MediaData.cColor.sdMagenta.fValue = sliderTotalColorControlMagenta.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Cyan follows the same guarded, exact-comparison path as the other colour sliders.
        /// </summary>
        private void sliderTotalColorControlCyan_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                if (m_MediaData.cColor.sdCyan.fValue != sliderTotalColorControlCyan.Value)
                {
                    m_MediaData.cColor.sdCyan.fValue = sliderTotalColorControlCyan.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }

        /// <summary>
        /// Yellow follows the same path as well. The restore state is refreshed even when the guard
        /// skips the write.
        /// </summary>
        private void sliderTotalColorControlYellow_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
            if (false == IsInternalUpdate)
            {
                if (m_MediaData.cColor.sdYellow.fValue != sliderTotalColorControlYellow.Value)
                {
                    m_MediaData.cColor.sdYellow.fValue = sliderTotalColorControlYellow.Value;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);

                    if (true == bShowLivePreviewWindow)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            UpdateColorDefaultControl();
        }
    }
}
