/*
 * Keeps the advanced display tab's monitor and TV controls in step with the shared
 * advancedDisplaySettings object held by the parent window's builder, and turns user actions into
 * request codes on that object. Slider handlers store a truncated whole-number value and set a
 * per-control change flag. BackupCurrentFlagSettings later copies those flags into a backup
 * settings object, except for the two monitor position controls, which it checks by comparing
 * values. The factory-reset button sets a request code and starts RefreshTimerMCCS; the timer's
 * tick handler reloads the monitor controls and restores the cursor that the button handler saved.
 * Every reload runs with bAdvDisplayInit set to true, so control events raised while controls are
 * refilled are not counted as user edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using GfxUI.Resources.UserControls;
using ServiceLibrary;


namespace GfxUI
{
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        /// <summary>
        /// Copies each control's bIsChanged flag from the live builder settings into the matching
        /// control of bkpUpAdvancedDisplaySettings, so the backup records which values the user
        /// touched. The monitor and TV groups are handled separately. Each group is skipped unless
        /// both the backup group and the live group exist. Inside a group, a control is skipped
        /// when the backup's control is null. Nothing happens at all when there is no backup
        /// object.
        /// </summary>
        private void BackupCurrentFlagSettings()
        {
            if (this.bkpUpAdvancedDisplaySettings != null)
            {
                // The (object) casts turn these into plain reference checks against null, so any
                // == or != operator defined on the settings types is bypassed.
                if (((object)this.bkpUpAdvancedDisplaySettings.advMonitorSettings != null) && ((object)this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings != null))
                {
                    // For ordinary controls the live flag overwrites the backup flag in both
                    // directions, so a control the user has not touched is set back to false in
                    // the backup.
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Brightness != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Brightness.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Contrast != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Contrast.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Focus != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Focus.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Focus.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Gamma != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Gamma.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Gamma.bIsChanged;
					// Horizontal position does not copy the live flag; it compares current values
					// instead. With live 40 and backup 35, the backup flag becomes true and a
					// position exit request is recorded. If the values are equal, the backup flag
					// and the request code are left as they were, even when the live flag is set.
					if ((this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HorizontalPosition != null) && (this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue != this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HorizontalPosition.CurValue))
					{
						this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HorizontalPosition.bIsChanged = true;
						// This overwrites any earlier IsServiceReq value. The vertical position
						// check below runs later, so when both positions differ, the vertical
						// request code is the one that remains.
						this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.HORIZONTAL_POSITION_ADVANCEDDISPLAY;
					}
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HorizontalSize != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HorizontalSize.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueBlue != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueBlue.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueBlue.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueCyan != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueCyan.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueCyan.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueGreen != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueGreen.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueGreen.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueMagenta != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueMagenta.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueMagenta.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueRed != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueRed.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueRed.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueYellow != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.HueYellow.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HueYellow.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.KeystoneHorizontal != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.KeystoneHorizontal.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.KeystoneHorizontal.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.KeystoneVertical != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.KeystoneVertical.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.KeystoneVertical.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityHorizontal != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityHorizontal.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontal.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityHorizontalBalance.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityVertical != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityVertical.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVertical.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.LinearityVerticalBalance.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceHorizontal.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.MisconvergenceVertical != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.MisconvergenceVertical.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Parallelogram != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Parallelogram.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Parallelogram.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionHorizontal != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionHorizontal.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontal.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionHorizontalBalance.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionVertical != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionVertical.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVertical.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.PincushionVerticalBalance.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationBlue != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationBlue.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationBlue.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationCyan != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationCyan.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationCyan.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationGreen != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationGreen.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationGreen.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationMagenta != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationMagenta.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationMagenta.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationRed != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationRed.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationRed.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationYellow != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.SaturationYellow.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.SaturationYellow.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Tilt != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Tilt.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Trapezoid != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.Trapezoid.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Trapezoid.bIsChanged;
					// Same value comparison as for horizontal position, applied to the vertical
					// position control.
					if ((this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VerticalPosition != null) && (this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue != this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VerticalPosition.CurValue))
					{
						this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VerticalPosition.bIsChanged = true;
						this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = (uint)IADL_SERVICE_EXIT_REQUEST_TYPE.VERTICAL_POSITION_ADVANCEDDISPLAY;
					}
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VerticalSize != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VerticalSize.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackBlue != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackBlue.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackBlue.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackGreen != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackGreen.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackGreen.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackRed != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoBlackRed.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoBlackRed.bIsChanged; ;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainBlue != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainBlue.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainBlue.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainGreen != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainGreen.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainGreen.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainRed != null)
                        this.bkpUpAdvancedDisplaySettings.advMonitorSettings.VideoGainRed.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VideoGainRed.bIsChanged;
                }
                // The TV group uses only plain flag copies; no TV control sets a request code
                // here, including the TV position controls.
                if (((object)this.bkpUpAdvancedDisplaySettings.advTVSettings != null) && ((object)this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings != null))
                {
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.AdvancedAdaptiveFlickerFilter != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.AdvancedAdaptiveFlickerFilter.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.AdvancedAdaptiveFlickerFilter.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.AdvancedFlickerFilter != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.AdvancedFlickerFilter.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.AdvancedFlickerFilter.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.BasicFlicker != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.BasicFlicker.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.BasicFlicker.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Brightness != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Brightness.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Brightness.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Chroma != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Chroma.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Chroma.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Composite != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Composite.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Composite.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Contrast != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Contrast.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Contrast.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.DotCrawl != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.DotCrawl.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.DotCrawl.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.HDRGB != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.HDRGB.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDRGB.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.HDTV != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.HDTV.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HDTV.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.HorizontalPosition != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.HorizontalPosition.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalPosition.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.HorizontalSize != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.HorizontalSize.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.HorizontalSize.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Hue != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Hue.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Hue.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Luma != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Luma.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Luma.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.RGB != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.RGB.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.RGB.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Saturation != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Saturation.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Saturation.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Sharpness != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Sharpness.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Sharpness.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.Tilt != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.Tilt.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.Tilt.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.VerticalPosition != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.VerticalPosition.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalPosition.bIsChanged;
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.VerticalSize != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.VerticalSize.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.VerticalSize.bIsChanged;
                    // YC is the last TV flag copied. The TV restore handler resets only some of
                    // the TV controls whose flags are copied here.
                    if (this.bkpUpAdvancedDisplaySettings.advTVSettings.YC != null)
                        this.bkpUpAdvancedDisplaySettings.advTVSettings.YC.bIsChanged = this.wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings.YC.bIsChanged;
                }
            }
        }

        /// <summary>
        /// Starts an MCCS factory reset for the selected monitor. The request code is set before
        /// the support check, so it stays on the settings object even when the reset is reported as
        /// unsupported.
        /// </summary>
        private void btnMCCSFactoryDefaults_Clicked(object sender, RoutedEventArgs e)
        {
            // The current cursor is saved so the timer handler, the unsupported path or the catch
            // block can put it back. On the path where the timer is started, the wait cursor stays
            // until the timer fires.
            this.currentCursor = this.Cursor;
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Mouse.OverrideCursor applies the wait cursor across the whole application, not only
            // over this tab, until it is assigned again.
            Mouse.OverrideCursor = this.Cursor;
            try
            {
                // The tick handler later replaces this gfxFunc constant with request code 1.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = gfxFunc.MCCS_FACTORY_RESET_REQUEST;
                // The settings object is assigned to its own AdvancedDisplayInstance property
                // after the request code is set. Each request-issuing handler in this class
                // repeats this pair in the same order.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                // IsFactDefSupported chooses between showing a message only and the timed reset
                // path.
                if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.IsFactDefSupported == false)
                {
                    // The unsupported message offers only an OK button; the cursor is put back
                    // after this call returns.
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, Utils.LoadResource("MCCSFactoryDefaultUnSupported"),
                                                        Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Info, GfxMessageBoxButton.Ok, false, 0);
                    // No timer runs on this path, so the cursor is put back here.
                    this.Cursor = this.currentCursor;
                    Mouse.OverrideCursor = this.Cursor;
                }
                else
                {
                    // The timer is started before the dialog call, so it is already running
                    // whatever that call does. Its tick handler is what reloads the monitor
                    // controls and clears the wait cursor.
                    this.RefreshTimerMCCS.Start();
                    // Unlike the unsupported path, this dialog is built with
                    // GfxMessageBoxButton.None and an extra timer text, so it offers no buttons.
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, Utils.LoadResource("MCCSRestoreFactoryDefaultMessage"),
                                            Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Info, GfxMessageBoxButton.None, true, 5, Utils.LoadResource("MCCSRestoreFactoryDefaultTimerMessage"));
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed once the cursor is put back, so IsServiceReq may
                // already hold the reset code after a failure.
                this.Cursor = this.currentCursor;
                Mouse.OverrideCursor = this.Cursor;
            }
        }

        /// <summary>
        /// Tick handler for RefreshTimerMCCS, which btnMCCSFactoryDefaults_Clicked starts. It runs
        /// the reload once and restores the cursor that the button handler saved in currentCursor.
        /// </summary>
        public void OnElapsed_RefreshTimerMCCS(object sender, EventArgs eArgs)
        {
            try
            {
                // Stopping first makes the handler run once per Start; without it, the reload
                // would repeat at every interval. The stop also comes before anything that can
                // throw, so the catch path never leaves the timer running.
                this.RefreshTimerMCCS.Stop();
                // Replaces the factory reset code with request code 1 before the monitor controls
                // are reloaded.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 1u;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
                // While bAdvDisplayInit is true, the slider handlers ignore the ValueChanged
                // events that InitAdvancedMonitorControls raises as it sets slider values.
                // Reloaded values are therefore neither flagged as changed nor counted as
                // modifications.
                this.bAdvDisplayInit = true;
                InitAdvancedMonitorControls(wndParent);
                this.bAdvDisplayInit = false;
                this.Cursor = this.currentCursor;
                Mouse.OverrideCursor = this.Cursor;
            }
            catch (Exception)
            {
                // Exceptions from the reload are swallowed; only the cursor is restored.
                this.Cursor = this.currentCursor;
                Mouse.OverrideCursor = this.Cursor;
            }
        }

        /// <summary>
        /// Resets TV settings to their defaults in the shared object, then reloads the TV controls
        /// from it. CurValue is set to DefValue for a subset of controls only. HDRGB, HDTV,
        /// Composite, RGB and YC keep their values, and no bIsChanged flag is touched here.
        /// </summary>
        private void btnTVRestoreDefauls_Clicked(object sender, RoutedEventArgs e)
        {
            CAdvancedTVSettings advTVSettings = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advTVSettings;

            // Unlike in BackupCurrentFlagSettings, each member here is read without a null check,
            // so every one listed must be present whenever this button can be pressed.
            advTVSettings.Brightness.CurValue = advTVSettings.Brightness.DefValue;
            advTVSettings.Contrast.CurValue = advTVSettings.Contrast.DefValue;
            advTVSettings.BasicFlicker.CurValue = advTVSettings.BasicFlicker.DefValue;
            advTVSettings.HorizontalSize.CurValue = advTVSettings.HorizontalSize.DefValue;
            advTVSettings.VerticalSize.CurValue = advTVSettings.VerticalSize.DefValue;
            advTVSettings.Tilt.CurValue = advTVSettings.Tilt.DefValue;
            advTVSettings.HorizontalPosition.CurValue = advTVSettings.HorizontalPosition.DefValue;
            advTVSettings.VerticalPosition.CurValue = advTVSettings.VerticalPosition.DefValue;
            advTVSettings.Hue.CurValue = advTVSettings.Hue.DefValue;
            advTVSettings.Chroma.CurValue = advTVSettings.Chroma.DefValue;
            advTVSettings.Luma.CurValue = advTVSettings.Luma.DefValue;
            advTVSettings.Saturation.CurValue = advTVSettings.Saturation.DefValue;
            advTVSettings.VerticalSize.CurValue = advTVSettings.VerticalSize.DefValue;
            advTVSettings.AdvancedFlickerFilter.CurValue = advTVSettings.AdvancedFlickerFilter.DefValue;
            advTVSettings.AdvancedAdaptiveFlickerFilter.CurValue = advTVSettings.AdvancedAdaptiveFlickerFilter.DefValue;
            advTVSettings.Sharpness.CurValue = advTVSettings.Sharpness.DefValue;
            advTVSettings.DotCrawl.CurValue = advTVSettings.DotCrawl.DefValue;

            // Request code 2 is set only after all the defaults are in place, and before the TV
            // controls are reloaded.
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsServiceReq = 2u;
            wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.AdvancedDisplayInstance = wndParent.m_gfxFunc.m_builder.advancedDisplaySettings;
            // Guarded reload, as in the timer handler: control events raised by
            // InitAdvancedTVControls are not treated as user edits.
            this.bAdvDisplayInit = true;
            InitAdvancedTVControls(wndParent);
            this.bAdvDisplayInit = false;
        }


        /// <summary>
        /// Switches the tab to the device picked in comboAdvancedDisplayDeviceSelection and
        /// rebuilds all advanced display controls for it. Settings are reached through the
        /// application's main window rather than through wndParent.
        /// </summary>
        private void ComboBox_AdvancedDisplaySelectionChanged(object sender, RoutedEventArgs e)
        {
            GCPAMainWindow wndMain = (GCPAMainWindow)System.Windows.Application.Current.MainWindow;

            // SelectedItem is null when nothing is selected; the check below then makes the
            // handler do nothing.
            CAdvancedDisplayDevice advDevice = (CAdvancedDisplayDevice)comboAdvancedDisplayDeviceSelection.SelectedItem;

            if (advDevice != null)
            {
                // A new CDevice is built from the item's U32DeviceID on every selection change.
                ServiceLibrary.CDevice device = new ServiceLibrary.CDevice(advDevice.U32DeviceID);
                // The casts make this a reference comparison, and the CDevice was just created, so
                // it never matches the stored DeviceID. In effect, every non-null selection stores
                // the device and rebuilds the controls.
                if ((object)wndMain.m_gfxFunc.m_builder.advancedDisplaySettings.DeviceID != (object)device)
                {
                    wndMain.m_gfxFunc.m_builder.advancedDisplaySettings.DeviceID = device;
                    // The flag is raised around InitAdvancedDisplayControls so the slider handlers
                    // skip the events caused by loading the new device's values.
                    this.bAdvDisplayInit = true;
                    InitAdvancedDisplayControls(wndMain);
                    this.bAdvDisplayInit = false;
                }
            }
        }
        /// <summary>
        /// Stores the brightness slider value in the shared monitor settings, marks the control
        /// changed for BackupCurrentFlagSettings, and marks the settings modified. The whole
        /// handler is skipped while bAdvDisplayInit is true.
        /// </summary>
        private void sliderBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                // The cast to uint truncates toward zero: a slider value of 42.7 is stored as 42.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.CurValue = (uint)mccssliderBrightness.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.bIsChanged = true;
                // Writing the stored value back snaps the slider to that whole number. If the
                // value differs (42.7 becoming 42), WPF raises ValueChanged again. The re-entered
                // call stores 42 and writes back 42.0, which equals the current value, so no third
                // event follows.
                mccssliderBrightness.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Brightness.CurValue;
                // IsModified is kept on the whole settings object, not per control.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
        /// <summary>
        /// Same steps as the brightness handler, for the contrast slider and the Contrast control.
        /// </summary>
        private void sliderContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                // Truncation works as for brightness: 63.9 is stored as 63.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.CurValue = (uint)mccssliderContrast.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.bIsChanged = true;
                mccssliderContrast.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Contrast.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
        /// <summary>
        /// Tilt handler, with the same guard, truncation and write-back as brightness.
        /// </summary>
        private void sliderTilt_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.CurValue = (uint)mccssliderTilt.Value;
                // BackupCurrentFlagSettings later copies this flag into the backup's Tilt control.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.bIsChanged = true;
                mccssliderTilt.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.Tilt.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
        /// <summary>
        /// Horizontal size handler, following the brightness pattern with mccssliderHorizontalSize.
        /// </summary>
        private void sliderHSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.CurValue = (uint)mccssliderHorizontalSize.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.bIsChanged = true;
                // This write-back raises ValueChanged again only when truncation changed the
                // value.
                mccssliderHorizontalSize.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.HorizontalSize.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
        /// <summary>
        /// Vertical size handler, following the brightness pattern with mccssliderVerticalSize.
        /// </summary>
        private void sliderVSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bAdvDisplayInit)
            {
                // Values below 1 truncate to 0, so 0.6 is stored as 0 and the slider snaps to 0.
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.CurValue = (uint)mccssliderVerticalSize.Value;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.bIsChanged = true;
                mccssliderVerticalSize.Value = (double)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.advMonitorSettings.VerticalSize.CurValue;
                wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.IsModified = true;
            }
        }
    }
}
