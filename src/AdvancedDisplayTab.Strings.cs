/*
 * Fills the advanced display tab's labels, text boxes and buttons with text looked up by key
 * through Utils.LoadResource, and hides whatever that text leaves blank. Every key follows one
 * pattern: assign the loaded value, compare it with the empty string, and set Visibility.Collapsed
 * on the matching row panel, value text box or group box. Most sections hide their group box when
 * the heading text is empty or when every row inside it is empty, so one blank key can remove a
 * row or a whole section. The method only ever collapses elements and never makes one visible, so
 * controls keep whatever visibility they had before the call unless a key is blank.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for AdvancedDisplayTab.xaml
    /// </summary>
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        /// <summary>
        /// Every control touched here must already exist when this runs, because each line writes
        /// straight to it. LoadResource must also return a non-null value for every key, since
        /// Equals is called on the assigned Content or Text and a null would throw before any
        /// hiding happens.
        /// </summary>
        public void LoadStringsFromResource()
        {
            //MCCS Support Message
            lblMCCSNoSupportMessage.Content = Utils.LoadResource("MCCSNoSupportMessage");
            //HDMI Support Status
            textboxAdvancedHDMIITContent.Text = Utils.LoadResource("HDMIITContent");
            // The test is an exact match with the empty string, so a key that loads as spaces
            // still counts as present and keeps its group visible.
            if (textboxAdvancedHDMIITContent.Text.Equals(""))
            {
                grpBoxAdvancedHDMIITContent.Visibility = Visibility.Collapsed;
            }
            lblAdvancedHDMIPAR.Content = Utils.LoadResource("HDMIPAR");
            // Content is typed object, so this Equals is the object override and is true only when
            // the stored value is itself an empty string.
            if (lblAdvancedHDMIPAR.Content.Equals(""))
            {
                grpBoxAdvancedHDMIPAR.Visibility = Visibility.Collapsed;
            }
            lblAdvancedHDMIQRange.Content = Utils.LoadResource("HDMIQRange");
            // An empty quantization-range text hides its own group and also the image-preview
            // group beneath it.
            if (lblAdvancedHDMIQRange.Content.Equals(""))
            {
                grpBoxAdvancedHDMIQRange.Visibility = Visibility.Collapsed;
                grpBoxAdvancedHDMIQRangeImage.Visibility = Visibility.Collapsed;
            }
            textboxAdvancedHDMIImagePreview.Text = Utils.LoadResource("MediaImagePreview");
            // The image-preview group survives only when both the range key and the preview key
            // are non-empty, because either blank collapses it.
            if (textboxAdvancedHDMIImagePreview.Text.Equals(""))
            {
                grpBoxAdvancedHDMIQRangeImage.Visibility = Visibility.Collapsed;
            }
            //Monitor Settings
            lbMCCSSettings.Content = Utils.LoadResource("MCCSSettings");
            // A blank section heading hides the heading row and the group together, whatever the
            // individual rows hold.
            if (lbMCCSSettings.Content.Equals(""))
            {
                grpBoxMonitorSettingsLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorSettings.Visibility = Visibility.Collapsed;
            }
            lbMCCSBrightness.Content = Utils.LoadResource("MCCSBrightness");
            // Each row is a panel plus its value text box; a blank label collapses both, leaving
            // the rest of the group untouched.
            if (lbMCCSBrightness.Content.Equals(""))
            {
                panelMCCSBrightness.Visibility = Visibility.Collapsed;
                mccstextboxBrightness.Visibility = Visibility.Collapsed;
            }
            lbMCCSContrast.Content = Utils.LoadResource("MCCSContrast");
            if (lbMCCSContrast.Content.Equals(""))
            {
                panelMCCSContrast.Visibility = Visibility.Collapsed;
                mccstextboxContrast.Visibility = Visibility.Collapsed;
            }
            lbMCCSTilt.Content = Utils.LoadResource("MCCSTilt");
            if (lbMCCSTilt.Content.Equals(""))
            {
                panelMCCSTilt.Visibility = Visibility.Collapsed;
                mccstextboxTilt.Visibility = Visibility.Collapsed;
            }
            // The three keys are looked up a second time instead of reading the labels, and the
            // group goes only when all three are empty; for example brightness blank, contrast
            // blank, tilt non-empty keeps the group with just the tilt row.
            if (Utils.LoadResource("MCCSBrightness").Equals("") && Utils.LoadResource("MCCSContrast").Equals("") && Utils.LoadResource("MCCSTilt").Equals(""))
            {
                grpBoxMonitorSettings.Visibility = Visibility.Collapsed;
                grpBoxMonitorSettingsLabel.Visibility = Visibility.Collapsed;
            }
            //Monitor Size
            lbMCCSSize.Content = Utils.LoadResource("MCCSSize");
            if (lbMCCSSize.Content.Equals(""))
            {
                grpBoxMonitorSizeLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorSize.Visibility = Visibility.Collapsed;
            }
            lbMCCSHSize.Content = Utils.LoadResource("MCCSHSize");
            if (lbMCCSHSize.Content.Equals(""))
            {
                panelMCCSHSize.Visibility = Visibility.Collapsed;
                mccstextboxHSize.Visibility = Visibility.Collapsed;
            }
            lbMCCSVSize.Content = Utils.LoadResource("MCCSVSize");
            if (lbMCCSVSize.Content.Equals(""))
            {
                panelMCCSVSize.Visibility = Visibility.Collapsed;
                mccstextboxVSize.Visibility = Visibility.Collapsed;
            }
            // The same all-rows-empty rule as the settings group, over two keys: horizontal and
            // vertical size must both be blank to hide the group.
            if (Utils.LoadResource("MCCSHSize").Equals("") && Utils.LoadResource("MCCSVSize").Equals(""))
            {
                grpBoxMonitorSize.Visibility = Visibility.Collapsed;
                grpBoxMonitorSizeLabel.Visibility = Visibility.Collapsed;
            }
            //Monitor Distortion
            lbMCCSParallelogram.Content = Utils.LoadResource("MCCSParallelogram");
            if (lbMCCSParallelogram.Content.Equals(""))
            {
                panelMCCSParallelogram.Visibility = Visibility.Collapsed;
                mccstextBoxParallelogram.Visibility = Visibility.Collapsed;
            }
            lbMCCSTrapezoid.Content = Utils.LoadResource("MCCSTrapezoid");
            if (lbMCCSTrapezoid.Content.Equals(""))
            {
                panelMCCSTrapezoid.Visibility = Visibility.Collapsed;
                mccstextBoxTrapezoid.Visibility = Visibility.Collapsed;
            }
            lbMCCSFocus.Content = Utils.LoadResource("MCCSFocus");
            if (lbMCCSFocus.Content.Equals(""))
            {
                panelMCCSFocus.Visibility = Visibility.Collapsed;
                mccstextBoxFocus.Visibility = Visibility.Collapsed;
            }
            lbMCCSDistortion.Content = Utils.LoadResource("MCCSDistortion");
            // && binds tighter than ||, so this reads heading empty OR (all three rows empty).
            // With heading non-empty, parallelogram and trapezoid blank and focus non-empty, both
            // sides are false and the group stays with one row. This section tests the labels'
            // Content rather than reloading keys.
            if (lbMCCSDistortion.Content.Equals("") || (lbMCCSParallelogram.Content.Equals("")) && (lbMCCSTrapezoid.Content.Equals("")) && (lbMCCSFocus.Content.Equals("")))
            {
                grpBoxMonitorDistortionLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorDistortion.Visibility = Visibility.Collapsed;
            }
            //Monitor Misconvergence
            lbMCCSMisconvergence.Content = Utils.LoadResource("MCCSMisconvergence");
            // Misconvergence uses the settings-style layout: the heading test here, then a
            // separate key-reloading test for the rows.
            if (lbMCCSMisconvergence.Content.Equals(""))
            {
                grpBoxMonitorMisconvergenceLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorMisconvergence.Visibility = Visibility.Collapsed;
            }
            lbMCCSMisHorizontal.Content = Utils.LoadResource("MCCSMHorizontal");
            if (lbMCCSMisHorizontal.Content.Equals(""))
            {
                panelMCCSGeoHor.Visibility = Visibility.Collapsed;
                mccstextBoxGeoHorizontal.Visibility = Visibility.Collapsed;
            }
            lbMCCSMisVertical.Content = Utils.LoadResource("MCCSMVertical");
            if (lbMCCSMisVertical.Content.Equals(""))
            {
                panelMCCSGeoVer.Visibility = Visibility.Collapsed;
                mccstextBoxGeoVertical.Visibility = Visibility.Collapsed;
            }
            // Both misconvergence keys are reloaded; only when horizontal and vertical are both
            // blank does this hide the group a second way.
            if (Utils.LoadResource("MCCSMHorizontal").Equals("") && Utils.LoadResource("MCCSMVertical").Equals(""))
            {
                grpBoxMonitorMisconvergence.Visibility = Visibility.Collapsed;
                grpBoxMonitorMisconvergenceLabel.Visibility = Visibility.Collapsed;
            }
            //Monitor Video Gain
            lbMCCSVGRed.Content = Utils.LoadResource("MCCSVGRed");
            if (lbMCCSVGRed.Content.Equals(""))
            {
                panelMCCSVGRed.Visibility = Visibility.Collapsed;
                mccstextBoxGainRed.Visibility = Visibility.Collapsed;
            }
            lbMCCSVGGreen.Content = Utils.LoadResource("MCCSVGGreen");
            if (lbMCCSVGGreen.Content.Equals(""))
            {
                panelMCCSVGGreen.Visibility = Visibility.Collapsed;
                mccstextBoxGainGreen.Visibility = Visibility.Collapsed;
            }
            lbMCCSVGBlue.Content = Utils.LoadResource("MCCSVGBlue");
            if (lbMCCSVGBlue.Content.Equals(""))
            {
                panelMCCSVGBlue.Visibility = Visibility.Collapsed;
                mccstextBoxGainBlue.Visibility = Visibility.Collapsed;
            }
            lbMCCSVG.Content = Utils.LoadResource("MCCSVideoGain");
            // The extra parentheses still group as heading empty OR (green AND blue AND red
            // empty); one non-empty colour with a non-empty heading keeps the group.
            if (lbMCCSVG.Content.Equals("") || (lbMCCSVGGreen.Content.Equals("")) && (lbMCCSVGBlue.Content.Equals("") && (lbMCCSVGRed.Content.Equals(""))))
            {
                grpBoxMonitorVideoGainLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorVideoGain.Visibility = Visibility.Collapsed;
            }
            //Monitor Video Black Level
            lbMCCSVBRed.Content = Utils.LoadResource("MCCSVBRed");
            if (lbMCCSVBRed.Content.Equals(""))
            {
                panelMCCSVBRed.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelRed.Visibility = Visibility.Collapsed;
            }
            lbMCCSVBGreen.Content = Utils.LoadResource("MCCSVBGreen");
            if (lbMCCSVBGreen.Content.Equals(""))
            {
                panelMCCSVBGreen.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelGreen.Visibility = Visibility.Collapsed;
            }
            lbMCCSVBBlue.Content = Utils.LoadResource("MCCSVBBlue");
            if (lbMCCSVBBlue.Content.Equals(""))
            {
                panelMCCSVBBlue.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelBlue.Visibility = Visibility.Collapsed;
            }
            lbMCCSVB.Content = Utils.LoadResource("MCCSVideoBlackLevel");
            // Same heading-or-all-rows rule for black level, evaluated on the Content already
            // assigned to the three colour labels above.
            if (lbMCCSVB.Content.Equals("") || (lbMCCSVBRed.Content.Equals("")) && (lbMCCSVBGreen.Content.Equals("")) && (lbMCCSVBBlue.Content.Equals("")))
            {
                grpBoxMonitorVideoBlackLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorVideoBlack.Visibility = Visibility.Collapsed;
            }
            //Monitor Pincushion
            lbMCCSPincushionHorizontal.Content = Utils.LoadResource("MCCSPHor");
            if (lbMCCSPincushionHorizontal.Content.Equals(""))
            {
                panelMCCSPinHorz.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionHorizontal.Visibility = Visibility.Collapsed;
            }
            lbMCCSPincushionHorizontalBal.Content = Utils.LoadResource("MCCSPHorBal");
            if (lbMCCSPincushionHorizontalBal.Content.Equals(""))
            {
                panelMCCSPinHorzBal.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionHorizontalBal.Visibility = Visibility.Collapsed;
            }
            lbMCCSPincushionVertical.Content = Utils.LoadResource("MCCSPVer");
            if (lbMCCSPincushionVertical.Content.Equals(""))
            {
                panelMCCSPinVer.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionVertical.Visibility = Visibility.Collapsed;
            }
            lbMCCSPincushionVerticalBal.Content = Utils.LoadResource("MCCSPVerBal");
            if (lbMCCSPincushionVerticalBal.Content.Equals(""))
            {
                panelMCCSPinVerBal.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionVerticalBal.Visibility = Visibility.Collapsed;
            }
            lbMCCSPincushion.Content = Utils.LoadResource("MCCSPincushion");
            // Four pincushion rows feed this test; all four must be blank, or the heading blank,
            // for the group to collapse.
            if (lbMCCSPincushion.Content.Equals("") || (lbMCCSPincushionHorizontal.Content.Equals("")) && (lbMCCSPincushionHorizontalBal.Content.Equals("")) && (lbMCCSPincushionVertical.Content.Equals("")) && (lbMCCSPincushionVerticalBal.Content.Equals("")))
            {
                grpBoxMonitorPincushionLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorPincushion.Visibility = Visibility.Collapsed;
            }
            //Monitor Linearity Corrections
            lbMCCSLinearityHorizontal.Content = Utils.LoadResource("MCCSLHor");
            if (lbMCCSLinearityHorizontal.Content.Equals(""))
            {
                panelMCCSLinHorz.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityHorizontal.Visibility = Visibility.Collapsed;
            }
            lbMCCSLinearityHorizontalBal.Content = Utils.LoadResource("MCCSLHorBal");
            if (lbMCCSLinearityHorizontalBal.Content.Equals(""))
            {
                panelMCCSLinHorzBal.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityHorizontalBal.Visibility = Visibility.Collapsed;
            }
            lbMCCSLinearityVertical.Content = Utils.LoadResource("MCCSLVer");
            if (lbMCCSLinearityVertical.Content.Equals(""))
            {
                panelMCCSLinVer.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityVertical.Visibility = Visibility.Collapsed;
            }
            lbMCCSLinearityVerticalBal.Content = Utils.LoadResource("MCCSLVerBal");
            if (lbMCCSLinearityVerticalBal.Content.Equals(""))
            {
                panelMCCSLinVerBal.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityVerticalBal.Visibility = Visibility.Collapsed;
            }
            lbMCCSLinearity.Content = Utils.LoadResource("MCCSLinearity");
            // Linearity mirrors pincushion: heading blank, or all four horizontal,
            // horizontal-balance, vertical and vertical-balance labels blank.
            if (lbMCCSLinearity.Content.Equals("") || (lbMCCSLinearityHorizontal.Content.Equals("")) && (lbMCCSLinearityHorizontalBal.Content.Equals("")) && (lbMCCSLinearityVertical.Content.Equals("")) && (lbMCCSLinearityVerticalBal.Content.Equals("")))
            {
                grpBoxMonitorLinearityLabel.Visibility = Visibility.Collapsed;
                grpBoxMonitorLinearity.Visibility = Visibility.Collapsed;
            }
            //Monitor Position
            lbMCCSPosition.Content = Utils.LoadResource("MCCSPosition");
            // Position has no per-row tests here, so its heading text alone decides whether the
            // group shows.
            if (lbMCCSPosition.Content.Equals(""))
            {
                grpBoxMonitorPosition.Visibility = Visibility.Collapsed;
            }
            //Monitor Degauss
            lbMCCSDegauss.Content = Utils.LoadResource("MCCSDegauss");
            btnMCCSDegauss.Content = Utils.LoadResource("MCCSDegaussActivate");
            // The group needs both the heading and the button caption; either one blank hides the
            // group, while the button's own Visibility is left as it was.
            if (lbMCCSDegauss.Content.Equals("") || btnMCCSDegauss.Content.Equals(""))
            {
                grpBoxMonitorDegauss.Visibility = Visibility.Collapsed;
            }
            //Monitor Defaults
            lbMCCSDefaults.Content = Utils.LoadResource("MCCSDefaults");
            // Defaults is tested in two independent steps; this first one hides only the group.
            if (lbMCCSDefaults.Content.Equals(""))
            {
                grpBoxMonitorDefaults.Visibility = Visibility.Collapsed;
            }
            btnMCCSFDefaults.Content = Utils.LoadResource("MCCSFDefaults");
            // A blank reset caption hides the button and the group, so the group collapses if
            // either the heading or the caption is empty.
            if (btnMCCSFDefaults.Content.Equals(""))
            {
                btnMCCSFDefaults.Visibility = Visibility.Collapsed;
                grpBoxMonitorDefaults.Visibility = Visibility.Collapsed;
            }

            //TV Format
            lbTVFormat.Content = Utils.LoadResource("TVFormat");
            // The TV format group depends only on its heading text.
            if (lbTVFormat.Content.Equals(""))
            {
                grpBoxTVFormat.Visibility = Visibility.Collapsed;
            }
            //TV Basic Settings
            lbTVBrightness.Content = Utils.LoadResource("TVBrightness");
            // TV basic rows follow the monitor row pattern: a blank label collapses its panel and
            // value text box.
            if (lbTVBrightness.Content.Equals(""))
            {
                panelTVBrightness.Visibility = Visibility.Collapsed;
                tvSettingsTextboxBrightness.Visibility = Visibility.Collapsed;
            }
            lbTVContrast.Content = Utils.LoadResource("TVContrast");
            if (lbTVContrast.Content.Equals(""))
            {
                panelTVContrast.Visibility = Visibility.Collapsed;
                tvSettingsTextboxContrast.Visibility = Visibility.Collapsed;
            }
            lbTVTilt.Content = Utils.LoadResource("TVTilt");
            if (lbTVTilt.Content.Equals(""))
            {
                panelTVTilt.Visibility = Visibility.Collapsed;
                tvSettingsTextboxTilt.Visibility = Visibility.Collapsed;
            }
            lbTVIntensity.Content = Utils.LoadResource("TVIntensity");
            // Intensity collapses when its heading is blank or when brightness, contrast and tilt
            // are all blank.
            if (lbTVIntensity.Content.Equals("") || (lbTVBrightness.Content.Equals("")) && (lbTVContrast.Content.Equals("")) && (lbTVTilt.Content.Equals("")))
            {
                grpBoxTVBasicIntensityLabel.Visibility = Visibility.Collapsed;
                grpBoxTVBasicIntensity.Visibility = Visibility.Collapsed;
            }
            lbTVBFiltering.Content = Utils.LoadResource("TVFiltering");
            // The same TVFiltering key is loaded into three labels here and below, so one empty
            // value for that key hides the basic, colour and advanced filtering groups together.
            if (lbTVBFiltering.Content.Equals(""))
            {
                grpBoxTVBasicFilteringLabel.Visibility = Visibility.Collapsed;
                grpBoxTVBasicFiltering.Visibility = Visibility.Collapsed;
            }
            lbTVBFFilter.Content = Utils.LoadResource("TVBasicFFilter");
            // Flicker filter is the only row tested under basic filtering, so its blank label
            // hides the row and the whole basic filtering group.
            if (lbTVBFFilter.Content.Equals(""))
            {
                panelTVBasicFiltering.Visibility = Visibility.Collapsed;
                tvSettingsTextboxFFilter.Visibility = Visibility.Collapsed;
                grpBoxTVBasicFilteringLabel.Visibility = Visibility.Collapsed;
                grpBoxTVBasicFiltering.Visibility = Visibility.Collapsed;
            }
            //TV Advanced Settings
            lbTVAdvFiltering.Content = Utils.LoadResource("TVFiltering");
            // The colour filtering group is tied only to this heading; the luma and chroma tests
            // below hide their rows but never this group.
            if (lbTVAdvFiltering.Content.Equals(""))
            {
                grpBoxTVColorFilteringLabel.Visibility = Visibility.Collapsed;
                grpBoxTVColorFiltering.Visibility = Visibility.Collapsed;
            }
            lbTVLumaFilter.Content = Utils.LoadResource("TVLuma");
            // Hiding luma and chroma can leave the colour filtering group visible with no rows,
            // since no all-rows-empty test covers it.
            if (lbTVLumaFilter.Content.Equals(""))
            {
                panelTVLuma.Visibility = Visibility.Collapsed;
                tvSettingsLumaTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVChromaFilter.Content = Utils.LoadResource("TVChroma");
            if (lbTVChromaFilter.Content.Equals(""))
            {
                panelTVChroma.Visibility = Visibility.Collapsed;
                tvSettingsChromaTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVAdvFFiltering.Content = Utils.LoadResource("TVFiltering");
            // The advanced filtering group, like colour filtering, is decided by its heading
            // alone.
            if (lbTVAdvFFiltering.Content.Equals(""))
            {
                grpBoxTVAdvancedFilteringLabel.Visibility = Visibility.Collapsed;
                grpBoxTVAdvancedFiltering.Visibility = Visibility.Collapsed;
            }
            lbTVAdvFFilter.Content = Utils.LoadResource("TVAdvFFilter");
            // The flicker and adaptive-flicker rows collapse independently of each other and of
            // their group.
            if (lbTVAdvFFilter.Content.Equals(""))
            {
                panelTVFlickerFilter.Visibility = Visibility.Collapsed;
                tvAdvFFilterTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVAdaptiveFlicker.Content = Utils.LoadResource("TVAdvAdapFilter");
            if (lbTVAdaptiveFlicker.Content.Equals(""))
            {
                panelTVAdapFFilter.Visibility = Visibility.Collapsed;
                tvAdvAdaptiveFFilterTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVHSize.Content = Utils.LoadResource("TVHSize");
            // Horizontal and vertical size rows collapse on their own; the size group is decided
            // afterwards from these labels.
            if (lbTVHSize.Content.Equals(""))
            {
                panelTVHSize.Visibility = Visibility.Collapsed;
                tvSettingsTextboxHSize.Visibility = Visibility.Collapsed;
            }
            lbTVVSize.Content = Utils.LoadResource("TVVSize");
            if (lbTVVSize.Content.Equals(""))
            {
                panelTVVSize.Visibility = Visibility.Collapsed;
                tvSettingsTextboxVSize.Visibility = Visibility.Collapsed;
            }
            lbTVSize.Content = Utils.LoadResource("TVSize");
            // Size collapses when its heading is blank or both the horizontal and vertical labels
            // are blank.
            if (lbTVSize.Content.Equals("") || (lbTVHSize.Content.Equals("")) && (lbTVVSize.Content.Equals("")))
            {
                grpBoxTVBasicSizeLabel.Visibility = Visibility.Collapsed;
                grpBoxTVBasicSize.Visibility = Visibility.Collapsed;
            }
            //TV Position
            lbTVPosition.Content = Utils.LoadResource("TVPosition");
            // TV position depends only on its heading text.
            if (lbTVPosition.Content.Equals(""))
            {
                grpBoxTVBasicPosition.Visibility = Visibility.Collapsed;
            }
            //TV Color Purity
            lbTVSaturation.Content = Utils.LoadResource("TVSaturation");
            // Saturation and hue are the two rows of the colour purity group tested just below.
            if (lbTVSaturation.Content.Equals(""))
            {
                panelTVSat.Visibility = Visibility.Collapsed;
                tvSettingsSatTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVHue.Content = Utils.LoadResource("TVHue");
            if (lbTVHue.Content.Equals(""))
            {
                panelTVHue.Visibility = Visibility.Collapsed;
                tvSettingsHueTextBox.Visibility = Visibility.Collapsed;
            }
            lbTVPurity.Content = Utils.LoadResource("TVPurity");
            // Purity collapses on a blank heading or when saturation and hue are both blank.
            if (lbTVPurity.Content.Equals("") || (lbTVSaturation.Content.Equals("")) && (lbTVHue.Content.Equals("")))
            {
                grpBoxTVColorPurityLabel.Visibility = Visibility.Collapsed;
                grpBoxTVColorPurity.Visibility = Visibility.Collapsed;
            }
            lbTVSharpness.Content = Utils.LoadResource("TVSharpness");
            // Sharpness is one of the two clarity rows; a blank label removes its panel and text
            // box.
            if (lbTVSharpness.Content.Equals(""))
            {
                panelTVSharpness.Visibility = Visibility.Collapsed;
                tvAdvSharpnessTextBox.Visibility = Visibility.Collapsed;
            }
            tvAdvDotCrawl.Content = Utils.LoadResource("TVDotCrawl");
            // Dot crawl carries its text on the control itself, and only its panel is collapsed
            // here.
            if (tvAdvDotCrawl.Content.Equals(""))
            {
                panelDotCrawl.Visibility = Visibility.Collapsed;
            }
            //TV Clarity
            lbTVClarity.Content = Utils.LoadResource("TVClarity");
            // Clarity collapses on a blank heading or when both sharpness and dot crawl text are
            // blank.
            if (lbTVClarity.Content.Equals("") || (lbTVSharpness.Content.Equals("")) && (tvAdvDotCrawl.Content.Equals("")))
            {
                grpBoxTVAdvancedClarityLabel.Visibility = Visibility.Collapsed;
                grpBoxTVAdvancedClarity.Visibility = Visibility.Collapsed;
            }
            //TV Input DAC
            tvAdvRGB.Content = Utils.LoadResource("TVRGB");
            // Each input option holds its own text, so a blank key collapses that option control
            // directly with no separate panel.
            if (tvAdvRGB.Content.Equals(""))
            {
                tvAdvRGB.Visibility = Visibility.Collapsed;
            }
            tvAdvYC.Content = Utils.LoadResource("TVYC");
            if (tvAdvYC.Content.Equals(""))
            {
                tvAdvYC.Visibility = Visibility.Collapsed;
            }
            tvAdvHDTV.Content = Utils.LoadResource("TVHDTV");
            if (tvAdvHDTV.Content.Equals(""))
            {
                tvAdvHDTV.Visibility = Visibility.Collapsed;
            }
            tvAdvHDRGB.Content = Utils.LoadResource("TVHDRGB");
            if (tvAdvHDRGB.Content.Equals(""))
            {
                tvAdvHDRGB.Visibility = Visibility.Collapsed;
            }
            tvAdvComposite.Content = Utils.LoadResource("TVComposite");
            if (tvAdvComposite.Content.Equals(""))
            {
                tvAdvComposite.Visibility = Visibility.Collapsed;
            }
            lbTVDAC.Content = Utils.LoadResource("TVDAC");
            // With the DAC heading non-empty and only composite non-empty, the right side is false
            // and the group stays showing one option; all five blank, or the heading blank,
            // collapses it.
            if (lbTVDAC.Content.Equals("") || (tvAdvRGB.Content.Equals("")) && (tvAdvYC.Content.Equals("")) && (tvAdvHDTV.Content.Equals("")) && (tvAdvHDRGB.Content.Equals("")) && (tvAdvComposite.Content.Equals("")))
            {
                grpBoxTVAdvancedDAC.Visibility = Visibility.Collapsed;
            }
            //TV Defaults
            lbTVDefaults.Content = Utils.LoadResource("TVDefaults");
            // TV defaults follows the monitor defaults layout, but this first test hides only the
            // group.
            if (lbTVDefaults.Content.Equals(""))
            {
                grpBoxTVDefaults.Visibility = Visibility.Collapsed;
            }
            btnTVRDefaults.Content = Utils.LoadResource("TVRDefaults");
            // A blank reset caption collapses the heading label and the group, while the button's
            // own Visibility is not changed here.
            if (btnTVRDefaults.Content.Equals(""))
            {
                lbTVDefaults.Visibility = Visibility.Collapsed;
                grpBoxTVDefaults.Visibility = Visibility.Collapsed;
            }
        }
    }
}
