/*
 * Fills the tab's monitor-adjustment controls from the monitor settings object reached through the
 * parent window's builder, and decides which of them the user sees. Each adjustable property
 * brings a minimum, a maximum and a current value. When both bounds are zero the property's panel
 * and text box are collapsed; otherwise its slider takes the range and the current value. After
 * each set of related properties, the enclosing group box and its label are collapsed only when
 * every panel in that set is collapsed, so those checks must run after the panels they read. The
 * degauss group follows a flag, the position and defaults groups are made visible, and
 * DoMCCSPositionButtons runs last, once all visibility is settled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for AdvancedDisplayTab.xaml
    /// </summary>
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        /// <summary>
        /// Requires parentWnd, its m_gfxFunc, m_builder, advancedDisplaySettings and
        /// advMonitorSettings to be non-null, since every block dereferences the full chain without
        /// checks. It returns nothing and only writes to this tab's controls. It can be called
        /// again to refresh the tab, because each branch writes both the panel and the text box
        /// visibility rather than relying on an earlier state. Blocks run in a fixed order: each
        /// set of properties first, then the group check that reads the visibility those blocks
        /// just wrote.
        /// </summary>
        private void InitAdvancedMonitorControls(GCPAMainWindow parentWnd)
        {

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.MinValue == 0))
            {
                // The test needs both bounds to be zero. A range of 0 to 100, or of -10 to 0,
                // still reaches the else branch and is shown; only a 0-to-0 pair is treated as
                // having nothing to adjust.
                panelMCCSBrightness.Visibility  = Visibility.Collapsed;
                mccstextboxBrightness.Visibility = Visibility.Collapsed;

            }
            else
            {
                // Brightness has a second condition beyond a usable range: the panel is shown only
                // when Utils.LoadResource returns a non-empty string for this key. Either way, the
                // slider below still takes the range and value, so the slider is set up even while
                // its panel is collapsed.
                if (!Utils.LoadResource("MCCSBrightness").Equals(""))
                {
                    panelMCCSBrightness.Visibility  = Visibility.Visible;
                    mccstextboxBrightness.Visibility = Visibility.Visible;
                }
                else
                {
                    panelMCCSBrightness.Visibility  = Visibility.Collapsed;
                    mccstextboxBrightness.Visibility = Visibility.Collapsed;
                }

                // Maximum is assigned before Minimum, and Value last. WPF sliders coerce Value
                // into the Minimum to Maximum range, so writing Value after both bounds keeps it
                // inside the final range instead of the slider's earlier one.
                mccssliderBrightness.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.MaxValue;
                mccssliderBrightness.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.MinValue;
                // As a worked case, bounds 0 and 100 with a current value of 65 leave the slider
                // at 65. A current value of 120 would be coerced by the slider down to 100, the
                // new Maximum.
                mccssliderBrightness.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.MinValue == 0))
            {
                // Contrast follows the same rule as brightness: both bounds equal to zero collapse
                // the row, so no slider range is written on this path.
                panelMCCSContrast.Visibility  = Visibility.Collapsed;
                mccstextboxContrast.Visibility = Visibility.Collapsed;
            }
            else
            {
                // As with brightness, a non-zero range is not enough; the resource lookup for this
                // key must also return a non-empty string before the panel and text box become
                // visible.
                if (!Utils.LoadResource("MCCSContrast").Equals(""))
                {
                    panelMCCSContrast.Visibility  = Visibility.Visible;
                    mccstextboxContrast.Visibility = Visibility.Visible;
                }
                else
                {
                    panelMCCSContrast.Visibility  = Visibility.Collapsed;
                    mccstextboxContrast.Visibility = Visibility.Collapsed;
                }

                // Brightness and contrast leave TickFrequency unchanged here; only the sliders
                // from tilt onward set it to 1.0 explicitly.
                mccssliderContrast.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.MaxValue;
                mccssliderContrast.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.MinValue;
                mccssliderContrast.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.MinValue == 0))
            {
                panelMCCSTilt.Visibility  = Visibility.Collapsed;
                mccstextboxTilt.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Tilt skips the resource lookup used for brightness and contrast, so any range
                // other than 0-to-0 shows its panel and text box.
                panelMCCSTilt.Visibility  = Visibility.Visible;
                mccstextboxTilt.Visibility = Visibility.Visible;

                // Bounds go in before the value, as in the brightness block, so the current value
                // is coerced against this range.
                mccssliderTilt.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.MaxValue;
                mccssliderTilt.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.MinValue;
                // A tick frequency of 1.0 puts one tick on each whole unit of the range. A range
                // of -5 to 5, for example, gives 11 tick positions.
                mccssliderTilt.TickFrequency = 1.0;
                mccssliderTilt.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.CurValue;
            }

            // The monitor settings group covers brightness, contrast and tilt. It reads the panel
            // visibility written just above, so it must stay after those three blocks. If
            // brightness and contrast are hidden but tilt has a range of 0 to 10, the group stays
            // visible.
            if ((Visibility.Collapsed == panelMCCSBrightness.Visibility) &&
                (Visibility.Collapsed == panelMCCSContrast.Visibility) &&
                (Visibility.Collapsed == panelMCCSTilt.Visibility))
            {
                // The label is collapsed together with the group box, so no heading is left over
                // an empty area.
                grpBoxMonitorSettings.Visibility = Visibility.Collapsed;
                grpBoxMonitorSettingsLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorSettings.Visibility = Visibility.Visible;
                grpBoxMonitorSettingsLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.MinValue == 0))
            {
                // The size group has two members. A horizontal size range of 0-to-0 hides only
                // that row; the vertical row is decided on its own below.
                panelMCCSHSize.Visibility = Visibility.Collapsed;
                mccstextboxHSize.Visibility = Visibility.Collapsed;
            }
            else
            {
                // From this block on, a non-zero range alone makes the row visible, with no
                // resource lookup.
                panelMCCSHSize.Visibility = Visibility.Visible;
                mccstextboxHSize.Visibility = Visibility.Visible;

                // Same order as the other sliders: Maximum, Minimum and TickFrequency first, then
                // Value, so the current value is checked against the new range.
                mccssliderHorizontalSize.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.MaxValue;
                mccssliderHorizontalSize.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.MinValue;
                mccssliderHorizontalSize.TickFrequency = 1.0;
                mccssliderHorizontalSize.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.MinValue == 0))
            {
                panelMCCSVSize.Visibility = Visibility.Collapsed;
                mccstextboxVSize.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVSize.Visibility = Visibility.Visible;
                mccstextboxVSize.Visibility = Visibility.Visible;

                mccssliderVerticalSize.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.MaxValue;
                mccssliderVerticalSize.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.MinValue;
                mccssliderVerticalSize.TickFrequency = 1.0;
                mccssliderVerticalSize.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.CurValue;
            }

            // The size group is hidden only when both the horizontal and vertical panels were
            // collapsed above. For example, horizontal 0-to-0 with vertical 0-to-50 leaves the
            // group and its label visible.
            if ((Visibility.Collapsed == panelMCCSHSize.Visibility) &&
                (Visibility.Collapsed == panelMCCSVSize.Visibility))
            {
                grpBoxMonitorSize.Visibility =  Visibility.Collapsed;
                grpBoxMonitorSizeLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorSize.Visibility = Visibility.Visible;
                grpBoxMonitorSizeLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.MinValue == 0))
            {
                // The red, green and blue gain rows are decided one by one, so a monitor reporting
                // only a red range shows a single row inside the gain group.
                panelMCCSVGRed.Visibility = Visibility.Collapsed;
                mccstextBoxGainRed.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Both the panel and its text box are set for every visible row, so a row hidden
                // on an earlier call reappears when the range becomes non-zero.
                panelMCCSVGRed.Visibility = Visibility.Visible;
                mccstextBoxGainRed.Visibility = Visibility.Visible;

                // Each channel's slider takes its own bounds and current value; none of the three
                // colour channels shares a range with another.
                mccssliderGainRed.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.MaxValue;
                mccssliderGainRed.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.MinValue;
                mccssliderGainRed.TickFrequency = 1.0;
                mccssliderGainRed.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.MinValue == 0))
            {
                // Green gain uses the same both-zero test; a range such as 0 to 255 reaches the
                // else branch and is shown.
                panelMCCSVGGreen.Visibility = Visibility.Collapsed;
                mccstextBoxGainGreen.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVGGreen.Visibility = Visibility.Visible;
                mccstextBoxGainGreen.Visibility = Visibility.Visible;

                mccssliderGainGreen.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.MaxValue;
                mccssliderGainGreen.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.MinValue;
                mccssliderGainGreen.TickFrequency = 1.0;
                mccssliderGainGreen.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.MinValue == 0))
            {
                // Blue gain is the last of the three channel rows that the group check below
                // reads.
                panelMCCSVGBlue.Visibility = Visibility.Collapsed;
                mccstextBoxGainBlue.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVGBlue.Visibility = Visibility.Visible;
                mccstextBoxGainBlue.Visibility = Visibility.Visible;

                mccssliderGainBlue.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.MaxValue;
                mccssliderGainBlue.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.MinValue;
                mccssliderGainBlue.TickFrequency = 1.0;
                mccssliderGainBlue.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.CurValue;
            }

            // The check is written blue, red, green, but it is a plain AND of three conditions, so
            // the order does not change the result. The group disappears only when all three gain
            // rows are collapsed.
            if ((Visibility.Collapsed == panelMCCSVGBlue.Visibility) &&
                (Visibility.Collapsed == panelMCCSVGRed.Visibility) &&
                (Visibility.Collapsed == panelMCCSVGGreen.Visibility))
            {
                grpBoxMonitorVideoGain.Visibility = Visibility.Collapsed;
                grpBoxMonitorVideoGainLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorVideoGain.Visibility = Visibility.Visible;
                grpBoxMonitorVideoGainLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.MinValue == 0))
            {
                // The black-level rows mirror the gain rows: one row per colour channel, each
                // hidden on a 0-to-0 range.
                panelMCCSVBRed.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelRed.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVBRed.Visibility = Visibility.Visible;
                mccstextBoxBlacklevelRed.Visibility = Visibility.Visible;

                // The current value is written last so it ends up inside the red black-level range
                // the slider now carries.
                mccssliderBlacklevelRed.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.MaxValue;
                mccssliderBlacklevelRed.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.MinValue;
                mccssliderBlacklevelRed.TickFrequency = 1.0;
                mccssliderBlacklevelRed.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.MinValue == 0))
            {
                // Green black level is decided independently of red and blue.
                panelMCCSVBGreen.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelGreen.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVBGreen.Visibility = Visibility.Visible;
                mccstextBoxBlacklevelGreen.Visibility = Visibility.Visible;

                mccssliderBlacklevelGreen.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.MaxValue;
                mccssliderBlacklevelGreen.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.MinValue;
                mccssliderBlacklevelGreen.TickFrequency = 1.0;
                mccssliderBlacklevelGreen.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.MinValue == 0))
            {
                // Blue black level completes the set read by the group check that follows.
                panelMCCSVBBlue.Visibility = Visibility.Collapsed;
                mccstextBoxBlacklevelBlue.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSVBBlue.Visibility = Visibility.Visible;
                mccstextBoxBlacklevelBlue.Visibility = Visibility.Visible;

                mccssliderBlacklevelBlue.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.MaxValue;
                mccssliderBlacklevelBlue.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.MinValue;
                mccssliderBlacklevelBlue.TickFrequency = 1.0;
                mccssliderBlacklevelBlue.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.CurValue;
            }

            // Hides the black-level group and its label only when all three channel panels are
            // collapsed; one visible channel keeps the whole group shown.
            if ((Visibility.Collapsed == panelMCCSVBBlue.Visibility) &&
                (Visibility.Collapsed == panelMCCSVBRed.Visibility) &&
                (Visibility.Collapsed == panelMCCSVBGreen.Visibility))
            {
                grpBoxMonitorVideoBlack.Visibility = Visibility.Collapsed;
                grpBoxMonitorVideoBlackLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorVideoBlack.Visibility = Visibility.Visible;
                grpBoxMonitorVideoBlackLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.MinValue == 0))
            {
                // Parallelogram, trapezoid and focus make up the distortion group checked below;
                // each is hidden only on a 0-to-0 range.
                panelMCCSParallelogram.Visibility = Visibility.Collapsed;
                mccstextBoxParallelogram.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSParallelogram.Visibility = Visibility.Visible;
                mccstextBoxParallelogram.Visibility = Visibility.Visible;

                // The bounds come straight from the settings object; a range reaching below zero,
                // such as -20 to 20, is passed to the slider unchanged.
                mccssliderParallelogram.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.MaxValue;
                mccssliderParallelogram.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.MinValue;
                mccssliderParallelogram.TickFrequency = 1.0;
                mccssliderParallelogram.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.MinValue == 0))
            {
                // Trapezoid is decided on its own range, separately from parallelogram.
                panelMCCSTrapezoid.Visibility = Visibility.Collapsed;
                mccstextBoxTrapezoid.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSTrapezoid.Visibility = Visibility.Visible;
                mccstextBoxTrapezoid.Visibility = Visibility.Visible;

                mccssliderTrapezoid.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.MaxValue;
                mccssliderTrapezoid.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.MinValue;
                mccssliderTrapezoid.TickFrequency = 1.0;
                mccssliderTrapezoid.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.MinValue == 0))
            {
                // Focus is the third member of the distortion group.
                panelMCCSFocus.Visibility = Visibility.Collapsed;
                mccstextBoxFocus.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSFocus.Visibility = Visibility.Visible;
                mccstextBoxFocus.Visibility = Visibility.Visible;

                mccssliderFocus.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.MaxValue;
                mccssliderFocus.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.MinValue;
                mccssliderFocus.TickFrequency = 1.0;
                mccssliderFocus.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.CurValue;
            }

            // The distortion group box and label stay visible when any one of parallelogram,
            // trapezoid or focus has a usable range.
            if ((Visibility.Collapsed == panelMCCSParallelogram.Visibility) &&
                (Visibility.Collapsed == panelMCCSTrapezoid.Visibility) &&
                (Visibility.Collapsed == panelMCCSFocus.Visibility))
            {
                grpBoxMonitorDistortion.Visibility = Visibility.Collapsed;
                grpBoxMonitorDistortionLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorDistortion.Visibility = Visibility.Visible;
                grpBoxMonitorDistortionLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.MinValue == 0))
            {
                // Horizontal misconvergence is one of two rows in the misconvergence group.
                panelMCCSGeoHor.Visibility = Visibility.Collapsed;
                mccstextBoxGeoHorizontal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSGeoHor.Visibility = Visibility.Visible;
                mccstextBoxGeoHorizontal.Visibility = Visibility.Visible;

                // Same slider setup as the other rows: Maximum, Minimum and a tick step of 1.0,
                // then the current value.
                mccssliderGeoHorizontal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.MaxValue;
                mccssliderGeoHorizontal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.MinValue;
                mccssliderGeoHorizontal.TickFrequency = 1.0;
                mccssliderGeoHorizontal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.MinValue == 0))
            {
                // Vertical misconvergence is decided independently of the horizontal row.
                panelMCCSGeoVer.Visibility = Visibility.Collapsed;
                mccstextBoxGeoVertical.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSGeoVer.Visibility = Visibility.Visible;
                mccstextBoxGeoVertical.Visibility = Visibility.Visible;

                mccssliderGeoVertical.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.MaxValue;
                mccssliderGeoVertical.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.MinValue;
                mccssliderGeoVertical.TickFrequency = 1.0;
                mccssliderGeoVertical.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.CurValue;
            }

            // With two members, the group is hidden only when both misconvergence panels are
            // collapsed.
            if ((Visibility.Collapsed == panelMCCSGeoHor.Visibility) &&
                (Visibility.Collapsed == panelMCCSGeoVer.Visibility))
            {
                grpBoxMonitorMisconvergence.Visibility = Visibility.Collapsed;
                grpBoxMonitorMisconvergenceLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorMisconvergence.Visibility = Visibility.Visible;
                grpBoxMonitorMisconvergenceLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.MinValue == 0))
            {
                // The pincushion group has four members: horizontal, horizontal balance, vertical
                // and vertical balance. Each one is checked separately.
                panelMCCSPinHorz.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionHorizontal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSPinHorz.Visibility = Visibility.Visible;
                mccstextBoxPincushionHorizontal.Visibility = Visibility.Visible;

                // The current value is written after the range, as in every other block.
                mccssliderPincushionHorizontal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.MaxValue;
                mccssliderPincushionHorizontal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.MinValue;
                mccssliderPincushionHorizontal.TickFrequency = 1.0;
                mccssliderPincushionHorizontal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.MinValue == 0))
            {
                // Horizontal balance has its own range and can be shown even when plain horizontal
                // pincushion is collapsed.
                panelMCCSPinHorzBal.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionHorizontalBal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSPinHorzBal.Visibility = Visibility.Visible;
                mccstextBoxPincushionHorizontalBal.Visibility = Visibility.Visible;

                mccssliderPincushionHorizontalBal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.MaxValue;
                mccssliderPincushionHorizontalBal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.MinValue;
                mccssliderPincushionHorizontalBal.TickFrequency = 1.0;
                mccssliderPincushionHorizontalBal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.MinValue == 0))
            {
                // Vertical pincushion follows the same both-zero rule.
                panelMCCSPinVer.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionVertical.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSPinVer.Visibility = Visibility.Visible;
                mccstextBoxPincushionVertical.Visibility = Visibility.Visible;

                mccssliderPincushionVertical.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.MaxValue;
                mccssliderPincushionVertical.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.MinValue;
                mccssliderPincushionVertical.TickFrequency = 1.0;
                mccssliderPincushionVertical.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.MinValue == 0))
            {
                // Vertical balance is the last of the four rows read by the pincushion group
                // check.
                panelMCCSPinVerBal.Visibility = Visibility.Collapsed;
                mccstextBoxPincushionVerticalBal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSPinVerBal.Visibility = Visibility.Visible;
                mccstextBoxPincushionVerticalBal.Visibility = Visibility.Visible;

                mccssliderPincushionVerticalBal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.MaxValue;
                mccssliderPincushionVerticalBal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.MinValue;
                mccssliderPincushionVerticalBal.TickFrequency = 1.0;
                mccssliderPincushionVerticalBal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.CurValue;
            }

            // All four pincushion panels must be collapsed for the group and its label to hide.
            // Three hidden rows and one with a range of 0 to 10 keep the group visible.
            if ((Visibility.Collapsed == panelMCCSPinHorz.Visibility) &&
                (Visibility.Collapsed == panelMCCSPinHorzBal.Visibility) &&
                (Visibility.Collapsed == panelMCCSPinVer.Visibility) &&
                (Visibility.Collapsed == panelMCCSPinVerBal.Visibility))
            {
                grpBoxMonitorPincushion.Visibility = Visibility.Collapsed;
                grpBoxMonitorPincushionLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorPincushion.Visibility = Visibility.Visible;
                grpBoxMonitorPincushionLabel.Visibility = Visibility.Visible;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.MinValue == 0))
            {
                // The linearity group has the same four-part layout as pincushion: horizontal,
                // horizontal balance, vertical and vertical balance.
                panelMCCSLinHorz.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityHorizontal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSLinHorz.Visibility = Visibility.Visible;
                mccstextBoxLinearityHorizontal.Visibility = Visibility.Visible;

                // Bounds are written before the value so the value is coerced against this range.
                mccssliderLinearityHorizontal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.MaxValue;
                mccssliderLinearityHorizontal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.MinValue;
                mccssliderLinearityHorizontal.TickFrequency = 1.0;
                mccssliderLinearityHorizontal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.MinValue == 0))
            {
                // Horizontal linearity balance is decided independently of plain horizontal
                // linearity.
                panelMCCSLinHorzBal.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityHorizontalBal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSLinHorzBal.Visibility = Visibility.Visible;
                mccstextBoxLinearityHorizontalBal.Visibility = Visibility.Visible;

                mccssliderLinearityHorizontalBal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.MaxValue;
                mccssliderLinearityHorizontalBal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.MinValue;
                mccssliderLinearityHorizontalBal.TickFrequency = 1.0;
                mccssliderLinearityHorizontalBal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.MinValue == 0))
            {
                // Vertical linearity uses the same both-zero test.
                panelMCCSLinVer.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityVertical.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSLinVer.Visibility = Visibility.Visible;
                mccstextBoxLinearityVertical.Visibility = Visibility.Visible;

                mccssliderLinearityVertical.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.MaxValue;
                mccssliderLinearityVertical.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.MinValue;
                mccssliderLinearityVertical.TickFrequency = 1.0;
                mccssliderLinearityVertical.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.CurValue;
            }

            // Do not show these options if min/max is zero
            if ((parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.MaxValue == 0) &&
               (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.MinValue == 0))
            {
                // Vertical linearity balance completes the set read by the linearity group check.
                panelMCCSLinVerBal.Visibility = Visibility.Collapsed;
                mccstextBoxLinearityVerticalBal.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelMCCSLinVerBal.Visibility = Visibility.Visible;
                mccstextBoxLinearityVerticalBal.Visibility = Visibility.Visible;

                mccssliderLinearityVerticalBal.Maximum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.MaxValue;
                mccssliderLinearityVerticalBal.Minimum = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.MinValue;
                mccssliderLinearityVerticalBal.TickFrequency = 1.0;
                mccssliderLinearityVerticalBal.Value = parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.CurValue;
            }

            // The linearity group hides only when all four of its panels are collapsed, and it
            // must come after those four blocks because it reads their results.
            if ((Visibility.Collapsed == panelMCCSLinHorz.Visibility) &&
                (Visibility.Collapsed == panelMCCSLinHorzBal.Visibility) &&
                (Visibility.Collapsed == panelMCCSLinVer.Visibility) &&
                (Visibility.Collapsed == panelMCCSLinVerBal.Visibility))
            {
                grpBoxMonitorLinearity.Visibility = Visibility.Collapsed;
                grpBoxMonitorLinearityLabel.Visibility = Visibility.Collapsed;
            }
            else
            {
                grpBoxMonitorLinearity.Visibility = Visibility.Visible;
                grpBoxMonitorLinearityLabel.Visibility = Visibility.Visible;
            }

            // The position group is made visible here without any range check, unlike the groups
            // above.
            grpBoxMonitorPosition.Visibility = Visibility.Visible;

            // Degauss depends on a boolean flag instead of a minimum and maximum pair.
            if (parentWnd.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.IsDegaussSupported)
            {
                grpBoxMonitorDegauss.Visibility = Visibility.Visible;
                btnMCCSDegauss.Visibility = Visibility.Visible;
            }
            else
            {
                // In this branch only the group box is collapsed; the button's own visibility is
                // left as it was.
                grpBoxMonitorDegauss.Visibility = Visibility.Collapsed;
            }

            // put on support for factory defaults
            btnMCCSFDefaults.Visibility = Visibility.Visible;
            // The defaults group is made visible unconditionally, alongside its button on the line
            // above.
            grpBoxMonitorDefaults.Visibility = Visibility.Visible;

            // Called after every group's visibility has been written, so it runs against the final
            // state this method sets up.
            DoMCCSPositionButtons();
        }
    }
}
