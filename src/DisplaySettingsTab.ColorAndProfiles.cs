/*
 * Handles the colour and display-profile parts of the display settings tab. The hue and saturation
 * sliders write into instanceColor and mirror each change into LastcolorData at the device index
 * selected in comboColorDeviceSelector. They then set the service flags and assign
 * dspSettings.DisplayInstance to itself to send the settings. The restore-defaults handler resets
 * the same values, and EnableOrDisableRestoreDefaults decides whether that button stays enabled.
 * The profile code lists, checks and loads profiles through the shared builder objects under
 * wndParent.m_gfxFunc.m_builder. In each case it sets IsServiceReq, assigns the matching *Instance
 * property to itself, and only then reads the results. UpdateProfilesDisplayDeviceData applies a
 * loaded profile to the resolution, refresh-rate, rotation, scaling and colour controls of one
 * device.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ServiceLibrary;
using GfxUI.Resources.UserControls;
using GfxUI.ColorPreview;
using System.Windows.Interop;
using COLORREF = ServiceLibrary.Utils.COLORREF;
using System.Windows.Markup;



namespace GfxUI
{
    public partial class DisplaySettingsTab : GfxTabControl
    {
        #region Event handling functions     
        /// <summary>
        /// Stores one hue value per display, in channel 0 only, which matches
        /// EnableOrDisableRestoreDefaults checking only Hue.I32CurrentValues[0].
        /// </summary>
        private void sliderDisplayHue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // m_displayGammaRampChangeEnabled is false while btnColorRestoreDefaults_Click moves
            // the sliders, so those programmatic moves return here without touching any data.
            if (m_displayGammaRampChangeEnabled == false || instanceColor.Hue == null)
                return;

            UpdateDirtyBitForDisplayProfiles(true);
            // The cast truncates toward zero, so a slider value of 12.7 is stored as 12.
            instanceColor.Hue.I32CurrentValues[0] = (int)sliderDisplayHue.Value;
            // Colour, HLS and colour-data requests are all marked with 2, and rotation/scaling is
            // left at NO_UPDATE before the settings are pushed below.
            instanceColor.IsServiceReq = 2;
            instanceColor.IsHLSServiceReq = 2;
            colorData.IsServiceReq = 2;
            RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            // Keeps the LastcolorData entry for the selected device in step with instanceColor; a
            // device must be selected, because a SelectedIndex of -1 is out of range for this
            // lookup.
            LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Hue = instanceColor.Hue;
            // Assigning the settings object to its own DisplayInstance property is the step that
            // sends the flagged changes.
            dspSettings.DisplayInstance = dspSettings;
            EnableOrDisableRestoreDefaults();
        }

        /// <summary>
        /// Unlike hue, saturation has three channels, and the RGB selector decides which of them
        /// the slider writes.
        /// </summary>
        private void sliderDisplaySaturation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (m_displayGammaRampChangeEnabled == false || instanceColor.Saturation == null)
                return;

            // The combo position is cast straight to EnumUIColorIndex, so the combo items must
            // stay in the enum's order.
            EnumUIColorIndex iColorTypeIndex = (EnumUIColorIndex)comboRGBSelector.SelectedIndex;

            // With Green selected and the slider at 30, only I32CurrentValues[1] becomes 30 and
            // selectedColor becomes 1. An index that matches no case changes no value, but the
            // flags below are still set and the push still happens.
            switch (iColorTypeIndex)
            {
                case EnumUIColorIndex.All:
                    // All writes one value to every channel and reports channel 0 as the selected
                    // colour, the same as Red.
                    instanceColor.Saturation.I32CurrentValues[0] = instanceColor.Saturation.I32CurrentValues[1] = instanceColor.Saturation.I32CurrentValues[2] = (int)sliderDisplaySaturation.Value;
                    instanceColor.selectedColor = (uint)0;
                    break;

                case EnumUIColorIndex.Red:
                    instanceColor.Saturation.I32CurrentValues[0] = (int)sliderDisplaySaturation.Value;
                    instanceColor.selectedColor = (uint)0;
                    break;

                case EnumUIColorIndex.Green:
                    instanceColor.Saturation.I32CurrentValues[1] = (int)sliderDisplaySaturation.Value;
                    instanceColor.selectedColor = (uint)1;
                    break;

                case EnumUIColorIndex.Blue:
                    instanceColor.Saturation.I32CurrentValues[2] = (int)sliderDisplaySaturation.Value;
                    instanceColor.selectedColor = (uint)2;
                    break;
            }

            // Runs after the switch for every channel choice, so the dirty bit, flags and push
            // happen for each slider move.
            UpdateDirtyBitForDisplayProfiles(true);
            instanceColor.IsServiceReq = 2;
            instanceColor.IsHLSServiceReq = 2;
            colorData.IsServiceReq = 2;
            RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Saturation = instanceColor.Saturation;

            dspSettings.DisplayInstance = dspSettings;

            EnableOrDisableRestoreDefaults();
        }

        /// <summary>
        /// Resets every supported colour control to its default, sends that in one push, and then
        /// moves the sliders to match.
        /// </summary>
        private void btnColorRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first so that the slider assignments further down return early from their
            // ValueChanged handlers instead of writing data again.
            m_displayGammaRampChangeEnabled = false;
            // Reset generic color controls
            instanceColor.Gamma.I32CurrentValues[0] = instanceColor.Gamma.I32CurrentValues[1] = instanceColor.Gamma.I32CurrentValues[2] = instanceColor.Gamma.I32DefaultValue;
            instanceColor.Brightness.I32CurrentValues[0] = instanceColor.Brightness.I32CurrentValues[1] = instanceColor.Brightness.I32CurrentValues[2] = instanceColor.Brightness.I32DefaultValue;
            instanceColor.Contrast.I32CurrentValues[0] = instanceColor.Contrast.I32CurrentValues[1] = instanceColor.Contrast.I32CurrentValues[2] = instanceColor.Contrast.I32DefaultValue;

            // The LastcolorData entry for the selected device gets the reset gamma, brightness and
            // contrast objects as well.
            LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Brightness = instanceColor.Brightness;
            LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Contrast = instanceColor.Contrast;
            LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Gamma = instanceColor.Gamma;

            // Hue and saturation are reset only when the device reports HLS support; otherwise
            // they are left as they are.
            if (instanceColor.bHLSSupport == true)
            {
                // Reset HLS color controls
                instanceColor.Hue.I32CurrentValues[0] = instanceColor.Hue.I32CurrentValues[1] = instanceColor.Hue.I32CurrentValues[2] = instanceColor.Hue.I32DefaultValue;
                instanceColor.Saturation.I32CurrentValues[0] = instanceColor.Saturation.I32CurrentValues[1] = instanceColor.Saturation.I32CurrentValues[2] = instanceColor.Saturation.I32DefaultValue;
                LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Hue = instanceColor.Hue;
                LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Saturation = instanceColor.Saturation;
            }

            // Reset gamutflag
            if (instanceColor.gamutExpansion != null && instanceColor.gamutExpansion.bSupported == true)
            {
                // Only the level is reset; the gamut expansion object itself stays in place.
                instanceColor.gamutExpansion.GamutExpansionLevel = CColor.GAMUTEXPANSIONDEFAULT;
                LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].gamutExpansion.GamutExpansionLevel = instanceColor.gamutExpansion.GamutExpansionLevel;
            }

            instanceColor.IsServiceReq = 2;
            instanceColor.IsHLSServiceReq = 2;
            // Unlike the slider handlers, this also marks IsWGServiceReq, which goes with the
            // gamut expansion reset.
            instanceColor.IsWGServiceReq = 2;
            colorData.IsServiceReq = 2;
            RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;

            // Reset UI Values to defaults. Service call and ColorData Update happens in the respective slider event handler.
            dspSettings.DisplayInstance = dspSettings;

            // Gamma is kept as an integer in hundredths and shown as a fraction, so a stored 220
            // appears on the slider as 2.2.
            sliderDisplayGamma.Value = instanceColor.Gamma.I32DefaultValue / (float)100.0;
            sliderDisplayBrightness.Value = instanceColor.Brightness.I32DefaultValue;
            sliderDisplayContrast.Value = instanceColor.Contrast.I32DefaultValue;
            if (instanceColor.bHLSSupport)
            {
                sliderDisplayHue.Value = instanceColor.Hue.I32DefaultValue;
                sliderDisplaySaturation.Value = instanceColor.Saturation.I32DefaultValue;
            }

            if (instanceColor.gamutExpansion != null && instanceColor.gamutExpansion.bSupported == true)
            {
                sliderColorProcessing.Value = (double)instanceColor.gamutExpansion.GamutExpansionLevel;
            }

            // The colour preview window is redrawn from instanceColor.gammaRamp only when one is
            // open.
            if (wndColorPreview != null)
            {
                wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
            }

            // Disabled directly, because every value was just set to its default.
            btnColorRestoreDefaults.IsEnabled = false;

            // Re-enabled only after all slider values are set, so that later user moves are
            // handled normally again.
            m_displayGammaRampChangeEnabled = true;

            // The channel selector goes back to its first entry, the All position in
            // EnumUIColorIndex; this happens after the flag is re-enabled.
            comboRGBSelector.SelectedIndex = 0;

            // Marks the current display profile as changed, the same way a slider move does.
            UpdateDirtyBitForDisplayProfiles(true);
        }

        /// <summary>
        /// Starts from enabled and disables the button only when gamma, brightness and contrast are
        /// at their defaults, and, where HLS is supported, saturation and hue channel 0 are too;
        /// the gamut check below can enable it again.
        /// </summary>
        private void EnableOrDisableRestoreDefaults() //Enable or disable restore defaults button
        {
            btnColorRestoreDefaults.IsEnabled = true;
            // IsSetToDefault is used for these controls, while hue is compared on its single
            // channel below.
            if (instanceColor.Gamma.IsSetToDefault() && instanceColor.Brightness.IsSetToDefault() && instanceColor.Contrast.IsSetToDefault())
            {
                if (instanceColor.bHLSSupport)
                {
                    if (instanceColor.Saturation.IsSetToDefault() && instanceColor.Hue.I32CurrentValues[0] == instanceColor.Hue.I32DefaultValue)
                        btnColorRestoreDefaults.IsEnabled = false;
                }
                else
                    btnColorRestoreDefaults.IsEnabled = false;
            }

            if (instanceColor.gamutExpansion != null && instanceColor.gamutExpansion.bSupported == true)
            {
                // Any gamut expansion level other than the default keeps the button enabled, even
                // when every other control is at its default.
                if (instanceColor.gamutExpansion.GamutExpansionLevel != CColor.GAMUTEXPANSIONDEFAULT)
                    btnColorRestoreDefaults.IsEnabled = true;
            }
        }

        public void InitRDPButton()
        {
            return;
        }

        private void btn_RemoteDesktopPreview(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Display Tabs Related Event Handlers

        /// <summary>
        /// SelectionChanged is a bubbling routed event in WPF, so combo boxes inside the tabs also
        /// raise it here; the TabItem test below filters those out.
        /// </summary>
        private void TabControlDisplaySettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Also skipped before the control is loaded and when nothing was added to the
            // selection.
            if (this.IsLoaded == false || e.AddedItems.Count <= 0 || !(e.AddedItems[0] is TabItem))
                return;

            TabItem item = (TabItem)e.AddedItems[0];
            if (item == TabItemGeneralSettings)
                SetDisplayProfileSelectorVisibility(Visibility.Visible);
            if (item == TabItemColorTonalSettings)
                SetDisplayProfileSelectorVisibility(Visibility.Visible);
            if (item == TabItemDisplayDevices)
                SetDisplayProfileSelectorVisibility(Visibility.Visible);
            if (item == TabItemCustomMode)
                SetDisplayProfileSelectorVisibility(Visibility.Collapsed);
            // This tab is matched by its exact header text rather than by a named field. The
            // checks are separate ifs, so a tab that matches none of them leaves the selector's
            // visibility as it is.
            if ((string)item.Header == "Advanced Display Settings")
                SetDisplayProfileSelectorVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Does nothing when the label was collapsed by InitDisplayProfiles, which happens when the
        /// profiles resource is empty, so the group box can't be shown again later.
        /// </summary>
        private void SetDisplayProfileSelectorVisibility(Visibility state) //Shows or hides the profile selector
        {
            if (profileSelector == null || Visibility.Collapsed == profileSelector.lblProfiles.Visibility)
                return;

            // The requested state is honoured only in Advanced mode, and Hidden is ignored; in any
            // other mode the group box is always collapsed.
            if (AppMode.Advanced == AppLarrabeeControlPanel.appMode)
            {
                switch (state)
                {
                    case Visibility.Hidden:
                        break;
                    case Visibility.Collapsed:
                        profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
                        break;
                    case Visibility.Visible:
                        profileSelector.grpBoxProfileSelector.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
                profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Display Profles Related Functions
        /// <summary>
        /// The selector is fetched from the main window only while profileSelector is null, so its
        /// four event handlers are attached at most once per tab instance.
        /// </summary>
        public void InitDisplayProfiles()
        {
            if (profileSelector == null)
            {
                profileSelector = GCPAMainWindow.myP.DisplayProfilesSelector;
                if (profileSelector != null)
                {
                    profileSelector.lblProfiles.Content = GfxUI.Utils.LoadResource( "DisplayProfiles");
                    // An empty DisplayProfiles resource turns the feature off: the label and group
                    // box are collapsed and no handlers are attached, and later calls stop at the
                    // visibility check below.
                    if (profileSelector.lblProfiles.Content.Equals(""))
                    {
                        profileSelector.lblProfiles.Visibility = Visibility.Collapsed;
                        profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        profileSelector.comboProfileSelector.SelectionChanged += new SelectionChangedEventHandler(comboDisplayProfileSelector_SelectionChanged);
                        profileSelector.buttonSaveProfile.Click += new RoutedEventHandler(btnDisplayProfileSave_Click);
                        profileSelector.menuItemDeleteProfile.Click += new RoutedEventHandler(menuItemDeleteDisplayProfile_Click);
                        profileSelector.menuItemRenameProfile.Click += new RoutedEventHandler(menuItemRenameDisplayProfile_Click);
                    }
                }
            }

            if (profileSelector != null && Visibility.Collapsed != profileSelector.lblProfiles.Visibility)
            {

                // In Basic mode the selector is always hidden; in a mode other than Basic or
                // Advanced, nothing here changes.
                if (AppMode.Basic == AppLarrabeeControlPanel.appMode)
                    profileSelector.grpBoxProfileSelector.Visibility = Visibility.Collapsed;
                else if (AppMode.Advanced == AppLarrabeeControlPanel.appMode)
                {
                    // Rebuilds the combo from the service; its first entry is always the Default
                    // name added by GetProfilesList.
                    UpdateDisplayProfilesCombo();
                    if (0 < profileSelector.comboProfileSelector.Items.Count)
                    {
                        // The last selected profile may be gone (e.g. after switching from 'Mux' to 'Dedicated'),
                        // so 'Default' is selected when it is the only entry or was the last selection.
                        if (1 == profileSelector.comboProfileSelector.Items.Count || LastSelectedDisplayProfileName == GfxUI.Utils.LoadResource("ProfileComboDefault"))
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(GfxUI.Utils.LoadResource("ProfileComboDefault"));
                        else if(LastSelectedDisplayProfileName != null)
                        {
                            // The previous non-default selection is saved under its own name and
                            // marked dirty before it is selected again.
                            SaveDisplayProfileData(LastSelectedDisplayProfileName);
                            UpdateDirtyBitForDisplayProfiles(true);
                            // If that name is no longer in the list, IndexOf returns -1, which
                            // leaves the combo with no selection.
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(LastSelectedDisplayProfileName);
                        }
                        else
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(GfxUI.Utils.LoadResource("ProfileComboDefault"));
                    }
                    // Shown in Advanced mode even when the combo ended up empty.
                    profileSelector.grpBoxProfileSelector.Visibility = Visibility.Visible;                    
                }
            }
        }

        /// <summary>
        /// Returns Default followed by the user profiles and then the system profiles. For example,
        /// users {"A","B"} and systems {"S"} give {"Default","A","B","S"}. Returns null when there
        /// is no parent window.
        /// </summary>
        private string[] GetProfilesList() //Gets the list of Profiles from the service.
        {
            string[] userProfiles = null;
            string[] systemProfiles = null;
            string[] comboBoxContents = null;

            if (wndParent != null)
            {
                // Category 0 is requested; the user and system arrays are read only after the
                // ProfilesListInstance self-assignment.
                wndParent.m_gfxFunc.m_builder.profilesList.ProfileCategory = (ServiceLibrary.Utils.CUI_PROFILE_CATEGORY)0;
                wndParent.m_gfxFunc.m_builder.profilesList.IsServiceReq = 1;
                wndParent.m_gfxFunc.m_builder.profilesList.ProfilesListInstance = wndParent.m_gfxFunc.m_builder.profilesList;
                userProfiles = wndParent.m_gfxFunc.m_builder.profilesList.userProfiles;
                systemProfiles = wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles;

                string defaultProfileName = GfxUI.Utils.LoadResource("ProfileComboDefault");

                // remove any user profiles that have caputured the "Default" name
                if (userProfiles != null)
                {
                    // Only the first user profile that matches the Default name is deleted, and
                    // the loop stops once the list has been fetched again.
                    for (int i = 0; i < userProfiles.GetLength(0); i++)
                    {
                        // string.CompareTo uses culture-sensitive comparison, so the match depends
                        // on the current culture rather than on an ordinal check.
                        if (userProfiles[i].CompareTo(defaultProfileName) == 0)
                        {
                            DeleteProfile(defaultProfileName);
                            // After the deletion only the user list is read again; systemProfiles
                            // keeps the values from the first request.
                            wndParent.m_gfxFunc.m_builder.profilesList.ProfileCategory = (ServiceLibrary.Utils.CUI_PROFILE_CATEGORY)0;
                            wndParent.m_gfxFunc.m_builder.profilesList.IsServiceReq = 1;
                            wndParent.m_gfxFunc.m_builder.profilesList.ProfilesListInstance = wndParent.m_gfxFunc.m_builder.profilesList;
                            userProfiles = wndParent.m_gfxFunc.m_builder.profilesList.userProfiles;
                            break;
                        }
                    }
                }

                int lengthUserProfiles = 0;
                int lengthSystemProfiles = 0;

                if (userProfiles != null)
                    lengthUserProfiles = userProfiles.Length;
                if (systemProfiles != null)
                    lengthSystemProfiles = systemProfiles.Length;

                // The extra slot at index 0 holds the Default name, so the array is never empty
                // when a parent window exists.
                comboBoxContents = new string[lengthUserProfiles + lengthSystemProfiles + 1];

                comboBoxContents[0] = defaultProfileName;

                // When both lists are empty, the result is just {Default}.
                if (lengthUserProfiles != 0 || lengthSystemProfiles != 0)
                {
                    if (userProfiles != null)
                        userProfiles.CopyTo(comboBoxContents, 1);
                    if (systemProfiles != null)
                        systemProfiles.CopyTo(comboBoxContents, lengthUserProfiles + 1);
                }
            }
            return comboBoxContents;
        }
        /// <summary>
        /// Empties the profile combo and refills it from GetProfilesList; any exception is shown to
        /// the user in a warning box with its full text.
        /// </summary>
        private void UpdateDisplayProfilesCombo()
        {
            if (profileSelector != null)
            {
                try
                {                    
                    // The do-while runs only when the combo has items, and it removes the first
                    // entry until none are left.
                    if (profileSelector.comboProfileSelector.Items.Count > 0)
                    {
                        do
                        {
                            profileSelector.comboProfileSelector.Items.RemoveAt(0); //Remove all the items before reloading.
                        } while (0 < profileSelector.comboProfileSelector.Items.Count);
                    }

                    // A null result, which happens when there is no parent window, leaves the
                    // combo empty.
                    string[] profilesInComboBox = GetProfilesList();
                    if (profilesInComboBox != null)
                    {
                        foreach (string p in profilesInComboBox)
                        {
                            profileSelector.comboProfileSelector.Items.Add(p);
                        }
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.ToString();
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, System.Windows.WindowStartupLocation.CenterOwner, msg, GfxUI.Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                }
            }
        }

        /// <summary>
        /// GetProfilesList refreshes the user list from the service. The comparison is ordinal and
        /// case-sensitive, and every call makes a new service request for the lists.
        /// </summary>
        private bool IsUserProfile(string profileName)
        {
            bool bret = false;

            GetProfilesList();
            if (wndParent.m_gfxFunc.m_builder.profilesList.userProfiles != null)
            {
                // The loop doesn't stop at a match; the result is true if any user entry equals
                // the name.
                foreach (string s in wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
                {
                    if (profileName.Equals(s) == true)
                        bret = true;
                }
            }
            return bret;
        }

        /// <summary>
        /// Unlike IsUserProfile, this doesn't refresh the lists, so it checks the system names from
        /// the latest GetProfilesList call, ignoring case with an ordinal comparison.
        /// </summary>
        private bool IsSystemProfile(string profileName)
        {
            bool bret = false;
            if (wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles != null)
            {
                foreach (string s in wndParent.m_gfxFunc.m_builder.profilesList.systemProfiles)
                {
                    if (profileName.Equals(s, StringComparison.OrdinalIgnoreCase) == true)
                        bret = true;
                }
            }
            return bret;
        }

        /// <summary>
        /// Checks in order: exact user name (after a refresh), system name ignoring case, user name
        /// ignoring case, and finally the Default name ignoring case. If the Default resource reads
        /// "Default", an input of "DEFAULT" counts as existing.
        /// </summary>
        private bool IsExistingDisplayProfile(string profileName) //Checks if the profile name is an existing profile
        {
            bool bret = IsUserProfile(profileName);
            if (!bret)
                bret = IsSystemProfile(profileName);
            // The case-insensitive user check catches names such as "myprofile" when "MyProfile"
            // already exists, which the exact check above lets through.
            if (!bret)
            {
                if (IsDisplayProfileNameWithCaseInversion(profileName))
                    bret = true;
                else
                    bret = false;
            }
            // ToLower uses the current culture, so this comparison follows culture casing rules.
            if (!bret) // not any of system or user defined profiles, check if means to save to the same name "Default"
            {
                string lowerName = profileName.ToLower();
                string defaultName = GfxUI.Utils.LoadResource("ProfileComboDefault");
                if (lowerName.Equals(defaultName.ToLower())) // same profile as "Default"
                    bret = true;
            }
            return bret;
        }

        /// <summary>
        /// Only user profiles are checked here; both sides are lower-cased with current-culture
        /// rules.
        /// </summary>
        private bool IsDisplayProfileNameWithCaseInversion(string profileName)//Takes ProfileName as argument and checks if it exists in profileList and returns true if so.
        {
            bool bret = false;
            string lowerName = profileName.ToLower();

            if (wndParent.m_gfxFunc.m_builder.profilesList.userProfiles != null)
            {
                foreach (string s in wndParent.m_gfxFunc.m_builder.profilesList.userProfiles)
                {
                    if (lowerName.Equals(s.ToLower()) == true)
                        bret = true;
                }
            }
            return bret;
        }

        /// <summary>
        /// A name of exactly 32 characters is accepted and 33 is rejected; an empty name passes
        /// this check.
        /// </summary>
        private bool IsDisplayProfileNameValid(string profileName)//Checks if the profilename length is greater than 32. If so return false.
        {
            bool bret = true;
            if (profileName.Length > 32)
                bret = false;

            return bret;
        }

        /// <summary>
        /// Fills the shared builder profilesData, sends the request, and copies the resulting
        /// fields into a new CProfilesData for the caller.
        /// </summary>
        private CProfilesData GetDisplayProfileData(string profileName)//Takes argument as ProfileName and sends a service request to service library and returns the profilesdata
        {
            CProfilesData profilesData = new CProfilesData();

            // Operation 1 is requested for a display-category profile with this name.
            wndParent.m_gfxFunc.m_builder.profilesData.profileName = profileName;
            wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)ServiceLibrary.CGDIBuilder.PROFILE_CATEGORY.PROF_CAT_DISPLAY;
            wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = 1;

            // IsUserProfile runs first and refreshes the lists that IsSystemProfile then reads. If
            // the name is in neither list, uiProfilePreference keeps whatever value the previous
            // request left in the builder.
            if (IsUserProfile(profileName))
                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)ServiceLibrary.CDisplayConfig.PROFILETYPE_PREFERENCE.DISPLAY_PROFILE_USER;
            else if (IsSystemProfile(profileName))
                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = 0;
            wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = 1;
            wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;

            // These fields are read only after the ProfilesInstance self-assignment, so they
            // reflect the reply to this request.
            profilesData.bValidProfilesOnly = wndParent.m_gfxFunc.m_builder.profilesData.bValidProfilesOnly;
            profilesData.displaySettings = wndParent.m_gfxFunc.m_builder.profilesData.displaySettings;
            profilesData.profileName = wndParent.m_gfxFunc.m_builder.profilesData.profileName;
            profilesData.newProfileName = wndParent.m_gfxFunc.m_builder.profilesData.newProfileName;
            profilesData.uiProfileCategory = wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory;
            profilesData.uiProfileOps = wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps;

            return profilesData;
        }

        /// <summary>
        /// Does nothing outside Advanced mode, without a profile selector, or when the index is -1.
        /// The index picks both the DispCfg entry used for mode settings and the colorData entry
        /// used for colour.
        /// </summary>
        private void UpdateProfilesDisplayDeviceData(int indexToUpdateInUI, CProfilesData profilesData)//Takes the index and profilesdata as argument and updates the UI and the service with profiledata.
        {            
            if (AppMode.Advanced == AppLarrabeeControlPanel.appMode && profileSelector != null)
            {
                Predicate<CDisplayConfig.CThreePipe_CSortedModeDetails> SearchCondition = null;
                int selectedDeviceIndex = indexToUpdateInUI;
                if (-1 != indexToUpdateInUI)
                {
                    // The profile's width and height are looked up among the graphics modes; if
                    // there is no match, the mode controls are left alone and only the device and
                    // colour steps below run.
                    int xyResIndex = ResolutionData.GraphicsModes.FindXYResolutionIndex(profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Resolution.U16HzRes, profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Resolution.U16VtRes);
                    if (-1 != xyResIndex && -1 != selectedDeviceIndex)
                    {
                        //Update the UI
                        comboResolutions.SelectedIndex = xyResIndex;
                        // A colour depth that isn't among ColorDepthOptions leaves comboColorDepth
                        // unchanged.
                        int colorDepthIndex = ColorDepthOptions.IndexOf(profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Resolution.U16PixelDepth);
                        if (-1 != colorDepthIndex)
                        {
                            comboColorDepth.SelectedIndex = colorDepthIndex;
                        }
                        int rfRateIndex; 
                        rfRateIndex = 0;
                        // The TV full-screen panel is always collapsed when a profile's mode is
                        // applied.
                        StkpanelTVFullScreen.Visibility = Visibility.Collapsed;
                        //Select the corresponding RefreshRate
                        List<CDisplayConfig.CThreePipe_CSortedModeDetails> lstSortedModeList = ResolutionData.GraphicsModes.SortedModeList[xyResIndex].ModeInfo;
                        if (SearchCondition == null)
                        {
                            // A mode matches only if both its refresh rate and its interlace flag
                            // agree with the profile, so 60 Hz interlaced and 60 Hz progressive
                            // stay separate.
                            SearchCondition = ModeInfo => ModeInfo.SupportedRefreshRate.u16RefreshRate == profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Resolution.U16RefreshRate && ModeInfo.BIsInterlaced == profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Resolution.BInterlaceFlag;
                        }
                        // The first match's position in this resolution's ModeInfo list is used as
                        // the refresh-rate combo index; with no match, the combo keeps its
                        // selection.
                        rfRateIndex = lstSortedModeList.FindIndex(SearchCondition);
                        if (-1 != rfRateIndex)
                        {
                            comboRefreshRate.SelectedIndex = rfRateIndex;
                        }

                        //Select the corresponding Rotation
                        if (comboRotation.ItemsSource != null)
                        {
                            // The first rotation item whose CIntStringPair value equals the
                            // profile's orientation is selected; if none matches, the selection is
                            // unchanged.
                            foreach (DisplaySettingCustomComboBoxItem item in comboRotation.ItemsSource)
                            {
                                if (profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].DisplayOrientation.Orientation == ((Utils.CIntStringPair)item.ItemObj).u32Value)
                                {
                                    comboRotation.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                        //Select the corresponding scaling
                        if (comboScaling.ItemsSource != null)
                        {
                            // Scaling is matched the same way, on the profile's u32AspectOption.
                            foreach (DisplaySettingCustomComboBoxItem item in comboScaling.ItemsSource)
                            {
                                if (profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Scaling.u32AspectOption == ((Utils.CIntStringPair)item.ItemObj).u32Value)
                                {
                                    comboScaling.SelectedItem = item;
                                    break;
                                }
                            }

                            // Only AR_STRETCHEDFULL shows the custom scaling sliders.
                            // If the DisplayScaling resource is empty, both scaling groups are
                            // hidden instead.
                            if ((uint)ServiceLibrary.CDisplayConfig.enumScalingType.AR_STRETCHEDFULL == profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Scaling.u32AspectOption)
                            {
                                string displayScalingLabel = GfxUI.Utils.LoadResource("DisplayScaling");
                                if (displayScalingLabel.Length > 0)
                                {
                                    grpCustomScaling.Visibility = Visibility.Visible;
                                    sliderHorizontalScaling.Value = profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Scaling.u32DevCurrentXX;
                                    sliderVerticalScaling.Value = profilesData.displaySettings.sysConfig.DispCfg[selectedDeviceIndex].Scaling.u32DevCurrentYY;
                                    // grpScaling takes the NoneRoundGroupBox style while
                                    // grpCustomScaling is shown below it, and the
                                    // BottomRoundGroupBox style otherwise.
                                    grpScaling.Style = (System.Windows.Style)(FindResource("NoneRoundGroupBox"));
                                }
                                else
                                {
                                    grpScaling.Visibility = Visibility.Collapsed;
                                    grpCustomScaling.Visibility = Visibility.Collapsed;
                                }
                            }
                            else
                            {
                                grpScaling.Style = (System.Windows.Style)(FindResource("BottomRoundGroupBox"));
                                grpCustomScaling.Visibility = Visibility.Collapsed;
                            }
                        }

                    }

                    //Select the corresponding DisplayDevice            
                    comboColorDeviceSelector.SelectedIndex = indexToUpdateInUI;

                    // Colour values are applied only when there is colour data and
                    // CompareProfileColorDataWithLastColorData returns true for this device.
                    if (colorData != null && CompareProfileColorDataWithLastColorData(profilesData, indexToUpdateInUI))
                    {
                        // Each field is replaced only where the current entry is not null, so a
                        // control the device lacks stays null instead of taking the profile's
                        // value.
                        if (colorData.colors[indexToUpdateInUI].Brightness != null)
                        {
                            colorData.colors[indexToUpdateInUI].Brightness = profilesData.displaySettings.colorData[indexToUpdateInUI].Brightness;
                        }
                        if (colorData.colors[indexToUpdateInUI].Contrast != null)
                        {
                            colorData.colors[indexToUpdateInUI].Contrast = profilesData.displaySettings.colorData[indexToUpdateInUI].Contrast;                                
                        }
                        if (colorData.colors[indexToUpdateInUI].Gamma != null)
                        {
                            colorData.colors[indexToUpdateInUI].Gamma = profilesData.displaySettings.colorData[indexToUpdateInUI].Gamma;
                        }
                        if (colorData.colors[indexToUpdateInUI].gammaRamp != null)
                        {
                            colorData.colors[indexToUpdateInUI].gammaRamp = profilesData.displaySettings.colorData[indexToUpdateInUI].gammaRamp;
                        }
                        if (colorData.colors[indexToUpdateInUI].Hue != null)
                        {
                            colorData.colors[indexToUpdateInUI].Hue = profilesData.displaySettings.colorData[indexToUpdateInUI].Hue;
                        }
                        if (colorData.colors[indexToUpdateInUI].Saturation != null)
                        {
                            colorData.colors[indexToUpdateInUI].Saturation = profilesData.displaySettings.colorData[indexToUpdateInUI].Saturation;
                        }
                        if (colorData.colors[indexToUpdateInUI].gamutExpansion != null)
                        {
                            // For gamut expansion only the level is copied, and the existing
                            // object stays in place.
                            colorData.colors[indexToUpdateInUI].gamutExpansion.GamutExpansionLevel = profilesData.displaySettings.colorData[indexToUpdateInUI].gamutExpansion.GamutExpansionLevel;
                        }
                        if (colorData.colors[indexToUpdateInUI].device != null)
                        {
                            colorData.colors[indexToUpdateInUI].device = profilesData.displaySettings.colorData[indexToUpdateInUI].device;
                        }

                        //Update the UI Elements
                        LastcolorData = (CColorData)colorData.Clone();
                        // The controls are rebuilt from the new data before the flags are set and
                        // the settings are pushed to the service.
                        InitColorControls();
                        instanceColor.IsServiceReq = 2;
                        instanceColor.IsHLSServiceReq = 2;
                        colorData.IsServiceReq = 2;
                        RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;

                        //Also update the service
                        this.dspSettings.DisplayInstance = dspSettings;
                    }
                }
            }            
        }
        #endregion

    }
}
