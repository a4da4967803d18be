using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardFramework.xaml. Shows the wizard pages one step at a time:
    /// operating mode, display devices, resolution and refresh rate (clone or extended), media
    /// colour and media image enhancement. Each page is applied when the user moves on from it.
    /// The window is only hidden on leaving, so one instance serves every wizard run.
    /// </summary>
    public partial class WizardFramework : Window
    {
        public GCPAMainWindow dataFetcherWnd;  //To get main window instance.
        /// <summary>
        /// 1 is single, 2 is clone and 3 is extended, the numbers of eViewType.
        /// </summary>
        public static int operatingmode = (int)eViewType.eSingleView;
        /// <summary>
        /// Set by a display page just before it sends a new configuration.
        /// </summary>
        public static bool IsWizardDeviceChange = false;

        const int STEP_OPMODE = 0;
        const int STEP_DEVICES = 1;
        const int STEP_RESOLUTION = 2;
        const int STEP_MEDIA_COLOR = 3;
        const int STEP_MEDIA_IE = 4;

        UserControl[] wizardPages;
        int currentStep = STEP_OPMODE;

        public WizardFramework()
        {
            InitializeComponent();

            Title = Utils.LoadResource("WizardApplicationMode");
            btnBack.Content = Utils.LoadResource("WizardBack");
            btnNext.Content = Utils.LoadResource("WizardNext");
            btnFinish.Content = Utils.LoadResource("WizardFinish");
            btnCancel.Content = Utils.LoadResource("Cancel");
        }

        /// <summary>
        /// Called by the main window, already hidden, when Wizard is chosen in its mode combo.
        /// </summary>
        public void StartWizardFromUI()
        {
            dataFetcherWnd = (GCPAMainWindow)AppLarrabeeControlPanel.GetAppWindow;

            // The newer pages work on the main window's display data and on a copy of the current
            // topology.
            WizardDataProvider wizDataProvider = AppLarrabeeControlPanel.GetWizDataProvider;
            wizDataProvider.wiz_gfxfunc = dataFetcherWnd.m_gfxFunc;
            wizDataProvider.wizselTopology = new CDisplayConfig.CTopology();
            new CDisplayConfig().GetConfiguration(ref wizDataProvider.wizselTopology);
            operatingmode = (int)wizDataProvider.wizselTopology.OpMode.ViewType;

            wizardPages = new UserControl[STEP_MEDIA_IE + 1];
            ShowStep(STEP_OPMODE);
            Show();
            Activate();
        }

        /// <summary>
        /// The display pages read the configuration when they are made, so they are made anew each
        /// time; the media pages are kept and keep their choices when shown again.
        /// </summary>
        void ShowStep(int step)
        {
            if (step <= STEP_RESOLUTION || wizardPages[step] == null)
            {
                switch (step)
                {
                    case STEP_OPMODE: wizardPages[step] = new WizardDisplayOpModeSelection(); break;
                    case STEP_DEVICES: wizardPages[step] = new WizardDisplayDevicesSelection(); break;
                    case STEP_RESOLUTION:
                        if (operatingmode == (int)eViewType.eCloneView)
                        {
                            wizardPages[step] = new WizardDisplayResolutionColorClone();
                        }
                        else
                        {
                            wizardPages[step] = new WizardDisplayResolutionColorExtended();
                        }
                        break;
                    case STEP_MEDIA_COLOR: wizardPages[step] = new WizardMediaColor(); break;
                    case STEP_MEDIA_IE: wizardPages[step] = new WizardMediaImageEnhancement(); break;
                }
            }

            currentStep = step;
            ccWizardPage.Content = wizardPages[step];

            btnBack.IsEnabled = (step != STEP_OPMODE);
            btnNext.Visibility = (step == STEP_MEDIA_IE) ? Visibility.Collapsed : Visibility.Visible;
            btnFinish.Visibility = (step == STEP_MEDIA_IE) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Both resolution pages handle only clone or extended mode, so single display skips that
        /// step.
        /// </summary>
        int NextStep(int step)
        {
            if (step == STEP_DEVICES && operatingmode == (int)eViewType.eSingleView)
            {
                return STEP_MEDIA_COLOR;
            }
            return step + 1;
        }

        int PreviousStep(int step)
        {
            if (step == STEP_MEDIA_COLOR && operatingmode == (int)eViewType.eSingleView)
            {
                return STEP_DEVICES;
            }
            return step - 1;
        }

        void ApplyCurrentPage()
        {
            UserControl page = wizardPages[currentStep];

            WizardDataProvider.bApplyWizard = false;
            IsWizardDeviceChange = false;

            if (page is WizardDisplayOpModeSelection)
            {
                ((WizardDisplayOpModeSelection)page).ApplyChanges();
            }
            else if (page is WizardDisplayDevicesSelection)
            {
                ((WizardDisplayDevicesSelection)page).ApplyChanges();
            }
            else if (page is WizardDisplayResolutionColorClone)
            {
                ((WizardDisplayResolutionColorClone)page).ApplyChanges();
            }
            else if (page is WizardDisplayResolutionColorExtended)
            {
                ((WizardDisplayResolutionColorExtended)page).ApplyChanges();
            }
            else if (page is WizardMediaColor)
            {
                ((WizardMediaColor)page).ApplyChangesForMediaWizardColor();
            }
            else if (page is WizardMediaImageEnhancement)
            {
                ((WizardMediaImageEnhancement)page).ApplyChangesForMediaWizardImageEnhancement();
            }

            // After a new display configuration the main window's display data is read again, so
            // the next page starts from what was applied, and the later steps follow the operating
            // mode now set.
            if (WizardDataProvider.bApplyWizard || IsWizardDeviceChange)
            {
                DisplaySettings displaySettings = dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings;
                displaySettings.DeviceData.IsServiceReq = 1;
                displaySettings.DisplayInstance = displaySettings;
                operatingmode = (int)displaySettings.DeviceData.CurConfig.OpMode.ViewType;
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            ShowStep(PreviousStep(currentStep));
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            ApplyCurrentPage();
            ShowStep(NextStep(currentStep));
        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            ApplyCurrentPage();
            ExitWizard();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            GfxWizardMessageBoxControl messageBox = new GfxWizardMessageBoxControl(this, WindowStartupLocation.CenterOwner, Utils.LoadResource("WizardCancelConfirmationMessage"), Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Question, GfxMessageBoxButton.YesNo);
            messageBox.Owner = this;
            messageBox.ShowDialog();
            if (messageBox.WizardMessageBoxResult == GfxMessageBoxResult.Yes)
            {
                ExitWizard();
            }
        }

        /// <summary>
        /// Closing the window from its frame counts as Cancel; the window itself stays for the next
        /// run.
        /// </summary>
        private void WizardFramework_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            if (IsVisible)
            {
                btnCancel_Click(sender, null);
            }
        }

        /// <summary>
        /// Goes back to the main window in the mode used before the wizard.
        /// </summary>
        void ExitWizard()
        {
            ccWizardPage.Content = null;
            Hide();
            // The display steps may have changed the configuration, and the op-mode and devices
            // pages edit the display tab's data: the display tab reads it afresh.
            dataFetcherWnd.ReInitDisplayDevices();
            // The media pages wrote to the driver directly: the media tab's data is read afresh.
            CMediaSettings mediaSettings = dataFetcherWnd.m_gfxFunc.m_builder.mediaSettingsInstance;
            mediaSettings.IsServiceReq = 1;
            mediaSettings.curService = CMediaSettings.Service.AllMedia;
            mediaSettings.MediaInstance = mediaSettings;
            dataFetcherWnd.Show();
            dataFetcherWnd.setcomboappmode_exitingwizard();
            // As at start-up, the blades are set once the shown window has updated its visibility.
            dataFetcherWnd.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(dataFetcherWnd.SetInitialBladesState));
        }
    }
}
