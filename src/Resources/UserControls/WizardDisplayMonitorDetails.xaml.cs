/*
 * Code-behind for a user control that only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for Monitor.xaml
    /// </summary>
    public partial class WizardDisplayMonitorDetails : UserControl
    {
        public WizardDisplayMonitorDetails()
        {
            InitializeComponent();
        }
    }
}
