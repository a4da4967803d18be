
using System.Windows;


namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
        /// <summary>
        /// Fills the colour correction option list and labels, and collapses every control whose
        /// localized label is empty so that an untranslated feature never shows. IsInternalUpdate
        /// stays true for the whole load and is cleared only at the end, so anything that reads it
        /// sees every change made here as internal.
        /// </summary>
        private void LoadMediaColorEnhancementStrings()
        {
            IsInternalUpdate = true;

            // Clear before Insert so that repeated loads do not duplicate entries. The insert
            // order fixes each option's index, so application settings is index 0 and driver
            // settings is index 1.
            cbMediaCEProcAmpOptions.Items.Clear();
            cbMediaCEProcAmpOptions.Items.Insert(0, Utils.LoadResource("MediaApplicationSettings"));
            cbMediaCEProcAmpOptions.Items.Insert(1, Utils.LoadResource("MediaDriverSettings"));

            // Content is an object, so Equals("") is true only when the loaded resource is an
            // empty string. Every check of this kind calls Equals on the result, so LoadResource
            // must not return null here.
            lbMediaColorProcamp.Content = Utils.LoadResource("MediaStandardColorCorrection");
            // An empty heading hides the whole ProcAmp group, but the brightness, contrast, hue
            // and saturation labels below are still loaded and checked.
            if (lbMediaColorProcamp.Content.Equals(""))
            {
                this.GroupBoxProcAmp.Visibility = Visibility.Collapsed;
            }

            lbMediaBrightness.Content = Utils.LoadResource("MediaBrightness");
            if (lbMediaBrightness.Content.Equals(""))
            {
                lbMediaBrightness.Visibility = Visibility.Collapsed;
                gridMediaBrightness.Visibility = Visibility.Collapsed;
                textboxMediaColorBrightnessValue.Visibility = Visibility.Collapsed;

            }

            lbMediaContrast.Content = Utils.LoadResource("MediaContrast");
            if (lbMediaContrast.Content.Equals(""))
            {
                lbMediaContrast.Visibility = Visibility.Collapsed;
                gridMediaContrast.Visibility = Visibility.Collapsed;
                textboxMediaColorContrastValue.Visibility = Visibility.Collapsed;
            }

            lbMediaHue.Content = Utils.LoadResource("MediaHue");
            if (lbMediaHue.Content.Equals(""))
            {
                lbMediaHue.Visibility = Visibility.Collapsed;
                gridMediaHue.Visibility = Visibility.Collapsed;
                textboxMediaColorHueValue.Visibility = Visibility.Collapsed;
            }

            lbMediaSaturation.Content = Utils.LoadResource("MediaSaturation");
            if (lbMediaSaturation.Content.Equals(""))
            {
                lbMediaSaturation.Visibility = Visibility.Collapsed;
                gridMediaSaturation.Visibility = Visibility.Collapsed;
                textboxMediaColorSaturationValue.Visibility = Visibility.Collapsed;
            }

            // An empty heading hides the whole TCC group, whatever the six colour labels below
            // resolve to.
            textboxTotalColorControl.Text = Utils.LoadResource("MediaColorTCC");
            if(textboxTotalColorControl.Text.Equals(""))
            {
                this.GroupBoxProcTCC.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlRed.Content = Utils.LoadResource("MediaColorTCCRed");
            if (lblTotalColorControlRed.Content.Equals(""))
            {
                lblTotalColorControlRed.Visibility = Visibility.Collapsed;
                // The red row uses TotalColorControlRed, while the other colours use controls with
                // a gd prefix.
                TotalColorControlRed.Visibility = Visibility.Collapsed;
                lblTotalColorControlRedValue.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlGreen.Content = Utils.LoadResource("MediaColorTCCGreen");
            if (lblTotalColorControlGreen.Content.Equals(""))
            {
                lblTotalColorControlGreen.Visibility = Visibility.Collapsed;
                gdTotalColorControlGreen.Visibility = Visibility.Collapsed;
                lblTotalColorControlGreenValue.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlBlue.Content = Utils.LoadResource("MediaColorTCCBlue");
            if (lblTotalColorControlBlue.Content.Equals(""))
            {
                lblTotalColorControlBlue.Visibility = Visibility.Collapsed;
                gdTotalColorControlBlue.Visibility = Visibility.Collapsed;
                lblTotalColorControlBlueValue.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlCyan.Content = Utils.LoadResource("MediaColorTCCCyan");
            if (lblTotalColorControlCyan.Content.Equals(""))
            {
                lblTotalColorControlCyan.Visibility = Visibility.Collapsed;
                gdTotalColorControlCyan.Visibility = Visibility.Collapsed;
                lblTotalColorControlCyanValue.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlMagenta.Content = Utils.LoadResource("MediaColorTCCMagenta");
            if (lblTotalColorControlMagenta.Content.Equals(""))
            {
                lblTotalColorControlMagenta.Visibility = Visibility.Collapsed;
                gdTotalColorControlMagenta.Visibility = Visibility.Collapsed;
                lblTotalColorControlMagentaValue.Visibility = Visibility.Collapsed;
            }

            lblTotalColorControlYellow.Content = Utils.LoadResource("MediaColorTCCYellow");
            if (lblTotalColorControlYellow.Content.Equals(""))
            {
                lblTotalColorControlYellow.Visibility = Visibility.Collapsed;
                gdTotalColorControlYellow.Visibility = Visibility.Collapsed;
                lblTotalColorControlYellowValue.Visibility = Visibility.Collapsed;
            }




            textboxMediaColorEnhancementLivePreview.Text = Utils.LoadResource("MediaLivePreviewButton");
            if (textboxMediaColorEnhancementLivePreview.Text.Equals(""))
            {
                cbMediaColorEnhancementLivePreview.Visibility = Visibility.Collapsed;
                textboxMediaColorEnhancementLivePreview.Visibility = Visibility.Collapsed;
            }

            btnMediaColorEnhancementRestore.Content = Utils.LoadResource("MediaRestoreDefaults");
            if (btnMediaColorEnhancementRestore.Content.Equals(""))
            {
                btnMediaColorEnhancementRestore.Visibility = Visibility.Collapsed;
            }

            // The parent grid and its separator are hidden only when both the live preview text
            // and the restore label are empty. If just one is empty, only that control is
            // collapsed and the row stays.
            if ((textboxMediaColorEnhancementLivePreview.Text.Equals("")) && (btnMediaColorEnhancementRestore.Content.Equals("")))
            {
                gridMediaColorPreview.Visibility = Visibility.Collapsed;

                //hide seperator
                this.CESeparator.Visibility = Visibility.Collapsed;
            }

            IsInternalUpdate = false;
        }

        /// <summary>
        /// Same pattern for image quality. bQualityInit is true for the whole load and is cleared
        /// only at the end.
        /// </summary>
        private void LoadMediaQualityStrings()
        {
            bQualityInit = true;

            // Three options for noise reduction: index 0 is application, 1 is driver auto and 2 is
            // driver custom. The sharpness list below uses the same order.
            cbMediaNoiseReduction.Items.Clear();
            cbMediaNoiseReduction.Items.Insert(0, Utils.LoadResource("MediaApplicationSettings"));
            cbMediaNoiseReduction.Items.Insert(1, Utils.LoadResource("MediaDriverAutoSettings"));
            cbMediaNoiseReduction.Items.Insert(2, Utils.LoadResource("MediaDriverCustomSettings"));

            lbMediaQualityNR.Content = Utils.LoadResource("MediaNoise");
            if (lbMediaQualityNR.Content.Equals(""))
            {
                this.GroupBoxNR.Visibility = Visibility.Collapsed;
            }

            radioLuma.Content = Utils.LoadResource("MediaQualityLuma");
            if (radioLuma.Content.Equals(""))
            {
                this.radioLuma.Visibility = Visibility.Collapsed;

            }

            radioLumaChroma.Content = Utils.LoadResource("MediaQualityLumaAndChroma");
            if (radioLumaChroma.Content.Equals(""))
            {
                this.radioLumaChroma.Visibility = Visibility.Collapsed;

            }

            // This test reads Visibility, so it must run after both radio checks above. With both
            // radios collapsed, the NR controls grid and its first separator are hidden too.
            if (Visibility.Collapsed == radioLuma.Visibility && Visibility.Collapsed == radioLumaChroma.Visibility)
            {
                this.gridNRControls.Visibility = Visibility.Collapsed;
                this.nrSeparator1.Visibility = Visibility.Collapsed;
            }

            cbMediaSharpness.Items.Clear();
            cbMediaSharpness.Items.Insert(0, Utils.LoadResource("MediaApplicationSettings"));
            cbMediaSharpness.Items.Insert(1, Utils.LoadResource("MediaDriverAutoSettings"));
            cbMediaSharpness.Items.Insert(2, Utils.LoadResource("MediaDriverCustomSettings"));

            lbMediaQualitySharpness.Content = Utils.LoadResource("MediaSharpness");
            if (lbMediaQualitySharpness.Content.Equals(""))
            {
                this.GroupBoxSharpness.Visibility = Visibility.Collapsed;
            }

            textboxSkinToneEnhancement.Text = Utils.LoadResource("MediaImageEnhSTE");
            if (textboxSkinToneEnhancement.Text.Equals(""))
            {
                this.GroupBoxSTE.Visibility = Visibility.Collapsed;
            }

            // GroupBoxOtherSettings can be collapsed here by its own empty heading, or further
            // down when all three inner groups are empty.
            lbMediaIEOther.Content = Utils.LoadResource("MediaOtherSettings");
            if (lbMediaIEOther.Content.Equals(""))
            {
                this.GroupBoxOtherSettings.Visibility = Visibility.Collapsed;
            }

            textboxMediaQualityFMD.Text = Utils.LoadResource("MediaFMD");
            if (textboxMediaQualityFMD.Text.Equals(""))
            {
                this.groupboxFMD.Visibility = Visibility.Collapsed;
            }

            textboxAutoContrastEnhancement.Text = Utils.LoadResource("MediaImageEnhACE");
            if (textboxAutoContrastEnhancement.Text.Equals(""))
            {
                this.groupboxAutoContrastEnhancement.Visibility = Visibility.Collapsed;
            }

            textboxImageStabilization.Text = Utils.LoadResource("MediaImageEnhIS");
            if (textboxImageStabilization.Text.Equals(""))
            {
                this.groupboxImageStabilization.Visibility = Visibility.Collapsed;
            }

            // This must follow the FMD, auto contrast and stabilization checks, because it reads
            // their Visibility. It only ever collapses the group and never restores one already
            // hidden by its heading.
            if ((Visibility.Collapsed == this.groupboxFMD.Visibility) && (Visibility.Collapsed == this.groupboxAutoContrastEnhancement.Visibility) && (Visibility.Collapsed == this.groupboxImageStabilization.Visibility))
            {
                this.GroupBoxOtherSettings.Visibility = Visibility.Collapsed;
            }

            textboxMediaImageEnhancementLivePreview.Text = Utils.LoadResource("MediaLivePreviewButton");
            if (textboxMediaImageEnhancementLivePreview.Text.Equals(""))
            {
                cbMediaImageEnhancementLivePreview.Visibility = Visibility.Collapsed;
                textboxMediaImageEnhancementLivePreview.Visibility = Visibility.Collapsed;
            }

            btnMediaImageEnhancementRestore.Content = Utils.LoadResource("MediaRestoreDefaults");
            if (btnMediaImageEnhancementRestore.Content.Equals(""))
            {
                btnMediaImageEnhancementRestore.Visibility = Visibility.Collapsed;
            }

            // The same rule as the colour tab: the preview grid and the IE separator go only when
            // both the preview text and the restore label are empty.
            if ((textboxMediaImageEnhancementLivePreview.Text.Equals("")) && (btnMediaImageEnhancementRestore.Content.Equals("")))
            {
                gridMediaIEPreview.Visibility = Visibility.Collapsed;

                //hide seperator
                this.IESeparator.Visibility = Visibility.Collapsed;
            }


            bQualityInit = false;
        }

        /// <summary>
        /// Scaling strings. bScalingInit is true for the whole load and is cleared only at the end.
        /// </summary>
        private void LoadMediaScalingStrings()
        {
            bScalingInit = true;

           
            // Index 0 is application settings and 1 is driver settings.
            cbMediaISOptions.Items.Clear();
            cbMediaISOptions.Items.Insert(0, Utils.LoadResource("MediaApplicationSettings"));
            cbMediaISOptions.Items.Insert(1, Utils.LoadResource("MediaDriverSettings"));

           
            textboxMediaImageScalingLivePreview.Text = Utils.LoadResource("MediaLivePreviewButton");
            if (textboxMediaImageScalingLivePreview.Text.Equals(""))
            {
                cbMediaImageScalingLivePreview.Visibility = Visibility.Collapsed;
                textboxMediaImageScalingLivePreview.Visibility = Visibility.Collapsed;
            }
            btnMediaScalingRestore.Content = Utils.LoadResource("MediaRestoreDefaults");
            if (btnMediaScalingRestore.Content.Equals(""))
            {
                btnMediaScalingRestore.Visibility = Visibility.Collapsed;
            }
            if ((textboxMediaImageScalingLivePreview.Text.Equals("")) && (btnMediaScalingRestore.Content.Equals("")))
            {
                gridScalingPreview.Visibility = Visibility.Collapsed;
                //hide seperator
                this.ISSeparator.Visibility = Visibility.Collapsed;
            }
            // An empty letterbox heading collapses the scaling group at once. The row checks below
            // still run, but none of them can make it visible again.
            lbMediaLetterbox2WidescreenScaling.Content = Utils.LoadResource("MediaLetterBoxToWidescreenScaling");
            if (lbMediaLetterbox2WidescreenScaling.Content.Equals(""))
            {
                this.GroupBoxMediaScaling.Visibility = Visibility.Collapsed;
            }
          
            // Only grid1 and the vertical text box are collapsed here, while the label itself is
            // left as it is. The same holds for grid2 and grid3 below.
            lbMediaVCrop.Content = Utils.LoadResource("MediaVCrop");
            if (lbMediaVCrop.Content.Equals(""))
            {
                grid1.Visibility = Visibility.Collapsed;
                textboxMediaScalingVertical.Visibility = Visibility.Collapsed;
               
            }

            lbMediaUniscaleRegion.Content = Utils.LoadResource("MediaUniformScaleRegion");
            if (lbMediaUniscaleRegion.Content.Equals(""))
            {
                grid2.Visibility = Visibility.Collapsed;
                textboxMediaScalingHorizontal.Visibility = Visibility.Collapsed;
            }

            lbMediaHorzStretchFactor.Content = Utils.LoadResource("MediaHorzStretchFactor");
            if (lbMediaHorzStretchFactor.Content.Equals(""))
            {
                grid3.Visibility = Visibility.Collapsed;
                textboxMediaScalingDistortion.Visibility = Visibility.Collapsed;
            }

            // This reads the three row grids, so it must come after their checks. The group hides
            // when every row is gone, even if its heading is present.
            if ((Visibility.Collapsed == grid1.Visibility) && (Visibility.Collapsed == grid2.Visibility) && (Visibility.Collapsed == grid3.Visibility))
            {
                this.GroupBoxMediaScaling.Visibility = Visibility.Collapsed;
            }

            bScalingInit = false; 
        }

        /// <summary>
        /// Gamut mapping strings. bGamutInit is true for the whole load and is cleared only at the
        /// end.
        /// </summary>
        private void LoadMediaGamutMappingStrings()
        {
            bGamutInit = true;

            textboxMediaGamutMappingLivePreview.Text = Utils.LoadResource("MediaLivePreviewButton");
            if (textboxMediaGamutMappingLivePreview.Text.Equals(""))
            {
                cbMediaGamutMappingLivePreview.Visibility = Visibility.Collapsed;
                textboxMediaGamutMappingLivePreview.Visibility = Visibility.Collapsed;
            }

            btnMediaGamutRestore.Content = Utils.LoadResource("MediaRestoreDefaults");
            if (btnMediaGamutRestore.Content.Equals(""))
            {
                btnMediaGamutRestore.Visibility = Visibility.Collapsed;
            }

            // The preview grid and GamutSeperator are hidden only when both the preview text and
            // the restore label are empty.
            if ((textboxMediaGamutMappingLivePreview.Text.Equals("")) && (btnMediaGamutRestore.Content.Equals("")))
            {
                gridGamutMapping.Visibility = Visibility.Collapsed;

                // Hide the seperator
                this.GamutSeperator.Visibility = Visibility.Collapsed;

            }


            // An empty compression label collapses both the compression and the expansion groups.
            // The expansion check below can only collapse, so a non-empty expansion label does not
            // bring its group back.
            textboxMediaGamutGC.Text = Utils.LoadResource("MediaGamutCompression");
            if (textboxMediaGamutGC.Text.Equals(""))
            {
                grpBoxMediaGC.Visibility = Visibility.Collapsed;
                grpBoxMediaGE.Visibility = Visibility.Collapsed;

            }
            // The combo boxes are filled even when their group is collapsed, so their indices stay
            // valid: 0 is relative and 1 is perceptual for compression, and 0 is colorimetric and
            // 1 is global bending for expansion.
            comboMediaGamutGC.Items.Clear();
            comboMediaGamutGC.Items.Insert(0, Utils.LoadResource("MediaGCRelative"));
            comboMediaGamutGC.Items.Insert(1, Utils.LoadResource("MediaGCPerceptual"));


            textboxMediaGamutGE.Text = Utils.LoadResource("MediaGamutExpansion");
            if (textboxMediaGamutGE.Text.Equals(""))
            {
                grpBoxMediaGE.Visibility = Visibility.Collapsed;
            }
            comboMediaGamutGE.Items.Clear();
            comboMediaGamutGE.Items.Insert(0, Utils.LoadResource("MediaGEColorimetric"));
            comboMediaGamutGE.Items.Insert(1, Utils.LoadResource("MediaGEGlobalBending"));

        
            bGamutInit = false;
        }
    }
}
