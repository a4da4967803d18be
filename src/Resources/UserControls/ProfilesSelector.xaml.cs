/*
 * Fills the profile selector's save button, options menu and its delete and rename items with
 * localized text, and collapses any item whose text is empty. It then gives the selector combo,
 * the save button and the options menu help-balloon text and mouse enter and leave handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

namespace GfxUI.Resources.UserControls
{
  /// <summary>
  /// Interaction logic for ProfilesSelector.xaml
  /// </summary>
  public partial class ProfilesSelector : UserControl
  {
    public ProfilesSelector()
    {
      this.InitializeComponent();

      this.buttonSaveProfile.Content = Utils.LoadResource("ProfileButtonSave");
      // Equals is called on the loaded content, so LoadResource must return a string here, not
      // null.
      if (this.buttonSaveProfile.Content.Equals(String.Empty))
        this.buttonSaveProfile.Visibility = Visibility.Collapsed;

      this.menuProfileOptions.Header = Utils.LoadResource("ProfileMenuOptions");
      // Set in code, so it replaces any foreground the XAML style gives the menu.
      this.menuProfileOptions.Foreground = Brushes.White;
      if (this.menuProfileOptions.Header.Equals(String.Empty)) // if don't want to show it just make it empty
        this.menuProfileOptions.Visibility = Visibility.Collapsed;

      this.menuItemDeleteProfile.Header = Utils.LoadResource("ProfileOptionsDelete");
      if (this.menuItemDeleteProfile.Header.Equals(String.Empty)) // if don't want to show it just make it empty
        this.menuItemDeleteProfile.Visibility = Visibility.Collapsed;

      this.menuItemRenameProfile.Header = Utils.LoadResource("ProfileOptionsRename");
      if (this.menuItemRenameProfile.Header.Equals(String.Empty)) // if don't want to show it just make it empty
        this.menuItemRenameProfile.Visibility = Visibility.Collapsed;




      InitToolTipsForProfiles();

    }

    /// <summary>
    /// Only the combo, the save button and the options menu get help text; the delete and rename
    /// items get none.
    /// </summary>
    private void InitToolTipsForProfiles()
    {
      //help Balloon
      GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.comboProfileSelector, Utils.LoadResource("TT_Display_Header_Profile_Menu"));
      // Attached in the constructor, so each instance subscribes exactly once.
      this.comboProfileSelector.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
      this.comboProfileSelector.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

      GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.buttonSaveProfile, Utils.LoadResource("TT_Display_Header_Profile_Save_Buttton"));
      this.buttonSaveProfile.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
      this.buttonSaveProfile.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);


      GfxUI.HelpProvider.HelpAttachedProperties.SetHelpText(this.menuProfileOptions, Utils.LoadResource("TT_Display_Header_Profile_Option_Menu"));
      this.menuProfileOptions.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
      this.menuProfileOptions.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);


    }
  }
}
