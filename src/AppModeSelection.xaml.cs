/*
 * Lets the user choose which mode the control panel starts in and whether this dialog appears
 * again. The constructor reads the saved mode and checkbox state through ServiceLibrary.Settings
 * and copies the mode into the shared static AppLarrabeeControlPanel.appMode. The radio handlers
 * keep that field current as the user clicks. On load, every label comes from resources, and any
 * control whose text is empty is hidden. OK writes both choices back and launches the control
 * panel. Cancel restores the starting mode and shuts the application down, and so does closing the
 * window any other way, which bQuit_Flag detects.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ServiceLibrary;
using Microsoft.Win32;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.ComponentModel;
using GfxUI.HelperClasses;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for AppModeSelection.xaml
    /// </summary>
    public partial class AppModeSelection : GfxUI.CustomControls.GfxDialogWindow.GfxDialogWindow
    {
        /// <summary>
        /// Read by the Closing handler: true means the window is closing without a button choice,
        /// so the application must shut down. Both button handlers clear it before calling Close.
        /// </summary>
        internal bool bQuit_Flag;
        /// <summary>
        /// Mode in effect when the dialog opened, which Cancel restores. It is assigned only when
        /// the saved mode was read successfully.
        /// </summary>
        public AppMode initialAppmode;
        public AppModeSelection()
        {
            bQuit_Flag = true; // by default, assume we're quitting.  If the user presses OK, this gets set to false
            this.InitializeComponent();

            // Getting current appmode setting from registry
            bool success = false;
            uint appmodeFromRegistry = 0;
            uint appmodeselctiondialogfromRegistry = 0;

            // Reads the saved launch mode; a false result means there is no usable value, and the
            // else branch below handles that.
            success = ServiceLibrary.Settings.GetDriverRegDWORD("ApplicationLaunchMode", ref appmodeFromRegistry);
           
            if (success == true)
            {
                // Any stored number that is not one of the three modes falls to default and is
                // treated as Basic, so a stored 7, for example, opens with Basic checked.
                switch ((AppMode)appmodeFromRegistry)
                {
                    case AppMode.Basic:
                        AppLarrabeeControlPanel.appMode = AppMode.Basic;
                        radioAppModeSelectionBasic.IsChecked = true;
                        break;
                    case AppMode.Advanced:
                        AppLarrabeeControlPanel.appMode = AppMode.Advanced;
                        radioAppModeSelectionAdvanced.IsChecked = true;                        
                        break;
                    case AppMode.Wizard:
                        AppLarrabeeControlPanel.appMode = AppMode.Wizard;
                        radioAppModeSelectionWizard.IsChecked = true;
                        break;
                    default:
                        AppLarrabeeControlPanel.appMode = AppMode.Basic;
                        radioAppModeSelectionBasic.IsChecked = true;
                        break;
                }
                // Taken after the switch, so it records the normalized mode rather than the raw
                // stored number.
                initialAppmode = AppLarrabeeControlPanel.appMode.Value;
            }
            else
            {
                // With no saved mode, Basic is used for both the shared mode and the selected
                // radio button.
                AppLarrabeeControlPanel.appMode = AppMode.Basic;
                radioAppModeSelectionBasic.IsChecked = true;
            }
            // Whether this dialog keeps appearing on later starts; a failed read leaves the box
            // unchecked.
            Boolean success2 = ServiceLibrary.Settings.GetDriverRegDWORD("AppmodeSelectionDialogVisible", ref appmodeselctiondialogfromRegistry);
            if (success2 == false)
            {
                // Maybe in this case it's better OFF
                cbAppModeSelectionCheck.IsChecked = false;
            }
            else
            {
                // Any nonzero stored value counts as checked, so both 1 and 2 give true.
                cbAppModeSelectionCheck.IsChecked = Convert.ToBoolean(appmodeselctiondialogfromRegistry);
            }
            
            // Every close, including the title-bar button or Alt+F4, passes through this handler,
            // which ends the application unless a button cleared bQuit_Flag.
            Closing += new System.ComponentModel.CancelEventHandler(AppModeSelection_Closing);
        }

        private void GfxDialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            SetLeftAlignedTitle();
            // Each text below comes from resources. An empty string is treated as no text, and the
            // matching control is collapsed rather than shown blank.
            btnAppModeSelectionOk.Content = Utils.LoadResource("OK");
            if (btnAppModeSelectionOk.Content.Equals(""))
            {
                btnAppModeSelectionOk.Visibility = Visibility.Collapsed;
            }
            btnAppModeSelectionExit.Content = Utils.LoadResource("Cancel");
            if (btnAppModeSelectionExit.Content.Equals(""))
            {
                btnAppModeSelectionExit.Visibility = Visibility.Collapsed;
            }
            radioAppModeSelectionBasic.Content = Utils.LoadResource("BasicApplicationMode");
            if (radioAppModeSelectionBasic.Content.Equals(""))
            {
                // With Basic hidden, Advanced is checked instead so that a visible option stays
                // selected. If Advanced is also hidden, the later branch switches back to Basic,
                // so Basic wins when both labels are empty.
                radioAppModeSelectionBasic.Visibility = Visibility.Collapsed;
                radioAppModeSelectionAdvanced.IsChecked = true;
            }
            else
            {
                // A description is loaded only when its mode is visible, so a hidden mode's
                // description keeps whatever text and visibility it already had.
                tbBasicModeDescription.Text = Utils.LoadResource("BasicModeDescription");
                if (tbBasicModeDescription.Text.Equals(""))
                {
                    tbBasicModeDescription.Visibility = Visibility.Collapsed;
                }
            }
            radioAppModeSelectionAdvanced.Content = Utils.LoadResource("AdvancedApplicationMode");
            if (radioAppModeSelectionAdvanced.Content.Equals(""))
            {
                radioAppModeSelectionAdvanced.Visibility = Visibility.Collapsed;
                radioAppModeSelectionBasic.IsChecked = true;
            }
            else
            {
                tbAdvancedModeDescription.Text = Utils.LoadResource("AdvancedModeDescription");
                if (tbAdvancedModeDescription.Text.Equals(""))
                {
                    tbAdvancedModeDescription.Visibility = Visibility.Collapsed;
                }
            }
            radioAppModeSelectionWizard.Content = Utils.LoadResource("WizardApplicationMode");
            if (radioAppModeSelectionWizard.Content.Equals(""))
            {
                radioAppModeSelectionWizard.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbWizardModeDescription.Text = Utils.LoadResource("WizardModeDescription");
                if (tbWizardModeDescription.Text.Equals(""))
                {
                    tbWizardModeDescription.Visibility = Visibility.Collapsed;
                }
            }
            
            // The question and its checkbox are hidden together when the question text is empty.
            textboxAppModeSelectionCheck.Text = Utils.LoadResource("AppmodeSelectionVisibilityQuestion");
            if (textboxAppModeSelectionCheck.Text.Equals(""))
            {
                cbAppModeSelectionCheck.Visibility = Visibility.Collapsed;
                textboxAppModeSelectionCheck.Visibility = Visibility.Collapsed;
            }
            tbAppModeselectionTitle.Text = Utils.LoadResource("AppModeSelectionSubTitle");
            if (tbAppModeselectionTitle.Text.Equals(""))
            {
                tbAppModeselectionTitle.Visibility = Visibility.Collapsed;
            }
            // An empty title skips the dialog entirely: the window is hidden and the control panel
            // starts with the mode the constructor already set, and nothing is saved.
            Title = Utils.LoadResource("AppmodeSelectionTitle");
            if (Title.Equals(""))
            {
                Visibility = Visibility.Collapsed;
                AppLarrabeeControlPanel.LaunchControlPanel();
            }
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button anywhere that raises this
        /// event.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
                //Throws an exception if the left mouse button is released before the data transfer takes place
            }
        }

        /// <summary>
        /// When raised for a radio button becoming checked, each of these three handlers copies its
        /// mode into the shared static field, and OK saves that field.
        /// </summary>
        private void radioAppModeSelectionBasicChecked(object sender, RoutedEventArgs e)
        {
            AppLarrabeeControlPanel.appMode = AppMode.Basic;

        }

        private void radioAppModeSelectionAdvancedChecked(object sender, RoutedEventArgs e)
        {
            AppLarrabeeControlPanel.appMode = AppMode.Advanced;

        }

        private void radioAppModeSelectionWizardChecked(object sender, RoutedEventArgs e)
        {
            AppLarrabeeControlPanel.appMode = AppMode.Wizard;

        }

        private void btnAppModeSelectionOk_click(object sender, RoutedEventArgs e)
        {
            // Saves the mode held in the shared field rather than reading the radio buttons; the
            // enum converts to its underlying number.
            ServiceLibrary.Settings.SetDriverRegDWORD("ApplicationLaunchMode", Convert.ToUInt32(AppLarrabeeControlPanel.appMode));
            // IsChecked is a nullable bool: checked stores 1, while unchecked or null stores 0.
            ServiceLibrary.Settings.SetDriverRegDWORD("AppmodeSelectionDialogVisible", Convert.ToUInt32(cbAppModeSelectionCheck.IsChecked));
            AppLarrabeeControlPanel.LaunchControlPanel();
            // Cleared before Close so that the Closing handler does not shut down the application
            // that was just launched.
            bQuit_Flag = false;
            this.Close();
        }

        private void btnAppModeSelectionQuit_click(object sender, RoutedEventArgs e)
        {
            // Undoes any mode change made by clicking radio buttons, because those handlers wrote
            // the shared field immediately.
            AppLarrabeeControlPanel.appMode = initialAppmode;
            // Cleared so that Closing does not also shut down; the shutdown happens explicitly
            // after Close.
            bQuit_Flag = false;
            this.Close(); 
            
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Attached to Closing.
        /// </summary>
        private void AppModeSelection_Closing(object sender, CancelEventArgs e)
        {
            // True here means neither button handled the close, as when the title-bar close button
            // is used.
            if (bQuit_Flag)
            {
                System.Windows.Application.Current.Shutdown();
            } 
        }

    }
}
