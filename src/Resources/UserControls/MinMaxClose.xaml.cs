/*
 * Exposes the clicks of its three buttons as events. Each click is forwarded with this control as
 * sender and the original routed arguments, and the control itself does nothing to any window.
 * Click_Restore is raised by the maximize button. ShowMinimizeButton reads and sets whether the
 * minimize button shows, and Collapsed removes it from the layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Minimize, maximize/restore and close buttons of a borderless window; the window acts on the events.
    /// </summary>
    public partial class MinMaxClose : UserControl
    {
        public event RoutedEventHandler Click_Close;
        public event RoutedEventHandler Click_Min;
        public event RoutedEventHandler Click_Restore;

        public MinMaxClose()
        {
            InitializeComponent();
        }

        public bool ShowMinimizeButton
        {
            get { return minimize_button.Visibility == Visibility.Visible; }
            set { minimize_button.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void minimize_button_Click(object sender, RoutedEventArgs e)
        {
            // A click with no subscriber is ignored.
            if (Click_Min != null)
            {
                Click_Min(this, e);
            }
        }

        private void maximize_button_Click(object sender, RoutedEventArgs e)
        {
            if (Click_Restore != null)
            {
                Click_Restore(this, e);
            }
        }

        private void close_button_Click(object sender, RoutedEventArgs e)
        {
            if (Click_Close != null)
            {
                Click_Close(this, e);
            }
        }
    }
}
