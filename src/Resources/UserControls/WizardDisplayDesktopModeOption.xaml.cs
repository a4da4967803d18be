/*
 * Wizard page that lets the user pick a desktop operating mode (single, clone or extended) and
 * holds the choice as an eViewType integer in operatingmode. The constructor reads the current
 * configuration through the main window's display settings and preselects the matching radio
 * button. It then hides the clone and extended choices when the device data lists only one
 * available view type. The radio Checked handlers keep operatingmode in step with later clicks,
 * and the Loaded handler fills the captions from localized resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardDisplayDesktopModeOption.xaml
    /// </summary>
    public partial class WizardDisplayDesktopModeOption : UserControl
    {
        public WizardFramework dataFetcherwiz;  //To get WizardFramework instance.
        public GCPAMainWindow dataFetcherWnd;  //To get main window instance.
        /// <summary>
        /// Starts at -1, which matches no view type; the constructor's call to GetCurrentTopology
        /// always replaces it with one of the three eViewType values.
        /// </summary>
        public int operatingmode = -1;  // set to dflt 

        /// <summary>
        /// Class Constructor
        /// </summary>
        
        public WizardDisplayDesktopModeOption()
        {
            InitializeComponent();

            //To get Main Window instance.
            dataFetcherWnd = (GCPAMainWindow)AppLarrabeeControlPanel.GetAppWindow;

            GetCurrentTopology();

            // With a single entry in the available view type list, the clone and extended image,
            // text and radio button are hidden, leaving the single mode choice visible; Hidden
            // rather than Collapsed keeps their layout space.
            if (dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.AvailableConfigs.AvailableViewTypesList.Count == 1)
            { // only single
                ImageCloneMode.Visibility = Visibility.Hidden;
                tbCloneMode.Visibility = Visibility.Hidden;
                radioCloneMode.Visibility = Visibility.Hidden;

                ImageExtendedMode.Visibility = Visibility.Hidden;
                tbExtendedMode.Visibility = Visibility.Hidden;
                radioExtendedMode.Visibility = Visibility.Hidden;
            }
        }


       //Get the current topology
       /// <summary>
       /// To get current topology
       /// </summary>
       private void GetCurrentTopology()
       {
           // Clone is tested before extended, so if both flags were set clone wins; a
           // configuration that is neither falls through to single view.
           if (dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.IsClone)
           {
               radioCloneMode.IsChecked = true;
               operatingmode = (int)ServiceLibrary.eViewType.eCloneView;
           }
           else if (dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.IsExtended)
           {
               radioExtendedMode.IsChecked = true;
               operatingmode = (int)ServiceLibrary.eViewType.eExtendedView;
           }
           else
           {
               radioSingleMode.IsChecked = true;
               operatingmode = (int)ServiceLibrary.eViewType.eSingleView;
           }
           
       }
        
        /// <summary>
        /// Event handler for Clone mode is checked
        /// </summary>
        private void radioCloneMode_Checked(object sender, RoutedEventArgs e)
        {
            operatingmode = (int)ServiceLibrary.eViewType.eCloneView;
        }

        /// <summary>
        /// Event handler for Extended mode 
        /// </summary>
        private void radioExtendedMode_Checked(object sender, RoutedEventArgs e)
        {
            operatingmode = (int)ServiceLibrary.eViewType.eExtendedView;
        }

        /// <summary>
        /// Event handler for single mode
        /// </summary>
        private void radioSingleMode_Checked(object sender, RoutedEventArgs e)
        {
            operatingmode = (int)ServiceLibrary.eViewType.eSingleView;
        }


        /// <summary>
        /// Event handler for loading.
        /// </summary>

        private void WizardDisplayDesktopModeOpion_Loaded(object sender, RoutedEventArgs e)
        {
            tbDisplayDesktopModeOptionSubTitle.Text = Utils.LoadResource("WizardDisplayOpmodeSubTitle");
            // Each resource string is handled the same way: an empty result collapses its text
            // block, so it takes no layout space instead of showing a blank line.
            if (tbDisplayDesktopModeOptionSubTitle.Text.Equals(""))
            {
                tbDisplayDesktopModeOptionSubTitle.Visibility = Visibility.Collapsed;
            }

            tbDisplayDesktopModeOptionCaption.Text = Utils.LoadResource("WizardDisplayOpmodeCaption");
            if (tbDisplayDesktopModeOptionCaption.Text.Equals(""))
            {
                tbDisplayDesktopModeOptionCaption.Visibility = Visibility.Collapsed;
            }

            tbSingleMode.Text = Utils.LoadResource("WizardDisplayOpmodeSingleDisplay");
            if (tbSingleMode.Text.Equals(""))
            {
                tbSingleMode.Visibility = Visibility.Collapsed;
            }

            tbCloneMode.Text = Utils.LoadResource("WizardDisplayOpmodeClone");
            if (tbCloneMode.Text.Equals(""))
            {
                tbCloneMode.Visibility = Visibility.Collapsed;
            }

            tbExtendedMode.Text = Utils.LoadResource("WizardDisplayOpmodeExtended");
            if (tbExtendedMode.Text.Equals(""))
            {
                tbExtendedMode.Visibility = Visibility.Collapsed;
            }
        }


        public void ApplyChanges()
        {
        }
    }
}
