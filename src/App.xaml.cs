using System;
using System.Windows;
using System.Windows.Threading;
using GfxUI.Resources.UserControls;

namespace GfxUI
{
    /// <summary>
    /// The application. It starts with the mode dialog or straight with the main window, and every
    /// exit path of the program calls Shutdown itself (ShutdownMode is OnExplicitShutdown).
    /// </summary>
    public partial class AppLarrabeeControlPanel : Application
    {
        public static AppMode? appMode = null;
        public static AppMode? previousappMode = null;

        static AppModeSelection appModeSelectionDialog = null;
        static WizardFramework wizardFrameworkWindow = null;
        static WizardDataProvider wizDataProvider = null;

        public static Window GetAppWindow
        {
            get { return Application.Current.MainWindow; }
        }

        public static WizardFramework GetWizardFrameworkWindow
        {
            get
            {
                if (null == wizardFrameworkWindow)
                {
                    wizardFrameworkWindow = new WizardFramework();
                }
                return wizardFrameworkWindow;
            }
        }

        public static WizardDataProvider GetWizDataProvider
        {
            get
            {
                if (null == wizDataProvider)
                {
                    wizDataProvider = new WizardDataProvider();
                }
                return wizDataProvider;
            }
        }

        /// <summary>
        /// The mode dialog is shown when AppmodeSelectionDialogVisible is set or missing (first
        /// run); otherwise the saved ApplicationLaunchMode opens the main window at once.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            uint dialogVisible = 0;
            if (!ServiceLibrary.Settings.GetDriverRegDWORD("AppmodeSelectionDialogVisible", ref dialogVisible) || 0 != dialogVisible)
            {
                appModeSelectionDialog = new AppModeSelection();
                appModeSelectionDialog.Closed += new EventHandler(AppModeSelection_Closed);
                appModeSelectionDialog.Show();
            }
            else
            {
                uint launchMode = 0;
                ServiceLibrary.Settings.GetDriverRegDWORD("ApplicationLaunchMode", ref launchMode);
                appMode = Enum.IsDefined(typeof(AppMode), (int)launchMode) ? (AppMode)launchMode : AppMode.Basic;
                LaunchControlPanel();
            }
        }

        private void AppModeSelection_Closed(object sender, EventArgs e)
        {
            appModeSelectionDialog = null;
        }

        /// <summary>
        /// Opens the main window. The tabs reach it through Application.Current.MainWindow. The
        /// initial blade is picked once the window has run its Loaded handler, which applies the
        /// visibility rules the blade choice depends on.
        /// </summary>
        public static void LaunchControlPanel()
        {
            // WPF makes the first window created MainWindow (here the mode dialog); cleared, the main
            // window takes it in its base constructor, before its tabs, which read it, are built.
            Application.Current.MainWindow = null;
            GCPAMainWindow mainWindow = new GCPAMainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(mainWindow.SetInitialBladesState));
        }

        /// <summary>
        /// Closes a mode dialog that is still open without ending the application.
        /// </summary>
        public static void CloseApplicationModeSelectionDailog()
        {
            if (null != appModeSelectionDialog)
            {
                appModeSelectionDialog.bQuit_Flag = false;
                appModeSelectionDialog.Close();
            }
        }
    }
}
