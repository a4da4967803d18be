/*
 * Shows a modal message box whose buttons are built at run time from a GfxMessageBoxButton choice,
 * and records which button the user pressed. The main constructor sets the title and the message
 * text, then calls CreateMessageBoxButton once per button and wires each button to a click
 * handler. Each handler stores its GfxMessageBoxResult in m_SelectedOption, sets DialogResult and
 * takes the window off screen. A caller then reads WizardMessageBoxResult after the dialog
 * returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GfxUI.CustomControls.GfxDialogWindow;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for GfxWizardMessageBoxControl.xaml
    /// </summary>
    public partial class GfxWizardMessageBoxControl : GfxDialogWindow
    {
        /// <summary>
        /// Holds the pressed button's result and keeps the enum's default value until a click
        /// handler runs, for example when the window is shut without a button press.
        /// </summary>
        GfxMessageBoxResult m_SelectedOption;
        /// <summary>
        /// Internal, so code in the same assembly can read the choice after showing the dialog, or
        /// preset it before.
        /// </summary>
        internal GfxMessageBoxResult WizardMessageBoxResult
        {
            get { return m_SelectedOption; }
            set { m_SelectedOption = value; }
        }

        /// <summary>
        /// Builds only the XAML content, so no buttons are created and the title and text keep
        /// their XAML values.
        /// </summary>
        public GfxWizardMessageBoxControl()
        {
            InitializeComponent();
        }

        public GfxWizardMessageBoxControl(System.Windows.Window owner, WindowStartupLocation loc, string messageBoxText, string caption, GfxMessageBoxImage messageBoxImage, GfxMessageBoxButton messageButtons)
        {
            InitializeComponent();

            // Pads the application name with two spaces on each side, so a resource value of
            // Editor gives the title "  Editor  ".
            Title = "  " + Utils.LoadResource("ApplicationName") + "  ";

            txbDescription.Text = messageBoxText;

            // Buttons appear in the order of these calls, so OK or Yes comes first and Cancel
            // comes last. A value not listed here adds no buttons.
            switch (messageButtons)
            {
                case GfxMessageBoxButton.Ok:
                    CreateMessageBoxButton(new RoutedEventHandler(btnOK_Click), Utils.LoadResource("OK"));
                    break;

                case GfxMessageBoxButton.OKCancel:
                    CreateMessageBoxButton(new RoutedEventHandler(btnOK_Click), Utils.LoadResource("OK"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnCancel_Click), Utils.LoadResource("Cancel"));
                    break;

                case GfxMessageBoxButton.YesNo:
                    CreateMessageBoxButton(new RoutedEventHandler(btnYes_Click), Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnNo_Click), Utils.LoadResource("No"));
                    break;

                case GfxMessageBoxButton.YesNoCancel:
                    CreateMessageBoxButton(new RoutedEventHandler(btnYes_Click), Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnNo_Click), Utils.LoadResource("No"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnCancel_Click), Utils.LoadResource("Cancel"));
                    break;

                case GfxMessageBoxButton.Yes_No_YesToAll_NoToAll:
                    CreateMessageBoxButton(new RoutedEventHandler(btnYes_Click), Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnNo_Click), Utils.LoadResource("No"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnYesToAll_Click), Utils.LoadResource("YesToAll"));
                    CreateMessageBoxButton(new RoutedEventHandler(btnNoToAll_Click), Utils.LoadResource("NoToAll"));
                    break;
            }
        }
        /// <summary>
        /// Create buttons on message box
        /// </summary>
        /// <param name="eh">Event handler</param>
        /// <param name="text">Content for button</param>
        void CreateMessageBoxButton(RoutedEventHandler eh, string text)
        {
            Button button = new Button();
            // TryFindResource returns null instead of throwing when the key is missing, and the
            // button then keeps its default look.
            button.Style = (Style)TryFindResource("ButtonStyleDefault");
            button.Height = 25;
            button.Width = 80;
            // Every button gets the 20-unit left margin, the first one included, so four buttons
            // take 4 × (80 + 20) = 400 units of width.
            button.Margin = new Thickness(20, 0, 0, 0);
            button.Content = text;
            button.Click += new RoutedEventHandler(eh);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.HorizontalContentAlignment = HorizontalAlignment.Center;
            spButtonPanel.Children.Add(button);
            // Centering the panel keeps the button row in the middle for any number of buttons.
            spButtonPanel.HorizontalAlignment = HorizontalAlignment.Center;
        }
        /// <summary>
        /// Button for OK option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.Ok;
            // DialogResult is true for every button, Cancel included, so callers tell the choice
            // apart by WizardMessageBoxResult rather than by the ShowDialog return value.
            this.DialogResult = true;
            Hide();
        }
        /// <summary>
        /// Button for Cancel option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.Cancel;
            this.DialogResult = true;
            Hide();
        }
        /// <summary>
        /// Button for Yes option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnYes_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.Yes;
            this.DialogResult = true;
            Hide();
        }
        /// <summary>
        /// Button for No option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnNo_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.No;
            this.DialogResult = true;
            Hide();
        }
        /// <summary>
        /// Button for YesToAll option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnYesToAll_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.YesToAll;
            this.DialogResult = true;
            Close();
        }
        /// <summary>
        /// Button for NoToAll option
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Routed event parameters (EventArgs)</param>
        void btnNoToAll_Click(object sender, RoutedEventArgs e)
        {
            m_SelectedOption = GfxMessageBoxResult.NoToAll;
            this.DialogResult = true;
            Hide();
        }
        private void dpTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, which this MouseLeftButtonDown
            // handler ensures. The window then follows the mouse while the user drags the title
            // bar.
            this.DragMove();
        }
    }
}
