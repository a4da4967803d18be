using System.Windows;
using System.Windows.Controls;
using GfxUI.ViewModels.Wizard;
using GfxUI.ViewModels;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for Monitor.xaml
    /// </summary>
    public partial class WizardDisplayMonitorDetails : UserControl
    {
        /// <summary>
        /// Builds the monitor details page from its markup; the text blocks and combo boxes are
        /// filled from outside this class.
        /// </summary>
        public WizardDisplayMonitorDetails()
        {
            InitializeComponent();
        }
    }
}
