namespace GfxUI
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media;
    using GfxUI.Resources.UserControls;

    public partial class DisplaySettingsTab : GfxTabControl
    {
        /// <summary>
        /// Reports whether a stored profile differs from the live display configuration and the
        /// backed-up colour values. Any single mismatch makes the result true, and nothing ever
        /// resets it to false.
        /// </summary>
        private bool CompareProfileDataWithCurrentData(CProfilesData profilesData)
        {
            bool areTheyDifferent = false;

            // The configuration is read fresh on every call, so the result reflects the hardware
            // state at call time rather than a cached copy.
            ServiceLibrary.CDisplayConfig displayConfig = new ServiceLibrary.CDisplayConfig();
            ServiceLibrary.CDisplayConfig.CSystemConfig currentSysConfig = new ServiceLibrary.CDisplayConfig.CSystemConfig();
            displayConfig.GetConfiguration(ref currentSysConfig);

            // The operating mode is checked first. When it differs, the per-target loop is skipped
            // entirely, because the result is already true.
            if (!profilesData.displaySettings.sysConfig.OpMode.Compare(currentSysConfig.OpMode))
                areTheyDifferent = true;

            if (!areTheyDifferent)
            {
                // Every slot up to MAX_TARGETS is compared, including unused ones, so both
                // configurations must supply DispCfg arrays at least that long.
                for (int i = 0; i < ServiceLibrary.CDisplayConfig.MAX_TARGETS; i++)
                {
                    // Device IDs are compared without a null guard, so each DispCfg entry itself
                    // must be non-null on both sides.
                    if (profilesData.displaySettings.sysConfig.DispCfg[i].DisplayDev.U32DeviceID != currentSysConfig.DispCfg[i].DisplayDev.U32DeviceID)
                    {
                        areTheyDifferent = true;
                        break;
                    }

                    // Each sub-block below is compared only when both sides hold it. A null on
                    // either side counts as equal, not as a difference.
                    if (null != profilesData.displaySettings.sysConfig.DispCfg[i].DisplayOrientation && null != currentSysConfig.DispCfg[i].DisplayOrientation)
                    {
                        if (profilesData.displaySettings.sysConfig.DispCfg[i].DisplayOrientation.Orientation != currentSysConfig.DispCfg[i].DisplayOrientation.Orientation)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                    }

                    if (null != profilesData.displaySettings.sysConfig.DispCfg[i].Position && null != currentSysConfig.DispCfg[i].Position)
                    {
                        if (profilesData.displaySettings.sysConfig.DispCfg[i].Position.IBottom != currentSysConfig.DispCfg[i].Position.IBottom)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Position.ILeft != currentSysConfig.DispCfg[i].Position.ILeft)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Position.IRight != currentSysConfig.DispCfg[i].Position.IRight)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Position.ITop != currentSysConfig.DispCfg[i].Position.ITop)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                    }


                    if (null != profilesData.displaySettings.sysConfig.DispCfg[i].Resolution && null != currentSysConfig.DispCfg[i].Resolution)
                    {
                        if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U16HzRes != currentSysConfig.DispCfg[i].Resolution.U16HzRes)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U16PixelDepth != currentSysConfig.DispCfg[i].Resolution.U16PixelDepth)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U16RefreshRate != currentSysConfig.DispCfg[i].Resolution.U16RefreshRate)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U16VtRes != currentSysConfig.DispCfg[i].Resolution.U16VtRes)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U32PreferredStandard != currentSysConfig.DispCfg[i].Resolution.U32PreferredStandard)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].Resolution.U32SupportedStandard != currentSysConfig.DispCfg[i].Resolution.U32SupportedStandard)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                    }

                    if (null != profilesData.displaySettings.sysConfig.DispCfg[i].Scaling && null != currentSysConfig.DispCfg[i].Scaling)
                    {
                        if (profilesData.displaySettings.sysConfig.DispCfg[i].Scaling.u32AspectOption != currentSysConfig.DispCfg[i].Scaling.u32AspectOption)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else
                        {
                            // Scaling extents matter only for the full-stretch aspect option. For
                            // any other option, equal aspect options are enough, even if XX or YY
                            // differ.
                            if ((uint)ServiceLibrary.CDisplayConfig.enumScalingType.AR_STRETCHEDFULL == profilesData.displaySettings.sysConfig.DispCfg[i].Scaling.u32AspectOption)
                            {
                                if (profilesData.displaySettings.sysConfig.DispCfg[i].Scaling.u32DevCurrentXX != currentSysConfig.DispCfg[i].Scaling.u32DevCurrentXX)
                                {
                                    areTheyDifferent = true;
                                    break;
                                }
                                else if (profilesData.displaySettings.sysConfig.DispCfg[i].Scaling.u32DevCurrentYY != currentSysConfig.DispCfg[i].Scaling.u32DevCurrentYY)
                                {
                                    areTheyDifferent = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (null != profilesData.displaySettings.sysConfig.DispCfg[i].TVParam && null != currentSysConfig.DispCfg[i].TVParam)
                    {
                        if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.bIsHDTV != currentSysConfig.DispCfg[i].TVParam.bIsHDTV)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.u32AvbStandard != currentSysConfig.DispCfg[i].TVParam.u32AvbStandard)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.u32OverScanX != currentSysConfig.DispCfg[i].TVParam.u32OverScanX)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.u32OverScanY != currentSysConfig.DispCfg[i].TVParam.u32OverScanY)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.u32TvFormat != currentSysConfig.DispCfg[i].TVParam.u32TvFormat)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                        else if (profilesData.displaySettings.sysConfig.DispCfg[i].TVParam.u32TvStandard != currentSysConfig.DispCfg[i].TVParam.u32TvStandard)
                        {
                            areTheyDifferent = true;
                            break;
                        }
                    }

                    // Compare Color and Gamma is supported and initialized. 
                    if (null != profilesData.displaySettings.colorData[i] && null != this.wndParent.m_gfxFunc.m_builder.DisplaySettings.colorData.colors[i])
                    {
                        // A break inside this component loop leaves only this loop. The target
                        // loop then carries on with the next slot, but the result stays true.
                        for (int j = 0; j < (int)ServiceLibrary.CColorData.enumColorComponent.COLCOMP_MAX; j++)
                        {
                            // These values come from the backup snapshot taken on the first Apply.
                            // If a profile is compared before any Apply, the cast target is
                            // whatever backupColorData holds at that time.
                            if (null != profilesData.displaySettings.colorData[i].Brightness && null != ((CColorData)backupColorData).colors[i].Brightness)
                                if (profilesData.displaySettings.colorData[i].Brightness.I32CurrentValues[j] != ((CColorData)backupColorData).colors[i].Brightness.I32CurrentValues[j])
                                {
                                    areTheyDifferent = true;
                                    break;
                                }
                            if (null != profilesData.displaySettings.colorData[i].Contrast && null != ((CColorData)backupColorData).colors[i].Contrast)
                                if (profilesData.displaySettings.colorData[i].Contrast.I32CurrentValues[j] != ((CColorData)backupColorData).colors[i].Contrast.I32CurrentValues[j])
                                {
                                    areTheyDifferent = true;
                                    break;
                                }
                            if (null != profilesData.displaySettings.colorData[i].Gamma && null != ((CColorData)backupColorData).colors[i].Gamma)
                            {
                                if (profilesData.displaySettings.colorData[i].Gamma.I32CurrentValues[j] != ((CColorData)backupColorData).colors[i].Gamma.I32CurrentValues[j])
                                {
                                    areTheyDifferent = true;
                                    break;
                                }
                            }
                            // Hue and saturation are compared only when the stored profile reports
                            // HLS support. The live side's support flag is not consulted.
                            if (true == profilesData.displaySettings.colorData[i].bHLSSupport)
                            {
                                if (null != profilesData.displaySettings.colorData[i].Hue && null != ((CColorData)backupColorData).colors[i].Hue)
                                    if (profilesData.displaySettings.colorData[i].Hue.I32CurrentValues[j] != ((CColorData)backupColorData).colors[i].Hue.I32CurrentValues[j])
                                    {
                                        areTheyDifferent = true;
                                        break;
                                    }
                                if (null != profilesData.displaySettings.colorData[i].Saturation && null != ((CColorData)backupColorData).colors[i].Saturation)
                                    if (profilesData.displaySettings.colorData[i].Saturation.I32CurrentValues[j] != ((CColorData)backupColorData).colors[i].Saturation.I32CurrentValues[j])
                                    {
                                        areTheyDifferent = true;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            return areTheyDifferent;
        }

        /// <summary>
        /// Same colour comparison as above, but against LastcolorData for a single target index.
        /// There is no break, so every component is visited, and the result is true if any
        /// component differs.
        /// </summary>
        private bool CompareProfileColorDataWithLastColorData(CProfilesData profilesData, int index)
        {
            bool areTheyDifferent = false;

            // Compare Color and Gamma is supported and initialized. 
            if (null != profilesData.displaySettings.colorData[index] && null != LastcolorData.colors[index])
            {
                for (int j = 0; j < (int)ServiceLibrary.CColorData.enumColorComponent.COLCOMP_MAX; j++)
                {
                    // Only the first differing property is recorded for each component j. That is
                    // enough, because any hit sets the same flag.
                    if (null != profilesData.displaySettings.colorData[index].Brightness && null != LastcolorData.colors[index].Brightness
                        && profilesData.displaySettings.colorData[index].Brightness.I32CurrentValues[j] != LastcolorData.colors[index].Brightness.I32CurrentValues[j])
                    {
                        areTheyDifferent = true;
                    }
                    else if (null != profilesData.displaySettings.colorData[index].Contrast && null != LastcolorData.colors[index].Contrast
                        && profilesData.displaySettings.colorData[index].Contrast.I32CurrentValues[j] != LastcolorData.colors[index].Contrast.I32CurrentValues[j])
                    {
                        areTheyDifferent = true;
                    }
                    else if (null != profilesData.displaySettings.colorData[index].Gamma && null != LastcolorData.colors[index].Gamma
                        && profilesData.displaySettings.colorData[index].Gamma.I32CurrentValues[j] != LastcolorData.colors[index].Gamma.I32CurrentValues[j])
                    {
                        areTheyDifferent = true;
                    }
                    else if (true == profilesData.displaySettings.colorData[index].bHLSSupport)
                    {
                        if (null != profilesData.displaySettings.colorData[index].Hue && null != LastcolorData.colors[index].Hue
                            && profilesData.displaySettings.colorData[index].Hue.I32CurrentValues[j] != LastcolorData.colors[index].Hue.I32CurrentValues[j])
                        {
                            areTheyDifferent = true;
                        }
                        else if (null != profilesData.displaySettings.colorData[index].Saturation && null != LastcolorData.colors[index].Saturation
                            && profilesData.displaySettings.colorData[index].Saturation.I32CurrentValues[j] != LastcolorData.colors[index].Saturation.I32CurrentValues[j])
                        {
                            areTheyDifferent = true;
                        }
                    }
                }
            }
            return areTheyDifferent;
        }

        /// <summary>
        /// Called when the user applies settings. Does nothing when there is no parent window.
        /// </summary>
        public void OnProfilesApply()
        {
            if (null != this.wndParent)
            {
                // Remember the profile being applied so that Cancel can return to it.
                LastAppliedDisplayProfileName = (string)this.profileSelector.comboProfileSelector.SelectedItem;

                // There is a need to store the last applied color contrast instead of saving them into
                // every new profile data.
                if (null == backupColorData)
                    backupColorData = colorData.Clone();

                // Once values have been edited, an applied system profile no longer matches what
                // is live. The selection and the remembered name therefore fall back to the
                // default entry.
                if (true == this.wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.bIsValueChanged)
                {
                    if (true == IsSystemProfile(LastAppliedDisplayProfileName))
                    {
                        profileSelector.comboProfileSelector.SelectedItem = Utils.LoadResource("ProfileComboDefault");
                        // force it 
                        LastAppliedDisplayProfileName = Utils.LoadResource("ProfileComboDefault");
                    }
                }
            }
        }

        /// <summary>
        /// Restores the selection to the last applied profile, or to the default entry if nothing
        /// was applied. IndexOf returns -1 for a name no longer in the list, and a SelectedIndex of
        /// -1 leaves the combo with no selection.
        /// </summary>
        public void OnProfilesCancel()
        {
            if (null != profileSelector)
            {
                if (null != LastAppliedDisplayProfileName)
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(LastAppliedDisplayProfileName);
                else
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
            }
        }

        #region Display Profiles Selection Changed Handler

        public void comboDisplayProfileSelector_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // With only one item, the list holds just the default entry, so that case is handled
            // separately at the bottom.
            if (1 < this.profileSelector.comboProfileSelector.Items.Count)
            {
                string profileName = (string)this.profileSelector.comboProfileSelector.SelectedItem;
                // The selected item is null when the selection has been cleared, for example after
                // SelectedIndex is set to -1.
                if (null != profileName)
                {
                    // Recorded for every non-null selection, including the default entry.
                    LastSelectedDisplayProfileName = profileName;
                    if (profileName != Utils.LoadResource("ProfileComboDefault"))
                    {
                        CProfilesData profileData = GetDisplayProfileData(profileName);

                        // A profile not flagged as valid-only must be re-saved before use. The
                        // user is asked first, unless the warning text resource is empty.
                        if (false == profileData.bValidProfilesOnly)
                        {
                            // default selected  == selected index ? do not throw message
                            if (this.profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault")) != this.profileSelector.comboProfileSelector.SelectedIndex)
                            {
                                string msg = Utils.LoadResource("ProfilesErrorInvalidProfile");
                                // An empty warning resource means no prompt: the profile is saved
                                // and reselected silently.
                                if (msg.Equals(""))
                                {
                                    SaveDisplayProfileData(profileData.profileName);
                                    this.profileSelector.comboProfileSelector.SelectedIndex = this.profileSelector.comboProfileSelector.Items.IndexOf(profileData.profileName);
                                }
                                else
                                {
                                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);
                                    if (GfxMessageBoxResult.Yes == result)
                                    {
                                        // Saving rewrites the profile under the same name, and the
                                        // entry is then looked up again by that name.
                                        SaveDisplayProfileData(profileData.profileName);
                                        this.profileSelector.comboProfileSelector.SelectedIndex = this.profileSelector.comboProfileSelector.Items.IndexOf(profileData.profileName);
                                        this.profileSelector.menuItemDeleteProfile.IsEnabled = true;
                                        this.profileSelector.menuItemRenameProfile.IsEnabled = true;
                                    }
                                    else
                                    {
                                        // Declining the re-save returns the selection to the
                                        // default entry rather than leaving the invalid profile
                                        // selected.
                                        this.profileSelector.comboProfileSelector.SelectedIndex = this.profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                                    }
                                }
                            }
                            else
                            {
                                this.profileSelector.menuItemDeleteProfile.IsEnabled = false;
                                this.profileSelector.menuItemRenameProfile.IsEnabled = false;
                                UpdateDisplayProfileDataToUI(profileData);
                            }
                        }
                        else
                        {
                            // The delete and rename options stay enabled only for a real user
                            // profile, never for the default entry.
                            if (this.profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault")) == this.profileSelector.comboProfileSelector.SelectedIndex)
                            {
                                // it is not in edit mode and either Default settings selected or corrupted profile selected.
                                this.profileSelector.menuItemDeleteProfile.IsEnabled = false;
                                this.profileSelector.menuItemRenameProfile.IsEnabled = false;
                            }
                            else
                            {
                                this.profileSelector.menuItemDeleteProfile.IsEnabled = true;
                                this.profileSelector.menuItemRenameProfile.IsEnabled = true;
                                UpdateDisplayProfileDataToUI(profileData);
                            }
                        }
                    }
                    else
                    {
                        this.profileSelector.menuItemDeleteProfile.IsEnabled = false;
                        this.profileSelector.menuItemRenameProfile.IsEnabled = false;

                        // bSkipUpdate is a one-shot flag. It suppresses a single refresh of the
                        // current settings and is cleared here, so the next default selection
                        // refreshes normally.
                        if (this.bSkipUpdate == false)
                            UpdateCurrentSettingsData();
                        else
                            this.bSkipUpdate = false;
                    }
                }
            }
            else if (1 == this.profileSelector.comboProfileSelector.Items.Count)
            {
                // Deleted last profile.
                this.profileSelector.menuItemDeleteProfile.IsEnabled = false;
                this.profileSelector.menuItemRenameProfile.IsEnabled = false;
                // Update the display combo with the current settings.
                UpdateCurrentSettingsData();
            }
        }
        #endregion Display Profiles Selection Changed Handler

        #region Display Profiles Save Button Handler

        /// <summary>
        /// Any exception from validating or creating the profile is reported with the generic
        /// add-error message. Its text goes only to the console.
        /// </summary>
        public void btnDisplayProfileSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidateAndCreateNewDisplayProfile();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                string msg = Utils.LoadResource("ProfilesErrorAdd");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        #endregion Display Profiles Save Button Handler

        #region Display Profile Delete

        /// <summary>
        /// Fills the shared profile request for a display-profile delete, with the same field
        /// values the delete menu handler sets. It does not refresh the combo, and it swallows
        /// every exception, so callers get no sign of failure.
        /// </summary>
        public void DeleteProfile(string profilename)
        {
            try
            {
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)ServiceLibrary.CGDIBuilder.PROFILE_CATEGORY.PROF_CAT_DISPLAY;
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)ServiceLibrary.CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_DELETE;
                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)ServiceLibrary.CDisplayConfig.PROFILETYPE_PREFERENCE.DISPLAY_PROFILE_USER;
                wndParent.m_gfxFunc.m_builder.profilesData.profileName = profilename;
                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = 2;
                // ProfilesInstance is assigned after all other request fields are set, in the same
                // order as the menu handler uses.
                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
            }
            catch (Exception) { }
        }

        public void menuItemDeleteDisplayProfile_Click(object sender, RoutedEventArgs e)
        {
            if (null != profileSelector)
            {
                // At least one profile besides the default entry must exist, and the default entry
                // itself can never be deleted.
                if (1 < profileSelector.comboProfileSelector.Items.Count)
                {
                    if (profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault")) != profileSelector.comboProfileSelector.SelectedIndex)
                    {
                        // Display warning msg - Are you sure? while deleting a user profile.
                        bool WarningMsgEnabled = false;
                        bool shouldDeleteProfile = false;
                        // The confirmation prompt depends on the user preference. When the
                        // warnings are disabled, the profile is deleted without asking.
                        if (true == wndParent.m_gfxFunc.m_builder.preferences.bEnableProfilesWarningMsgs)
                            WarningMsgEnabled = true;

                        if (false != WarningMsgEnabled)
                        {
                            // warning msg
                            GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe((GCPAMainWindow)Application.Current.MainWindow, WindowStartupLocation.CenterOwner, Utils.LoadResource("ProfilesDeleteConfirmationMessage"), Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);
                            if (GfxMessageBoxResult.Yes == result)
                            {
                                shouldDeleteProfile = true;
                            }
                        }
                        if (false == WarningMsgEnabled || shouldDeleteProfile)
                        {
                            try
                            {
                                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)ServiceLibrary.CGDIBuilder.PROFILE_CATEGORY.PROF_CAT_DISPLAY;
                                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)ServiceLibrary.CGDIBuilder.PROFILE_OPERATIONS.PROF_OPS_DELETE;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)ServiceLibrary.CDisplayConfig.PROFILETYPE_PREFERENCE.DISPLAY_PROFILE_USER;
                                // The profile name is taken from the current selection, so this
                                // must run before the combo is refreshed below.
                                wndParent.m_gfxFunc.m_builder.profilesData.profileName = (string)profileSelector.comboProfileSelector.SelectedItem;
                                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = 2;
                                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
                                // The combo is rebuilt after the delete request is filled, and the
                                // default entry is then selected. The count check keeps an emptied
                                // list from receiving an index lookup.
                                UpdateDisplayProfilesCombo();
                                if (0 < profileSelector.comboProfileSelector.Items.Count)
                                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.Message);
                                string msg = Utils.LoadResource("ProfilesErrorDelete");
                                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                            }
                        }
                    }
                    else
                    {
                        string msg = Utils.LoadResource("ProfilesErrorInvalid");
                        GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                        return;
                    }
                }
                else
                {
                    string msg = Utils.LoadResource("ProfilesErrorNone");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                    return;
                }
            }
            else
            {
                string msg = Utils.LoadResource("ProfilesErrorGeneric");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }
        #endregion Display Profile Delete

        #region Display Profile Rename

        public void menuItemRenameDisplayProfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidateAndRenameDisplayProfile();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                string msg = Utils.LoadResource("ProfilesErrorRename");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, msg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }


        #endregion Display Profile Rename
        /// <summary>
        /// The flag is set before the selection changes, so the default branch of the selection
        /// handler skips one settings refresh and clears the flag. If the default entry is already
        /// selected, the index does not change and the flag stays set until the next default
        /// selection.
        /// </summary>
        public void UpdateDisplayProfilesOnApplyFromDTCM()
        {
            if (null != profileSelector)
            {
                if (0 < profileSelector.comboProfileSelector.Items.Count)
                {
                    this.bSkipUpdate = true;
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                }
            }
        }
    }
}
