/*
 * Manages the media tab's profile selector, a control shared through the main window.
 * InitMediaProfiles fetches that selector on its first successful call, wires this tab's handlers
 * to it, and on later calls only refreshes it. The refresh fills the combo with a localized
 * default entry, then user profiles, then system profiles, all read from wndParent's profilesList.
 * Built-in system names are shown as localized resource strings, so the name checks compare typed
 * names against those display strings. The application mode decides when the selector is shown: in
 * Wizard mode it is collapsed, and in Advanced mode it is filled and made visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GfxUI.Resources.UserControls;
using System.Threading;
using System.Windows.Threading;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
   
        /// <summary>
        /// Main window whose m_gfxFunc.m_builder.profilesList supplies every profile name used
        /// here, and whose btnApply state is mirrored after an apply from DTCM.
        /// </summary>
        private GCPAMainWindow wndParent;

        //vars for media
        private CMediaSettings m_MediaData;
        /// <summary>
        /// Backup settings; UpdateMediaProfilesOnApplyFromDTCM overwrites its color, quality,
        /// scaling and gamut with the default profile's values.
        /// </summary>
        private CMediaSettings m_bckMediaData;
        private MediaColor m_Color;
        private MediaQuality m_Quality;
        private MediaScaling m_Scaling;
        /// <summary>
        /// When non-null and the combo holds more than one entry, InitMediaProfiles saves profile
        /// data under this name and selects it again.
        /// </summary>
        private string LastSelectedMediaProfileName = null;
        private string LastAppliedMediaProfileName = null;
        private GfxUI.MediaLivePreview.MediaLivePreviewWindow livePreviewWindow = null;
        private bool bShowLivePreviewWindow = false;
        private bool bInTabSwitchProcess = false;
        public static BitmapColor[,] m_STE_dec = null;
        private System.Drawing.Bitmap InColorbmp;
        private bool bLoad180x180Image = false;
        private bool bLoad360x360Image = false;
        private int video_width = 0;
        private int video_height = 0;
        private uint iCurrentTab;
        /// <summary>
        /// These three flags are raised only while InitMediaProfiles refreshes and reselects the
        /// combo, and are cleared right after.
        /// </summary>
        private bool bQualityInit = false;
        private bool bScalingInit = false;
        private bool bGamutInit = false;
        private DispatcherTimer dTimer;
        public Thread livePreviewThread;
        public ManualResetEvent livePreviewResetEvent;

        public int iSelectedTab;
        private bool _isInternalUpdate = false;
        /// <summary>
        /// Stays null until InitMediaProfiles finds the main window's MediaProfilesSelector; every
        /// method here that touches it checks for null first.
        /// </summary>
        private ProfilesSelector profileSelector;

        /// <summary>
        /// Sets the appropriate ProfileSelector visibility in Media Tab
        /// </summary>
        /// <param name="state"></param>
        private void SetProfileSelectorVisibility(Visibility state)
        {
            // Visibility is only changed in Advanced mode; in any other mode the call does
            // nothing.
            if (profileSelector == null)
                return;
            if (AppMode.Advanced != AppLarrabeeControlPanel.appMode) return;

            switch (state)
            {
                // Hidden is ignored, so the selector keeps whatever visibility it already had.
                case Visibility.Hidden: break;
                case Visibility.Collapsed: profileSelector.Visibility = System.Windows.Visibility.Collapsed; break;
                case Visibility.Visible: profileSelector.Visibility = System.Windows.Visibility.Visible; break;
            }
        }

        /// <summary>
        /// Initializes the Media Profile Selector (instance, lables etc)
        /// </summary>
        public void InitMediaProfiles()
        {
            if (profileSelector == null)
            {
                // Handlers are attached only inside this branch, which runs while the field is
                // still null, so repeated calls do not subscribe twice. If the main window has no
                // selector yet, the next call tries again.
                profileSelector = GCPAMainWindow.myP.MediaProfilesSelector;
                if (profileSelector != null)
                {
                    profileSelector.lblProfiles.Content = Utils.LoadResource("MediaProfiles");
                    // An empty label resource turns the profile feature off. Collapsing the label
                    // also makes the update block below skip on every later call, because that
                    // block tests the label's visibility.
                    if (profileSelector.lblProfiles.Content.Equals(""))
                    {
                        profileSelector.lblProfiles.Visibility = Visibility.Collapsed;
                        profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        profileSelector.comboProfileSelector.SelectionChanged += new SelectionChangedEventHandler(comboMediaProfileSelector_SelectionChanged);
                        profileSelector.buttonSaveProfile.Click += new RoutedEventHandler(btnMediaProfileSave_Click);
                        profileSelector.menuItemDeleteProfile.Click += new RoutedEventHandler(menuItemDeleteMediaProfile_Click);
                        profileSelector.menuItemRenameProfile.Click += new RoutedEventHandler(menuItemRenameMediaProfile_Click);
                    }
                }
            }
            // Update only
            if ((profileSelector != null) && (profileSelector.lblProfiles.Visibility != Visibility.Collapsed))
            {
                // Don't show profiles in wizard mode
                if (AppMode.Wizard == AppLarrabeeControlPanel.appMode)
                {
                    profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
                    return;
                }
                // Show profiles groupbox in Advanced Mode
                if (AppMode.Advanced == AppLarrabeeControlPanel.appMode)
                {
                    // The flags stay raised across the combo rebuild and the SelectedIndex change
                    // below, which can raise SelectionChanged on the handler wired above.
                    bScalingInit = true;
                    bQualityInit = true;
                    bGamutInit = true;
                    UpdateMediaCurrentSettingsData();
                    UpdateMediaProfilesCombo();
                    if (0 < profileSelector.comboProfileSelector.Items.Count)
                    {
                        // A single entry can only be the default that GetProfilesList always puts
                        // first. IndexOf returns -1 if the string is missing, which leaves no
                        // entry selected.
                        if (1 == profileSelector.comboProfileSelector.Items.Count)
                        {
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                        }
                        else if (null != LastSelectedMediaProfileName)
                        {
                            // The data is saved under the last selected name before that entry is
                            // selected again.
                            SaveMediaProfileData(LastSelectedMediaProfileName);
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(LastSelectedMediaProfileName);
                        }
                        else
                        {
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                        }
                    }
                    bScalingInit = false;
                    bQualityInit = false;
                    bGamutInit = false;
                    profileSelector.grpBoxProfileSelector.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Get profiles list, default profile first
        /// </summary>
        /// <returns></returns>
        private string[] GetProfilesList()
        {
            string[] userProfilesArray = null;
            string[] systemProfilesArray = null;
            string[] appliedProfilesArray = null;
            // Category, service request and instance are set on profilesList before its
            // userProfiles and systemProfiles arrays are read.
            wndParent.m_gfxFunc.m_builder.profilesList.ProfileCategory = global::ServiceLibrary.Utils.CUI_PROFILE_CATEGORY.PROFILE_CATEGORY_MEDIA;
            wndParent.m_gfxFunc.m_builder.profilesList.IsServiceReq = 1;
            wndParent.m_gfxFunc.m_builder.profilesList.ProfilesListInstance = wndParent.m_gfxFunc.m_builder.profilesList;
            userProfilesArray = wndParent.m_gfxFunc.m_builder.profilesList.userProfiles;
            systemProfilesArray = wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles;
            int userProfilesCount = 0;
            int systemProfilesCount = 0;

            if (null != userProfilesArray)
            {
                userProfilesCount = userProfilesArray.Length;
            }
            if (null != systemProfilesArray)
            {
                systemProfilesCount = systemProfilesArray.Length;
            }
            // One slot more than the two lists, for the default entry. Example: 2 user and 3
            // system profiles give 6 slots: the default at 0, the user names at 1–2, the system
            // names at 3–5. If both lists are null, the array holds only the default.
            appliedProfilesArray = new string[userProfilesCount + systemProfilesCount + 1];
            appliedProfilesArray.SetValue(Utils.LoadResource("ProfileComboDefault"), 0);
            if (0 != userProfilesCount || 0 != systemProfilesCount)
            {
                if (null != userProfilesArray)
                {
                    userProfilesArray.CopyTo(appliedProfilesArray, 1);
                }
                if (null != systemProfilesArray)
                {
                    // System names start right after the user names, at offset 1 +
                    // userProfilesCount, so the two blocks never overlap.
                    systemProfilesArray.CopyTo(appliedProfilesArray, 1 + userProfilesCount);
                }
            }
            return appliedProfilesArray;
        }

        /// <summary>
        /// Update Media Profiles on Apply from DTCM
        /// </summary>
        public void UpdateMediaProfilesOnApplyFromDTCM()
        {
            // The combo goes back to the default entry; the default profile's data is then pushed
            // into the UI.
            if ((profileSelector != null) && (0 < profileSelector.comboProfileSelector.Items.Count))
            {
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
            }
            // The apply button state is read before the UI update, so the animation choice at the
            // end follows the state before that update.
            bool isApplyButtonEnabled = wndParent.btnApply.IsEnabled;
            CProfilesData profileData = GetMediaProfileData(Utils.LoadResource("ProfileComboDefault"));
            UpdateMediaProfileDatatoUI(profileData);
            // The backup takes the default profile's four values, so it matches what was just
            // shown.
            m_bckMediaData.cColor = profileData.mediaSettings.mediaData.cColor;
            m_bckMediaData.cQuality = profileData.mediaSettings.mediaData.cQuality;
            m_bckMediaData.cScaling = profileData.mediaSettings.mediaData.cScaling;
            m_bckMediaData.cGamut = profileData.mediaSettings.mediaData.cGamut;
            if (true == isApplyButtonEnabled)
            {
                wndParent.AnimateApplyButton(Visibility.Visible);
            }
            else
            {
                wndParent.AnimateApplyButton(Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Update Media Profiles Combo
        /// </summary>
        private void UpdateMediaProfilesCombo()
        {
            if (null == profileSelector) return;

            try
            {
                int itemsCount = profileSelector.comboProfileSelector.Items.Count;
                if (itemsCount > 0)
                {
                    // Entries are removed one at a time from the front until the combo is empty;
                    // the Count guard skips the loop for an empty combo.
                    do
                    {
                        profileSelector.comboProfileSelector.Items.RemoveAt(0);
                    } while (0 < profileSelector.comboProfileSelector.Items.Count);
                }
                string[] appliedProfilesArray = GetProfilesList();
                foreach (string profile in appliedProfilesArray)
                {
                    // The four built-in system names are replaced by localized resource strings;
                    // any other name, the default entry included, is added as it stands. The combo
                    // therefore holds display names, not raw names.
                    if (profile.Equals("Brighten Movie"))
                    {
                        profileSelector.comboProfileSelector.Items.Add(Utils.LoadResource("MediaColorProfileBrightenMovie"));
                    }
                    else if (profile.Equals("Darken Movie"))
                    {
                        profileSelector.comboProfileSelector.Items.Add(Utils.LoadResource("MediaColorProfileDarkenMovie"));
                    }
                    else if (profile.Equals("Default Profile"))
                    {
                        profileSelector.comboProfileSelector.Items.Add(Utils.LoadResource("MediaColorProfileDefault"));
                    }
                    else if (profile.Equals("Vivid Colors"))
                    {
                        profileSelector.comboProfileSelector.Items.Add(Utils.LoadResource("MediaColorProfileVividColors"));
                    }
                    else
                    {
                        profileSelector.comboProfileSelector.Items.Add(profile);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while rebuilding is shown as a warning dialog with the full
                // exception text. The combo may be left partly filled.
                string errorMsg = ex.ToString();
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, errorMsg, Utils.LoadResource("ApplicationName"),
                GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false);
            }
        }

        /// <summary>
        /// Case-sensitive exact match against the raw user profile names; returns false when that
        /// list is null. The loop does not stop at a match, but the result is the same.
        /// </summary>
        private bool IsUserProfile(string profileName)
        {
            bool bRetValue = false;
            if (null != wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
            {
                foreach (string userProfile in wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
                {
                    if (profileName.Equals(userProfile))
                    {
                        bRetValue = true;
                    }
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// Matches against each system profile's display name, using the same mapping as
        /// UpdateMediaProfilesCombo, so a name taken from the combo is recognized. The comparison
        /// is case-sensitive.
        /// </summary>
        private bool IsSystemProfile(string profileName)
        {
            bool bRetValue = false;
            if (null != wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles)
            {
                foreach (string systemProfile in wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles)
                {
                    string displayName = "";
                    if (systemProfile.Equals("Brighten Movie"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileBrightenMovie");
                    }
                    else if (systemProfile.Equals("Darken Movie"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileDarkenMovie");
                    }
                    else if (systemProfile.Equals("Default Profile"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileDefault");
                    }
                    else if (systemProfile.Equals("Vivid Colors"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileVividColors");
                    }
                    else
                    {
                        displayName = systemProfile;
                    }
                    if (profileName.Equals(displayName))
                    {
                        bRetValue = true;
                    }
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// Same mapping as IsSystemProfile, but compared with OrdinalIgnoreCase.
        /// </summary>
        private bool IsSystemProfileCaseInsensitive(string profileName)
        {
            bool bRetValue = false;
            if (null != wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles)
            {
                foreach (string systemProfile in wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles)
                {
                    string displayName = "";
                    if (systemProfile.Equals("Brighten Movie"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileBrightenMovie");
                    }
                    else if (systemProfile.Equals("Darken Movie"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileDarkenMovie");
                    }
                    else if (systemProfile.Equals("Default Profile"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileDefault");
                    }
                    else if (systemProfile.Equals("Vivid Colors"))
                    {
                        displayName = Utils.LoadResource("MediaColorProfileVividColors");
                    }
                    else
                    {
                        displayName = systemProfile;
                    }
                    if (profileName.Equals(displayName, StringComparison.OrdinalIgnoreCase))
                    {
                        bRetValue = true;
                    }
                }
            }
            return bRetValue;
        }


        /// <summary>
        /// True if the name matches, ignoring case, a user profile, a system profile's display name
        /// or the localized default entry. Example: with a user profile "Night", the input "NIGHT"
        /// gives string.Compare(..., true) == 0, so the result is true; the case-sensitive variant
        /// returns false unless another name matches exactly.
        /// </summary>
        private bool IsMediaProfileNameWithCaseInversion(string profileName)
        {
            bool bRetValue = false;
            if (null != wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
            {
                foreach (string userProfile in wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
                {
                    if (0 == string.Compare(profileName, userProfile, true))
                    {
                        bRetValue = true;
                    }
                }
            }
            if (false == bRetValue)
            {
                bRetValue = IsSystemProfileCaseInsensitive(profileName);
            }
            if (false == bRetValue)
            {
                if (0 == string.Compare(profileName, Utils.LoadResource("ProfileComboDefault"), true))
                {
                    bRetValue = true;
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// Case-sensitive counterpart of IsMediaProfileNameWithCaseInversion, with the same three
        /// checks in the same order.
        /// </summary>
        private bool IsMediaProfileNameWithoutCaseInversion(string profileName)
        {
            bool bRetValue = false;
            if (null != wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
            {
                foreach (string userProfile in wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
                {
                    if (profileName.Equals(userProfile))
                    {
                        bRetValue = true;
                    }
                }
            }
            if (false == bRetValue)
            {
                bRetValue = IsSystemProfile(profileName);
            }
            if (false == bRetValue)
            {
                if (0 == string.Compare(profileName, Utils.LoadResource("ProfileComboDefault"), false))
                {
                    bRetValue = true;
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// The only rule is length: 32 characters is valid and 33 is not. Empty names pass, and a
        /// null name throws on Length.
        /// </summary>
        private bool IsMediaProfileNameValid(string profileName)
        {
            bool bRetValue = true;
            if (32 < profileName.Length)
            {
                bRetValue = false;
            }
            return bRetValue;
        }

        #region UpdateCurretDataAndProfiles

        private void UpdateMediaCurrentSettingsData()
        {
        }

        #endregion

        #region public functions

        /// <summary>
        /// Selects the localized default entry by value, unlike the other methods, which set
        /// SelectedIndex through IndexOf.
        /// </summary>
        public void UpdateProfilesComboOnSwitchToWizard()
        {
            if (null != profileSelector)
            {
                profileSelector.comboProfileSelector.SelectedItem = Utils.LoadResource("ProfileComboDefault");
            }
        }
        #endregion public functions
    }
}
