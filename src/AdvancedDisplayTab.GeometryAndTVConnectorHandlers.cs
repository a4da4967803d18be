/*
 * Event handlers on the advanced display tab copy edits from sliders, direction buttons and
 * checkboxes into the shared wndParent.m_gfxFunc.m_builder.advancedDisplaySettings object and set
 * its IsModified flag. Each event handler first checks bAdvDisplayInit and ignores the event while
 * it is true, so control values assigned under that flag never reach the settings. Monitor sliders
 * also set the field's bIsChanged flag and snap the slider to the stored whole number. Direction
 * buttons call DoMCCSPositionAndOrientation, which combines the pressed direction with the current
 * Rotation to step one position axis. They then call DoMCCSPositionButtons, which enables or
 * disables the four position buttons against the new limits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GfxUI;
namespace GfxUI
{
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        /// <summary>
        /// Stores the Parallelogram slider into advMonitorSettings.Parallelogram and flags both
        /// that field (bIsChanged) and the whole settings object (IsModified); the other monitor
        /// slider handlers below repeat this exact four-step sequence on their own field.
        /// </summary>
        private void sliderParallelogram_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While bAdvDisplayInit is true the event is ignored, so assigning the slider under
            // that flag neither stores a value nor marks anything modified.
            if (!bAdvDisplayInit)
            {
                // The cast to uint drops the fractional part of the slider's double value: a drag
                // that lands on 37.8 stores 37.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.CurValue = (uint)mccssliderParallelogram.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.bIsChanged = true;
                // Writing the stored whole number back snaps the slider to it; WPF raises
                // ValueChanged again only if the value differs, and that second pass stores the
                // same 37, writes 37.0 back with no change, and stops.
                mccssliderParallelogram.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.CurValue;                
                // IsModified marks the whole advancedDisplaySettings object dirty, separately from
                // the per-field bIsChanged set above.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Trapezoid: the same store, flag, snap-back and modify sequence as the Parallelogram
        /// handler, from mccssliderTrapezoid into advMonitorSettings.Trapezoid.
        /// </summary>
        private void sliderTrapezoid_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.CurValue = (uint)mccssliderTrapezoid.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.bIsChanged = true;
                // The write-back re-enters this handler once if truncation changed the value, as
                // traced in the Parallelogram handler.
                mccssliderTrapezoid.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Focus: the same sequence from mccssliderFocus into advMonitorSettings.Focus.
        /// </summary>
        private void sliderFocus_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.CurValue = (uint)mccssliderFocus.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.bIsChanged = true;
                mccssliderFocus.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.CurValue;        
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Reads mccssliderGeoHorizontal, not a slider named after misconvergence, and writes
        /// advMonitorSettings.MisconvergenceHorizontal; the control and the field must stay paired
        /// if either is renamed.
        /// </summary>
        private void sliderMHorizontal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.CurValue = (uint)mccssliderGeoHorizontal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.bIsChanged = true;
                mccssliderGeoHorizontal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }


        /// <summary>
        /// Reads mccssliderGeoVertical and writes advMonitorSettings.MisconvergenceVertical,
        /// mirroring the horizontal handler above.
        /// </summary>
        private void sliderMVertical_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.CurValue = (uint)mccssliderGeoVertical.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.bIsChanged = true;
                mccssliderGeoVertical.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.CurValue;               
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Red video gain from mccssliderGainRed. Each colour channel has its own handler and its
        /// own bIsChanged flag, so moving one channel leaves the flags of the other two untouched.
        /// </summary>
        private void sliderVGRed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.CurValue = (uint)mccssliderGainRed.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.bIsChanged = true;
                mccssliderGainRed.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Green video gain from mccssliderGainGreen into VideoGainGreen, with the same
        /// truncate-and-snap behaviour.
        /// </summary>
        private void sliderVGGreen_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.CurValue = (uint)mccssliderGainGreen.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.bIsChanged = true;
                mccssliderGainGreen.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Blue video gain from mccssliderGainBlue into VideoGainBlue.
        /// </summary>
        private void sliderVGBlue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.CurValue = (uint)mccssliderGainBlue.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.bIsChanged = true;
                mccssliderGainBlue.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.CurValue;          
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Red black level from mccssliderBlacklevelRed into VideoBlackRed; the black-level trio is
        /// independent of the gain trio above.
        /// </summary>
        private void sliderVBRed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.CurValue = (uint)mccssliderBlacklevelRed.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.bIsChanged = true; 
                mccssliderBlacklevelRed.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Green black level from mccssliderBlacklevelGreen into VideoBlackGreen.
        /// </summary>
        private void sliderVBGreen_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.CurValue = (uint)mccssliderBlacklevelGreen.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.bIsChanged = true;
                mccssliderBlacklevelGreen.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Blue black level from mccssliderBlacklevelBlue into VideoBlackBlue.
        /// </summary>
        private void sliderVBBlue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.CurValue = (uint)mccssliderBlacklevelBlue.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.bIsChanged = true;
                mccssliderBlacklevelBlue.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Horizontal pincushion from mccssliderPincushionHorizontal into PincushionHorizontal; the
        /// value and its balance below are separate fields with separate bIsChanged flags.
        /// </summary>
        private void sliderPinHorz_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.CurValue = (uint)mccssliderPincushionHorizontal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.bIsChanged = true;
                mccssliderPincushionHorizontal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Horizontal pincushion balance from mccssliderPincushionHorizontalBal into
        /// PincushionHorizontalBalance.
        /// </summary>
        private void sliderPinHorzBal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.CurValue = (uint)mccssliderPincushionHorizontalBal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.bIsChanged = true;
                mccssliderPincushionHorizontalBal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Vertical pincushion from mccssliderPincushionVertical into PincushionVertical.
        /// </summary>
        private void sliderPinVer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.CurValue = (uint)mccssliderPincushionVertical.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.bIsChanged = true;
                mccssliderPincushionVertical.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Vertical pincushion balance from mccssliderPincushionVerticalBal into
        /// PincushionVerticalBalance.
        /// </summary>
        private void sliderPinVerBal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.CurValue = (uint)mccssliderPincushionVerticalBal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.bIsChanged = true;   
                mccssliderPincushionVerticalBal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Horizontal linearity from mccssliderLinearityHorizontal into LinearityHorizontal; the
        /// four linearity handlers follow the same pairing as the pincushion ones.
        /// </summary>
        private void sliderLinHorz_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.CurValue = (uint)mccssliderLinearityHorizontal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.bIsChanged = true;
                mccssliderLinearityHorizontal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.CurValue;               
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Horizontal linearity balance from mccssliderLinearityHorizontalBal into
        /// LinearityHorizontalBalance.
        /// </summary>
        private void sliderLinHorzBal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.CurValue = (uint)mccssliderLinearityHorizontalBal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.bIsChanged = true;
                mccssliderLinearityHorizontalBal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Vertical linearity from mccssliderLinearityVertical into LinearityVertical.
        /// </summary>
        private void sliderLinVer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.CurValue = (uint)mccssliderLinearityVertical.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.bIsChanged = true;
                mccssliderLinearityVertical.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.CurValue;                
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Vertical linearity balance from mccssliderLinearityVerticalBal into
        /// LinearityVerticalBalance, the last of the monitor sliders.
        /// </summary>
        private void sliderLinVerBal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.CurValue = (uint)mccssliderLinearityVerticalBal.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.bIsChanged = true;
                mccssliderLinearityVerticalBal.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.CurValue;              
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Up press: steps whichever position axis and direction the current Rotation maps Up to,
        /// then refreshes the position buttons. The order matters because DoMCCSPositionButtons
        /// reads the CurValue that DoMCCSPositionAndOrientation has just changed.
        /// </summary>
        private void btnMCCSUp_Clicked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                // Passes only the direction flag; the rotation is added inside
                // DoMCCSPositionAndOrientation.
                DoMCCSPositionAndOrientation((uint)PositionOrientationFlags.MCCS_UP);
                DoMCCSPositionButtons();
            }
        }

        /// <summary>
        /// Right press: same two-step sequence with MCCS_RIGHT.
        /// </summary>
        private void btnMCCSRight_Clicked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                DoMCCSPositionAndOrientation((uint)PositionOrientationFlags.MCCS_RIGHT);
                DoMCCSPositionButtons();
            }
        }

        /// <summary>
        /// Left press: same two-step sequence with MCCS_LEFT.
        /// </summary>
        private void btnMCCSLeft_Clicked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                DoMCCSPositionAndOrientation((uint)PositionOrientationFlags.MCCS_LEFT);
                DoMCCSPositionButtons();
            }
        }

        /// <summary>
        /// Down press: same two-step sequence with MCCS_DOWN.
        /// </summary>
        private void btnMCCSDown_Clicked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                DoMCCSPositionAndOrientation((uint)PositionOrientationFlags.MCCS_DOWN);
                DoMCCSPositionButtons();
            }
        }

        /// <summary>
        /// Degauss press: raises IsDegaussRequired to GFX_TRUE and marks the settings modified.
        /// Nothing here sets it back to false, and no bIsChanged flag or service request is
        /// touched.
        /// </summary>
        private void btnMCCSDegauss_Clicked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.IsDegaussRequired = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Moves the monitor image by one unit. The direction is OR-ed with the current Rotation,
        /// and each of the sixteen direction and rotation pairs selects one of four steps:
        /// horizontal down, horizontal up, vertical up or vertical down. The compiler rejects
        /// duplicate case labels, so every pair listed yields a distinct combined value.
        /// </summary>
        private void DoMCCSPositionAndOrientation(uint uiOrientation)
        {
            // Example: with Rotation MCCS_90_LEFT, pressing Right gives MCCS_RIGHT | MCCS_90_LEFT,
            // which falls in the first group and lowers HorizontalPosition, the same step that
            // Left produces with MCCS_NONE.
            uint val = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Rotation | uiOrientation;
            switch (val)
            {
                // Group that lowers HorizontalPosition: Left with no rotation, and the direction
                // mapped onto that step under each of the other three rotations.
                case (uint)PositionOrientationFlags.MCCS_LEFT | (uint)PositionOrientationFlags.MCCS_NONE:
                case (uint)PositionOrientationFlags.MCCS_RIGHT | (uint)PositionOrientationFlags.MCCS_90_LEFT:
                case (uint)PositionOrientationFlags.MCCS_DOWN | (uint)PositionOrientationFlags.MCCS_90_RIGHT:
                case (uint)PositionOrientationFlags.MCCS_UP | (uint)PositionOrientationFlags.MCCS_90_DOWN:
                    // The step happens only while CurValue is above MinValue, so a press at the
                    // minimum changes nothing.
                    if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue > wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.MinValue)
                    { 
                        // decrement the position count and set flag
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue--;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.bIsChanged = true;
                        // IsServiceReq records which axis changed, and AdvancedDisplayInstance is
                        // assigned the settings object itself; both are set only when a step
                        // actually happens.
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.HORIZONTAL_POSITION_ADVANCEDDISPLAY;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    }                
                    break;
                // Group that raises HorizontalPosition, for example Right with MCCS_NONE or Left
                // with MCCS_90_LEFT.
                case (uint)PositionOrientationFlags.MCCS_LEFT | (uint)PositionOrientationFlags.MCCS_90_LEFT:
                case (uint)PositionOrientationFlags.MCCS_RIGHT | (uint)PositionOrientationFlags.MCCS_NONE:
                case (uint)PositionOrientationFlags.MCCS_DOWN | (uint)PositionOrientationFlags.MCCS_90_DOWN:
                case (uint)PositionOrientationFlags.MCCS_UP | (uint)PositionOrientationFlags.MCCS_90_RIGHT:
        
                    // Upper bound: the step happens only while CurValue is below MaxValue, so a
                    // press at the maximum changes nothing.
                    if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue < wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.MaxValue)
                    {
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue++;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.bIsChanged = true;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.HORIZONTAL_POSITION_ADVANCEDDISPLAY;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    }
                    break;
                // Group that raises VerticalPosition; with no rotation it is Up that raises it.
                case (uint)PositionOrientationFlags.MCCS_LEFT | (uint)PositionOrientationFlags.MCCS_90_RIGHT:
                case (uint)PositionOrientationFlags.MCCS_RIGHT | (uint)PositionOrientationFlags.MCCS_90_DOWN:
                case (uint)PositionOrientationFlags.MCCS_DOWN | (uint)PositionOrientationFlags.MCCS_90_LEFT:
                case (uint)PositionOrientationFlags.MCCS_UP | (uint)PositionOrientationFlags.MCCS_NONE:
                    // The step happens only while VerticalPosition is below MaxValue.
                    if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue < wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.MaxValue)
                    {
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue++;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.bIsChanged = true;
                        // The vertical steps report the VERTICAL request type, while the
                        // horizontal groups report the HORIZONTAL one.
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.VERTICAL_POSITION_ADVANCEDDISPLAY;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                      
                    }
                    break;

                // Group that lowers VerticalPosition, for example Down with MCCS_NONE or Up with
                // MCCS_90_LEFT.
                case (uint)PositionOrientationFlags.MCCS_LEFT | (uint)PositionOrientationFlags.MCCS_90_DOWN:
                case (uint)PositionOrientationFlags.MCCS_RIGHT | (uint)PositionOrientationFlags.MCCS_90_RIGHT:
                case (uint)PositionOrientationFlags.MCCS_DOWN | (uint)PositionOrientationFlags.MCCS_NONE:
                case (uint)PositionOrientationFlags.MCCS_UP | (uint)PositionOrientationFlags.MCCS_90_LEFT:
                    // Lower bound for the vertical decrement, mirroring the horizontal check in
                    // the first group.
                    if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue > wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.MinValue)
                    {
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue--;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.bIsChanged = true;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.VERTICAL_POSITION_ADVANCEDDISPLAY;
                        wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                    }
                    break;

                // A Rotation outside the four listed values matches no case, so no position
                // changes and no service request is set.
                default:
                    break;
            }
            // IsModified is set after the switch on every call, even when the press hit a limit or
            // matched no case and nothing changed.
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
        }

        /// <summary>
        /// Sets which of the four btnMCCSBasic buttons are enabled, using the same rotation mapping
        /// as DoMCCSPositionAndOrientation: a button is enabled only if the axis and direction it
        /// maps to still has room before MinValue or MaxValue. It then hides the whole group when
        /// no button can act.
        /// </summary>
        public void DoMCCSPositionButtons()
        {
            // advPos is a short local name for advMonitorSettings, used to keep the comparisons
            // below readable.
            CAdvancedMonitorSettings advPos = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings;
            switch (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Rotation)
            {
                // No rotation: Up raises and Down lowers VerticalPosition, while Left lowers and
                // Right raises HorizontalPosition, matching the MCCS_NONE cases in
                // DoMCCSPositionAndOrientation.
                case (uint)PositionOrientationFlags.MCCS_NONE:
                     btnMCCSBasicUp.IsEnabled = (advPos.VerticalPosition.CurValue < advPos.VerticalPosition.MaxValue) ? true : false;
                     if (advPos.VerticalPosition.CurValue > advPos.VerticalPosition.MinValue)
                     {
                         btnMCCSBasicDown.IsEnabled = true;
                     }
                     else
                     {
                         // Only this rotation clamps a value. When VerticalPosition is not above
                         // MinValue it is set to MinValue, which lifts a value below the minimum
                         // back up to it. This write sets neither bIsChanged nor IsModified.
                         advPos.VerticalPosition.CurValue = advPos.VerticalPosition.MinValue;
                         btnMCCSBasicDown.IsEnabled = false;
                     }
                     btnMCCSBasicLeft.IsEnabled = (advPos.HorizontalPosition.CurValue > advPos.HorizontalPosition.MinValue) ? true : false;
                     btnMCCSBasicRight.IsEnabled = (advPos.HorizontalPosition.CurValue < advPos.HorizontalPosition.MaxValue) ? true : false;
                     break;                
                // MCCS_90_LEFT: Up lowers and Down raises VerticalPosition, while Left raises and
                // Right lowers HorizontalPosition, mirroring the MCCS_90_LEFT cases in
                // DoMCCSPositionAndOrientation.
                case (uint)PositionOrientationFlags.MCCS_90_LEFT:
                     btnMCCSBasicUp.IsEnabled = (advPos.VerticalPosition.CurValue > advPos.VerticalPosition.MinValue) ? true : false;
                     btnMCCSBasicDown.IsEnabled = (advPos.VerticalPosition.CurValue < advPos.VerticalPosition.MaxValue) ? true : false;
                     btnMCCSBasicLeft.IsEnabled = (advPos.HorizontalPosition.CurValue < advPos.HorizontalPosition.MaxValue) ? true : false;
                     btnMCCSBasicRight.IsEnabled = (advPos.HorizontalPosition.CurValue > advPos.HorizontalPosition.MinValue) ? true : false;
                     break;    
                // MCCS_90_DOWN: Up and Down act on HorizontalPosition (Up lowers, Down raises),
                // and Left and Right act on VerticalPosition (Left lowers, Right raises).
                case (uint)PositionOrientationFlags.MCCS_90_DOWN:
                     btnMCCSBasicUp.IsEnabled = (advPos.HorizontalPosition.CurValue > advPos.HorizontalPosition.MinValue) ? true : false;
                     btnMCCSBasicDown.IsEnabled = (advPos.HorizontalPosition.CurValue < advPos.HorizontalPosition.MaxValue) ? true : false;
                     btnMCCSBasicLeft.IsEnabled = (advPos.VerticalPosition.CurValue > advPos.VerticalPosition.MinValue) ? true : false;
                     btnMCCSBasicRight.IsEnabled = (advPos.VerticalPosition.CurValue < advPos.VerticalPosition.MaxValue) ? true : false;
                     break;
                // MCCS_90_RIGHT: Up raises and Down lowers HorizontalPosition, while Left raises
                // and Right lowers VerticalPosition.
                case (uint)PositionOrientationFlags.MCCS_90_RIGHT:
                     btnMCCSBasicUp.IsEnabled = (advPos.HorizontalPosition.CurValue < advPos.HorizontalPosition.MaxValue) ? true : false;
                     btnMCCSBasicDown.IsEnabled = (advPos.HorizontalPosition.CurValue > advPos.HorizontalPosition.MinValue) ? true : false;
                     btnMCCSBasicLeft.IsEnabled = (advPos.VerticalPosition.CurValue < advPos.VerticalPosition.MaxValue) ? true : false;
                     btnMCCSBasicRight.IsEnabled = (advPos.VerticalPosition.CurValue > advPos.VerticalPosition.MinValue) ? true : false;
                     break;
                // Any other Rotation leaves all four buttons as they were, and the visibility test
                // below then uses those earlier states.
                default:
                     break;
            }
            // When every direction is blocked, for example when MinValue equals MaxValue on both
            // axes, the whole position group box is collapsed instead of showing four disabled
            // buttons; a single enabled button makes it visible again.
            if (btnMCCSBasicUp.IsEnabled == false && btnMCCSBasicDown.IsEnabled == false && btnMCCSBasicLeft.IsEnabled == false && btnMCCSBasicRight.IsEnabled == false)
            {
                grpBoxMonitorPosition.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorPosition.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The connector checkboxes come in Checked and UnChecked pairs that write GFX_FALSE or
        /// GFX_TRUE into the matching advTVSettings field. Unlike the monitor sliders they set no
        /// bIsChanged flag, only IsModified.
        /// </summary>
        private void chkBoxComposite_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Composite.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Composite checked: stores GFX_TRUE, the counterpart of the UnChecked handler above.
        /// </summary>
        private void chkBoxComposite_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Composite.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// HDTV checked: stores GFX_TRUE in advTVSettings.HDTV.
        /// </summary>
        private void chkBoxHDTV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDTV.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// HDRGB checked: stores GFX_TRUE in advTVSettings.HDRGB; it is a separate field from RGB
        /// below.
        /// </summary>
        private void chkBoxHDRGB_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDRGB.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// HDTV unchecked: stores GFX_FALSE, pairing with the HDTV Checked handler.
        /// </summary>
        private void chkBoxHDTV_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDTV.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// HDRGB unchecked: stores GFX_FALSE in advTVSettings.HDRGB.
        /// </summary>
        private void chkBoxHDRGB_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDRGB.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// RGB checked: stores GFX_TRUE in advTVSettings.RGB.
        /// </summary>
        private void chkBoxRGB_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.RGB.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// RGB unchecked: stores GFX_FALSE in advTVSettings.RGB.
        /// </summary>
        private void chkBoxRGB_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.RGB.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// YC checked: stores GFX_TRUE in advTVSettings.YC.
        /// </summary>
        private void chkBoxYC_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.YC.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// YC unchecked: stores GFX_FALSE in advTVSettings.YC.
        /// </summary>
        private void chkBoxYC_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.YC.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// DotCrawl checked: stores GFX_TRUE in advTVSettings.DotCrawl.
        /// </summary>
        private void chkBoxDotCrawl_Checked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.DotCrawl.CurValue = (uint)BoolValue.GFX_TRUE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// DotCrawl unchecked: stores GFX_FALSE in advTVSettings.DotCrawl.
        /// </summary>
        private void chkBoxDotCrawl_UnChecked(object sender, RoutedEventArgs e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.DotCrawl.CurValue = (uint)BoolValue.GFX_FALSE;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// The TV sliders store the truncated slider value in advTVSettings and set IsModified.
        /// Unlike the monitor sliders they neither set bIsChanged nor write the value back, so the
        /// slider stays where the user placed it while the stored value is whole, for example 4.6
        /// shown and 4 stored.
        /// </summary>
        private void sliderTVAdapFFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.AdvancedAdaptiveFlickerFilter.CurValue = (uint)tvAdvAdaptiveFFilterSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Flicker filter from tvAdvFFilterSlider into AdvancedFlickerFilter, separate from the
        /// adaptive flicker filter above.
        /// </summary>
        private void sliderTVFFilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.AdvancedFlickerFilter.CurValue = (uint)tvAdvFFilterSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Sharpness from tvAdvSharpnessSlider, truncated to uint in the same way.
        /// </summary>
        private void sliderTVSharpness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Sharpness.CurValue = (uint)tvAdvSharpnessSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Chroma from tvSettingsChromaSlider into advTVSettings.Chroma.
        /// </summary>
        private void sliderTVChroma_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Chroma.CurValue = (uint)tvSettingsChromaSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }

        /// <summary>
        /// Luma from tvSettingsLumaSlider into advTVSettings.Luma, the last of the TV sliders.
        /// </summary>
        private void sliderTVLuma_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Luma.CurValue = (uint)tvSettingsLumaSlider.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
    }
}
