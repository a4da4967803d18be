/*
 * Asks for a profile name in one of two modes chosen at construction: creating, where the
 * existing-name box is editable and the new-name row is collapsed, or renaming, where the existing
 * name is read-only and the new name is typed below. Both text boxes cap input at 32 characters
 * and keep OK disabled while the text is blank. OK rejects backslashes in whichever box is
 * editable and exposes the accepted value through ProfileName or NewProfileName.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileNameDialog.xaml
    /// </summary>
    public partial class ProfileNameDialog : GfxUI.CustomControls.GfxDialogWindow.GfxDialogWindow
    {
        string m_szProfileName;
        /// <summary>
        /// The setter also copies the value into the text box; in rename mode that box is read-only
        /// and OK never copies it back, so the value stays as set here.
        /// </summary>
        public string ProfileName
        {
            get { return m_szProfileName; }
            set
            {
                m_szProfileName = value;
                textBoxProfileName.Text = value;
            }
        }

        string m_szNewProfileName;
        /// <summary>
        /// Assigned only by OK in rename mode, so it stays null when the dialog is used to create a
        /// profile.
        /// </summary>
        public string NewProfileName
        {
            get { return m_szNewProfileName; }
        }

        bool m_bRenameCtrl;

        public ProfileNameDialog(string szDescription, bool bRenameCtrl)
        {
            InitializeComponent();

            m_bRenameCtrl = bRenameCtrl;

            Title = Utils.LoadResource("ApplicationName");

            textBoxDescription.Text = szDescription;
            lblProfileName.Text = Utils.LoadResource("ProfileName");
            lblNewProfileName.Text = Utils.LoadResource("NewProfileName");
            btnOK.Content = Utils.LoadResource("OK");
            btnCancel.Content = Utils.LoadResource("Cancel");

            // Height 0 hides the new-name row while keeping it in the layout tree; its text box
            // still exists and is read in btnOK_Click.
            if (!bRenameCtrl)
            {
                this.textBoxProfileName.IsReadOnly = false;
                stackPanelNewProfileName.Height = 0;
            }
            else
            {
                this.textBoxProfileName.IsReadOnly = true;
            }

            Owner = GCPAMainWindow.myP;
        }

        /// <summary>
        /// Checks that the profile name/new profile name do not have any forbidden characters and closes the dialog.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bool bProfileNameValid = true;
            bool bNewProfileNameValid = true;

            // Validate input
            string szProfileName = textBoxProfileName.Text;
            // IsReadOnly, fixed in the constructor, decides which box is validated: only the
            // editable one is checked and copied into its field.
            if (!textBoxProfileName.IsReadOnly)
            {
                // A backslash is refused with a warning, the box is emptied and the name marked
                // invalid so the dialog stays open; otherwise the text is stored.
                if (szProfileName.Contains("\\"))
                {
                    string szMessage = Utils.LoadResource("ProfilesErrorInvalidData");

                    GfxMessageBoxControl.ShowDialogMe(
                        GCPAMainWindow.myP,
                        WindowStartupLocation.CenterOwner,
                        szMessage,
                        Utils.LoadResource("ApplicationName"),
                        GfxMessageBoxImage.Warning,
                        GfxMessageBoxButton.Ok, default(bool), 0);

                    textBoxProfileName.Text = "";
                    bProfileNameValid = false;
                }
                else
                {
                    m_szProfileName = textBoxProfileName.Text;
                }
            }

            string szNewProfileName = textBoxNewProfileName.Text;
            if (textBoxProfileName.IsReadOnly)
            {
                if (szNewProfileName.Contains("\\"))
                {
                    string szMessage = Utils.LoadResource("ProfilesErrorInvalidData");

                    GfxMessageBoxControl.ShowDialogMe(
                        GCPAMainWindow.myP,
                        WindowStartupLocation.CenterOwner,
                        szMessage,
                        Utils.LoadResource("ApplicationName"),
                        GfxMessageBoxImage.Warning,
                        GfxMessageBoxButton.Ok, default(bool), 0);

                    textBoxNewProfileName.Text = "";
                    bNewProfileNameValid = false;
                }
                else
                {
                    m_szNewProfileName = textBoxNewProfileName.Text;
                }
            }

            // Setting DialogResult to true ends ShowDialog with true and closes the window; after
            // a rejected name nothing is set and the user can retry.
            if (bProfileNameValid && bNewProfileNameValid)
            {
                DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void textBoxProfileNameChanged(object sender, TextChangedEventArgs e)
        {

            TextBox myText_Box = (TextBox)sender;

            // A 33rd character shows a warning and empties the box; the code below then sees empty
            // text and disables OK.
            if (myText_Box.Text.Length > 32)
            {
                string szMessage = Utils.LoadResource("ProfilesErrorNameLengthExceeded");

                GfxMessageBoxControl.ShowDialogMe(
                    GCPAMainWindow.myP,
                    WindowStartupLocation.CenterOwner,
                    szMessage,
                    Utils.LoadResource("ApplicationName"),
                    GfxMessageBoxImage.Warning,
                    GfxMessageBoxButton.Ok, default(bool), 0);

                myText_Box.Text = "";
            }

            string szNewName = myText_Box.Text;
            // Blank or whitespace-only text such as "   " trims to length 0 and disables OK.
            szNewName = szNewName.Trim();
            if (szNewName.Length == 0)
            {
                this.btnOK.IsEnabled = false;
                return;
            }
            this.btnOK.IsEnabled = true;
        }

        /// <summary>
        /// Same length and blank checks as the existing-name handler, applied to the new-name box.
        /// </summary>
        private void textBoxNewProfileNameChanged(object sender, TextChangedEventArgs e)
        {
            TextBox myText_Box = (TextBox)sender;

            if (myText_Box.Text.Length > 32)
            {
                string szMessage = Utils.LoadResource("ProfilesErrorNameLengthExceeded");

                GfxMessageBoxControl.ShowDialogMe(
                    GCPAMainWindow.myP,
                    WindowStartupLocation.CenterOwner,
                    szMessage,
                    Utils.LoadResource("ApplicationName"),
                    GfxMessageBoxImage.Warning,
                    GfxMessageBoxButton.Ok, default(bool), 0);

                myText_Box.Text = "";
            }

            string szNewName = myText_Box.Text;
            szNewName = szNewName.Trim();
            if (szNewName.Length == 0)
            {
                this.btnOK.IsEnabled = false;
                return;
            }
            this.btnOK.IsEnabled = true;
        }

        /// <summary>
        /// Attached in the XAML; the base class hooks its own private method of the same name.
        /// </summary>
        private void GfxDialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to whichever box is editable, and the other box is taken out of the tab
            // order.
            if (m_bRenameCtrl)
            {
                System.Windows.Input.Keyboard.Focus(textBoxNewProfileName);
                textBoxProfileName.IsTabStop = false;
            }
            else
            {
                System.Windows.Input.Keyboard.Focus(textBoxProfileName);
                textBoxNewProfileName.IsTabStop = false;
            }
            // Loaded runs after the constructor and any ProfileName assignment, so OK starts
            // disabled until one of the text-changed handlers runs on non-blank text.
            btnOK.IsEnabled = false;
        }
    }
}
