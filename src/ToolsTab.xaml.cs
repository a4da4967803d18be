/*
 * Fills the tools page on load with labels from the string resource, one row per hot key from the
 * builder's hkeySettings, and the information grid from infoSettings. Both settings objects are
 * refreshed by setting IsServiceReq to 1 and assigning the object to its own instance property.
 * Hot key rows are rebuilt from the builder's list after Apply and after a refreshing cancel, and
 * a changed box shows the main window's Apply button. bckHotKeys and the three bck fields hold the
 * backup that the cancel methods restore.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GfxUI
{
    /// <summary>
    /// Options and support pages: 0 hot keys, 1 information, 2 help, 3 preferences (the Tags of the
    /// main window's tools sub-tabs). Hot keys are written on Apply; preferences are written when a
    /// box is clicked and restored from the backup when an Apply is reverted.
    /// </summary>
    public partial class ToolsTab : GfxTabControl
    {
        /// <summary>
        /// Null until Loaded; OnHotKeysCancel returns at once while it is null.
        /// </summary>
        GCPAMainWindow wndParent = null;
        /// <summary>
        /// Copies of the builder's hot keys, matched to hotKeyBoxes by index.
        /// </summary>
        List<HotKeySettings.HotKey> bckHotKeys = new List<HotKeySettings.HotKey>();
        List<HotKeyTextBox> hotKeyBoxes = new List<HotKeyTextBox>();
        bool bckShowTrayIcon;
        bool bckEnableBalloonNotification;
        bool bckEnableProfilesWarningMsgs;

        public ToolsTab()
        {
            InitializeComponent();
        }

        private void ToolsTab_Loaded(object sender, RoutedEventArgs e)
        {
            wndParent = (GCPAMainWindow)Application.Current.MainWindow;
            lbHotKeys.Content = Utils.LoadResource("MainWindowToolsHotkeys");
            lbInformation.Content = Utils.LoadResource("MainWindowToolsInformationCenter");
            lbHelp.Content = Utils.LoadResource("MainWindowToolsHelpSupport");
            tbHelp.Text = Utils.LoadResource("HelpSupportText");
            lbPreferences.Content = Utils.LoadResource("MainWindowToolsPreferences");
            cbShowTrayIcon.Content = Utils.LoadResource("PreferencesShowTrayIcon");
            cbBalloonNotification.Content = Utils.LoadResource("PreferencesBalloonNotification");
            cbProfilesWarning.Content = Utils.LoadResource("PreferencesProfilesWarning");

            HotKeySettings hkeySettings = wndParent.m_gfxFunc.m_builder.hkeySettings;
            // Reads the hot keys afresh so that the backup and the rows start from the current
            // state.
            hkeySettings.IsServiceReq = 1;
            hkeySettings.HotKeyInstance = hkeySettings;
            // Backup first, because HotKeyBox_TextChanged compares each box against bckHotKeys.
            BackupCurrentSettings();
            BuildHotKeyRows();
            InitSystemInfo();
        }

        private void BuildHotKeyRows()
        {
            // Everything is rebuilt from scratch, so box i in hotKeyBoxes, grid row i and
            // HotKeys[i] stay matched.
            gridHotKeys.Children.Clear();
            gridHotKeys.RowDefinitions.Clear();
            hotKeyBoxes.Clear();
            foreach (HotKeySettings.HotKey hotKey in wndParent.m_gfxFunc.m_builder.hkeySettings.HotKeys)
            {
                gridHotKeys.RowDefinitions.Add(new RowDefinition());
                Label name = new Label();
                name.Content = hotKey.Name;
                HotKeyTextBox box = new HotKeyTextBox();
                box.Margin = new Thickness(0, 2, 0, 2);
                // Key and Modifiers are stored as uint and cast to the WPF enums; HotKeyText turns
                // the same values into the shown text.
                box.KeyCode = (Key)hotKey.Key;
                box.KeyModifiers = (ModifierKeys)hotKey.Modifiers;
                box.Text = HotKeyText(hotKey);
                // Hooked after Text is set, so filling the box raises no change check.
                box.TextChanged += new TextChangedEventHandler(HotKeyBox_TextChanged);
                Grid.SetRow(name, hotKeyBoxes.Count);
                Grid.SetRow(box, hotKeyBoxes.Count);
                Grid.SetColumn(box, 1);
                gridHotKeys.Children.Add(name);
                gridHotKeys.Children.Add(box);
                hotKeyBoxes.Add(box);
            }
        }

        /// <summary>
        /// Same form as HotKeyTextBox shows a captured key: Control, Shift, Alt, then the key.
        /// </summary>
        private static string HotKeyText(HotKeySettings.HotKey hotKey)
        {
            // Key.None means no hot key, shown as an empty box whatever the modifiers.
            if (Key.None == (Key)hotKey.Key)
            {
                return "";
            }
            ModifierKeys modifiers = (ModifierKeys)hotKey.Modifiers;
            string text = "";
            // For Control plus Shift with F5, the result is the Control text, then the Shift text,
            // then "F5" from KeyConverter.
            if ((modifiers & ModifierKeys.Control) != ModifierKeys.None)
                text += Utils.LoadResource("HotkeyModifierControlKey");
            if ((modifiers & ModifierKeys.Shift) != ModifierKeys.None)
                text += Utils.LoadResource("HotkeyModifierShiftKey");
            if ((modifiers & ModifierKeys.Alt) != ModifierKeys.None)
                text += Utils.LoadResource("HotkeyModifierAltKey");
            return text + new KeyConverter().ConvertToString((Key)hotKey.Key);
        }

        private void HotKeyBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int index = hotKeyBoxes.IndexOf((HotKeyTextBox)sender);
            // Apply shows only when the key or the modifiers differ from the backup, and changing
            // back does not hide it again. A box with no backed-up entry at its index is ignored.
            if (index >= 0 && index < bckHotKeys.Count &&
                ((uint)hotKeyBoxes[index].KeyCode != bckHotKeys[index].Key || (uint)hotKeyBoxes[index].KeyModifiers != bckHotKeys[index].Modifiers))
            {
                wndParent.AnimateApplyButton(Visibility.Visible);
            }
        }

        public void OnHotKeysApply()
        {
            HotKeySettings hkeySettings = wndParent.m_gfxFunc.m_builder.hkeySettings;
            // Stops at the shorter list, so extra boxes or extra hot keys are left as they are.
            for (int i = 0; i < hotKeyBoxes.Count && i < hkeySettings.HotKeys.Count; i++)
            {
                hkeySettings.HotKeys[i].Key = (uint)hotKeyBoxes[i].KeyCode;
                hkeySettings.HotKeys[i].Modifiers = (uint)hotKeyBoxes[i].KeyModifiers;
            }
            // Sends the edited list with every box's values copied in.
            hkeySettings.IsServiceReq = 2;
            hkeySettings.HotKeyInstance = hkeySettings;
            // Read back: the driver keeps its old key for a combination it refuses.
            hkeySettings.IsServiceReq = 1;
            hkeySettings.HotKeyInstance = hkeySettings;
            // Rebuilt so the boxes show what the driver kept rather than what was typed.
            BuildHotKeyRows();
        }

        /// <summary>
        /// Puts back the hot keys of the last backup; bRefreshPage also shows them again (false
        /// when the panel is closing).
        /// </summary>
        public void OnHotKeysCancel(bool bRefreshPage)
        {
            if (null == wndParent)
            {
                return;
            }
            HotKeySettings hkeySettings = wndParent.m_gfxFunc.m_builder.hkeySettings;
            // The builder's list is replaced by copies, so later edits leave bckHotKeys intact and
            // a second cancel restores the same keys.
            hkeySettings.HotKeys.Clear();
            foreach (HotKeySettings.HotKey hotKey in bckHotKeys)
            {
                hkeySettings.HotKeys.Add(CopyHotKey(hotKey));
            }
            if (bRefreshPage)
            {
                BuildHotKeyRows();
            }
        }

        public void BackupCurrentSettings()
        {
            bckHotKeys.Clear();
            foreach (HotKeySettings.HotKey hotKey in wndParent.m_gfxFunc.m_builder.hkeySettings.HotKeys)
            {
                bckHotKeys.Add(CopyHotKey(hotKey));
            }
        }

        private static HotKeySettings.HotKey CopyHotKey(HotKeySettings.HotKey hotKey)
        {
            // Only Name, Key and Modifiers are copied into the new object.
            HotKeySettings.HotKey copy = new HotKeySettings.HotKey();
            copy.Name = hotKey.Name;
            copy.Key = hotKey.Key;
            copy.Modifiers = hotKey.Modifiers;
            return copy;
        }

        public void InitSystemInfo()
        {
            CInformation infoSettings = wndParent.m_gfxFunc.m_builder.infoSettings;
            infoSettings.IsServiceReq = 1;
            infoSettings.InformationInstance = infoSettings;
            // Each call clears and refills every row, so repeated calls do not stack rows.
            gridInformation.Children.Clear();
            gridInformation.RowDefinitions.Clear();
            // One row per item, with the key in column 0 and the value in column 1, in the order
            // Items yields them.
            foreach (KeyValuePair<string, string> item in infoSettings.Items)
            {
                gridInformation.RowDefinitions.Add(new RowDefinition());
                Label name = new Label();
                name.Content = item.Key;
                Label value = new Label();
                value.Content = item.Value;
                Grid.SetRow(name, gridInformation.RowDefinitions.Count - 1);
                Grid.SetRow(value, gridInformation.RowDefinitions.Count - 1);
                Grid.SetColumn(value, 1);
                gridInformation.Children.Add(name);
                gridInformation.Children.Add(value);
            }
        }

        /// <summary>
        /// Shows the preferences the builder holds.
        /// </summary>
        public void updatePreferences()
        {
            Preferences preferences = ((GCPAMainWindow)Application.Current.MainWindow).m_gfxFunc.m_builder.preferences;
            // Only sets the boxes and writes nothing. Setting IsChecked in code raises no Click,
            // so Preference_Click does not run.
            cbShowTrayIcon.IsChecked = preferences.bShowTrayIcon;
            cbBalloonNotification.IsChecked = preferences.bEnableBalloonNotification;
            cbProfilesWarning.IsChecked = preferences.bEnableProfilesWarningMsgs;
        }

        public void updateBckupPreferences()
        {
            Preferences preferences = ((GCPAMainWindow)Application.Current.MainWindow).m_gfxFunc.m_builder.preferences;
            // The builder's current values become the backup that OnPreferencesCancel writes back.
            bckShowTrayIcon = preferences.bShowTrayIcon;
            bckEnableBalloonNotification = preferences.bEnableBalloonNotification;
            bckEnableProfilesWarningMsgs = preferences.bEnableProfilesWarningMsgs;
        }

        private void Preference_Click(object sender, RoutedEventArgs e)
        {
            Preferences preferences = wndParent.m_gfxFunc.m_builder.preferences;
            // IsChecked is a bool?, and comparing it with true treats an indeterminate box as off.
            preferences.bShowTrayIcon = cbShowTrayIcon.IsChecked == true;
            preferences.bEnableBalloonNotification = cbBalloonNotification.IsChecked == true;
            preferences.bEnableProfilesWarningMsgs = cbProfilesWarning.IsChecked == true;
            // Every box click writes all three values to the registry at once, before any Apply.
            preferences.setPreferencesRegistryValues();
            wndParent.AnimateApplyButton(Visibility.Visible);
        }

        /// <summary>
        /// Writes back the preferences of the last backup; bRefreshPage also shows them again.
        /// </summary>
        public void OnPreferencesCancel(bool bRefreshPage)
        {
            Preferences preferences = wndParent.m_gfxFunc.m_builder.preferences;
            preferences.bShowTrayIcon = bckShowTrayIcon;
            preferences.bEnableBalloonNotification = bckEnableBalloonNotification;
            preferences.bEnableProfilesWarningMsgs = bckEnableProfilesWarningMsgs;
            // The backup is written to the registry even when it matches what is already stored.
            preferences.setPreferencesRegistryValues();
            if (bRefreshPage)
            {
                updatePreferences();
            }
        }
    }
}
