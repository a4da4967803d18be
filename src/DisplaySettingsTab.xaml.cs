/*
 * Fills the labels, check boxes, buttons and combo boxes of the display settings tab's four
 * sub-tabs (general settings, color enhancement, multiple displays and custom mode) from localized
 * resources. For most of them an empty resource hides the control or the group around it, while
 * gamma, brightness and contrast fall back to fixed English text instead. The Loaded handler then
 * blocks pasting into the custom mode numeric boxes, reads a registry value that can switch the
 * gamma slider to a finer step, and takes references to the display settings structures held by
 * the main window's builder. After that it initializes the device controls, profiles, tooltips and
 * tab stops. OnCancel uses the color data, backup, resolution data and instanceColor fields, which
 * are shared with the rest of the tab. It restores each device's color settings from the backup,
 * marks them to be applied again, and refreshes the gamma controls, the preview window and the MBM
 * and xvYCC check boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.ComponentModel;
using System.Globalization;

using GfxUI.HelperClasses;

using System.Xml.Serialization;
using Microsoft.Win32;



namespace GfxUI
{
    /// <summary>
    /// Display Settings Tab UI definition
    /// </summary>
    public partial class DisplaySettingsTab : GfxTabControl
    {

        //Load all the resources for the display settings tab
        private void DisplaySettingsTab_Loaded(object sender, RoutedEventArgs e)
        {
            // wndParent has to be set first, because the data handles and InitDisplayProfiles
            // below reach through it. The cast sits outside any try block, so if the main window
            // is of another type, the exception ends the whole handler.
            wndParent = (GCPAMainWindow)Application.Current.MainWindow;
            //Load the resources for GENERAL SETTINGS TAB
            lbDisplayDevice.Content = Utils.LoadResource("DisplayDevice");
            // An empty resource string is the signal that this row is not offered, so its
            // surrounding group is hidden. Visibility.Hidden keeps the group's layout space, so
            // the controls around it do not move.
            if (lbDisplayDevice.Content.Equals(""))
                GBlbDisplayDevice.Visibility = Visibility.Hidden;
            // Resolution, color depth, refresh rate, MBM, rotation and scaling all follow the same
            // pattern: each empty resource hides the wrapper group named beside it.
            lbDisplayResolution.Content = Utils.LoadResource("DisplayResolution");
            if (lbDisplayResolution.Content.Equals(""))
                GBlbDisplayResolution.Visibility = Visibility.Hidden;
            lbDisplayColorDepth.Content = Utils.LoadResource("DisplayColorDepth");
            if (lbDisplayColorDepth.Content.Equals(""))
                GBlbDisplayColorDepth.Visibility = Visibility.Hidden;
            lblRefreshRate.Content = Utils.LoadResource("DisplayRR");
            if (lblRefreshRate.Content.Equals(""))
                GBlblRefreshRate.Visibility = Visibility.Hidden;
            chkMBM.Content = Utils.LoadResource("DisplayMBM");
            if (chkMBM.Content.Equals(""))
                grpMBM.Visibility = Visibility.Hidden;
            lblRotation.Content = Utils.LoadResource("DisplayRotation");
            if (lblRotation.Content.Equals(""))
                grpRotation.Visibility = Visibility.Hidden;
            lblScaling.Content = Utils.LoadResource("DisplayScaling");
            if (lblScaling.Content.Equals(""))
                grpScaling.Visibility = Visibility.Hidden;
            // A single empty resource hides the label, slider and value text box together, so no
            // slider is ever left without its caption.
            labelHorizontalScaling.Content = Utils.LoadResource("DisplayHorizontalScaling");
            if (labelHorizontalScaling.Content.Equals(""))
            {
                labelHorizontalScaling.Visibility = Visibility.Hidden;
                sliderHorizontalScaling.Visibility = Visibility.Hidden;
                textboxSliderHorizontalScaling.Visibility = Visibility.Hidden;
            }
            labelVerticalScaling.Content = Utils.LoadResource("DisplayVerticalScaling");
            if (labelVerticalScaling.Content.Equals(""))
            {
                labelVerticalScaling.Visibility = Visibility.Hidden;
                sliderVerticalScaling.Visibility = Visibility.Hidden;
                textboxSliderVerticalScaling.Visibility = Visibility.Hidden;
            }
            // The DisplayScaling key is loaded a second time here. When it is empty, this pass
            // also hides the custom scaling group, which the earlier check leaves visible.
            lblScaling.Content = Utils.LoadResource("DisplayScaling");
            if (lblScaling.Content.Equals(""))
            {
                grpScaling.Visibility = Visibility.Hidden;
                grpCustomScaling.Visibility = Visibility.Hidden;
            }
            // Only the check box is hidden in this case, because it has no wrapper group of its
            // own.
            chkTVFullScreen.Content = Utils.LoadResource("DisplayFullScreen");
            if (chkTVFullScreen.Content.Equals(""))
                chkTVFullScreen.Visibility = Visibility.Hidden;
            
            
            //Load the resources for COLOR ENHANCEMENT TAB

            lblColorDevice.Content = Utils.LoadResource("DisplayDevice");
            // Reuses the DisplayDevice key from the general tab, so the two device rows are both
            // shown or both hidden.
            if (lblColorDevice.Content.Equals(""))
                GBlblColorDevice.Visibility = Visibility.Hidden;
            // When ColorSelect is empty, the selector row, the features group, the restore
            // defaults panel and the USB group are all hidden, which removes the whole color
            // editing area.
            lblColorSelect.Content = Utils.LoadResource("ColorSelect");
            if (lblColorSelect.Content.Equals(""))
            {
                GBlblColorSelect.Visibility = Visibility.Hidden;
                groupBoxcolorFeatures.Visibility = Visibility.Hidden;
                stackPanelColorRestoreDefaults.Visibility = Visibility.Hidden;
                groupBoxcolorUSB.Visibility = Visibility.Hidden;
            }

            //This is done because, The combobox should be hidden only when all the resources needed for it are empty
            string temp = Utils.LoadResource("ColorComboAllColors");
            // Counts the missing channel names. Each non-empty name is appended in the order All,
            // Red, Green, Blue. For example, if only the Red resource is empty, the combo holds
            // three items (All, Green, Blue) and the count ends at 1.
            int nEmptyResource = 0;
            if (temp != "")
                comboRGBSelector.Items.Add(temp);
            else
                nEmptyResource++;
            temp = Utils.LoadResource("ColorComboRed");
            if (temp != "")
                comboRGBSelector.Items.Add(temp);
            else
                nEmptyResource++;
            temp = Utils.LoadResource("ColorComboGreen");
            if (temp != "")
                comboRGBSelector.Items.Add(temp);
            else
                nEmptyResource++;
            temp = Utils.LoadResource("ColorComboBlue");
            if (temp != "")
                comboRGBSelector.Items.Add(temp);
            else
                nEmptyResource++;
            // The selector row is hidden only when all four channel names are missing. With any
            // name present, the combo stays visible.
            if (nEmptyResource == 4)
                GBlblColorSelect.Visibility = Visibility.Hidden;

            // Gamma, brightness and contrast are never hidden. An empty resource is replaced with
            // a fixed English caption, so these three rows always show.
            lblColorGamma.Content = Utils.LoadResource("ColorGamma");
            if (lblColorGamma.Content.Equals(""))
                lblColorGamma.Content = "Gamma";
            lblColorBrightness.Content = Utils.LoadResource("ColorBrightness");
            if (lblColorBrightness.Content.Equals(""))
                lblColorBrightness.Content = "Brightness";
            lblColorContrast.Content = Utils.LoadResource("ColorContrast");
            if (lblColorContrast.Content.Equals(""))
                lblColorContrast.Content = "Contrast";

            // Hue and saturation, unlike the three rows above, are optional: an empty caption
            // hides the label, the slider and the value box.
            lblColorHue.Content = Utils.LoadResource("ColorHue");
            if (lblColorHue.Content.Equals(""))
            {
                lblColorHue.Visibility = Visibility.Hidden;
                sliderDisplayHue.Visibility = Visibility.Hidden;
                textboxDisplayHueValue.Visibility = Visibility.Hidden;
            }

            lblColorSaturation.Content = Utils.LoadResource("ColorSaturation");
            if (lblColorSaturation.Content.Equals(""))
            {
                lblColorSaturation.Visibility = Visibility.Hidden;
                sliderDisplaySaturation.Visibility = Visibility.Hidden;
                textboxDisplaySaturation.Visibility = Visibility.Hidden;
            }
            
            // This caption is held in a text box, so Text is tested instead of Content. Hiding it
            // also hides the preview check box it describes.
            textboxColorPreview.Text = (Utils.LoadResource("ColorImagePreview"));
            if (textboxColorPreview.Text.Equals(""))
            {
                chkColorPreview.Visibility = Visibility.Hidden;
                textboxColorPreview.Visibility = Visibility.Hidden;
            }

            // This panel may already have been hidden by the ColorSelect check above. Hiding it
            // again has no further effect.
            btnColorRestoreDefaults.Content = Utils.LoadResource("ColorRestoreDefaults");
            if (btnColorRestoreDefaults.Content.Equals(""))
            {
                stackPanelColorRestoreDefaults.Visibility = Visibility.Hidden;
            }
            textboxxvYCC.Text = Utils.LoadResource("DisplayxvYCC");
            if (textboxxvYCC.Text.Equals(""))
            {
                grpxvYCC.Visibility = Visibility.Hidden;
            }
            lbColorProcessing.Content = Utils.LoadResource("ColorGE");
            if (lbColorProcessing.Content.Equals(""))
            {
                grpCP.Visibility = Visibility.Hidden;
            }
            // Only the option caption is hidden here. The color processing group itself depends
            // only on the ColorGE resource above.
            lbCP_Accurate.Content = Utils.LoadResource("ColorGENatural");
            if (lbCP_Accurate.Content.Equals(""))
            {
                lbCP_Accurate.Visibility = Visibility.Hidden;
            }
            lbCP_Full.Content = Utils.LoadResource("ColorGEVivid");
            if (lbCP_Full.Content.Equals(""))
            {
                lbCP_Full.Visibility = Visibility.Hidden;
            }

            // The USB message label is hidden by itself. Its group is tied to the ColorSelect
            // resource.
            labelUSBDeviceMessage.Content = Utils.LoadResource("ColorUSBDeviceMessage");
            if (labelUSBDeviceMessage.Content.Equals(""))
            {
                labelUSBDeviceMessage.Visibility = Visibility.Hidden;
            }


            //Load the resource for MULTIPLE DISPLAYS TAB
            lblDevicesOpMode.Content = Utils.LoadResource("DisplayOpMode");
            // Unlike the device rows below, the op mode group is hidden here while its combo is
            // left alone. comboDisplayOpMode.SelectedIndex is still set to 0 later.
            if (lblDevicesOpMode.Content.Equals(""))
                grpDevicesOpMode.Visibility = Visibility.Hidden;

            lblActiveDisplays.Content = Utils.LoadResource("DisplayActiveDisplays");
            if (lblActiveDisplays.Content.Equals(""))
                grpActiveDisplay.Visibility = Visibility.Hidden;
            // The primary device row hides both its group and its combo, while the other device
            // rows hide only their group.
            lblPrimaryDevice.Content = Utils.LoadResource("DisplayPrimaryDevice");
            if (lblPrimaryDevice.Content.Equals(""))
            {
                grpPrimaryDevice.Visibility = Visibility.Hidden;
                comboPrimaryDevice.Visibility = Visibility.Hidden;
            }
            // There are six device slots, from the secondary device to the sixth. Each has its own
            // resource, and an empty one hides only that slot's group.
            lblSecondaryDevice.Content = Utils.LoadResource("Display2ndDevice");
            if (lblSecondaryDevice.Content.Equals(""))
                grpSecondaryDevice.Visibility = Visibility.Hidden;
            lblThirdDevice.Content = Utils.LoadResource("Display3rdDevice");
            if (lblThirdDevice.Content.Equals(""))
                grpThirdDevice.Visibility = Visibility.Hidden;
            lblFourthDevice.Content = Utils.LoadResource("Display4thDevice");
            if (lblFourthDevice.Content.Equals(""))
                grpFourthDevice.Visibility = Visibility.Hidden;
            lblFifthDevice.Content = Utils.LoadResource("Display5thDevice");
            if (lblFifthDevice.Content.Equals(""))
                grpFifthDevice.Visibility = Visibility.Hidden;
            lblSixthDevice.Content = Utils.LoadResource("Display6thDevice");
            if (lblSixthDevice.Content.Equals(""))
                grpSixthDevice.Visibility = Visibility.Hidden;
            lblPositioning.Content = Utils.LoadResource("DisplayPositioning");
            if (lblPositioning.Content.Equals(""))
                grpPositionBox.Visibility = Visibility.Hidden;


            //Load the resources for CUSTOM MODE TAB
            lblAddCustomMode.Content = Utils.LoadResource("CustomModeAdd");
            // The custom mode caption and its wrapper are hidden together. Both the basic and
            // advanced radio buttons hide their whole input panel along with them.
            if (lblAddCustomMode.Content.Equals(""))
            {
                lblAddCustomMode.Visibility = Visibility.Hidden;
                GBlblAddCustomMode.Visibility = Visibility.Hidden;
            }
            lblCustomModeDevice.Content = Utils.LoadResource("CustomModeDevice");
            if (lblCustomModeDevice.Content.Equals(""))
                GBlblCustomModeDevice.Visibility = Visibility.Hidden;
            radioCustomModeBasic.Content = Utils.LoadResource("CustomModeBasic");
            if (radioCustomModeBasic.Content.Equals(""))
            {
                radioCustomModeBasic.Visibility = Visibility.Hidden;
                stackPanelCustomModeBasic.Visibility = Visibility.Hidden;
            }
            radioCustomModeAdvanced.Content = Utils.LoadResource("CustomModeAdvanced");
            if (radioCustomModeAdvanced.Content.Equals(""))
            {
                radioCustomModeAdvanced.Visibility = Visibility.Hidden;
                stackPanelCustomModeAdvanced.Visibility = Visibility.Hidden;
            }
            lblCustomModeRR.Content = Utils.LoadResource("CustomModeRR");
            if (lblCustomModeRR.Content.Equals(""))
            {
                lblCustomModeRR.Visibility = Visibility.Hidden;
                textboxCustomModeBasicRefreshRate.Visibility = Visibility.Hidden;
            }
            labelCustomModeColorDepth.Content = Utils.LoadResource("CustomModeColorDepth");
            if (labelCustomModeColorDepth.Content.Equals(""))
            {
                labelCustomModeColorDepth.Visibility = Visibility.Hidden;
                comboCustomModeBasicColorDepth.Visibility = Visibility.Hidden;
            }
            // The combo is cleared before filling because WPF can raise Loaded more than once.
            // Without the clear, each later load would add the entries again.
            comboCustomModeBasicColorDepth.Items.Clear();
            // bppFormat is used as a composite format with the depth in slot {0}, giving one entry
            // each for 8, 16 and 32, in that order. These three entries are added even when the
            // format is empty, so index 0 is always the 8-bit entry that is selected further down.
            string buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 8);
            comboCustomModeBasicColorDepth.Items.Add(buffer);
            buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 16);
            comboCustomModeBasicColorDepth.Items.Add(buffer);
            buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 32);
            comboCustomModeBasicColorDepth.Items.Add(buffer);
            // The optional fourth entry, at index 3, is added only when its resource is present.
            if (!Utils.LoadResource("CustomModeAllColor").Equals(""))
                comboCustomModeBasicColorDepth.Items.Add(Utils.LoadResource("CustomModeAllColor"));
            lblBasicActiveWidth.Content = Utils.LoadResource("CustomModeHPixels");
            if (lblBasicActiveWidth.Content.Equals(""))
            {
                lblBasicActiveWidth.Visibility = Visibility.Hidden;
                textboxCustomModeBasicActiveHorizontalPixels.Visibility = Visibility.Hidden;
            }
            lblBasicActiveHeight.Content = Utils.LoadResource("CustomModeVLines");
            if (lblBasicActiveHeight.Content.Equals(""))
            {
                lblBasicActiveHeight.Visibility = Visibility.Hidden;
                textboxCustomModeBasicActiveVerticalLines.Visibility = Visibility.Hidden;
            }
            // The shared width and height group is hidden only when both rows are missing. When
            // just one is missing, that row hides itself through the checks above.
            if (Utils.LoadResource("CustomModeHPixels").Equals("") && Utils.LoadResource("CustomModeVLines").Equals(""))
            {
                GBCustomModeWidthandHeight.Visibility = Visibility.Hidden;
            }
            lblCustomModeInterlaced.Content = Utils.LoadResource("CustomModeInterlaced");
            if (lblCustomModeInterlaced.Content.Equals(""))
            {
                lblCustomModeInterlaced.Visibility = Visibility.Hidden;
                stplBasicScanMode.Visibility = Visibility.Hidden;
            }
            lblCustomModeUnderscan.Content = Utils.LoadResource("CustomModeUnderscan");
            if (lblCustomModeUnderscan.Content.Equals(""))
            {
                lblCustomModeUnderscan.Visibility = Visibility.Hidden;
                grpUnderscale.Visibility = Visibility.Hidden;
            }
            labelTimingSelector.Content = Utils.LoadResource("CustomModeTimingStd");
            if (labelTimingSelector.Content.Equals(""))
            {
                labelTimingSelector.Visibility = Visibility.Hidden;
                stplTimingSelector.Visibility = Visibility.Hidden;
            }

            labelResultingMode.Content = Utils.LoadResource("CustomModeResultingMode");
            if (labelResultingMode.Content.Equals(""))
            {
                labelResultingMode.Visibility = Visibility.Hidden;
                GBlblResultingMode.Visibility = Visibility.Hidden;
            }
            btnAddBasicCustomMode.Content = Utils.LoadResource("CustomModeAddMode");
            if (btnAddBasicCustomMode.Content.Equals(""))
            {
                btnAddBasicCustomMode.Visibility = Visibility.Hidden;
                GBCustomModebtnAddBasic.Visibility = Visibility.Hidden;
            }
            lblPixelClock.Content = Utils.LoadResource("CustomModePixelClock");
            if (lblPixelClock.Content.Equals(""))
            {
                lblPixelClock.Visibility = Visibility.Hidden;
                textboxCustomModeAdvPixelClock.Visibility = Visibility.Hidden;
            }
            labelCustomModeAdvColorDepth.Content = Utils.LoadResource("CustomModeColorDepth");
            if (labelCustomModeAdvColorDepth.Content.Equals(""))
            {
                labelCustomModeAdvColorDepth.Visibility = Visibility.Hidden;
                comboCustomModeAdvColorDepth.Visibility = Visibility.Hidden;
            }
            // CustomModeColorDepth controls both the basic and the advanced color depth rows. The
            // pixel clock group disappears only when both its captions are empty.
            if (Utils.LoadResource("CustomModeColorDepth").Equals("") && Utils.LoadResource("CustomModePixelClock").Equals(""))
            {
                GBCustomModePixelClkandColorDepth.Visibility = Visibility.Hidden;
            }
            // The basic refresh rate and color depth rows share this group, so it is hidden only
            // when both of their resources are empty.
            if (Utils.LoadResource("CustomModeColorDepth").Equals("") && Utils.LoadResource("CustomModeRR").Equals(""))
                GBrrAndColorDepth.Visibility = Visibility.Hidden;
            // The same cleared, fixed-order fill as the basic combo, so the same index means the
            // same depth in both combos.
            comboCustomModeAdvColorDepth.Items.Clear();
            buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 8);
            comboCustomModeAdvColorDepth.Items.Add(buffer);
            buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 16);
            comboCustomModeAdvColorDepth.Items.Add(buffer);
            buffer = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), 32);
            comboCustomModeAdvColorDepth.Items.Add(buffer);
            if (!Utils.LoadResource("CustomModeAllColor").Equals(""))
                comboCustomModeAdvColorDepth.Items.Add(Utils.LoadResource("CustomModeAllColor"));
            lblHFrontPorch.Content = Utils.LoadResource("CustomModeFrontPorch");
            if (lblHFrontPorch.Content.Equals(""))
            {
                lblHFrontPorch.Visibility = Visibility.Hidden;
                GBCustomModeFrontPorch.Visibility = Visibility.Hidden;
            }
            lblHBackPorch.Content = Utils.LoadResource("CustomModeBackPorch");
            if (lblHBackPorch.Content.Equals(""))
            {
                lblHBackPorch.Visibility = Visibility.Hidden;
                GBCustomModeBackPorch.Visibility = Visibility.Hidden;
            }
            lblHSyncWidth.Content = Utils.LoadResource("CustomModeSyncWidth");
            if (lblHSyncWidth.Content.Equals(""))
            {
                lblHSyncWidth.Visibility = Visibility.Hidden;
                GBCustomModeSyncWidth.Visibility = Visibility.Hidden;
            }
            lblHActive.Content = Utils.LoadResource("CustomModeActive");
            if (lblHActive.Content.Equals(""))
            {
                lblHActive.Visibility = Visibility.Hidden;
                GBCustomModeActive.Visibility = Visibility.Hidden;
            }
            lblHSyncPolarity.Content = Utils.LoadResource("CustomModeSyncPolarity");
            if (lblHSyncPolarity.Content.Equals(""))
            {
                lblHSyncPolarity.Visibility = Visibility.Hidden;
                GBCustomModeSyncPolarity.Visibility = Visibility.Hidden;
            }
            // The polarity choices are added as Plus then Minus. If one resource is empty, the
            // other one moves to index 0, so the positions in these combos depend on which
            // resources exist.
            comboCustomHorpolarity.Items.Clear();
            if (!Utils.LoadResource("CustomModePolarityPlus").Equals(""))
                comboCustomHorpolarity.Items.Add(Utils.LoadResource("CustomModePolarityPlus"));
            if (!Utils.LoadResource("CustomModePolarityMinus").Equals(""))
                comboCustomHorpolarity.Items.Add(Utils.LoadResource("CustomModePolarityMinus"));
            comboCustomVerpolarity.Items.Clear();
            if (!Utils.LoadResource("CustomModePolarityPlus").Equals(""))
                comboCustomVerpolarity.Items.Add(Utils.LoadResource("CustomModePolarityPlus"));
            if (!Utils.LoadResource("CustomModePolarityMinus").Equals(""))
                comboCustomVerpolarity.Items.Add(Utils.LoadResource("CustomModePolarityMinus"));
            lblHScanRate.Content = Utils.LoadResource("CustomModeScanRate");
            if (lblHScanRate.Content.Equals(""))
            {
                lblHScanRate.Visibility = Visibility.Hidden;
                GBCustomModeScanRate.Visibility = Visibility.Hidden;
            }
            lblHTotal.Content = Utils.LoadResource("CustomModeTotal");
            if (lblHTotal.Content.Equals(""))
            {
                lblHTotal.Visibility = Visibility.Hidden;
                GBCustomModeTotal.Visibility = Visibility.Hidden;
            }
            lblCustomModeAdvInterlaced.Content = Utils.LoadResource("CustomModeInterlaced");
            if (lblCustomModeAdvInterlaced.Content.Equals(""))
            {
                lblCustomModeAdvInterlaced.Visibility = Visibility.Hidden;
                stplAdvScanMode.Visibility = Visibility.Hidden;
            }

            btnAddAdvacedCustomMode.Content = Utils.LoadResource("CustomModeAddAdvancedMode");
            if (btnAddAdvacedCustomMode.Content.Equals(""))
                btnAddAdvacedCustomMode.Visibility = Visibility.Hidden;
            // This group holds both the advanced interlaced row and the add button, so it is
            // hidden only when neither has text.
            if (Utils.LoadResource("CustomModeInterlaced").Equals("") && Utils.LoadResource("CustomModeAddAdvancedMode").Equals(""))
            {
                GBCustomModeAdvInterlaced.Visibility = Visibility.Hidden;
            }
            // An empty remove caption hides both the label group and the button group, even when
            // the button's own caption is present.
            lblRemoveCustomMode.Content = Utils.LoadResource("CustomModeLabelRemove");
            if (lblRemoveCustomMode.Content.Equals(""))
            {
                GBlblRemoveCustomMode.Visibility = Visibility.Hidden;
                GBbtnRemoveCustomMode.Visibility = Visibility.Hidden;
            }
            btnRemoveCustomMode.Content = Utils.LoadResource("CustomModeButtonRemove");
            if (btnRemoveCustomMode.Content.Equals(""))
                btnRemoveCustomMode.Visibility = Visibility.Hidden;
            lblHorizontal.Content = Utils.LoadResource("CustomModeHorizontal");
            if (lblHorizontal.Content.Equals(""))
                lblHorizontal.Visibility = Visibility.Hidden;
            lblVertical.Content = Utils.LoadResource("CustomModeVertical");
            if (lblVertical.Content.Equals(""))
                lblVertical.Visibility = Visibility.Hidden;
            if (Utils.LoadResource("CustomModeHorizontal").Equals("") && Utils.LoadResource("CustomModeVertical").Equals(""))
            {
                GBCustomModeHorizontalandVertical.Visibility = Visibility.Hidden;
            }


            // CancelPaste rejects every paste into these twelve custom mode text boxes, so values
            // can only get into them by typing.
            DataObject.AddPastingHandler(textboxCustomModeBasicActiveHorizontalPixels, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeBasicActiveVerticalLines, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeBasicRefreshRate, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeHorFrontPorch, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeVerFrontPorch, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeHorBackPorch, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeVerBackPorch, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeHorSyncWidth, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeVerSyncWidth, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeHorActive, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeVerActive, CancelPaste);
            DataObject.AddPastingHandler(textboxCustomModeVerScanRate, CancelPaste);

            //If MSR registry value exists and has been set to 1, use the 0.01 slider settings
            try
            {
                // Registry.GetValue returns the default 0 when the key exists but the value does
                // not, and null when the key itself is missing. That is why null is checked before
                // the cast.
                Object gammaShortStepValue = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Intel\\display\\igfxcui\\igfxcfg", "GammaShortStepEnable", 0);
                if (null != gammaShortStepValue)
                {
                    // The unboxing cast expects an int (a DWORD value). A value of any other type
                    // throws, and the empty catch swallows that, together with any access error.
                    if (1 == (int)gammaShortStepValue)
                    {
                        // Both the tick spacing and the arrow-key step become 0.01. Otherwise the
                        // slider keeps the step set in XAML.
                        sliderDisplayGamma.TickFrequency = 0.01;
                        sliderDisplayGamma.SmallChange = 0.01;
                    }
                }
            }
            catch (Exception )
            {
            }

            // If anything in this block fails, an error box is shown and loading goes on. The init
            // calls below then run with whichever handles were assigned before the failure.
            try
            {
                //Getting handle for all structures
                dspSettings = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                // These are references into the builder's DisplaySettings, not separate copies, so
                // edits made through them change the builder's data.
                DeviceData = wndParent.m_gfxFunc.m_builder.DisplaySettings.DeviceData;
                ResolutionData = wndParent.m_gfxFunc.m_builder.DisplaySettings.ResolutionData;
                RotationScalingData = wndParent.m_gfxFunc.m_builder.DisplaySettings.RotationScalingData;
                colorData = wndParent.m_gfxFunc.m_builder.DisplaySettings.colorData;
                CustomModeData = wndParent.m_gfxFunc.m_builder.DisplaySettings.CustomModes;
                // Removing the handler before adding it leaves exactly one subscription when
                // Loaded runs more than once. Removing a handler that is not attached does
                // nothing.
                this.SelectionChanged -= new SelectionChangedEventHandler(TabControlDisplaySettings_SelectionChanged);
                this.SelectionChanged += new SelectionChangedEventHandler(TabControlDisplaySettings_SelectionChanged);
                // The change handler is already attached, so it runs for the first tab if the
                // index was not already 0.
                this.SelectedIndex = 0;  // make the display the first tab by default on Tabselection change                
                comboDisplayOpMode.SelectedIndex = 0;          // Select the SINGLE DISPLAY MODE  by default
                // Index 0 is the 8-bit entry, because the combo was filled in the fixed order 8,
                // 16, 32 above.
                comboCustomModeBasicColorDepth.SelectedIndex = 0;  //make the 8 bits as the default color depth
                ClearBasicCustomModeDetails();     //clear the Basic CustomModeDetails
                ClearAdvancedCustomModeDetails(); //clear the Advanced CustomModeDetails
            }
            catch (Exception ex)
            {
                Errors.ErrorMessageBox("Error while loading DisplaySettings tab", ex);
            }

            //All the necessary nodes under the tabs
            // Populate all the controls depending on the current data
            InitDeviceControls();
            // The main window's Loaded (raised before this one) asked for the profiles while
            // wndParent was still null, so the list is filled now.
            InitDisplayProfiles();

            //Intialize the tooltips for "GENERAL SETTINGS" tab
            IntializeToolTipsForGeneralSettings();
            //Intialize the tooltips for "COLOR ENHANCEEMNT" tab
            IntializeToolTipsForColorEnhancement();
            //Intialize the tooltips for "MULTIPLE DISPLAYS" tab
            IntializeToolTipsForMultipleDisplays();
            //Intialize the tooltips for "CUSTOM MODE" tab
            IntializeToolTipsForCustomMode();

            // Stop Tabbing
            TabItemAdvancedPlaceHolder.IsTabStop = false;
            TabItemColorTonalSettings.IsTabStop = false;
            TabItemCustomMode.IsTabStop = false;
            TabItemDisplayDevices.IsTabStop = false;
        }

        /// <summary>
        /// CancelCommand aborts the pending paste, so the text box receives nothing from the
        /// clipboard.
        /// </summary>
        void CancelPaste(object sender, DataObjectEventArgs e)
        {
            e.CancelCommand();
        }



        /// <summary>
        /// Does nothing when no color instance is selected. Otherwise it brings back the color
        /// settings saved in backupColorData and refreshes the controls that show them.
        /// </summary>
        public void OnCancel()
        {
            if (instanceColor != null)
            {
                if (instanceColor.bGammaSupport)
                {
                    // Covers the four color slots. Clearing both request flags first means that
                    // slots which are not restored are not applied again.
                    for (int loop = 0; loop < 4; loop++)
                    {
                        colorData.colors[loop].IsServiceReq = 0;
                        colorData.colors[loop].IsHLSServiceReq = 0;
                        // A slot is restored only when its backup has a device with a nonzero ID.
                        // For example, a backup device with ID 0 leaves the current data in place,
                        // with the flags cleared.
                        if (((CColorData)backupColorData).colors[loop].device != null && ((CColorData)backupColorData).colors[loop].device.U32DeviceID != 0)
                        {
                            // A clone is stored so that later edits to the live slot cannot change
                            // the backup. The three request flags are then set to 2 on the
                            // restored copy.
                            colorData.colors[loop] = (CColor)((CColorData)backupColorData).colors[loop].Clone();
                            colorData.colors[loop].IsServiceReq = 2;
                            colorData.colors[loop].IsHLSServiceReq = 2;
                            colorData.colors[loop].IsWGServiceReq = 2;
                        }
                    }


                    colorData.IsServiceReq = 2;
                    dspSettings.DisplayInstance = dspSettings;

                    int index = comboColorDeviceSelector.SelectedIndex;
                    if (-1 != index)
                    {
                        // The slot was just replaced by a clone, so instanceColor is read again.
                        // Otherwise it would still point at the discarded object.
                        instanceColor = colorData.colors[index];
                    }
                }
                // These steps run whether or not gamma is supported. On the gamma path they repeat
                // the block above with the same result.
                colorData.IsServiceReq = 2;
                dspSettings.DisplayInstance = dspSettings;

                int index2 = comboColorDeviceSelector.SelectedIndex;
                if (-1 != index2)
                {
                    instanceColor = colorData.colors[index2];
                }
                // Runs after instanceColor has been refreshed, so the gamma controls show the
                // restored values.
                LoadGammaCurveRelatedControls();
                // The preview is updated only if its window exists. Its gamma ramp comes from the
                // refreshed instanceColor.
                if (wndColorPreview != null)
                {
                    wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);    // Update Gamma values
                }
                // The color device combo's index is also used to index ResolutionData.Resolutions,
                // so this relies on both lists ordering devices the same way. An index of -1 skips
                // the check box refresh.
                int deviceIndex = comboColorDeviceSelector.SelectedIndex;
                if (-1 != deviceIndex && ResolutionData.Resolutions[deviceIndex] != null)
                {
                    // The MBM check box is changed only when MBM is supported. When it is not, the
                    // check box keeps its current state.
                    if ((ResolutionData.Resolutions[deviceIndex].MBMSettings != null) && ResolutionData.Resolutions[deviceIndex].MBMSettings.bSupported)
                    {
                        // A tick stands for bEnabled, as chkMBMClicked stores it.
                        chkMBM.IsChecked = ResolutionData.Resolutions[deviceIndex].MBMSettings.bEnabled;
                    }
                    // The null test comes before bSupported, so the short-circuit never
                    // dereferences missing colorimetry settings.
                    if ((ResolutionData.Resolutions[deviceIndex].COLORIMETRYSettings != null) &&
                        ResolutionData.Resolutions[deviceIndex].COLORIMETRYSettings.bSupported)
                    {
                        // As MBM above; only applies when colorimetry is supported.
                        chkxvYCC.IsChecked = ResolutionData.Resolutions[deviceIndex].COLORIMETRYSettings.bEnabled;
                    }
                }
            }
        }

    }

}
