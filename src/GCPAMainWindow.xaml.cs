/*
 * Runs the main settings window. The constructor checks the chipset, sends change events from each
 * settings object to the service layer, and applies fonts, width and right-to-left layout taken
 * from localized resources. When the window loads, blades and sub-tabs whose resource label is
 * empty are hidden, and a Win32 message hook is installed. Display, device, resume and custom
 * messages start a 300 ms timer that reinitializes display devices and refreshes profiles. Each
 * blade RadioButton in TopContainer opens the StackPanel that follows it and shows the TabControl
 * held in its Tag. Apply backs up the topology, commits the panels and then keeps or restores them
 * based on a confirmation dialog, while Cancel, Close and OK end the application.
 */
using Intel.GfxUI.Resources.Animations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using WinInterop = System.Windows.Interop;

using GfxUI.HelperClasses;
using GfxUI.Resources.UserControls;
using GfxUI.HelpProvider;
using System.Linq;


namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class GCPAMainWindow : Window
    {
        /// <summary>
        /// Standard Win32 message ids handled by WndProc. A power broadcast only leads to a refresh
        /// when its wParam equals PBT_APMRESUMESUSPEND; other power events are ignored.
        /// </summary>
        const int WM_DISPLAYCHANGE = 0x007E;
        const int WM_DEVICECHANGE = 0x0219;
        const int WM_POWERBROADCAST = 0x0218;
        const int PBT_APMRESUMESUSPEND = 7;

        /// <summary>
        /// Private message id. In WndProc, wParam 0 means lParam carries the tray-icon flag and
        /// wParam 1 means it carries the balloon-notification flag; any other wParam is ignored.
        /// </summary>
        const int WM_PREFERENCESPAGE_CUSTOM_MSG = 0x1729;

        /// <summary>
        /// When one of these two messages arrives, WndProc refreshes the media profile list or the
        /// display profile list so the window matches a profile chosen from the tray.
        /// </summary>
        const int WM_MEDIA_PROFILE_APPLIED_FROM_TRAY = 0x1730;
        const int WM_DISPLAY_PROFILE_APPLIED_FROM_TRAY = 0x1731;
        const int WM_TRAY_CUSTOM_MSG = 0x1989;
        /// <summary>
        /// Handled the same way as a display change in WndProc, but without the IsDCInProcess
        /// guard, so it can start the refresh timer even while a display-change refresh is pending.
        /// </summary>
        const int WM_CUICOMPENSATIONCHANGE = 0x1525;

        /// <summary>
        /// Set when the user declines the switch to the wizard, so that the next Basic or Advanced
        /// selection skips InitDisplayProfiles and keeps unsaved display profile edits. The Basic
        /// and Advanced branches clear it after each use.
        /// </summary>
        static bool bWizardRetain = false;
        public static bool bApply_Wizard = false;

        public delegate void ModeChangedDelegate(object sender, ModeChangedEventArgs e);

        /// <summary>
        /// Started by ProcessDisplayChange with a 300 ms interval set in the Loaded handler, and
        /// stopped on its first tick, so each start gives one call to OnElapsed_RefreshTimer.
        /// </summary>
        DispatcherTimer RefreshTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot timer with a 3000 ms interval set in ReInitDisplayDevices. Its tick stops it
        /// and reinitializes the advanced display tab again after the monitor has had time to
        /// settle.
        /// </summary>
        DispatcherTimer RefreshMCCSTimer = new DispatcherTimer();

        /// <summary>
        /// The TabControl of the blade whose RadioButton was last checked, taken from that button's
        /// Tag. The uncheck handler collapses it, and mode changes compare it with the display and
        /// media tab controls to decide which sub-tabs to reselect.
        /// </summary>
        TabControl currentTab;
        /// <summary>
        /// The running application object, cast to its concrete type in the constructor.
        /// </summary>
        AppLarrabeeControlPanel _theApp;   // private fields
        /// <summary>
        /// Set to this window in the Loaded handler and used as the owner of message boxes in
        /// ReInitDisplayDevices and SubCategoryRadioButton_Checked. It stays null until the window
        /// has loaded.
        /// </summary>
        public static GCPAMainWindow myP = null;
        public Rect rectBalloon;
        public bool bEnableApplyButton = false;
        public gfxFunc m_gfxFunc;

        /// <summary>
        /// True from mouse-down on the resize thumb until mouse-up; window_Widen changes the width
        /// only while it is set.
        /// </summary>
        bool isWiden = false;
        /// <summary>
        /// Set by the first WM_DISPLAYCHANGE and cleared when the refresh tick finishes or throws,
        /// or when the timer fails to start. Further WM_DISPLAYCHANGE messages are dropped in the
        /// meantime.
        /// </summary>
        bool IsDCInProcess = false;
        /// <summary>
        /// Set by OK, Cancel and OnApply, and cleared when OnApply completes normally. While it is
        /// set, preference message 0 is ignored and UpdateDisplayProfiles is told that an apply is
        /// running.
        /// </summary>
        bool bApplyInProgress = false;

        /// <summary>
        /// Holds the sub-tab RadioButton that was most recently unchecked.
        /// </summary>
        RadioButton m_previousSelectedSubCategory = null;

        #region Constructor
        /// <summary>
        /// m_gfxFunc must exist before CreateDelegates runs, because that method subscribes to
        /// objects held by its builder. Named controls such as MinMaxCloseControl can only be used
        /// after InitializeComponent, so event wiring and font setup come after it.
        /// </summary>
        public GCPAMainWindow()
        {
            m_gfxFunc = new gfxFunc();

            //Check if Chipset is supported Chipset. Exit if not supported.
            if (0 == m_gfxFunc.GetChipsetID())
            {
                  Application.Current.Shutdown();
            }

            CreateDelegates();

            InitializeComponent();

            _theApp = (AppLarrabeeControlPanel)Application.Current;

            MinMaxCloseControl.Click_Close += new RoutedEventHandler(MinMaxCloseControl_Click_Close);
            MinMaxCloseControl.Click_Restore += new RoutedEventHandler(MinMaxCloseControl_Click_Restore);
            MinMaxCloseControl.Click_Min += new RoutedEventHandler(MinMaxCloseControl_Click_Min);

            Loaded += new RoutedEventHandler(GCPAMainWindow_Loaded);
            // Finding Custom Font size from Application Resource Dictionary
            // and attaching to Application.        
            Utils.CustomFont m_FontSettings = new Utils.CustomFont();
            double fontValue;
            try
            {
                fontValue = Convert.ToDouble(Utils.LoadResource("FontSizeBlade"));
                m_FontSettings.FontSizeBlade = 0.0 == fontValue ? 15.00 : fontValue;

                fontValue = Convert.ToDouble(Utils.LoadResource("FontSizeTabName"));
                m_FontSettings.FontSizeTabName = 0.0 == fontValue ? 13.00 : fontValue;

                fontValue = Convert.ToDouble(Utils.LoadResource("FontSizeLabel"));
                m_FontSettings.FontSizeLabel = 0.0 == fontValue ? 12.00 : fontValue;
                // This size is fixed and does not come from a resource.
                m_FontSettings.FontSize24 = 24.000;

            }
            catch (Exception)
            {
                m_FontSettings.FontSizeBlade = 15.00;
                m_FontSettings.FontSizeTabName = 13.00;
                m_FontSettings.FontSizeLabel = 12.00;
                m_FontSettings.FontSize24 = 24.000;
            }

            string fontValue_String;
            // Italic is used only when the resource string matches "Italic" exactly, with the same
            // case; any other value gives Normal. Each font family is replaced only when its
            // resource is not empty. If anything here throws, both families are set to fixed
            // fallback fonts.
            try
            {
                fontValue_String = Utils.LoadResource("FontStyleName");
                m_FontSettings.FontStyleName = (0 == string.Compare("Italic", fontValue_String)) ? FontStyles.Italic : FontStyles.Normal;
                if ("" != Utils.LoadResource("FontFamilyGeneral"))
                {
                    m_FontSettings.currentFontFamily = new FontFamily(Utils.LoadResource("FontFamilyGeneral"));
                    if (null == m_FontSettings.currentFontFamily)
                    {
                        m_FontSettings.currentFontFamily = new FontFamily("Calibri");
                    }
                }
                if ("" != Utils.LoadResource("FontFamilySliderValueLabel"))
                {
                    m_FontSettings.SliderValueFontFamily = new FontFamily(Utils.LoadResource("FontFamilySliderValueLabel"));
                    if (null == m_FontSettings.SliderValueFontFamily)
                    {
                        m_FontSettings.SliderValueFontFamily = new FontFamily("Franklin Gothic");
                    }
                }
            }
            catch (Exception)
            {
                m_FontSettings.currentFontFamily = new FontFamily("Calibri");
                m_FontSettings.SliderValueFontFamily = new FontFamily("Franklin Gothic");
            }

            // The window title label comes from a localized resource, so each language build can
            // show its own name.
            tbIntel.Text = Utils.LoadResource("MainWindowApplicationName"); //"Intel Graphics Control Panel";

            // Bindings in the XAML read font sizes, style and families from this CustomFont
            // object, so the values loaded above take effect when this is set.
            this.DataContext = m_FontSettings;

            // When ControlPanelWidth is present, it is clamped to 0..30 and the shadow grid's
            // width changes by that value minus 43. For example, 30 narrows the grid by 13 and 0
            // narrows it by 43. Height shrinks by 40, the background margin is removed and
            // transparency is turned off.
            string m_controlPanelWidth = Utils.LoadResource("ControlPanelWidth");
            if (String.Empty != m_controlPanelWidth)
            {
                int widthValue = 0;

                try
                {
                    widthValue = Convert.ToInt32(m_controlPanelWidth);
                }
                catch (Exception)
                {
                    widthValue = 0;
                }
                if (widthValue < 0)
                {
                    widthValue = 0;
                }
                if (widthValue > 30)
                {
                    widthValue = 30;
                }

                gridShadow.Width += widthValue - 43;
                gridShadow.Height -= 40;

                gridBackground.Margin = new Thickness(0);
                // AllowsTransparency can only be changed before the window is shown, which is why
                // this happens in the constructor and not in Loaded.
                this.AllowsTransparency = false;
            }


            // For Arabic (Saudi Arabia) and Hebrew (Israel) UI cultures, the whole window flows
            // right to left. Each decorative image also gets a horizontal flip (scale -1) about
            // the x centre given as the third argument.
            if ((System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-SA") || (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL"))
            {
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                imgBackgroundL.RenderTransform = new ScaleTransform(-1, 1, 261.000, 0.00);
                imgBackgroundR.RenderTransform = new ScaleTransform(-1, 1, 47.5, 0.00);
                imgBrandingBase.RenderTransform = new ScaleTransform(-1, 1, 115.5, 0.00);
                imgPreviewBase.RenderTransform = new ScaleTransform(-1, 1, 115.5, 0.00);
                imgShadowL.RenderTransform = new ScaleTransform(-1, 1, 264.5, 0.00);
                imgShadowR.RenderTransform = new ScaleTransform(-1, 1, 65.5, 0.00);
            }
            else
            {
                this.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }

            // In Hebrew only, the help-balloon toggle is set back to left to right, even though
            // the rest of the window flows right to left.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                toggleHelpBalloon.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }

            // Apply starts disabled. AnimateApplyButton only sets IsEnabled, and it is enabled
            // later through the AnimateApply event.
            AnimateApplyButton(System.Windows.Visibility.Collapsed);
        }

        #endregion

        /// <summary>
        /// Each settings object held by the builder reports its changes through StatesChanged,
        /// which forwards the object to the service layer. The AC and DC power objects share one
        /// delegate. The static ApplyAnimationBase.AnimateApply event enables or disables Apply
        /// through AnimateApplyButton.
        /// </summary>
        private void CreateDelegates()
        {
            //	Working delegate for Display...
            DisplaySettings.StateChangedDelegate dispSettingsChanged = new DisplaySettings.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.DisplaySettings.StatesChanged += dispSettingsChanged;

            ApplyAnimationBase.ApplyAnimationDelegate applyAnimationDelegate = new ApplyAnimationBase.ApplyAnimationDelegate(AnimateApplyButton);
            ApplyAnimationBase.AnimateApply += applyAnimationDelegate;

            CRotationScalingData.StateChangedDelegate rotaScalingStateChanged = new CRotationScalingData.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.DisplaySettings.RotationScalingData.StatesChanged += rotaScalingStateChanged;


            ThreeDSettings.StateChangedDelegate threeDSettingsStateChanged = new ThreeDSettings.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.myThreeD.StatesChanged += threeDSettingsStateChanged;

            CPower.StateChangedDelegate powerStateChanged = new CPower.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.powerSettingsDC.StatesChanged += powerStateChanged;

            m_gfxFunc.m_builder.powerSettingsAC.StatesChanged += powerStateChanged;

            CInformation.StateChangedDelegate infoStateChanged = new CInformation.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.infoSettings.StatesChanged += infoStateChanged;
            CMediaSettings.StateChangedDelegate mediaStateChanged = new CMediaSettings.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.mediaSettingsInstance.StatesChanged += mediaStateChanged;

            HotKeySettings.StateChangedDelegate hkeyStateChanged = new HotKeySettings.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.hkeySettings.StatesChanged += hkeyStateChanged;

            CAdvancedDisplaySettings.StateChangedDelegate advDispStateChanged = new CAdvancedDisplaySettings.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.advancedDisplaySettings.StatesChanged += advDispStateChanged;

            CProfilesList.StateChangedDelegate profilesListStateChanged = new CProfilesList.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.profilesList.StatesChanged += profilesListStateChanged;

            CProfilesData.StateChangedDelegate profilesStateChanged = new CProfilesData.StateChangedDelegate(StatesChanged);
            m_gfxFunc.m_builder.profilesData.StatesChanged += profilesStateChanged;
        }

        /// <summary>
        /// aService is passed by reference, so callServiceLayer may replace it. Only this method's
        /// parameter changes; the object held by the caller is unaffected.
        /// </summary>
        public void StatesChanged(object aService)
        {

            m_gfxFunc.callServiceLayer(ref aService);
        }

        /// <summary>
        /// DragMove requires the left mouse button to be down, which holds here because this
        /// handler runs on left-button press.
        /// </summary>
        private void DragRect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Drag window - do nothing but drag.
            DragMove();
        }

        /// <summary>
        /// Restores the mode combo after the user declines the wizard. The previous mode is kept
        /// only if its localized name exists; otherwise a fallback is chosen. For example, a
        /// previous mode of Advanced with an empty AdvancedApplicationMode string becomes Basic.
        /// With no previous mode, the result is Basic, or Advanced when the Basic name is empty.
        /// </summary>
        public void setcomboappmode_exitingwizard()
        {
            if (AppLarrabeeControlPanel.previousappMode == null)
            {
                AppLarrabeeControlPanel.appMode = AppMode.Basic;
                if (Utils.LoadResource("BasicApplicationMode").Equals(""))
                {
                    AppLarrabeeControlPanel.appMode = AppMode.Advanced;
                }
                AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
            }
            else
            {
                if (((AppMode)AppLarrabeeControlPanel.previousappMode) == AppMode.Basic && Utils.LoadResource("BasicApplicationMode").Equals(""))
                {
                    AppLarrabeeControlPanel.appMode = AppMode.Advanced;
                    AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                }
                else if ((AppMode)AppLarrabeeControlPanel.previousappMode == AppMode.Advanced && Utils.LoadResource("AdvancedApplicationMode").Equals(""))
                {
                    AppLarrabeeControlPanel.appMode = AppMode.Basic;
                    AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                }
                else if ((AppMode)AppLarrabeeControlPanel.previousappMode == AppMode.Wizard && Utils.LoadResource("WizardApplicationMode").Equals(""))
                {
                    AppLarrabeeControlPanel.appMode = AppMode.Basic;
                    AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                }
                else
                {
                    AppLarrabeeControlPanel.appMode = (AppMode)AppLarrabeeControlPanel.previousappMode;
                }
            }

            // The combo items are the localized mode names, so selecting by the same resource
            // string picks the matching entry.
            if (AppLarrabeeControlPanel.appMode != null)
                switch ((AppMode)AppLarrabeeControlPanel.appMode)
                {
                    case AppMode.Basic: { comboAppMode.SelectedItem = Utils.LoadResource("BasicApplicationMode"); } break;
                    case AppMode.Advanced: { comboAppMode.SelectedItem = Utils.LoadResource("AdvancedApplicationMode"); } break;
                    case AppMode.Wizard: { comboAppMode.SelectedItem = Utils.LoadResource("WizardApplicationMode"); } break;
                }

        }
        /// <summary>
        /// Maps the selected combo text back to a mode; if no name matches, appMode keeps its
        /// value. Advanced fades in the optional sub-tabs whose resources exist. Basic fades them
        /// all out and moves the selection off any hidden sub-tab. Wizard asks for confirmation
        /// when changes are pending, then reverts everything and starts the wizard.
        /// </summary>
        private void comboAppmode_SelectionChanged(object sender, RoutedEventArgs e)
        {

            if (comboAppMode.SelectedItem.Equals(Utils.LoadResource("BasicApplicationMode")))
            {
                AppLarrabeeControlPanel.appMode = AppMode.Basic;
            }
            else if (comboAppMode.SelectedItem.Equals(Utils.LoadResource("AdvancedApplicationMode")))
            {
                AppLarrabeeControlPanel.appMode = AppMode.Advanced;
            }
            else if (comboAppMode.SelectedItem.Equals(Utils.LoadResource("WizardApplicationMode")))
            {
                AppLarrabeeControlPanel.appMode = AppMode.Wizard;
            }

            if (AppLarrabeeControlPanel.appMode == AppMode.Advanced)
            {
                //this ensures that if Custom res tab is available it is not removed, just becomes hidow
                if (Utils.LoadResource("MainWindowDisplayCustomModes").Equals(""))
                {
                    Animations.Fader(tabCustomModes, System.Windows.Visibility.Collapsed);
                }
                else
                {
                    Animations.Fader(tabCustomModes, System.Windows.Visibility.Visible);
                }
                if (Utils.LoadResource("MCCSTVSettings").Equals(""))
                {
                    Animations.Fader(rbDispAdvanced, System.Windows.Visibility.Collapsed);
                }
                else
                {
                    Animations.Fader(rbDispAdvanced, System.Windows.Visibility.Visible);
                }
                //Media panel - if these features are available, just becomes hiddent, not removed
                if (!Utils.LoadResource("MainWindowMediaImageEnhancement").Equals(""))
                {
                    Animations.Fader(tabcontrolMediaImageEnhancement, System.Windows.Visibility.Visible);
                }
                if (!Utils.LoadResource("MainWindowMediaImageScaling").Equals(""))
                {
                    Animations.Fader(tabcontrolMediaImageScaling, System.Windows.Visibility.Visible);
                }
                if (!Utils.LoadResource("MainWindowMediaGamutMapping").Equals(""))
                {
                    Animations.Fader(tabcontrolMediaImageGamut, System.Windows.Visibility.Visible);
                }

                AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                // Skipped right after a declined wizard switch, so display profile edits made
                // before the prompt are not reloaded and lost.
                if (!bWizardRetain)
                {
                    tabcontrolDisplaySettings.InitDisplayProfiles();
                }

                bWizardRetain = false;
                AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;

                // Passes the same argument that SubCategoryRadioButton_Checked uses when the color
                // tab is selected, so the color preview stays consistent after the mode change.
                if ((tabcontrolDisplaySettings == currentTab) && (tabDisplayColor != null))
                {
                    if (tabDisplayColor.IsChecked == true)
                    {
                        tabcontrolDisplaySettings.UpdateColorPreviewVisibility(false);
                    }


                }

                return;
            }
            else if (AppLarrabeeControlPanel.appMode == AppMode.Basic)
            {
                Animations.Fader(tabCustomModes, System.Windows.Visibility.Collapsed);
                Animations.Fader(rbDispAdvanced, System.Windows.Visibility.Collapsed);
                Animations.Fader(tabcontrolMediaImageEnhancement, System.Windows.Visibility.Collapsed);
                Animations.Fader(tabcontrolMediaImageScaling, System.Windows.Visibility.Collapsed);
                Animations.Fader(tabcontrolMediaImageGamut, System.Windows.Visibility.Collapsed);

                AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                // Basic mode hides image enhancement, scaling and gamut, so an open media blade is
                // moved to the basic color tab, which stays visible.
                if (tabcontrolMediaSettings == currentTab)
                {
                    tabcontrolMediaBasicColor.IsChecked = true;
                }

                if (tabcontrolDisplaySettings == currentTab)
                {
                    // If the display blade is open on a tab that Basic mode hides (custom modes or
                    // monitor/TV), selection falls back to the resolution tab.
                    if (tabCustomModes != null)
                    {
                        if (tabCustomModes.IsChecked == true)
                        {
                            tabDisplayResolution.IsChecked = true;
                        }
                    }
                    if (rbDispAdvanced != null)
                    {
                        if (rbDispAdvanced.IsChecked == true)
                        {
                            
                            tabDisplayResolution.IsChecked = true;
                            
                        }
                    }
                    if (tabDisplayColor != null)
                    {
                        if (tabDisplayColor.IsChecked == true)
                        {
                            tabcontrolDisplaySettings.UpdateColorPreviewVisibility(false);
                        }


                    }
                }

                if (!bWizardRetain)
                {
                    tabcontrolDisplaySettings.InitDisplayProfiles();
                }

                bWizardRetain = false;
                AppLarrabeeControlPanel.previousappMode = AppLarrabeeControlPanel.appMode;
                return;
            }
            else if (AppLarrabeeControlPanel.appMode == AppMode.Wizard)
            {

                // Starts as Ok, so when Apply is disabled (nothing pending) no dialog is shown and
                // the switch goes ahead.
                GfxMessageBoxResult result = GfxMessageBoxResult.Ok;

                if (btnApply.IsEnabled == true)
                {
                    result = GfxMessageBoxControl
                        .ShowDialogMe(
                             this,
                             WindowStartupLocation.CenterOwner,
                             Utils.LoadResource("SwitchToWizardWarningMessage"),
                             Utils.LoadResource("ApplicationName"),
                             GfxMessageBoxImage.Warning,
                             GfxMessageBoxButton.YesNo, false, 0);
                    // Declining keeps the pending changes: bWizardRetain stops the next mode
                    // selection from reloading display profiles, and the combo is set back to the
                    // earlier mode.
                    if (result == GfxMessageBoxResult.No)
                    {
                        bWizardRetain = true;
                        setcomboappmode_exitingwizard();
                    }
                }


                
                // Reached when nothing was pending or the user accepted the warning. The window is
                // hidden, pending edits on each panel are reverted, the devices are reloaded and
                // Apply is disabled before the wizard window takes over.
                if (btnApply.IsEnabled == false || result == GfxMessageBoxResult.Yes){
                    //hide the main control panel window
                    this.Hide();
                    bWizardRetain = false;

                    // Code to revert to basic mode BEFORE starting wizard
                    tabcontrolDisplaySettings.OnCancel();
                    tabcontrolMediaSettings.HideLivePreviewWindow();
                    tabcontrolDisplaySettings.UpdateColorPreviewVisibility(true);
                    tabcontrolThreeDSettings.OnCancel();
                    tabcontrolPowerSettings.RestoreSettings();
                    tabcontrolAdvancedDisplay.OnAdvancedDisplayCancel();
                    tabcontrolDisplaySettings.UpdateProfilesComboOnSwitchToWizard();
                    tabcontrolMediaSettings.UpdateProfilesComboOnSwitchToWizard();
                    ReInitDisplayDevices();
                    AnimateApplyButton(System.Windows.Visibility.Collapsed);
                    AppLarrabeeControlPanel.GetWizardFrameworkWindow.StartWizardFromUI();

                }
                
                return;
            }
        }


        private void MinMaxCloseControl_Click_Min(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// Toggles between maximized and normal; any other state, such as minimized, goes to
        /// maximized.
        /// </summary>
        private void MinMaxCloseControl_Click_Restore(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }
            else
            {
                this.WindowState = WindowState.Maximized;
            }
        }
        /// <summary>
        /// Closing from the caption control discards pending changes through OnCancel, which also
        /// writes the launch mode and ends the application.
        /// </summary>
        private void MinMaxCloseControl_Click_Close(object sender, RoutedEventArgs e)
        {
            OnCancel();
            Application.Current.Shutdown();
        }
        private void window_initiateWiden(object sender, MouseEventArgs e)
        {
            isWiden = true;
        }
        /// <summary>
        /// The thumb captures the mouse so that move events keep arriving after the cursor leaves
        /// it. The new width is the cursor's x position in the window plus 5; for example, x = 700
        /// gives 705. A width of zero or less is ignored.
        /// </summary>
        private void window_Widen(object sender, MouseEventArgs e)
        {
            Rectangle thumb = (Rectangle)sender;

            if (isWiden == true)
            {
                //allow functionality as long as user is still dragging.
                thumb.CaptureMouse();
                double newWindowWidth = e.GetPosition(this).X + 5;
                if (newWindowWidth > 0)
                    this.Width = newWindowWidth;
            }
        }
        /// <summary>
        /// Clears the flag and releases the capture taken in window_Widen, so later mouse moves no
        /// longer resize the window.
        /// </summary>
        private void window_endWiden(object sender, MouseEventArgs e)
        {
            isWiden = false;
            Rectangle thumb = (Rectangle)sender;
            thumb.ReleaseMouseCapture();
        }

        /// <summary>
        /// Runs once the window is shown. It publishes the window through myP, fills the mode
        /// combo, labels each blade and sub-tab from resources (hiding those with empty labels),
        /// sets up help balloons, hooks WndProc and prepares both refresh timers.
        /// </summary>
        void GCPAMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            myP = this;

            Title = "Intel(R) Graphics and Media Control Panel";


            // init combo box 
            String str_appMode = Utils.LoadResource("BasicApplicationMode");
            if (!str_appMode.Equals(""))
            {
                comboAppMode.Items.Add(str_appMode);
            }
            str_appMode = Utils.LoadResource("AdvancedApplicationMode");
            if (!str_appMode.Equals(""))
            {
                comboAppMode.Items.Add(str_appMode);
            }
            str_appMode = Utils.LoadResource("WizardApplicationMode");
            if (!str_appMode.Equals(""))
            {
                comboAppMode.Items.Add(str_appMode);
            }
            if (AppLarrabeeControlPanel.appMode != null)
                switch ((AppMode)AppLarrabeeControlPanel.appMode)
                {
                    case AppMode.Basic: { comboAppMode.SelectedItem = Utils.LoadResource("BasicApplicationMode"); } break;
                    case AppMode.Advanced: { comboAppMode.SelectedItem = Utils.LoadResource("AdvancedApplicationMode"); } break;
                    case AppMode.Wizard: { comboAppMode.SelectedItem = Utils.LoadResource("WizardApplicationMode"); } break;
                }

            // The media blade starts visible. The visibility checks below hide it when its
            // features are not offered.
            VideoTab.Visibility = System.Windows.Visibility.Visible;

            // Counts display sub-tabs hidden for empty labels. If all five are gone, or the
            // blade's own label is empty, the blade button and its panel are collapsed. The same
            // counter is reset and reused for the media and tools blades.
            UInt32 dwRemovedVisibleTabs = 0;
            tabDisplayDevices.Content = Utils.LoadResource("MainWindowDisplayDevices");
            if (tabDisplayDevices.Content.Equals(""))
            {
                tabDisplayDevices.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabDisplayResolution.Content = Utils.LoadResource("MainWindowDisplayResolution");
            if (tabDisplayResolution.Content.Equals(""))
            {
                tabDisplayResolution.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabDisplayColor.Content = Utils.LoadResource("MainWindowDisplayColor");
            if (tabDisplayColor.Content.Equals(""))
            {
                tabDisplayColor.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabCustomModes.Content = Utils.LoadResource("MainWindowDisplayCustomModes");
            if (tabCustomModes.Content.Equals(""))
            {
                tabCustomModes.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            rbDispAdvanced.Content = Utils.LoadResource("MCCSTVSettings");
            if (rbDispAdvanced.Content.Equals(""))
            {
                rbDispAdvanced.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            radioControlDisplaySettings.Content = Utils.LoadResource("MainWindowDisplay");
            if (radioControlDisplaySettings.Content.Equals("") || (dwRemovedVisibleTabs == 5))
            {
                radioControlDisplaySettings.Visibility = System.Windows.Visibility.Collapsed;
                StackPanelDisplaySettings.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Initialize 3d settings
            Boolean bThreeDSupported = true;
            // When the rendering check on m_gfxFunc returns true, the 3D blade is hidden, and the
            // media blade below is hidden as well.
            if (true == m_gfxFunc.IsATIRendering())
                bThreeDSupported = false;

            radiocontrolThreeDSettings.Content = Utils.LoadResource("MainWindowThreeD");
            if (radiocontrolThreeDSettings.Content.Equals("") || (!bThreeDSupported))
            {
                radiocontrolThreeDSettings.Visibility = System.Windows.Visibility.Collapsed;
                StackPanelThreeDSettings.Visibility = System.Windows.Visibility.Collapsed;
            }


            //Code currently only supporting 3d control panel tab.  Slightly involved code may need to be altered if 
            //these additional tabs ever become available.
            tabcontrol3DGlobalSettings.Visibility = System.Windows.Visibility.Collapsed;

            // Initialize Media settings
            dwRemovedVisibleTabs = 0;





            // Media counter: scaling, enhancement and basic color are counted, so all three
            // missing (a count of 3) hides the media blade. Gamut is left out of the count, so
            // only its own tab is hidden.
            tabcontrolMediaImageScaling.Content = Utils.LoadResource("MainWindowMediaImageScaling");
            if (tabcontrolMediaImageScaling.Content.Equals(""))
            {
                tabcontrolMediaImageScaling.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabcontrolMediaImageEnhancement.Content = Utils.LoadResource("MainWindowMediaImageEnhancement");
            if (tabcontrolMediaImageEnhancement.Content.Equals(""))
            {
                tabcontrolMediaImageEnhancement.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabcontrolMediaImageGamut.Content = Utils.LoadResource("MainWindowMediaGamutMapping");
            if (tabcontrolMediaImageGamut.Content.Equals(""))
            {
                tabcontrolMediaImageGamut.Visibility = System.Windows.Visibility.Collapsed;
                //Don't increment and don't hide the parent panel for Gamut mapping 
                //we just want to hide its tab
            }

            tabcontrolMediaBasicColor.Content = Utils.LoadResource("MainWindowMediaBasicColor");
            if (tabcontrolMediaBasicColor.Content.Equals(""))
            {
                tabcontrolMediaBasicColor.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            VideoTab.Content = Utils.LoadResource("MainWindowMedia");

            if (VideoTab.Content.Equals("") || (dwRemovedVisibleTabs == 3) || (!bThreeDSupported))
            {
                VideoTab.Visibility = System.Windows.Visibility.Collapsed;
                StackPanelVideoTab.Visibility = System.Windows.Visibility.Collapsed;
            }

            PowerTab.Content = Utils.LoadResource("MainWindowPower");

            // The power blade appears only when its label exists and the AC power settings report
            // a mobile chipset.
            if (PowerTab.Content.Equals("") || (!m_gfxFunc.m_builder.powerSettingsAC.bIsChipsetMobile))
            {
                PowerTab.Visibility = System.Windows.Visibility.Collapsed;
                StackPanelPowerTab.Visibility = System.Windows.Visibility.Collapsed;
            }


            // Tools counter: the blade is hidden when its label is empty or when all four tool
            // tabs are hidden (a count of 4).
            dwRemovedVisibleTabs = 0;
            tabcontrolHotkeys.Content = Utils.LoadResource("MainWindowToolsHotkeys");
            if (tabcontrolHotkeys.Content.Equals(""))
            {
                tabcontrolHotkeys.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabcontrolInformationCenter.Content = Utils.LoadResource("MainWindowToolsInformationCenter");
            if (tabcontrolInformationCenter.Content.Equals(""))
            {
                tabcontrolInformationCenter.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabcontrolHelpSupport.Content = Utils.LoadResource("MainWindowToolsHelpSupport");
            if (tabcontrolHelpSupport.Content.Equals(""))
            {
                tabcontrolHelpSupport.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            tabcontrolPreferences.Content = Utils.LoadResource("MainWindowToolsPreferences");
            if (tabcontrolPreferences.Content.Equals(""))
            {
                tabcontrolPreferences.Visibility = System.Windows.Visibility.Collapsed;
                dwRemovedVisibleTabs = dwRemovedVisibleTabs + 1;
            }

            radiobuttonToolsBlade.Content = Utils.LoadResource("MainWindowTools");
            if (radiobuttonToolsBlade.Content.Equals("") || (dwRemovedVisibleTabs == 4))
            {
                radiobuttonToolsBlade.Visibility = System.Windows.Visibility.Collapsed;
                StackPanelToolsBlade.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Keyboard focus starts on OK, so Enter activates it, but only when OK has a label.
            btnOK.Content = Utils.LoadResource("OK");
            if (!btnOK.Content.Equals(""))
            {
                Keyboard.Focus(btnOK);
            }
            btnCancel.Content = Utils.LoadResource("Cancel");
            btnApply.Content = Utils.LoadResource("Apply");

            InitializeToolTipForMainScreen();

            // Set here, before any blade is opened, telling the advanced display control that it
            // may initialize.
            tabcontrolAdvancedDisplay.bAdvDisplayInit = true;
            // For WndProc 
            HwndSource source = PresentationSource.FromVisual((Visual)sender) as HwndSource;
            source.AddHook(new HwndSourceHook(WndProc));

            RefreshTimer.Interval = new TimeSpan(TimeSpan.TicksPerMillisecond * 300);
            RefreshTimer.Tick += new EventHandler(OnElapsed_RefreshTimer);
            RefreshMCCSTimer.Tick += new EventHandler(OnElapsed_RefreshMCCSTimer);

            // If a window with the given class name and title exists, a fixed message is posted to
            // it with both parameters set to zero.
            System.IntPtr lHwnd_Parent = Win32API.NativeMethods.FindWindowW("igfxtrayClass", "igfxtrayWindow");
            if (System.IntPtr.Zero != lHwnd_Parent)
            {
                Win32API.NativeMethods.PostMessageW((int)lHwnd_Parent, 32892, 0, 0);
            }

            int lMessageID = Win32API.NativeMethods.RegisterWindowMessageW("GFXUI_PREFERENCE_PAGE");
        }

        /// <summary>
        /// Returns IntPtr.Zero and never sets handled, so every message still goes on to default
        /// processing after the work done here.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // WM_DEVICECHANGE is processed for ATI ZDTs
                // as ATI sends only 1 WM_DISPLAYCHANGE message when
                // it brings up another ATI ZDT driven display in ATI mode.
                case WM_DISPLAYCHANGE:
                    {
                        // Invalidate all the Display Caps
                    Win32API.InvalidateRect(hwnd, System.IntPtr.Zero, false);
                            if (IsDCInProcess)
                                break;
						
                        IsDCInProcess = true;
                        ProcessDisplayChange();
                    } break;

                case WM_CUICOMPENSATIONCHANGE:
                    {
                        ProcessDisplayChange();
                    } break;
                case WM_DEVICECHANGE:
                    {
                        // Invalidate all the Display Caps
                        ProcessDisplayChange();
                    } break;

                case WM_POWERBROADCAST:
                    {
                        if (PBT_APMRESUMESUSPEND == wParam.ToInt32())
                            ProcessDisplayChange();
                    } break;
                case WM_PREFERENCESPAGE_CUSTOM_MSG:
                    {
                        int lCUIFlags;
                        switch (wParam.ToInt32())
                        {
                            // Ignored while an apply is in progress. A non-zero lParam turns the
                            // tray-icon flag on (Convert.ToBoolean of an int is true for
                            // non-zero). Preferences are then reread from the registry, and both
                            // the current and backup values on the Tools tab are refreshed, so
                            // Cancel does not undo a change made outside this window.
                            case 0:
                                {
                                    if (true == bApplyInProgress)
                                        break;

                                    lCUIFlags = lParam.ToInt32();
                                    m_gfxFunc.m_builder.preferences.bShowTrayIcon = Convert.ToBoolean(lCUIFlags);
                                    m_gfxFunc.m_builder.preferences.getPreferencesRegistryValues();
                                    tabTools.updatePreferences();
                                    tabTools.updateBckupPreferences();
                                } break;
                            // Sets the balloon-notification flag from lParam in the same way
                            // (non-zero means true). This case runs even during an apply and does
                            // not reread the registry.
                            case 1:
                                {
                                    lCUIFlags = lParam.ToInt32();
                                    m_gfxFunc.m_builder.preferences.bEnableBalloonNotification = Convert.ToBoolean(lCUIFlags);
                                    tabTools.updatePreferences();
                                    tabTools.updateBckupPreferences();
                                } break;
                            default:
                                break;
                        }
                    } break;

                case WM_MEDIA_PROFILE_APPLIED_FROM_TRAY:
                    {
                        tabcontrolMediaSettings.UpdateMediaProfilesOnApplyFromDTCM();
                    } break;

                case WM_DISPLAY_PROFILE_APPLIED_FROM_TRAY:
                    {
                        tabcontrolDisplaySettings.UpdateDisplayProfilesOnApplyFromDTCM();
                    } break;

            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Only starts the timer; the actual refresh happens on its tick. If starting throws,
        /// IsDCInProcess is cleared so later display changes are not blocked forever.
        /// </summary>
        public void ProcessDisplayChange()
        {
            try
            {
                RefreshTimer.Start();
            }
            catch (Exception)
            {
                IsDCInProcess = false;
            }
        }



        /// <summary>
        /// The timer is stopped first, so it fires once per start. Devices are reloaded before the
        /// display profiles and live preview are refreshed. The media profile list is rebuilt only
        /// when the media blade is open. IsDCInProcess is cleared on both success and exception.
        /// </summary>
        public void OnElapsed_RefreshTimer(object sender, EventArgs eArgs)
        {

            try
            {
                RefreshTimer.Stop();
                ReInitDisplayDevices();
                tabcontrolDisplaySettings.UpdateDisplayProfiles(bApplyInProgress);
                tabcontrolMediaSettings.UpdateLivePreviewWindowOnResolutionChange();
                if (VideoTab.IsChecked == true)
                    tabcontrolMediaSettings.UpdateMediaProfileList();
                IsDCInProcess = false;

            }
            catch (Exception)
            {
                IsDCInProcess = false;
            }
        }

        /// <summary>
        /// Shows a wait cursor while it works. It clears the current aspect option and custom X/Y
        /// scaling for four rotation/scaling entries (indexes 0 to 3), then rebuilds the device
        /// controls. In Advanced mode, with the monitor/TV tab open, it also shows a message box,
        /// reinitializes that tab and starts the 3 s timer to reinitialize it again.
        /// </summary>
        internal void ReInitDisplayDevices()
        {
            Cursor prevCursorValue = Cursor;
            Cursor = System.Windows.Input.Cursors.Wait;
            System.Windows.Input.Mouse.OverrideCursor = Cursor;
            for (int i = 0; i < 4; ++i)
            {
                m_gfxFunc.m_builder.DisplaySettings.RotationScalingData.RotationScaling[i].Scaling.u32CurrentAspectOption = 0;
                m_gfxFunc.m_builder.DisplaySettings.RotationScalingData.RotationScaling[i].Scaling.customScalingX.u32CustomActionCurrent = 0;
                m_gfxFunc.m_builder.DisplaySettings.RotationScalingData.RotationScaling[i].Scaling.customScalingY.u32CustomActionCurrent = 0;
            }
            tabcontrolDisplaySettings.InitDeviceControls();

            if (AppLarrabeeControlPanel.appMode == AppMode.Advanced)
            {
                if ((tabcontrolDisplaySettings == currentTab) && (rbDispAdvanced != null) && (rbDispAdvanced.IsChecked == true))
                {
                    RefreshMCCSTimer.Interval = new TimeSpan(TimeSpan.TicksPerMillisecond * 3000);
                    // Errors from starting the timer or showing the message box are ignored, so
                    // the advanced tab is still initialized immediately after.
                    try
                    {
                        RefreshMCCSTimer.Start();
                        GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, Utils.LoadResource("MCCSTimerMessage"), Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Info, GfxMessageBoxButton.None, true, 5);
                    }
                    catch (Exception)
                    {
                    }
                    tabcontrolAdvancedDisplay.InitAdvancedDisplayTab();
                }
            }


            if (radiobuttonToolsBlade.IsChecked == true)
            {
                tabTools.InitSystemInfo();
            }

            // Restores the cursor that was saved on entry and lifts the global override.
            Cursor = prevCursorValue;
            System.Windows.Input.Mouse.OverrideCursor = Cursor;
        }

        /// <summary>
        /// Stops its timer first, so this runs once per start; any error while reinitializing the
        /// advanced display tab is ignored.
        /// </summary>
        public void OnElapsed_RefreshMCCSTimer(object sender, EventArgs eArgs)
        {

            try
            {
                RefreshMCCSTimer.Stop();
                tabcontrolAdvancedDisplay.InitAdvancedDisplayTab();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks the first visible RadioButton in TopContainer, makes its Tag the current tab, and
        /// unchecks all the other blade buttons. It then rereads the preferences and loads them
        /// into both the backup and the current state of the Tools tab.
        /// </summary>
        public void SetInitialBladesState()
        {
            bool visibleRadioButtonFound = false;

            foreach (object childObj in TopContainer.Children)
            {
                if (childObj is RadioButton)
                {
                    //Initialize
                    if (visibleRadioButtonFound == false)
                    {
                        if (((RadioButton)childObj).IsVisible == true)
                        {
                            ((RadioButton)childObj).IsChecked = true;
                            visibleRadioButtonFound = true;
                            currentTab = (TabControl)((RadioButton)childObj).Tag;
                        }
                        else
                        {
                            ((RadioButton)childObj).IsChecked = false;
                        }
                    }
                    else
                    {
                        ((RadioButton)childObj).IsChecked = false;
                    }
                }
            }

            m_gfxFunc.m_builder.preferences.getPreferencesRegistryValues();
            tabTools.updateBckupPreferences();
            tabTools.updatePreferences();
        }

        /// <summary>
        /// Each listed control shows its help balloon on mouse enter and hides it on mouse leave.
        /// The balloon text is attached from a localized resource key.
        /// </summary>
        void InitializeToolTipForMainScreen()
        {
            #region MinMax close controls section
            MinMaxCloseControl.minimize_button.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            MinMaxCloseControl.minimize_button.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            MinMaxCloseControl.close_button.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            MinMaxCloseControl.close_button.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion

            #region Settings Panes section
            #region Display
            radioControlDisplaySettings.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            radioControlDisplaySettings.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabDisplayResolution.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabDisplayResolution.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabDisplayColor.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabDisplayColor.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            tabDisplayDevices.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabDisplayDevices.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            tabCustomModes.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabCustomModes.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            rbDispAdvanced.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            rbDispAdvanced.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion
            #region ThreeD
            radiocontrolThreeDSettings.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            radiocontrolThreeDSettings.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            tabcontrol3DGlobalSettings.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrol3DGlobalSettings.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion

            #region Media
            VideoTab.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            VideoTab.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolMediaBasicColor.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolMediaBasicColor.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolMediaImageEnhancement.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolMediaImageEnhancement.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolMediaImageScaling.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolMediaImageScaling.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolMediaImageGamut.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolMediaImageGamut.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion
            #region PowerMgmt
            PowerTab.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            PowerTab.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion

            #region Options
            radiobuttonToolsBlade.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            radiobuttonToolsBlade.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolHotkeys.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolHotkeys.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            tabcontrolInformationCenter.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolInformationCenter.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolHelpSupport.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolHelpSupport.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            tabcontrolPreferences.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            tabcontrolPreferences.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion

            #endregion
            #region Main buttons
            toggleHelpBalloon.Click += Utils.Click_HelpBalloon_Handler;
            toggleHelpBalloon.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            toggleHelpBalloon.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            btnOK.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            btnOK.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            btnCancel.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            btnCancel.MouseLeave += Utils.Disable_HelpBalloon_Handler;

            btnApply.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            btnApply.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion

            #region Help texts
            HelpAttachedProperties.SetHelpText(MinMaxCloseControl.minimize_button, Utils.LoadResource("TT_Main_Minimize_Button"));
            HelpAttachedProperties.SetHelpText(MinMaxCloseControl.close_button, Utils.LoadResource("TT_Main_Close_Button"));

            HelpAttachedProperties.SetHelpText(radioControlDisplaySettings, Utils.LoadResource("TT_Display_Blade_Summary"));
            HelpAttachedProperties.SetHelpText(tabDisplayResolution, Utils.LoadResource("TT_Display_General_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabDisplayColor, Utils.LoadResource("TT_Display_ColorEnhance_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabDisplayDevices, Utils.LoadResource("TT_Display_MultipleDisplays_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabCustomModes, Utils.LoadResource("TT_Display_Custom_Resolutions_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(rbDispAdvanced, Utils.LoadResource("TT_Display_MonitorTV_Tab_Summary"));

            HelpAttachedProperties.SetHelpText(radiocontrolThreeDSettings, Utils.LoadResource("TT_3D_Blade_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrol3DGlobalSettings, Utils.LoadResource("TT_3D_Global_Tab_Summary_IGX"));

            HelpAttachedProperties.SetHelpText(VideoTab, Utils.LoadResource("TT_Media_Blade_Summary_IGX"));
            HelpAttachedProperties.SetHelpText(tabcontrolMediaBasicColor, Utils.LoadResource("TT_Video_ColorEnhance_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolMediaImageEnhancement, Utils.LoadResource("TT_Video_ImageEnhance_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolMediaImageScaling, Utils.LoadResource("TT_Video_ImageScaling_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolMediaImageGamut, Utils.LoadResource("TT_Video_GamutMapping_Tab_Summary"));

            HelpAttachedProperties.SetHelpText(PowerTab, Utils.LoadResource("TT_PowerMgt_Blade_Summary"));

            HelpAttachedProperties.SetHelpText(radiobuttonToolsBlade, Utils.LoadResource("TT_Options_Blade_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolHotkeys, Utils.LoadResource("TT_Options_HotKey_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolInformationCenter, Utils.LoadResource("TT_Options_InfoCenter_Tab_Summary"));
            HelpAttachedProperties.SetHelpText(tabcontrolHelpSupport, Utils.LoadResource("TT_Options_HelpSupport_Tab_Summary_IGX"));
            HelpAttachedProperties.SetHelpText(tabcontrolPreferences, Utils.LoadResource("TT_Options_Preferences_Tab_Summary"));

            HelpAttachedProperties.SetHelpText(toggleHelpBalloon, Utils.LoadResource("TT_Main_Tooltips_OnOff_Button"));
            HelpAttachedProperties.SetHelpText(btnOK, Utils.LoadResource("TT_Main_OK_Button"));
            HelpAttachedProperties.SetHelpText(btnCancel, Utils.LoadResource("TT_Main_Cancel_Button"));
            HelpAttachedProperties.SetHelpText(btnApply, Utils.LoadResource("TT_Main_Apply_Button"));

            HelpAttachedProperties.SetHelpText(comboAppMode, Utils.LoadResource("TT_Main_User_Mode_Menu"));
            comboAppMode.MouseEnter += Utils.Enable_HelpBalloon_Handler;
            comboAppMode.MouseLeave += Utils.Disable_HelpBalloon_Handler;
            #endregion
        }
        #region Event Handlers for our UI controls
        /// <summary>
        /// Collapses currentTab instead of the sender's own Tag, and also hides the advanced
        /// display control when the display blade is the one closing. The sender's sibling
        /// StackPanel is then animated shut.
        /// </summary>
        private void radioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            StackPanel theSiblingToBeClosed = GetSiblingStackPanelofElement(sender);
            //Just need to animate closed panel here.  animation for opened panel will be handled
            //by the radiobutton that opens the panel

            RadioButton theSender = sender as RadioButton;
            if (theSender.Tag is TabControl)
            {
                currentTab.Visibility = System.Windows.Visibility.Collapsed;
                if (tabcontrolDisplaySettings == currentTab)
                {
                    tabcontrolAdvancedDisplay.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            AnimateStackPanelClosed(theSiblingToBeClosed);
        }


        /// <summary>
        /// Turns off tab stops on all listed sub-tabs, then turns them back on only for the blade
        /// named by tabName, so keyboard Tab moves only through the open blade's sub-tabs. Names
        /// outside the switch leave them all off.
        /// </summary>
        private void EnableTabStop(Utils.eTabNames tabName)
        {
            tabDisplayResolution.IsTabStop = false;
            tabDisplayDevices.IsTabStop = false;
            tabDisplayColor.IsTabStop = false;
            tabCustomModes.IsTabStop = false;
            rbDispAdvanced.IsTabStop = false;
            tabcontrol3DGlobalSettings.IsTabStop = false;
            tabcontrolMediaBasicColor.IsTabStop = false;
            tabcontrolMediaImageEnhancement.IsTabStop = false;
            tabcontrolMediaImageScaling.IsTabStop = false;
            tabcontrolPowerPlans.IsTabStop = false;
            tabcontrolHotkeys.IsTabStop = false;
            tabcontrolInformationCenter.IsTabStop = false;
            tabcontrolHelpSupport.IsTabStop = false;
            tabcontrolPreferences.IsTabStop = false;

            switch (tabName)
            {
                case Utils.eTabNames.DISPLAY_TAB:
                    {
                        tabDisplayResolution.IsTabStop = true;
                        tabDisplayDevices.IsTabStop = true;
                        tabDisplayColor.IsTabStop = true;
                        tabCustomModes.IsTabStop = true;
                        rbDispAdvanced.IsTabStop = true;
                    } break;
                case Utils.eTabNames.THREED_TAB:
                    {
                        tabcontrol3DGlobalSettings.IsTabStop = true;
                    } break;
                case Utils.eTabNames.MEDIA_TAB:
                    {
                        tabcontrolMediaBasicColor.IsTabStop = true;
                        tabcontrolMediaImageEnhancement.IsTabStop = true;
                        tabcontrolMediaImageScaling.IsTabStop = true;
                    } break;
                case Utils.eTabNames.POWER_TAB:
                    {
                        tabcontrolPowerPlans.IsTabStop = true;
                    } break;
                case Utils.eTabNames.TOOLS_TAB:
                    {
                        tabcontrolHotkeys.IsTabStop = true;
                        tabcontrolInformationCenter.IsTabStop = true;
                        tabcontrolHelpSupport.IsTabStop = true;
                        tabcontrolPreferences.IsTabStop = true;
                    } break;
            }
        }

        /// <summary>
        /// Shows the sender's TabControl and makes it current, sets tab stops, and shows only the
        /// profile selector that belongs to the blade (display or media). It then expands the
        /// following StackPanel and checks its first visible sub-tab button.
        /// </summary>
        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            StackPanel theSiblingToExpand = GetSiblingStackPanelofElement(sender);

            RadioButton theSender = sender as RadioButton;
            if (theSender.Tag != null)
                if (theSender.Tag is TabControl)
                {
                    currentTab = (TabControl)theSender.Tag;
                    ((TabControl)theSender.Tag).Visibility = System.Windows.Visibility.Visible;
                }


            if (theSender == radioControlDisplaySettings)
            {
                EnableTabStop(Utils.eTabNames.DISPLAY_TAB);

                HideProfilesSelector(MediaProfilesSelector);
                ShowProfilesSelector(DisplayProfilesSelector);
            }
            else if (theSender == radiocontrolThreeDSettings)
            {
                EnableTabStop(Utils.eTabNames.THREED_TAB);

                HideProfilesSelector(DisplayProfilesSelector);
                HideProfilesSelector(MediaProfilesSelector);
            }
            else if (theSender == VideoTab)
            {
                EnableTabStop(Utils.eTabNames.MEDIA_TAB);

                //Display Profile
                HideProfilesSelector(DisplayProfilesSelector);
                //Media Profile
                ShowProfilesSelector(MediaProfilesSelector);
            }
            else if (theSender == PowerTab)
            {
                EnableTabStop(Utils.eTabNames.POWER_TAB);

                //Display Profile
                HideProfilesSelector(DisplayProfilesSelector);
                //Media Profile
                HideProfilesSelector(MediaProfilesSelector);
            }
            else if (theSender == radiobuttonToolsBlade)
            {
                EnableTabStop(Utils.eTabNames.TOOLS_TAB);

                //Display Profile
                HideProfilesSelector(DisplayProfilesSelector);
                //Media Profile
                HideProfilesSelector(MediaProfilesSelector);
            }

            AnimateStackPanelOpened(theSiblingToExpand);

            // Assumes every child of the panel is a RadioButton. After the first visible one is
            // checked, the rest are left as they are.
            bool firstInnerTab = true;
            foreach (object o in theSiblingToExpand.Children)
            {
                if (firstInnerTab == true)
                {
                    if (((RadioButton)o).IsVisible == true)
                    {
                        ((RadioButton)o).IsChecked = true;
                        firstInnerTab = false;
                    }
                    else
                    {
                        ((RadioButton)o).IsChecked = false;
                    }
                }
            }
        }

        private void ShowProfilesSelector(Control control)
        {
            control.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Hidden keeps the selector's layout space, unlike Collapsed, so the header does not shift
        /// when blades change.
        /// </summary>
        private void HideProfilesSelector(Control control)
        {
            control.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Need to find the Sibling StackPanel element for the sender (of type RadioButton)
        /// </summary>
        /// <param name="element">RadioButton type object that is to be queried</param>
        /// <returns>The sibling StackPanel element for the RadioButton</returns>
        private StackPanel GetSiblingStackPanelofElement(object element)
        {
            StackPanel nextPanel = null;
            bool siblingFound = false;
            foreach (var childObj in TopContainer.Children)
            {
                if (childObj == element)
                {
                    siblingFound = true;
                }
                else
                    if (siblingFound == true)
                    {
                        nextPanel = childObj as StackPanel;
                        break;
                    }
            }
            return nextPanel;
        }

        private void AnimateStackPanelClosed(StackPanel panel)
        {
            if (panel == null)
            {
                return;
            }
            // An auto (NaN) height means the panel was never animated open, and DoubleAnimation
            // cannot start from NaN. After an open animation, Height reports the held animated
            // value, so the close starts from the opened height.
            if (double.IsNaN(panel.Height) == true)
            {
                return;
            }
            double fromHeight = panel.Height;
            double toHeight = 0.0;
            DoubleAnimation da = new DoubleAnimation(fromHeight, toHeight, TimeSpan.FromMilliseconds(300));
            panel.BeginAnimation(StackPanel.HeightProperty, da);
        }

        private int CountVisibleChildren(Panel panel)
        {
            int numVisible = 0;
            // Panels named StackPanelThreeDSettings or StackPanelPowerTab count as zero children,
            // so those blades open to a height of 0.
            if (panel.Name != "StackPanelThreeDSettings" && panel.Name != "StackPanelPowerTab")
            {
                foreach (UIElement child in panel.Children)
                {
                    if (child.Visibility == Visibility.Visible || child.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        numVisible++;
                    }
                }
            }
            return numVisible;
        }

        private void AnimateStackPanelOpened(StackPanel panel)
        {
            if (panel == null)
            {
                return;
            }
            double fromHeight = 0.0;
            // Each counted child gets 23 units of height; for example, 4 children open to 92 over
            // 500 ms.
            double toHeight = CountVisibleChildren(panel) * 23;
            DoubleAnimation da = new DoubleAnimation(fromHeight, toHeight, TimeSpan.FromMilliseconds(500));
            panel.BeginAnimation(StackPanel.HeightProperty, da);
        }

        /// <summary>
        /// Enables or disables Apply directly, with the same effect as AnimateApplyButton.
        /// </summary>
        public void EnableApplyButton(Boolean bEnable)
        {
            if (bEnable)
            {
                this.btnApply.IsEnabled = true;
            }
            else
            {
                this.btnApply.IsEnabled = false;
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            OnApply();
        }

        /// <summary>
        /// Writes the current mode to the driver registry so the next launch starts in it; a null
        /// appMode boxes to null, which Convert turns into 0. Pending changes are applied first,
        /// and display profile changes are checked if that tab is showing, before the application
        /// shuts down.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ServiceLibrary.Settings.SetDriverRegDWORD("ApplicationLaunchMode",
                   Convert.ToUInt32(AppLarrabeeControlPanel.appMode),
                   5);

            // Set before OnApply so that a preference message from the tray arriving during the
            // apply is ignored.
            bApplyInProgress = true;
            if (btnApply.IsEnabled == true)
            {
                OnApply();
            }
            if (tabcontrolDisplaySettings.IsVisible)
            {
                tabcontrolDisplaySettings.DetectDisplayProfileChangesDuringAppClose();
            }

            Application.Current.Shutdown();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            bApplyInProgress = true;
            OnCancel();
        }

        /// <summary>
        /// Shared by Cancel, the Close caption button and the Closed event. It saves the mode only
        /// when one is set, reverts display, 3D and hotkey edits, and shuts the application down.
        /// </summary>
        private void OnCancel()
        {
            if (AppLarrabeeControlPanel.appMode != null)
                ServiceLibrary.Settings.SetDriverRegDWORD("ApplicationLaunchMode", Convert.ToUInt32(AppLarrabeeControlPanel.appMode), 5);
            if (tabcontrolDisplaySettings.IsVisible)
            {
                tabcontrolDisplaySettings.DetectDisplayProfileChangesDuringAppClose();
            }
            tabcontrolDisplaySettings.OnCancel();
            tabcontrolThreeDSettings.OnCancel();
            tabTools.OnHotKeysCancel(false);
            //tabcontrolMediaSettings is not being cancelled, because there's notthing to cancel.
            //This is done because we'll allow the changes to go through without the "apply" button
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The topology is backed up before the panels push their settings and ApplyInOneShot
        /// commits them, so the dialog can roll back. OK makes the applied values the new backups
        /// (profiles only in Advanced mode); any other answer restores the topology and reverts
        /// each panel.
        /// </summary>
        private void OnApply()
        {
            bApplyInProgress = true;
            try
            {
                ServiceLibrary.Settings.SetDriverRegDWORD("ApplicationLaunchMode", Convert.ToUInt32(AppLarrabeeControlPanel.appMode), 5);

                m_gfxFunc.BackUpTopology();

                tabcontrolThreeDSettings.OnApply();

                tabcontrolPowerSettings.OnApply();

                tabcontrolAdvancedDisplay.OnAdvancedDisplayApply();

                m_gfxFunc.ApplyInOneShot();

                GfxMessageBoxResult result = GfxMessageBoxControl
                    .ShowDialogMe(
                         this,
                         WindowStartupLocation.CenterOwner,
                         Utils.LoadResource("ApplyButtonConfirmationMessage"),
                         Utils.LoadResource("ApplicationName"),
                         GfxMessageBoxImage.Question,
                         GfxMessageBoxButton.OKCancel, true, 15, Utils.LoadResource("ApplyButtonRevertMessage"));
                if (result == GfxMessageBoxResult.Ok)
                {
                    // Back up current panel settings
                    tabcontrolThreeDSettings.BackupCurrentSettings();
                    tabcontrolDisplaySettings.BackupCurrentSettings();
                    tabcontrolPowerSettings.BackupCurrentSettings();
                    tabTools.OnHotKeysApply();
                    tabTools.BackupCurrentSettings();
                    tabcontrolAdvancedDisplay.BackupCurrentSettings();
                    tabTools.updateBckupPreferences();
                    if (AppLarrabeeControlPanel.appMode == AppMode.Advanced)
                    {
                        tabcontrolDisplaySettings.OnProfilesApply();
                    }
                }
                else
                {
                    // Restore settings to the backed up topology
                    m_gfxFunc.RestoreTopology();
                    tabcontrolThreeDSettings.OnCancel();
                    tabcontrolDisplaySettings.OnCancel();
                    tabcontrolDisplaySettings.OnProfilesCancel();
                    tabcontrolPowerSettings.RestoreSettings();
                    tabTools.OnHotKeysCancel(true);
                    tabcontrolAdvancedDisplay.OnAdvancedDisplayCancel();
                    tabTools.OnPreferencesCancel(true);
                }
                // Afterwards the display-change marker is reset, the apply flag is cleared and
                // Apply is disabled. If anything above throws, it is swallowed and none of these
                // three steps run.
                m_gfxFunc.m_builder.DisplaySettings.OnlyDispSettingsChanged = -1;
                bApplyInProgress = false;
                AnimateApplyButton(System.Windows.Visibility.Collapsed);
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selecting custom modes first needs Yes on a disclaimer; any other answer moves the
        /// selection to the first visible sibling and stops here. Otherwise, a string Tag is parsed
        /// with the invariant culture as a page index for the current GfxTabControl. The handler
        /// then shows a bandwidth warning, swaps the advanced display view and sets color preview
        /// visibility.
        /// </summary>
        private void SubCategoryRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton senderControl = sender as RadioButton;
            if (null != senderControl)
            {
                if (senderControl == tabCustomModes)
                {
                    string message = Utils.LoadResource("CustomModeDisclaimerMessage");
                    GfxMessageBoxResult result = GfxMessageBoxControl
                        .ShowDialogMe(myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                         GfxMessageBoxImage.Warning,
                         GfxMessageBoxButton.YesNo, false, 0);
                    if (result != GfxMessageBoxResult.Yes)
                    {
                        try
                        {
                            // Only the first visible sibling is considered. If that sibling is the
                            // custom modes tab itself, nothing is checked and the loop stops. Any
                            // cast or lookup error is ignored.
                            foreach (Object obj in (((RadioButton)sender).Parent as StackPanel).Children)
                            {
                                if (((RadioButton)obj).IsVisible == true)
                                {
                                    if (tabCustomModes != (RadioButton)obj)
                                    {
                                        ((RadioButton)obj).IsChecked = true;
                                    }
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        return;
                    }
                }
                //hook up to the UC page navigation
                if (currentTab is GfxTabControl && senderControl.Tag != null)
                {
                    ((GfxTabControl)currentTab).NavigateToPage(int.Parse((string)senderControl.Tag, CultureInfo.InvariantCulture));
                }

                // The warning appears only when the resolution tab is selected, graphics modes are
                // loaded and u32flags equals exactly 2. The mode selection dialog is closed before
                // the warning is shown.
                if ((tabDisplayResolution == senderControl) && (m_gfxFunc.m_builder.DisplaySettings.ResolutionData.GraphicsModes != null) && (2 == m_gfxFunc.m_builder.DisplaySettings.ResolutionData.GraphicsModes.u32flags))
                {
                    AppLarrabeeControlPanel.CloseApplicationModeSelectionDailog();
                    string strTitle = Utils.LoadResource("ApplicationName");
                    string message = Utils.LoadResource("BandwidthRestrictionsMessage");
                    GfxMessageBoxControl.ShowDialogMe(myP, WindowStartupLocation.CenterOwner, message, strTitle, GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                }

                // The monitor/TV sub-tab shows its own control in place of the display settings
                // control. Any other sub-tab hides it, and brings back display settings only while
                // the display blade is checked.
                if (rbDispAdvanced == senderControl)
                {
                    tabcontrolAdvancedDisplay.Visibility = System.Windows.Visibility.Visible;
                    tabcontrolDisplaySettings.Visibility = System.Windows.Visibility.Collapsed;
                    tabcontrolAdvancedDisplay.InitAdvancedDisplayTab();

                }
                else
                {
                    tabcontrolAdvancedDisplay.Visibility = System.Windows.Visibility.Collapsed;

                    if (radioControlDisplaySettings.IsChecked == true)
                    {
                        tabcontrolDisplaySettings.Visibility = System.Windows.Visibility.Visible;
                    }

                }

                // false is passed only when the color tab is selected and the color preview window
                // exists; every other sub-tab passes true.
                if (tabDisplayColor == senderControl && tabcontrolDisplaySettings.wndColorPreview != null)
                {
                    tabcontrolDisplaySettings.UpdateColorPreviewVisibility(false);
                }
                else
                {
                    tabcontrolDisplaySettings.UpdateColorPreviewVisibility(true);
                }
            }
        }

        private void tabcontrolDisplaySettings_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        private void comboItemBasicMode_Selected(object sender, RoutedEventArgs e)
        {

        }

        private void comboItemAdvancedMode_Selected(object sender, RoutedEventArgs e)
        {
        }

        private void comboItemWizardMode_Selected(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Remembers which sub-tab lost the selection each time one is unchecked.
        /// </summary>
        private void SubCategoryRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            m_previousSelectedSubCategory = (RadioButton)sender;
        }

        /// <summary>
        /// Closing the window by any route runs OnCancel, so changes that were never applied are
        /// reverted.
        /// </summary>
        private void GCPAMainWin_Closed(object sender, EventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Only toggles IsEnabled: Visible enables Apply, while Hidden and Collapsed both disable
        /// it.
        /// </summary>
        public void AnimateApplyButton(System.Windows.Visibility VisibilityState)
        {
                if (VisibilityState == Visibility.Visible)
                {
                    this.btnApply.IsEnabled = true;
                }
                else
                {
                    this.btnApply.IsEnabled = false;
                }

        }

        private void F1_CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            
        }

        private void F1_CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            
        }
        #endregion

    }
}
