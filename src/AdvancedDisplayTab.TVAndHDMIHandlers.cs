/*
 * Event handlers for the tab's TV and HDMI controls copy control values into the shared
 * advancedDisplaySettings object reached through wndParent.m_gfxFunc.m_builder and mark it as
 * modified. Each handler that changes anything first checks that bAdvDisplayInit is false, so
 * values pushed into the controls while the tab is being filled are not written back. An arrow
 * press goes through DoTVPositionAndOrientation, which combines the pressed direction with the
 * current Rotation code to step the horizontal or vertical position. DoTVPositionButtons then
 * enables only the arrows whose position can still move and hides the position group when none
 * can. Size, arrow and center changes hand a service request over by setting IsServiceReq and then
 * assigning AdvancedDisplayInstance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GfxUI
{
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        /// <summary>
        /// Direction flags lie in bits far above the rotation codes 0, 1, 2 and 4, so ORing a flag
        /// with Rotation gives one switch value that carries both the direction and the rotation
        /// without the two overlapping.
        /// </summary>
        private const uint TV_MOVE_LEFT = 0x1000;
        private const uint TV_MOVE_RIGHT = 0x2000;
        private const uint TV_MOVE_DOWN = 0x4000;
        private const uint TV_MOVE_UP = 0x8000;

        /// <summary>
        /// Stores the hue slider's value in Hue.CurValue; the cast to uint drops any fraction, so
        /// 12.7 is stored as 12.
        /// </summary>
        private void sliderTVHue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Hue.CurValue = (uint)tvSettingsHueSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Saturation is copied in the same way as hue, truncated to a whole number, and only the
        /// modified flag is raised; no service request is sent.
        /// </summary>
        private void sliderTVSat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Saturation.CurValue = (uint)tvSettingsSatSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Both size values are written together whichever slider moved, then two service requests
        /// go out in a fixed order, and the arrow buttons are re-checked at the end.
        /// </summary>
        private void sliderTVSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                // The size sliders hold the absolute value (their Minimum is MinValue), so the
                // slider value is stored as it is.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalSize.CurValue = (uint)tvSettingsSliderHSize.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalSize.CurValue = (uint)tvSettingsSliderVSize.Value;
                
                // The size flags are raised before the first assignment so that the hand-over made
                // with IsServiceReq 2 sees both sizes marked as changed.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalSize.bIsChanged = true;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalSize.bIsChanged = true;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                // The flags are cleared only after that first assignment; clearing them earlier
                // would mean the request with IsServiceReq 2 goes out without the sizes marked as
                // changed.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalSize.bIsChanged = false;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalSize.bIsChanged = false;

                // A second hand-over follows with IsServiceReq 1 and the size flags already
                // cleared, so the two assignments carry different request codes and flag states.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 1;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;

                // DoTVPositionButtons also sets IsModified here, so the next line repeats a flag
                // that is already set.
                DoTVPositionButtons();
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// The flicker filter slider is stored as a whole number in BasicFlicker.CurValue and the
        /// settings are marked modified.
        /// </summary>
        private void sliderTVBasicFlicker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.BasicFlicker.CurValue = (uint)tvSettingsFlickerFilterSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Tilt follows the same pattern as the other plain sliders: a truncated copy into CurValue
        /// and a modified flag, with no service request.
        /// </summary>
        private void sliderTVTilt_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Tilt.CurValue = (uint)tvSettingsSliderTilt.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Contrast is written to Contrast.CurValue as a uint; only IsModified records the change.
        /// </summary>
        private void sliderTVContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Contrast.CurValue = (uint)tvSettingsSliderContrast.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Brightness is written to Brightness.CurValue; like hue and contrast it sends no service
        /// request.
        /// </summary>
        private void sliderTVBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Brightness.CurValue = (uint)tvSettingsSliderBrightness.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        private void cmbBoxTVFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// The Up flag is combined with Rotation inside DoTVPositionAndOrientation, so Up does not
        /// always move the vertical position. The buttons are refreshed right after, so an arrow
        /// whose position has reached its limit turns off.
        /// </summary>
        private void btnTVSettingsUp_Clicked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                DoTVPositionAndOrientation(TV_MOVE_UP);
                DoTVPositionButtons();
            }
        }

        /// <summary>
        /// Left goes through the same step and refresh as Up; depending on Rotation it may change
        /// either position.
        /// </summary>
        private void btnTVSettingsLeft_Clicked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                DoTVPositionAndOrientation(TV_MOVE_LEFT);
                DoTVPositionButtons();
            }
        }

        /// <summary>
        /// Center restores both positions to their defaults and hands a service request over, like
        /// the arrow buttons.
        /// </summary>
        private void btnTVSettingsCenter_Clicked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                // Center restores both positions to their defaults and sends a service request,
                // like the arrow buttons; the buttons are re-checked afterwards.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.CurValue = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.DefValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.CurValue = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.DefValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                DoTVPositionButtons();
            }
        }

        /// <summary>
        /// Right is handled the same way; for example, with Rotation 1 it raises the vertical
        /// position.
        /// </summary>
        private void btnTVSettingsRight_Clicked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                DoTVPositionAndOrientation(TV_MOVE_RIGHT);
                DoTVPositionButtons();
            }
        }

        /// <summary>
        /// Down completes the four arrows; with Rotation 0 it raises the vertical position by one
        /// step.
        /// </summary>
        private void btnTVSettingsDown_Clicked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                DoTVPositionAndOrientation(TV_MOVE_DOWN);
                DoTVPositionButtons();
            }
        }

        /// <summary>
        /// Picks which position to change and in which direction from the pressed arrow and the
        /// rotation. Each matched case subtracts or adds that position's StepValue once, sets
        /// IsServiceReq to 2 and assigns AdvancedDisplayInstance. IsModified is not set here; the
        /// callers get it from DoTVPositionButtons.
        /// </summary>
        private void DoTVPositionAndOrientation(uint uiOrientation)
        {
            // Example: with Rotation 1 and Down pressed, rot is 0x4000 | 1 = 0x4001, which matches
            // TV_MOVE_DOWN | 1 below and lowers the horizontal position.
            uint rot = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Rotation | uiOrientation;
            switch (rot)
            {
                // These four combinations lower the horizontal position: Left at rotation 0, and
                // at the other rotations whichever arrow the rotation maps onto that move.
                case TV_MOVE_LEFT:
                case TV_MOVE_RIGHT | 2:
                case TV_MOVE_DOWN | 1:
                case TV_MOVE_UP | 4:
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.CurValue -= wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.StepValue;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    break;
                // These four combinations raise the horizontal position; at rotation 0 only Right
                // lands here.
                case TV_MOVE_LEFT | 2:
                case TV_MOVE_RIGHT:
                case TV_MOVE_DOWN | 4:
                case TV_MOVE_UP | 1:
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.CurValue += wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.StepValue;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    break;
                // These four combinations lower the vertical position; at rotation 0 that is Up.
                case TV_MOVE_LEFT | 1:
                case TV_MOVE_RIGHT | 4:
                case TV_MOVE_DOWN | 2:
                case TV_MOVE_UP:
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.CurValue -= wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.StepValue;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    break;
                // These four combinations raise the vertical position; at rotation 0 that is Down.
                case TV_MOVE_LEFT | 4:
                case TV_MOVE_RIGHT | 1:
                case TV_MOVE_DOWN:
                case TV_MOVE_UP | 2:
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.CurValue += wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.StepValue;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    break;
                // A Rotation value other than 0, 1, 2 or 4 matches no case, so the press changes
                // nothing and sends no request.
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Enables each arrow only while the position it moves is inside its range, using the same
        /// arrow-to-position mapping as DoTVPositionAndOrientation for every rotation. A button
        /// turns off once its position equals MinValue or MaxValue. This method reads only the
        /// current values, so any code that changes a position or the rotation must call it
        /// afterwards to keep the buttons in step.
        /// </summary>
        public void DoTVPositionButtons()
        {
            CAdvancedTVSettings advTVSettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings;
            // Each case assigns the four arrows to the four limit checks; only the roles change
            // between rotations, not the comparisons.
            switch (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Rotation)
            {
                // At rotation 0 the arrows map directly: Up and Down follow the vertical range,
                // and Left and Right follow the horizontal range.
                case 0:
                    if (advTVSettings.VerticalPosition.CurValue > advTVSettings.VerticalPosition.MinValue)
                    {
                        btnTVSettingsUp.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsUp.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue > advTVSettings.HorizontalPosition.MinValue)
                    {
                        btnTVSettingsLeft.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsLeft.IsEnabled = false;
                    }
                    if (advTVSettings.VerticalPosition.CurValue < advTVSettings.VerticalPosition.MaxValue)
                    {
                        btnTVSettingsDown.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsDown.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue < advTVSettings.HorizontalPosition.MaxValue)
                    {
                        btnTVSettingsRight.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsRight.IsEnabled = false;
                    }
                    break;

                // At rotation 1, Left and Right follow the vertical range and Down and Up follow
                // the horizontal range, matching the | 1 cases of the move switch.
                case 1:
                    if (advTVSettings.VerticalPosition.CurValue > advTVSettings.VerticalPosition.MinValue)
                    {
                        btnTVSettingsLeft.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsLeft.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue > advTVSettings.HorizontalPosition.MinValue)
                    {
                        btnTVSettingsDown.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsDown.IsEnabled = false;
                    }
                    if (advTVSettings.VerticalPosition.CurValue < advTVSettings.VerticalPosition.MaxValue)
                    {
                        btnTVSettingsRight.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsRight.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue < advTVSettings.HorizontalPosition.MaxValue)
                    {
                        btnTVSettingsUp.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsUp.IsEnabled = false;
                    }
                    break;

                // At rotation 2 every arrow is reversed against rotation 0: Down lowers the
                // vertical position, so it turns off at MinValue.
                case 2:
                    if (advTVSettings.VerticalPosition.CurValue > advTVSettings.VerticalPosition.MinValue)
                    {
                        btnTVSettingsDown.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsDown.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue > advTVSettings.HorizontalPosition.MinValue)
                    {
                        btnTVSettingsRight.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsRight.IsEnabled = false;
                    }
                    if (advTVSettings.VerticalPosition.CurValue < advTVSettings.VerticalPosition.MaxValue)
                    {
                        btnTVSettingsUp.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsUp.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue < advTVSettings.HorizontalPosition.MaxValue)
                    {
                        btnTVSettingsLeft.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsLeft.IsEnabled = false;
                    }
                    break;
                // At rotation 4, Right and Left follow the vertical range and Up and Down follow
                // the horizontal range, matching the | 4 cases.
                case 4:
                    if (advTVSettings.VerticalPosition.CurValue > advTVSettings.VerticalPosition.MinValue)
                    {
                        btnTVSettingsRight.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsRight.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue > advTVSettings.HorizontalPosition.MinValue)
                    {
                        btnTVSettingsUp.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsUp.IsEnabled = false;
                    }
                    if (advTVSettings.VerticalPosition.CurValue < advTVSettings.VerticalPosition.MaxValue)
                    {
                        btnTVSettingsLeft.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsLeft.IsEnabled = false;
                    }
                    if (advTVSettings.HorizontalPosition.CurValue < advTVSettings.HorizontalPosition.MaxValue)
                    {
                        btnTVSettingsDown.IsEnabled = true;
                    }
                    else
                    {
                        btnTVSettingsDown.IsEnabled = false;
                    }
                    break;

                // For any other rotation the buttons keep whatever state they had, so the
                // visibility check below works on those older states.
                default:
                    {
                        break;
                    }
            }

            // Only a user move marks the settings as modified; a refresh while the controls are
            // filled does not.
            if (false == bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
            // When no arrow can move, for example when MinValue equals MaxValue for both
            // positions, the whole position group is collapsed rather than shown with four dead
            // buttons.
            if (!btnTVSettingsUp.IsEnabled && !btnTVSettingsDown.IsEnabled && !btnTVSettingsLeft.IsEnabled && !btnTVSettingsRight.IsEnabled)
            {
                grpBoxTVBasicPosition.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                grpBoxTVBasicPosition.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the sample-image picker, the preview image and their separator; no setting is
        /// written and IsModified is left alone.
        /// </summary>
        private void HDMI_Image_Preview_Checked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                cmbBoxAdvancedHDMIQRangeSampleImages.Visibility = System.Windows.Visibility.Visible;
                imgAdvancedHDMIQRangePreview.Visibility = System.Windows.Visibility.Visible;
                sepAdvancedHDMIImage.Visibility = System.Windows.Visibility.Visible;

            }
        }

        /// <summary>
        /// Collapses the same three controls again; during initialization a state change leaves
        /// their visibility untouched.
        /// </summary>
        private void HDMI_Image_Preview_Unchecked(object sender, RoutedEventArgs e)
        {
            if (false == bAdvDisplayInit)
            {
                cmbBoxAdvancedHDMIQRangeSampleImages.Visibility = System.Windows.Visibility.Collapsed;
                imgAdvancedHDMIQRangePreview.Visibility = System.Windows.Visibility.Collapsed;
                sepAdvancedHDMIImage.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets ITContent when the box is checked. Both the display settings and their HDMI part
        /// are checked for null first, so nothing is written until both exist.
        /// </summary>
        private void HDMI_ITC_Checked(object sender, RoutedEventArgs e)
        {
            // The null check comes before the init check, so a missing settings object is never
            // dereferenced, even during initialization.
            if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings && false == bAdvDisplayInit)
            {
                CAdvancedHDMISettings advHDMISettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advHDMISettings;
                if (null != advHDMISettings)
                {
                    advHDMISettings.ITContent = true;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Clears ITContent with the same null and init checks as the checked handler, so the flag
        /// always follows the box once the tab is filled.
        /// </summary>
        private void HDMI_ITC_Unchecked(object sender, RoutedEventArgs e)
        {
            if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings && false == bAdvDisplayInit)
            {
                CAdvancedHDMISettings advHDMISettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advHDMISettings;
                if (null != advHDMISettings)
                {
                    advHDMISettings.ITContent = false;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Stores the quantization range combo's position as the setting value.
        /// </summary>
        private void HDMI_QRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings && false == bAdvDisplayInit)
            {
                CAdvancedHDMISettings advHDMISettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advHDMISettings;
                int selectedIndex = cmbBoxAdvancedHDMIQRange.SelectedIndex;
                // SelectedIndex is -1 while nothing is selected, and that case is skipped so -1 is
                // never cast to uint.
                if (null != advHDMISettings && -1 != selectedIndex)
                {
                    // The index is stored unchanged, so the combo's item order is the code order:
                    // the third item stores 2.
                    advHDMISettings.QuantizationRange = (uint)selectedIndex;
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
                }
            }
        }

        private void HDMI_QRange_Images_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Stores the picture aspect ratio from the combo's position, offset by one.
        /// </summary>
        private void HDMI_PAR_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != wndParent.m_gfxFunc.m_builder.advancedDisplaySettings && false == bAdvDisplayInit)
            {
                CAdvancedHDMISettings advHDMISettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advHDMISettings;
                int selectedIndex = cmbBoxAdvancedHDMIPAR.SelectedIndex;
                if (null != advHDMISettings && -1 != selectedIndex)
                {
                    // The first item (index 0) stores 1 and the third stores 3, so this handler
                    // never produces the value 0.
                    advHDMISettings.PictureAspectRatio = (uint)(selectedIndex + 1);
                    wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
                }
            }
        }
    }
}
