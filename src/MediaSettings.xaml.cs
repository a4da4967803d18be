/*
 * Drives the media settings tab of a WPF window. It creates, saves, renames, deletes and selects
 * named media profiles, and it offers to save edits when the application closes. Each profile
 * operation is requested the same way: the code writes a category, an operation code, names and
 * settings onto the profilesData object owned by the main window's builder, assigns its
 * ProfilesInstance, and then refreshes the profile combo box. LastAppliedMediaProfileName carries
 * the applied profile's name between the apply, cancel and delete handlers. InitMedia, run from
 * the constructor, has to succeed first, because it sets wndParent and m_MediaData, which the
 * profile code reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GfxUI.Resources.UserControls;
using System.Windows.Threading;
using System.Threading;


namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettings.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl, System.Windows.Markup.IComponentConnector
    {
        #region Manage Media Profile
        
        CProfilesData backupProfilesdata = new CProfilesData();

        #region Profiles Management Business Logic

        /// <summary>
        /// Function to create media settings profile with media setting data and applies it to the system.
        /// </summary> 
        /// <param name="newProfileName">Input -> New media settings profile name.</param>
        private void CreateNewMediaProfile(String newProfileName)
        {
            // Only a name that passes IsMediaProfileNameValid is written into a request. Otherwise
            // profilesData is left as it was and the invalid-data warning in the else branch is
            // shown.
            if (IsMediaProfileNameValid(newProfileName))//To check whether the entered profile name is valid or not.
            {
                // The request is built on the builder's shared profilesData, which rename and
                // delete also use. So category, operation, preference, name and version are
                // written again each time instead of relying on what an earlier operation left
                // there.
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (UInt32)eProfileCategory.Media;//Here Media tab should have been sent
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (UInt32)eProfileOps.Create;//Define the kind of operation that needs to be done
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (UInt32)eProfilePreferences.Current;//Specify the preference to apply/save
                wndParent.m_gfxFunc.m_builder.profilesData.profileName = newProfileName; //Specify the name of the profile that needs to added.
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiVersion = (UInt32)eProfileVersionInfo.Windows;
                // IsPresetProfile false marks this as a user profile. The selection handler tests
                // the same flag on profilesData.
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile = false;

                #region Media

                //Fill the media settings data before creation

                CMediaSettings clocalMediaData = new CMediaSettings();
                // GetAllMediaInfo fills a fresh CMediaSettings. Its four groups (color, quality,
                // scaling, gamut) are copied into the request only when it returns true.
                bool bGetData = clocalMediaData.GetAllMediaInfo();
                if (bGetData)
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cColor = clocalMediaData.cColor;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cQuality = clocalMediaData.cQuality;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cScaling = clocalMediaData.cScaling;
                    wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.mediaData.cGamut = clocalMediaData.cGamut;
                }
                else
                {
                    // A failed read only warns. The create still goes ahead below, and mediaData
                    // keeps whatever values it already held.
                    string str = Utils.LoadResource("ProfilesErrorInvalidData");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                          str, Utils.LoadResource("ApplicationName"),
                                                                GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                }
                #endregion
                // Every profile operation in this file writes NoReq here before ProfilesInstance
                // is assigned.
                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (UInt32)GFX.eProfileRequest.eRequest_NoReq;//Define if the request needs to be passed to the Gfxfunc Interface or Profiles Interface.
                // ProfilesInstance is assigned the object it belongs to. This is the last write of
                // the request, after all the fields above are set.
                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
                // The combo is refreshed before the new name is looked up, so IndexOf below
                // searches the updated list.
                UpdateMediaProfilesCombo();
                // Passes false to UpdateDirtyBitForMediaProfiles right after the create, a step
                // the rename path does not take.
                UpdateDirtyBitForMediaProfiles(false);
                // IndexOf returns -1 when the name is not in the list. A SelectedIndex of -1
                // leaves the combo with no selection.
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
            }
            else
            {
                String strMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                        strMsg, Utils.LoadResource("ApplicationName"),
                                                              GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Function to handle the validate new media setting profile name.
        /// </summary>
        private void ValidateAndCreateNewMediaProfile()
        {
            
            // Entry point for the Save command. It takes the name from the combo's selection and
            // asks for a new name only when needed. It then creates a new profile or overwrites an
            // existing one, and runs itself again when the user rejects a prompt.
            if (null != profileSelector)
            {
                // 'as string' gives null rather than throwing when the selected item is not a
                // string.
                string strNewProfileName = profileSelector.comboProfileSelector.SelectedItem as string;

                // The default entry and built-in profiles are not saved over, so for them the user
                // is asked for a name. For any other selection, the selected profile's own name is
                // reused, which makes Save overwrite that profile.
                if (strNewProfileName == Utils.LoadResource("ProfileComboDefault") ||
                    IsSystemProfile(strNewProfileName))
                {
                    // If the dialog yields String.Empty, the test below ends the method with
                    // nothing saved.
                    strNewProfileName = LaunchMediaProfileNameDialog();
                }

                if (String.Empty != strNewProfileName)
                {
                    // When IsMediaProfileNameWithCaseInversion returns false, the name goes
                    // straight to CreateNewMediaProfile. Every branch below is reached only when
                    // it returns true.
                    if (!IsMediaProfileNameWithCaseInversion(strNewProfileName))
                    {
                        CreateNewMediaProfile(strNewProfileName);
                    }
                    else
                    {
                        // string.Compare with ignoreCase false is a case-sensitive, culture-aware
                        // comparison. A result of 0 means the name is exactly the default entry's
                        // label.
                        int compareWithDefault = string.Compare(strNewProfileName,Utils.LoadResource("ProfileComboDefault"), false);
                        if (!IsSystemProfile(strNewProfileName))
                        {
                            // In this branch IsMediaProfileNameWithCaseInversion is already true,
                            // so the first test is false. The condition therefore reduces to
                            // IsMediaProfileNameWithoutCaseInversion being true and the name
                            // differing from the default label.
                            if (((!IsMediaProfileNameWithCaseInversion(strNewProfileName)) ||
                                (IsMediaProfileNameWithoutCaseInversion(strNewProfileName))) &&
                                (compareWithDefault != 0))
                            {
                                
                                // A name equal to the current selection is that profile's own name
                                // reused from the combo, so it is overwritten without a prompt.
                                // Equals on a string here is an ordinal, case-sensitive test.
                                if (strNewProfileName.Equals(profileSelector.comboProfileSelector.SelectedItem))
                                {
                                    SaveMediaProfileData(strNewProfileName);
                                }
                                else
                                {
                                    string strMsgAlreadyExists = Utils.LoadResource("ProfilesErrorAlreadyExists");
                                    // If the 'already exists' text is empty, the question is
                                    // skipped and the profile is overwritten directly in the else
                                    // branch.
                                    if (!strMsgAlreadyExists.Equals(""))
                                    {
                                        GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                             strMsgAlreadyExists, Utils.LoadResource("ApplicationName"),
                                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);

                                        // Yes overwrites the existing profile and selects it. No
                                        // calls this method again, and since the selection has not
                                        // changed (still the default or a built-in entry), the
                                        // name dialog opens once more.
                                        if (GfxMessageBoxResult.Yes == result)
                                        {
                                            SaveMediaProfileData(strNewProfileName);
                                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(strNewProfileName);
                                        }
                                        else
                                        {
                                            ValidateAndCreateNewMediaProfile();
                                        }
                                    }
                                    else
                                    {
                                        SaveMediaProfileData(strNewProfileName);
                                        profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(strNewProfileName);
                                    }
                                }

                            }
                            else
                            {
                                // Reached when IsMediaProfileNameWithoutCaseInversion is false or
                                // the name is exactly the default label.
                                string strMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                                GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                                    strMsg, Utils.LoadResource("ApplicationName"),
                                                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                                // Cancel is taken as the result of closing the Ok box, and the save
                                // is retried so the user can enter another name.
                                if (GfxMessageBoxResult.Cancel == result)
                                {
                                    ValidateAndCreateNewMediaProfile();
                                }
                            }

                        }
                        else
                        {
                            // A built-in profile's name cannot be saved over; ask for another name.
                            string strMsg = Utils.LoadResource("ProfilesErrorInvalidOperation");
                            GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                                strMsg, Utils.LoadResource("ApplicationName"),
                                                                        GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                            if (GfxMessageBoxResult.Cancel == result)
                            {
                                ValidateAndCreateNewMediaProfile();
                            }
                        }
                    }
                    
                }
            }

        }

        /// <summary>
        /// Function to Launch Rename Profile dialog and gets new profile name. 
        /// </summary>
        private string LaunchMediaProfileRenameDialog(string oldProfileName)
        {
            // String.Empty is the no-new-name result. It is returned unless the dialog closes with
            // true, and ValidateAndRenameMediaProfile stops when it sees it.
            string sNewProfileName = string.Empty;

            ProfileNameDialog ProfileName = new ProfileNameDialog(Utils.LoadResource("ProfileDialogHeaderRename"), true);
            ProfileName.ProfileName = oldProfileName;//Initialize with the old profile name.
            // ShowDialog blocks until the dialog closes and returns a nullable bool. Only true
            // counts, so false or null leave the empty string.
            bool? result = ProfileName.ShowDialog();
            if (result.GetValueOrDefault() && result.HasValue)
            {
                sNewProfileName = ProfileName.NewProfileName;
            }
            return sNewProfileName;
        }

        /// <summary>
        /// Function to rename media settings profile.
        /// </summary> 
        /// <param name="oldProfileName">Input -> Old media settings profile name.</param>
        /// <param name="newProfileName">Input -> New media settings profile name.</param>
        private void RenameMediaProfile(string oldProfileName, String newProfileName)
        {
            // Follows the same request pattern as CreateNewMediaProfile on the shared
            // profilesData, with operation Rename and both names. It sends no media values, leaves
            // IsPresetProfile as it was, and does not touch the dirty bit.
            if (IsMediaProfileNameValid(newProfileName))//To check whether the entered profile name is valid or not.
            {
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (UInt32)eProfileCategory.Media;//Here Media tab should have been sent
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (UInt32)eProfileOps.Rename;//Define the kind of operation that needs to be done
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (UInt32)eProfilePreferences.Current;//Specify the preference to apply/save
                wndParent.m_gfxFunc.m_builder.profilesData.profileName = oldProfileName; //Specify the original name of the profile.
                wndParent.m_gfxFunc.m_builder.profilesData.newProfileName = newProfileName; //Specify the new name of the profile that needs to replaced.
                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiVersion = (UInt32)eProfileVersionInfo.Windows;
                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (UInt32)GFX.eProfileRequest.eRequest_NoReq;//Define if the request needs to be passed to the Gfxfunc Interface or Profiles Interface.
                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;

                // The combo is refreshed before selecting, so the renamed entry can be found. If
                // the list lacks newProfileName, IndexOf gives -1 and the selection is cleared.
                UpdateMediaProfilesCombo();
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
            }
            else
            {
                String strMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                        strMsg, Utils.LoadResource("ApplicationName"),
                                                              GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Function to handle the validate new media profile name.
        /// </summary>
        private void ValidateAndRenameMediaProfile()
        {
            // The old name comes from the combo's current selection. The selection handler enables
            // the Rename item only for entries that are neither the default entry nor built-in
            // profiles.
            string strOldProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;
            string strNewProfileName = LaunchMediaProfileRenameDialog(strOldProfileName);

            // String.Empty means the dialog did not close with true, and nothing is renamed.
            if (String.Empty != strNewProfileName)
            {
                // A false result renames at once. The branches below are reached only when
                // IsMediaProfileNameWithCaseInversion returns true.
                if (!IsMediaProfileNameWithCaseInversion(strNewProfileName))
                {
                    RenameMediaProfile(strOldProfileName, strNewProfileName);
                }
                else
                {
                    // True when only letter case differs, for example old 'Movie' and new 'MOVIE',
                    // or when the name is unchanged. Such a name is rejected below unless it is a
                    // built-in name, which gets its own message.
                    bool bSameNameIgnoringCase = strOldProfileName.Equals(strNewProfileName,
                                        StringComparison.OrdinalIgnoreCase);
                    // Case-sensitive Equals, so only the exact default label counts.
                    bool isDefaultProfile = strNewProfileName.Equals(Utils.LoadResource("ProfileComboDefault"));

                    // A profile cannot be renamed to a built-in profile's name; ask for another name.
                    if (IsSystemProfile(strNewProfileName))
                    {
                        string strMsg = Utils.LoadResource("ProfilesErrorInvalidOperation");
                        GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                            strMsg, Utils.LoadResource("ApplicationName"),
                                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                        if (GfxMessageBoxResult.Cancel == result)
                        {
                            ValidateAndRenameMediaProfile();
                        }
                    }
                    else if (((IsMediaProfileNameWithCaseInversion(strNewProfileName)) &&
                                (!IsMediaProfileNameWithoutCaseInversion(strNewProfileName))) ||
                                (bSameNameIgnoringCase || isDefaultProfile))
                    {
                        // IsMediaProfileNameWithCaseInversion is already true here. So this branch
                        // is taken when IsMediaProfileNameWithoutCaseInversion is false, when the
                        // new name changes only the case of the old one, or when it is the default
                        // label.
                        string strMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                        GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                            strMsg, Utils.LoadResource("ApplicationName"),
                                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                        // As in the save path, Cancel from the Ok box restarts the rename, so the
                        // dialog opens again on the same selected profile.
                        if (GfxMessageBoxResult.Cancel == result)
                        {
                            ValidateAndRenameMediaProfile();
                        }
                    }
                    else
                    {
                        if (IsMediaProfileNameWithoutCaseInversion(strNewProfileName))
                        {
                            string strMsgAlreadyExists = Utils.LoadResource("ProfilesErrorAlreadyExists");

                            // If the 'already exists' text is empty, the rename proceeds without
                            // asking, in the else branch.
                            if (!strMsgAlreadyExists.Equals(""))
                            {
                                GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                                    strMsgAlreadyExists, Utils.LoadResource("ApplicationName"),
                                                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);

                                // Yes renames onto the existing name. No restarts the rename,
                                // reopening the dialog filled with the old name.
                                if (GfxMessageBoxResult.Yes == result)
                                {
                                    RenameMediaProfile(strOldProfileName, strNewProfileName);
                                }
                                else
                                {
                                    ValidateAndRenameMediaProfile();
                                }
                            }
                            else
                            {
                                RenameMediaProfile(strOldProfileName, strNewProfileName);
                            }
                        }
                        else
                        {
                            RenameMediaProfile(strOldProfileName, strNewProfileName);
                        }

                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Offers to save the selected profile when the application closes with edited values. It
        /// asks only in Advanced mode, when bIsValueChanged is set and a profile is selected, and
        /// only if that profile's stored data differs from m_MediaData and it is neither the
        /// default entry nor a built-in profile. Yes saves over the selected profile; No leaves it
        /// unchanged.
        /// </summary>
        public void DetectMediaProfileChangesDuringAppClose()
        {
            if (null != wndParent && null != profileSelector)
            {
                if (AppLarrabeeControlPanel.appMode == AppMode.Advanced)
                {
                    if (null != wndParent.m_gfxFunc.m_builder.profilesData)
                    {
                        if (wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.bIsValueChanged)
                        {
                            String curProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;
                            //To check whether custom profile has been modified without save.
                            if (null != curProfileName)
                            {
                                // The comparison is the first operand of &&, so
                                // GetMediaProfileData runs even when the name then fails the
                                // default or built-in checks.
                                if (CompareMediaProfiledataWithCurData(curProfileName) &&
                                    curProfileName != Utils.LoadResource("ProfileComboDefault") &&
                                    !IsSystemProfile(curProfileName))
                                {
                                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(
                                                                    (GCPAMainWindow)Application.Current.MainWindow, 
                                                                    WindowStartupLocation.CenterOwner,
                                                                    Utils.LoadResource("ProfilesSaveConfirmationMessage"), 
                                                                    Utils.LoadResource("ApplicationName"), 
                                                                    GfxMessageBoxImage.Warning,
                                                                    GfxMessageBoxButton.YesNo, false, 0);

                                    if (GfxMessageBoxResult.Yes == result)
                                    {
                                        SaveMediaProfileData(curProfileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the stored profile prName differs from m_MediaData in any compared
        /// setting, and false when it matches or prName is null. Slider values count only when the
        /// matching flag is on in m_MediaData: with video color off, a current brightness of 50
        /// against a stored 55 does not count. Values are compared with exact float inequality, and
        /// the gamut group is not compared.
        /// </summary>
        bool CompareMediaProfiledataWithCurData(String prName)
        {
            bool bisDiffProfile = false;

            if (prName != null)
            {
                CProfilesData Profiledata = GetMediaProfileData(prName);

                #region Compare Media settings

                // The two color group flags are compared whether or not they are enabled.
                if (m_MediaData.cColor.cbVideoColor.bEnabled != Profiledata.mediaSettings.mediaData.cColor.cbVideoColor.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (m_MediaData.cColor.cbTotalColorCorrection.bEnabled != Profiledata.mediaSettings.mediaData.cColor.cbTotalColorCorrection.bEnabled)
                {
                    bisDiffProfile = true;
                }
                // The else-if chains stop at the first differing value. Any one difference already
                // sets the result to true, so the outcome equals checking them all.
                if (m_MediaData.cColor.cbVideoColor.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cColor.sdBrightness.fValue != m_MediaData.cColor.sdBrightness.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdContrast.fValue != m_MediaData.cColor.sdContrast.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdHue.fValue != m_MediaData.cColor.sdHue.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdSaturation.fValue != m_MediaData.cColor.sdSaturation.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }
                if (m_MediaData.cColor.cbTotalColorCorrection.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cColor.sdRed.fValue != m_MediaData.cColor.sdRed.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdGreen.fValue != m_MediaData.cColor.sdGreen.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdBlue.fValue != m_MediaData.cColor.sdBlue.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdMagenta.fValue != m_MediaData.cColor.sdMagenta.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdYellow.fValue != m_MediaData.cColor.sdYellow.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cColor.sdCyan.fValue != m_MediaData.cColor.sdCyan.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }

                // Seven quality flags are compared in every case, whatever their state.
                if (Profiledata.mediaSettings.mediaData.cQuality.cbAutoContrastEnhancement.bEnabled != m_MediaData.cQuality.cbAutoContrastEnhancement.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (Profiledata.mediaSettings.mediaData.cQuality.cbFilmModeDetection.bEnabled != m_MediaData.cQuality.cbFilmModeDetection.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (Profiledata.mediaSettings.mediaData.cQuality.cbNoiseReduction.bEnabled != m_MediaData.cQuality.cbNoiseReduction.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (Profiledata.mediaSettings.mediaData.cQuality.cbOptimalSharpness.bEnabled != m_MediaData.cQuality.cbOptimalSharpness.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (Profiledata.mediaSettings.mediaData.cQuality.cbSkinToneEnhancement.bEnabled != m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
                {
                    bisDiffProfile = true;
                }
                if (Profiledata.mediaSettings.mediaData.cQuality.cbSharpness.bEnabled != m_MediaData.cQuality.cbSharpness.bEnabled)
                {
                    bisDiffProfile = true;
                }
                
                if (Profiledata.mediaSettings.mediaData.cQuality.cbDenoiseAutoDetect.bEnabled != m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled)
                {
                    bisDiffProfile = true;
                }

                // The two denoise sliders are compared only while auto-detect is on in
                // m_MediaData.
                if (m_MediaData.cQuality.cbDenoiseAutoDetect.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cQuality.sdDenoiseLuma.fValue != m_MediaData.cQuality.sdDenoiseLuma.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    if (Profiledata.mediaSettings.mediaData.cQuality.sdDenoiseLumaAndChroma.fValue != m_MediaData.cQuality.sdDenoiseLumaAndChroma.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }
                // Sharpness and skin tone values are each compared only while their own flag is on
                // in m_MediaData.
                if (m_MediaData.cQuality.cbSharpness.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cQuality.sdSharpness.fValue != m_MediaData.cQuality.sdSharpness.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }
                if (m_MediaData.cQuality.cbSkinToneEnhancement.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cQuality.sdSkinTone.fValue != m_MediaData.cQuality.sdSkinTone.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }
                // The NLAS flag itself is never compared. Its three values are compared only while
                // it is on in m_MediaData.
                if (m_MediaData.cScaling.cbNLAS.bEnabled)
                {
                    if (Profiledata.mediaSettings.mediaData.cScaling.sdHLinearRegion.fValue != m_MediaData.cScaling.sdHLinearRegion.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cScaling.sdNonLinearCrop.fValue != m_MediaData.cScaling.sdNonLinearCrop.fValue)
                    {
                        bisDiffProfile = true;
                    }
                    else if (Profiledata.mediaSettings.mediaData.cScaling.sdVerticalCrop.fValue != m_MediaData.cScaling.sdVerticalCrop.fValue)
                    {
                        bisDiffProfile = true;
                    }
                }
                #endregion
            }
            return bisDiffProfile;
        }
        /// <summary>
        /// Refreshes the current-settings data and records the selected name as
        /// LastAppliedMediaProfileName, which OnProfilesCancel and the delete handler read.
        /// </summary>
        public void OnProfilesApply()
        {
            if (null != wndParent && null != profileSelector)
            {
                UpdateMediaCurrentSettingsData();
                
                LastAppliedMediaProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;

                // Edited values applied on top of a built-in profile no longer match that profile.
                // So both the combo selection and the recorded name move to the default entry.
                if (wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.bIsValueChanged)
                {
                    if (IsSystemProfile(LastAppliedMediaProfileName))
                    {
                        //explicitly switch to Default profile
                        profileSelector.comboProfileSelector.SelectedItem = Utils.LoadResource("ProfileComboDefault");
                        LastAppliedMediaProfileName = Utils.LoadResource("ProfileComboDefault");
                    }
                }
            }
        }

        /// <summary>
        /// Puts the combo back on the last applied profile, or on the default entry if none was
        /// recorded. This undoes selection changes made since the last apply.
        /// </summary>
        public void OnProfilesCancel()
        {

            if (null != profileSelector)
            {
                if (null != LastAppliedMediaProfileName)
                {
                    // If that name has since left the list, IndexOf returns -1 and the combo ends
                    // with no selection.
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(LastAppliedMediaProfileName);
                }
                else
                {
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                }
            }
        }
        #region Event Handlers

        /// <summary>
        /// Keeps the profile menu and the shown values in step with the combo. With more than one
        /// entry, the selected profile is loaded into the UI. With exactly one entry, only the
        /// current settings are refreshed. An empty list or a null selection changes nothing.
        /// </summary>
        public void comboMediaProfileSelector_SelectionChanged(Object sender, RoutedEventArgs e)
        {
            if (1 < profileSelector.comboProfileSelector.Items.Count)
            {
                string strProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;

                if(null != strProfileName)
                {
                    // Profile data is fetched before the preset test below, and the same object is
                    // later passed to UpdateMediaProfileDatatoUI.
                    CProfilesData Profiledata = GetMediaProfileData(strProfileName);
                    // Preset profiles are not remembered: LastSelectedMediaProfileName becomes
                    // null for them.
                    if (!wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.IsPresetProfile)
                    {
                        LastSelectedMediaProfileName = strProfileName;
                    }
                    else
                    {
                        LastSelectedMediaProfileName = null;
                    }
                    /*Disable delete button if input is for system or default profile*/
                    if (IsSystemProfile(strProfileName) || profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault")) == profileSelector.comboProfileSelector.SelectedIndex)
                    {
                        // Delete and Rename are turned off for built-in profiles and the default
                        // entry. Neither the delete handler nor the rename path checks whether the
                        // selected profile is built-in, so this is where that rule is kept.
                        profileSelector.menuItemDeleteProfile.IsEnabled = false;
                        profileSelector.menuItemRenameProfile.IsEnabled = false;
                    }
                    else
                    {
                        profileSelector.menuItemDeleteProfile.IsEnabled = true;
                        profileSelector.menuItemRenameProfile.IsEnabled = true;
                    }

                    UpdateMediaProfileDatatoUI(Profiledata);
                }
            }
            else if (1 == profileSelector.comboProfileSelector.Items.Count)
            {
                /*Disable delete button if input is for system or default profile*/
                profileSelector.menuItemDeleteProfile.IsEnabled = false;
                profileSelector.menuItemRenameProfile.IsEnabled = false;
                // With a single entry nothing is loaded from a profile; the current settings data
                // is refreshed instead.
                UpdateMediaCurrentSettingsData();
            }

        }

        /// <summary>
        /// Function to Handle the save media profile menu item click.
        /// </summary> 
        public void btnMediaProfileSave_Click(Object sender, RoutedEventArgs e)
        {
            // Any exception from the whole save flow, including its re-runs after rejected
            // prompts, is written to the console and reported as a failed add. Nothing is
            // rethrown.
            try
            {
                ValidateAndCreateNewMediaProfile();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                string strResource = Utils.LoadResource("ProfilesErrorAdd");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                    strResource , Utils.LoadResource("ApplicationName"),
                                                          GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Function to Handle the rename media profile menu item click.
        /// </summary>
        public void menuItemRenameMediaProfile_Click(Object sender, RoutedEventArgs e)
        {
            // Same handling as save, with the rename error message.
            try
            {
                ValidateAndRenameMediaProfile();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                string strResource = Utils.LoadResource("ProfilesErrorRename");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                    strResource, Utils.LoadResource("ApplicationName"),
                                                          GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Function to Handle the delete media profile menu item click.
        /// </summary> 
      
        public void menuItemDeleteMediaProfile_Click(Object sender, RoutedEventArgs e)
        {
            // Delete needs the selector, more than one entry, and a selection other than the
            // default entry. Each failed check shows its own warning and returns.
            if (null != profileSelector)
            {
                if (1 < profileSelector.comboProfileSelector.Items.Count)
                {
                    //To check the selected item is not the default item.
                    if (profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault")) != profileSelector.comboProfileSelector.SelectedIndex)
                    {
                        bool bAskConfirmation = false;
                        bool bDeleteConfirmed = false;
                        // The confirmation prompt is shown only when profile warning messages are
                        // enabled in preferences. With them off, the delete proceeds at once.
                        if (wndParent.m_gfxFunc.m_builder.preferences.bEnableProfilesWarningMsgs)
                        {
                            bAskConfirmation = true;
                        }

                        if (bAskConfirmation)
                        {
                            GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(
                                                                            (GCPAMainWindow)Application.Current.MainWindow, 
                                                                            WindowStartupLocation.CenterOwner,
                                                                            Utils.LoadResource("ProfilesDeleteConfirmationMessage"), 
                                                                            Utils.LoadResource("ApplicationName"), 
                                                                            GfxMessageBoxImage.Warning,
                                                                            GfxMessageBoxButton.YesNo, false, 0);
                            if (GfxMessageBoxResult.Yes == result)
                            {
                                // The user confirmed the delete with Yes.
                                bDeleteConfirmed = true;
                            }
                        }

                        // Runs when no confirmation was asked for or the user answered Yes. Any
                        // other answer cancels the delete.
                        if (!bAskConfirmation || bDeleteConfirmed)
                        {
                            try
                            {
                                // Same request pattern as create and rename, with operation Delete
                                // and the selected name.
                                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (UInt32)eProfileCategory.Media;//Here Media tab should have been sent
                                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (UInt32)eProfileOps.Delete;//Define the kind of operation that needs to be done
                                wndParent.m_gfxFunc.m_builder.profilesData.mediaSettings.uiProfilePreference = (UInt32)eProfilePreferences.Current;//Specify the preference to apply/save
                                wndParent.m_gfxFunc.m_builder.profilesData.profileName = (string)profileSelector.comboProfileSelector.SelectedItem; //Specify the name of the profile that needs to deleted

                                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (UInt32)GFX.eProfileRequest.eRequest_NoReq;//Define if the request needs to be passed to the Gfxfunc Interface or Profiles Interface.
                                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;

                                // Refreshed first, so the deleted entry is gone before a new
                                // selection is chosen below.
                                UpdateMediaProfilesCombo();
                                if (0 < profileSelector.comboProfileSelector.Items.Count)
                                {
                                    if (null != LastAppliedMediaProfileName)
                                    {
                                        // profileName was set to the deleted name above. If that
                                        // was the last applied profile, the selection falls back
                                        // to the default entry and the record is cleared;
                                        // otherwise the last applied profile is selected again.
                                        if (LastAppliedMediaProfileName.Equals(wndParent.m_gfxFunc.m_builder.profilesData.profileName))
                                        {
                                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                                            LastAppliedMediaProfileName = null;
                                        }
                                        else
                                        {
                                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(LastAppliedMediaProfileName);
                                        }
                                    }
                                    else
                                    {
                                        profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure anywhere in the request or the reselection is logged
                                // to the console and reported with the delete error message.
                                Console.WriteLine(ex.Message);
                                string strResource = Utils.LoadResource("ProfilesErrorDelete");
                                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                                    strResource
                                                                    , Utils.LoadResource("ApplicationName"),
                                                                                GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                            }
                        }
                    }
                    else
                    {
                        string strMsg = Utils.LoadResource("ProfilesErrorInvalid");
                        GfxMessageBoxControl.ShowDialogMe(
                                          GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                          strMsg, Utils.LoadResource("ApplicationName"),
                                                GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                        return;
                    }
                }
                else
                {
                    string strResource = Utils.LoadResource("ProfilesErrorNone");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, 
                                      WindowStartupLocation.CenterOwner,
                                      strResource, Utils.LoadResource("ApplicationName"),
                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                    return;
                }
            }
            else
            {
                string strResource = Utils.LoadResource("ProfilesErrorGeneric");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner,
                                                    strResource, Utils.LoadResource("ApplicationName"),
                                                          GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }
        #endregion
        
        #endregion

        /// <summary>
        /// InitializeComponent must run before InitMedia, because it creates the named tab items
        /// whose heights InitMedia sets.
        /// </summary>
        public MediaSettingsTab()
        {
            // Any exception is caught and dropped, so the tab is still created, holding whatever
            // state was set before the failure.
            try
            {
                this.InitializeComponent();
                
                InitMedia();
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Sets up the tab's media state. Order matters: wndParent, read by the profile methods, is
        /// set near the end, and the backup copy is taken last.
        /// </summary>
        public void InitMedia()
        {
            try
            {
                // A Height of 0 hides the headers of the four inner tab items, while their content
                // stays in the control.
                BasicColorEnhancementTabItem.Height = 0;
                ImageEnhancementTabItem.Height = 0;
                MediaScalingTabItem.Height = 0;
                MediaGamutTabItem.Height = 0;

                bInTabSwitchProcess = false;
                m_MediaData = new CMediaSettings();
                m_bckMediaData = new CMediaSettings();
                m_Color = new MediaColor();
                m_Quality = new MediaQuality();
                m_Scaling = new MediaScaling();
                // Live preview driver: each timer tick sets the event, and the worker thread then
                // queues the redraw on the UI thread (UpdateLivePreviewThread).
                livePreviewResetEvent = new ManualResetEvent(false);
                dTimer = new DispatcherTimer();
                // Once started, the timer ticks every 500 ms; it is not started here.
                dTimer.Interval = TimeSpan.FromMilliseconds(500);
                dTimer.Tick += new EventHandler(TimerCallBackRoutinue);
                livePreviewThread = new Thread(new ThreadStart(UpdateLivePreviewThread));
                // A background thread does not keep the process alive, so the live preview loop
                // ends with the application.
                livePreviewThread.IsBackground = true;
                livePreviewThread.Start();
                // The tab starts on the color control page.
                iCurrentTab = (uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE;
                // Application.Current.MainWindow must already be the GCPAMainWindow. If it is
                // null, the next line throws and the catch swallows it, leaving m_MediaData as the
                // object created above and the backup unset from it.
                wndParent = (GCPAMainWindow)Application.Current.MainWindow;
                // m_MediaData becomes the builder's mediaSettingsInstance, replacing the object
                // created above, so the tab and the builder work on one object.
                m_MediaData = wndParent.m_gfxFunc.m_builder.mediaSettingsInstance;
                GetAllMediaData();
                // The backup is taken after GetAllMediaData, so it reflects the values just read.
                m_bckMediaData = (CMediaSettings)m_MediaData.Clone();
            }
            catch (Exception)
            {

            }
        }
		        
       
        #region Internal Properties

        /// <summary>
        /// Plain wrapper over _isInternalUpdate; get and set add no checks or notifications.
        /// </summary>
        public bool IsInternalUpdate
        {
            get { return _isInternalUpdate; }
            set { _isInternalUpdate = value; }
        }

        #endregion
        #region Events
        /// <summary>
        /// Wires the tab's selection and visibility handlers, then loads the color enhancement
        /// strings and the tooltips.
        /// </summary>
        private void TabControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are added in Loaded, which WPF can raise more than once, for example after
            // re-parenting; they are removed first so each is subscribed once.
            this.SelectionChanged -= new SelectionChangedEventHandler(TabControlMediaSettings_SelectionChanged);
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(TabControlMediaSettings_VisibilityChanged);
            this.SelectionChanged += new SelectionChangedEventHandler(TabControlMediaSettings_SelectionChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(TabControlMediaSettings_VisibilityChanged);

            LoadMediaColorEnhancementStrings();
            InitializeMediaToolTips();
            // Keyboard Tab navigation skips these three inner tab items;
            // BasicColorEnhancementTabItem keeps its default.
            ImageEnhancementTabItem.IsTabStop = false;
            MediaScalingTabItem.IsTabStop = false;
            MediaGamutTabItem.IsTabStop = false;
        }
        #endregion

    }
}
