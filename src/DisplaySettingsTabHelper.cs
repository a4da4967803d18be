/*
 * Moves display profile data between the Display Settings tab's combo boxes and the shared profile
 * record at wndParent.m_gfxFunc.m_builder.profilesData, and runs the flows that create, save and
 * rename display profiles and offer a save when the app closes. UpdateDisplayProfileDataToUI loads
 * a profile into the UI and then clears the dirty flag, and UpdateCurrentSettingsData feeds it a
 * profile built from the live configuration plus backed-up color data. Each save path fills the
 * shared record field by field and sets IsServiceReq and ProfilesInstance last. Names are checked
 * before anything is written, and rejected or clashing names loop back to the name or rename
 * dialog through recursive calls.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using ServiceLibrary;

using GfxGlobals = GfxUIUtils.CGfxGlobals;
using GfxUI.Resources.UserControls;

namespace GfxUI
{
    public partial class DisplaySettingsTab
    {
        /// <summary>
        /// Selects the combo entries that match profilesData: view type, active-device count and
        /// one device per role. When the opmode is extended, it also loads monitor positions. The
        /// whole update runs only once the opmode combo has an ItemsSource, and it always ends by
        /// clearing the dirty flag, because loading a profile is not a user edit.
        /// </summary>
        private void UpdateDisplayProfileDataToUI(CProfilesData profilesData)
        {

            //ui data update
            if (comboDisplayOpMode.ItemsSource != null)
            {
                // Each item's ItemObj holds the numeric eViewType value as its tag. The first
                // match is selected, and if none matches the current selection is left as it was.
                foreach (DisplaySettingCustomComboBoxItem item in comboDisplayOpMode.ItemsSource)
                {
                    int iTag = Convert.ToInt32(item.ItemObj);
                    if (profilesData.displaySettings.sysConfig.OpMode.ViewType == (eViewType)iTag)
                    {
                        comboDisplayOpMode.SelectedItem = item;
                        break;
                    }
                }

                // IndexOf returns -1 when the count is not among ActiveDeviceOptions, and a
                // SelectedIndex of -1 leaves the combo with nothing selected.
                cmbActiveDevices.SelectedIndex = ActiveDeviceOptions.IndexOf(profilesData.displaySettings.sysConfig.OpMode.U16NActiveDevices);

                // With a single display, only DispCfg[0] is used: its device is chosen in the
                // primary combo and the device selector, and the primary role's per-device data is
                // loaded.
                if (profilesData.displaySettings.sysConfig.OpMode.IsSPSD)//SPSD OPMode
                {
                    this.comboPrimaryDevice.SelectedIndex = this.comboPrimaryDevice.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID)); 
                    // SelectedIndex and then SelectedItem are both set from the same display
                    // string. If the string is missing from Items, SelectedIndex becomes -1 and
                    // setting SelectedItem to a value not in the list leaves nothing selected.
                    this.comboDisplayDeviceSelector.SelectedIndex = comboDisplayDeviceSelector.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID));
                    this.comboDisplayDeviceSelector.SelectedItem = Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID);
                    UpdateProfilesDisplayDeviceData((int)CDisplayConfig.DeviceDisplay.PRIMARY, profilesData);
                }
                else
                {
                    // A device ID of 0 marks an empty slot, so the combo is cleared rather than
                    // searched.
                    if (profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID != 0)
                    {
                        // Each role's combo lists that role's own devices.
                        this.comboPrimaryDevice.SelectedIndex = this.comboPrimaryDevice.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID));
                    }
                    else
                    {
                        this.comboPrimaryDevice.SelectedIndex = -1;
                    }

                    // Rotation is matched only when the primary device string was found in the
                    // combo. The rotation entries carry a CIntStringPair whose u32Value is
                    // compared with the stored orientation.
                    if (-1 != this.comboPrimaryDevice.SelectedIndex)
                    {
                        comboDisplayDeviceSelector.SelectedIndex = comboDisplayDeviceSelector.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID));
                        this.comboDisplayDeviceSelector.SelectedItem = Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID);

                        //***update current display(primary settings data to UI)
                        if (comboRotation.ItemsSource != null)
                        {
                            foreach (DisplaySettingCustomComboBoxItem item in comboRotation.ItemsSource)
                            {
                                if (profilesData.displaySettings.sysConfig.DispCfg[0].DisplayOrientation.Orientation == ((Utils.CIntStringPair)item.ItemObj).u32Value)
                                {
                                    comboRotation.SelectedItem = item;
                                    break;
                                }
                            }
                        }

                    }

                    // Slot 2 is handled before slot 1, and slot 0 is handled again at the end.
                    // Each found device moves comboDisplayDeviceSelector to itself, so the last
                    // role present decides what the selector shows. With primary and secondary
                    // both set, for example, the selector ends on the primary device and its data
                    // is loaded last.
                    if (profilesData.displaySettings.sysConfig.DispCfg[2].DisplayDev.U32DeviceID != 0)
                    {
                        comboThirdDevice.SelectedIndex = comboThirdDevice.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[2].DisplayDev.U32DeviceID));
                    }
                    else
                    {
                        comboThirdDevice.SelectedIndex = -1;
                    }

                    // The third role's per-device data is loaded only when its device string was
                    // found in its combo.
                    if (-1 != comboThirdDevice.SelectedIndex)
                    {
                        comboDisplayDeviceSelector.SelectedIndex = comboDisplayDeviceSelector.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[2].DisplayDev.U32DeviceID));
                        comboDisplayDeviceSelector.SelectedItem = Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[2].DisplayDev.U32DeviceID);
                        UpdateProfilesDisplayDeviceData((int)CDisplayConfig.DeviceDisplay.THIRD, profilesData);
                    }

                    // DispCfg[1] is the secondary display.
                    if (profilesData.displaySettings.sysConfig.DispCfg[1].DisplayDev.U32DeviceID != 0)
                    {
                        this.comboSecondaryDevice.SelectedIndex = this.comboSecondaryDevice.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[1].DisplayDev.U32DeviceID));
                    }
                    else
                    {
                        comboSecondaryDevice.SelectedIndex = -1;
                    }

                    // The secondary role's per-device data is loaded only when its device string
                    // was found in its combo.
                    if (-1 != this.comboSecondaryDevice.SelectedIndex)
                    {
                        comboDisplayDeviceSelector.SelectedIndex = comboDisplayDeviceSelector.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[1].DisplayDev.U32DeviceID));
                        comboDisplayDeviceSelector.SelectedItem = Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[1].DisplayDev.U32DeviceID);

                        //***update current display(secondary settings data to UI)
                        UpdateProfilesDisplayDeviceData((int)CDisplayConfig.DeviceDisplay.SECONDARY, profilesData);
                    }

                    // Re-selecting the primary device after the third and secondary passes leaves
                    // the device selector and the per-device data on the primary display whenever
                    // slot 0 holds a device that is present in its combo.
                    if (profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID != 0)
                    {
                        comboPrimaryDevice.SelectedIndex = comboPrimaryDevice.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID));
                    }
                    else
                    {
                        comboPrimaryDevice.SelectedIndex = -1;
                    }
                    if (-1 != this.comboPrimaryDevice.SelectedIndex)
                    {
                        comboDisplayDeviceSelector.SelectedIndex = comboDisplayDeviceSelector.Items.IndexOf(Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID));
                        comboDisplayDeviceSelector.SelectedItem = Utils.GetDeviceDisplayStrings(profilesData.displaySettings.sysConfig.DispCfg[0].DisplayDev.U32DeviceID);

                        //***update current display(primary settings data to UI)
                        UpdateProfilesDisplayDeviceData((int)CDisplayConfig.DeviceDisplay.PRIMARY, profilesData);
                    }

                }
                // Positions matter only in extended mode. When the profile's positions differ from
                // the current ones, ComparePositionData returns false, and the apply button is
                // shown and a mode update is requested so the user can apply the new layout.
                if (profilesData.displaySettings.sysConfig.OpMode.IsExtended)
                {
                    InitMonitors(profilesData);
                    //if positions are different display apply button to users.
                    if (!ComparePositionData(profilesData))
                    {
                        this.wndParent.AnimateApplyButton(Visibility.Visible);
                        DeviceData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
                    }
                }
                // This runs for every load that reached this point, including an SPSD load, so the
                // just-loaded state counts as unchanged.
                UpdateDirtyBitForDisplayProfiles(false);
            }

        }

        /// <summary>
        /// Rebuilds the UI from the live system configuration combined with the backed-up color
        /// data. Nothing happens when there is no backup or when any active device lacks color
        /// data.
        /// </summary>
        private void UpdateCurrentSettingsData()
        {
            if (backupColorData != null)
            {
                // A new profile is filled so that the shared builder record is not touched.
                // GetConfiguration writes the current system configuration into it through the ref
                // argument.
                CProfilesData profile = new CProfilesData();

                CDisplayConfig displayConfig = new CDisplayConfig();
                displayConfig.GetConfiguration(ref profile.displaySettings.sysConfig);

                // Four slots are scanned. A slot is copied only when its backup entry has a device
                // with a nonzero ID, and each copy is a Clone so later edits to the backup do not
                // reach this profile. The cast throws InvalidCastException if backupColorData is
                // not a CColorData.
                for (int i = 0; i < 4; i++)
                {

                    if (((CColorData)this.backupColorData).colors[i].device != null && (((CColorData)this.backupColorData).colors[i].device.U32DeviceID != 0))
                    {
                        profile.displaySettings.colorData[i] = (CColor)((CColorData)this.backupColorData).colors[i].Clone();
                    }
                }

                // Only the first U16NActiveDevices slots must have color data. With 2 active
                // devices, slots 0 and 1 are checked, and a missing slot 1 cancels the UI update
                // even if slot 0 was filled.
                bool haveColorData = true;
                for(int i=0;i< profile.displaySettings.sysConfig.OpMode.U16NActiveDevices;i++)
                {
                    if(null== profile.displaySettings.colorData[i])
                            haveColorData = false;
                }
                if (haveColorData)
                {
                    UpdateDisplayProfileDataToUI(profile);
                }
            }
        }

        /// <summary>
        /// Switching to the wizard resets the profile selector to the default placeholder entry,
        /// which the other methods treat as meaning no named profile is selected.
        /// </summary>
        public void UpdateProfilesComboOnSwitchToWizard()
        {
            if (profileSelector != null)
            {
                profileSelector.comboProfileSelector.SelectedItem = Utils.LoadResource("ProfileComboDefault");
            }
        }

        /// <summary>
        /// Writes an ADD request for profileName into the shared builder record, using the settings
        /// already stored under that name but overlaying each slot's selectedColor from the live
        /// color data. Nothing happens without a parent window or with a null name.
        /// </summary>
        private void SaveDisplayProfileColorData(string profileName)
        {
            if ((this.wndParent != null) && (null != profileName))
            {
                try
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)GfxGlobals.GFX_UI_PROFILE_CATEGORY.GFX_UI_PROFILE_CATEGORY_WD_DISPLAY;
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)GfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_ADD;

                    wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)GfxGlobals.GFX_UI_DISPLAY_PROFILE_PREFERENCE.GFX_UI_DISPLAY_PROFILE_PREFERENCE_COLOR;
                    wndParent.m_gfxFunc.m_builder.profilesData.profileName = profileName;
                    wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiVersion = (uint)GfxGlobals.GFX_UI_DISPLAY_Structure.GFX_UI_DISPLAY;
                    wndParent.m_gfxFunc.m_builder.profilesData.bValidProfilesOnly = false;

                    // The stored profile's displaySettings replace the record's own. The loop
                    // below then takes selectedColor from m_builder.DisplaySettings for every slot
                    // that the stored profile has color data for, so only the selected color comes
                    // from the current state.
                    CProfilesData newData = GetDisplayProfileData(profileName);
                    wndParent.m_gfxFunc.m_builder.profilesData.displaySettings = newData.displaySettings;
                    for (uint deviceIndex = 0; deviceIndex < 4; deviceIndex++)
                    {
                        if (null != wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex])
                        {
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex].selectedColor = wndParent.m_gfxFunc.m_builder.DisplaySettings.colorData.colors[deviceIndex].selectedColor;
                        }
                    }

                    // These two fields are set after all the data fields are filled, and
                    // ProfilesInstance is pointed at the same profilesData object.
                    wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)GfxGlobals.GFX_UI_PROFILE_SERVICE_REQ.GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES;
                    wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
                }
                catch (Exception err)
                {
                    // A failure at any step is logged and reported to the user with the
                    // add-profile error message. Fields assigned before the exception stay in the
                    // shared record.
                    Console.WriteLine(err.Message);
                    string sErrorMsg = Utils.LoadResource("ProfilesErrorAdd");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
                }
            }
        }

        /// <summary>
        /// Writes an ADD request that saves the current system configuration under ProfileName. It
        /// adds the backed-up color data when gamma is supported, the current selected colors, and
        /// fresh TV parameters for any TV device. Errors are only written to the console; no dialog
        /// is shown.
        /// </summary>
        private void SaveDisplayProfileData(string ProfileName)
        {
            if (this.wndParent != null)
            {
                try
                {
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)GfxGlobals.GFX_UI_PROFILE_CATEGORY.GFX_UI_PROFILE_CATEGORY_WD_DISPLAY;
                    wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)GfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_ADD;

                    wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)GfxGlobals.GFX_UI_DISPLAY_PROFILE_PREFERENCE.GFX_UI_DISPLAY_PROFILE_PREFERENCE_COLOR;
                    wndParent.m_gfxFunc.m_builder.profilesData.profileName = ProfileName;
                    wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiVersion = (uint)GfxGlobals.GFX_UI_DISPLAY_Structure.GFX_UI_DISPLAY;
                    wndParent.m_gfxFunc.m_builder.profilesData.bValidProfilesOnly = false;

                    CDisplayConfig displayConfig = new CDisplayConfig();
                    // GetConfiguration overwrites the record's sysConfig in place with the live
                    // configuration, and the per-slot work below is based on it.
                    displayConfig.GetConfiguration(ref wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig);

                    // Backed-up color entries are copied only when instanceColor exists and
                    // reports gamma support. Otherwise colorData keeps whatever the record already
                    // held before the selected colors are applied.
                    if ((null != instanceColor) && instanceColor.bGammaSupport)
                    {
                        for (int i = 0; i < 4; i++)
                        {

                            if (((CColorData)this.backupColorData).colors[i].device != null && (((CColorData)this.backupColorData).colors[i].device.U32DeviceID != 0))
                            {
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[i] = (CColor)((CColorData)this.backupColorData).colors[i].Clone();
                            }
                        }
                    }

                    for (uint deviceIndex = 0; deviceIndex < 4; deviceIndex++)
                    {
                        if (null != wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex])
                        {
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex].selectedColor = wndParent.m_gfxFunc.m_builder.DisplaySettings.colorData.colors[deviceIndex].selectedColor;
                        }

                        // Each slot whose device reports IsTV has its TV fields refreshed from the
                        // driver. If GetVideoParameter returns false, those fields keep the values
                        // that GetConfiguration produced.
                        if ((null != wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev) && (wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev.IsTV()))
                        {
                            TVParam.CVideoParameter videoParameter = new TVParam.CVideoParameter();
                            videoParameter.curDevice.U32DeviceID = wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev.U32DeviceID;
                            if (TVParam.GetVideoParameter(ref videoParameter))
                            {
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.bIsHDTV = videoParameter.bIsHDTV;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].Resolution.U32PreferredStandard = videoParameter.u32TVStandard;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].Resolution.U32SupportedStandard = videoParameter.u32AvailableTVStandard;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32OverScanX = videoParameter.u32OverScanX;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32OverScanY = videoParameter.u32OverScanY;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvStandard = videoParameter.u32TVStandard;
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvFormat = videoParameter.u32TvFormat;
                                // u32AvbStandard is derived from the TV standard copied two lines
                                // above together with the composite flag, so it must be computed
                                // after u32TvStandard is assigned.
                                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32AvbStandard = TVParam.GetAvailBits(wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvStandard, videoParameter.bIsComposite);
                            }
                        }
                    }

                    wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)GfxGlobals.GFX_UI_PROFILE_SERVICE_REQ.GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES;
                    wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;
                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                }
            }
        }

        /// <summary>
        /// Resets the profile selector to the default entry unless an apply is in progress or the
        /// selector is empty.
        /// </summary>
        public void UpdateDisplayProfiles(bool bApplyInProgress)
        {
            if ((this.profileSelector != null) && (!bApplyInProgress))
            {
                if (0 < profileSelector.comboProfileSelector.Items.Count)
                {
                    // The flag is set before the selection changes because setting SelectedIndex
                    // raises the combo's selection-changed handling at once, and that handling
                    // would otherwise see the flag unset.
                    bSkipUpdate = true;
                    // If the default entry is not in Items, IndexOf gives -1 and the selector is
                    // cleared instead.
                    profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(Utils.LoadResource("ProfileComboDefault"));
                }
            }
        }

        #region Display Profile UI Utility Functions

        /// <summary>
        /// Sets or clears the shared bIsValueChanged flag, which the close-time check reads.
        /// Outside Advanced mode, or without a parent window, the call does nothing.
        /// </summary>
        private void UpdateDirtyBitForDisplayProfiles(bool bSet)
        {
            if (AppMode.Advanced == AppLarrabeeControlPanel.appMode)
            {
                if (null != this.wndParent)
                {
                    if (bSet)
                    {
                        wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.bIsValueChanged = true;
                    }
                    else
                    {
                        wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.bIsValueChanged = false;
                    }
                }
            }
        }

        #endregion

        #region Display Profile UI Operations

        /// <summary>
        /// Shows the new-profile name dialog modally. It returns the entered name, or an empty
        /// string when the dialog does not return true; callers treat the empty string as a cancel.
        /// </summary>
        private string LaunchDisplayProfileNameDialog()
        {
            string newProfileName = string.Empty;
            ProfileNameDialog nameDlg = new ProfileNameDialog(Utils.LoadResource("ProfileDialogHeaderNew"), false);
            bool? result = nameDlg.ShowDialog();
            if ((true == result) && (true == result))
            {
                newProfileName = nameDlg.ProfileName;
            }

            return newProfileName;
        }

        /// <summary>
        /// Writes a CREATE request for a validated name. It captures the same configuration, color
        /// and TV data as SaveDisplayProfileData, records the name as the last applied profile,
        /// clears the dirty flag and selects the new entry. An invalid name only shows the
        /// invalid-data message.
        /// </summary>
        private void CreateNewDisplayProfile(string newProfileName)
        {
            if (IsDisplayProfileNameValid(newProfileName))
            {
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)GfxGlobals.GFX_UI_PROFILE_CATEGORY.GFX_UI_PROFILE_CATEGORY_WD_DISPLAY;
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)GfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_CREATE;

                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)GfxGlobals.GFX_UI_DISPLAY_PROFILE_PREFERENCE.GFX_UI_DISPLAY_PROFILE_PREFERENCE_COLOR;
                wndParent.m_gfxFunc.m_builder.profilesData.profileName = newProfileName;
                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiVersion = (uint)GfxGlobals.GFX_UI_DISPLAY_Structure.GFX_UI_DISPLAY;
                wndParent.m_gfxFunc.m_builder.profilesData.bValidProfilesOnly = false;

                CDisplayConfig displayConfig = new CDisplayConfig();
                displayConfig.GetConfiguration(ref  wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig);

                if ((null != instanceColor) &&  instanceColor.bGammaSupport)
                {
                    for (int i = 0; i < 4; i++)
                    {

                        if (((CColorData)this.backupColorData).colors[i].device != null && (((CColorData)this.backupColorData).colors[i].device.U32DeviceID != 0))
                        {
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[i] = (CColor)((CColorData)this.backupColorData).colors[i].Clone();
                        }
                    }
                }

                for (uint deviceIndex = 0; deviceIndex < 4; deviceIndex++)
                {
                    if (null != wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex])
                    {
                        wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.colorData[deviceIndex].selectedColor = wndParent.m_gfxFunc.m_builder.DisplaySettings.colorData.colors[deviceIndex].selectedColor;
                    }

                    if ((null != wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev) && (wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev.IsTV()))
                    {
                        TVParam.CVideoParameter videoParameter = new TVParam.CVideoParameter();
                        videoParameter.curDevice.U32DeviceID = wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].DisplayDev.U32DeviceID;
                        if (TVParam.GetVideoParameter(ref videoParameter))
                        {
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.bIsHDTV = videoParameter.bIsHDTV;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].Resolution.U32PreferredStandard = videoParameter.u32TVStandard;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].Resolution.U32SupportedStandard = videoParameter.u32AvailableTVStandard;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32OverScanX = videoParameter.u32OverScanX;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32OverScanY = videoParameter.u32OverScanY;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvStandard = videoParameter.u32TVStandard;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvFormat = videoParameter.u32TvFormat;
                            wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32AvbStandard = TVParam.GetAvailBits(wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.sysConfig.DispCfg[deviceIndex].TVParam.u32TvStandard, videoParameter.bIsComposite);
                        }
                    }
                }
                // Recording the name here lets the close-time check recognise this profile as the
                // one currently in use.
                LastAppliedDisplayProfileName = wndParent.m_gfxFunc.m_builder.profilesData.profileName;
                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)GfxGlobals.GFX_UI_PROFILE_SERVICE_REQ.GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES;
                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;

                UpdateDirtyBitForDisplayProfiles(false);
                // The combo is refreshed before the new name is looked up, so the name is in Items
                // when it is selected. In the other order, IndexOf would return -1 and clear the
                // selection.
                this.UpdateDisplayProfilesCombo();
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
            }
            else
            {
                string sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Sorts a candidate name into one case and returns true when the name was handled or may
        /// be overwritten. sErrorMsg is empty when the work is already done, holds the
        /// already-exists text when the caller should ask whether to overwrite, and holds an error
        /// text when the result is false. The order of the checks matters: re-saving the selected
        /// profile is tested before the user-profile check, so it never triggers the overwrite
        /// prompt.
        /// </summary>
        private bool ValidateAndSaveDisplayPrfNameCases(string newProfileName, ref string sErrorMsg)
        {
            bool bFound = false;
            // The comparison with the default placeholder ignores case, so
            // "profilecombodefault"-style variants of that entry's text are rejected as well.
            int iRetValCmp1 = string.Compare(newProfileName, Utils.LoadResource("ProfileComboDefault"), true);
            if (0 == iRetValCmp1)
            {
                bFound = false;
                sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidData");
            }
            else if (true == IsSystemProfile(newProfileName))
            {
                bFound = false;
                sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidOperation");
            }
            else if (newProfileName.Equals((string)profileSelector.comboProfileSelector.SelectedItem))
            {
                SaveDisplayProfileData(newProfileName);
                sErrorMsg = string.Empty;
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
                bFound = true;
            }
            else if (true == IsUserProfile(newProfileName))
            {
                sErrorMsg = Utils.LoadResource("ProfilesErrorAlreadyExists");
                bFound = true;
            }
            else if (true == IsDisplayProfileNameWithCaseInversion(newProfileName))
            {
                bFound = false;
                sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidData");
            }
            else
            {
                CreateNewDisplayProfile(newProfileName);
                sErrorMsg = string.Empty;
                bFound = true;
            }

            return (bFound);
        }

        /// <summary>
        /// Takes the selected profile name, or asks for one when the default entry is selected,
        /// then validates it and acts on the result. Both retry paths call this method again, so
        /// the user can keep retrying until they cancel the dialog or a save succeeds.
        /// </summary>
        private void ValidateAndCreateNewDisplayProfile()
        {
            if (this.profileSelector != null)
            {
                string newProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;
                if (newProfileName == Utils.LoadResource("ProfileComboDefault"))
                {
                    newProfileName = LaunchDisplayProfileNameDialog();
                }

                // An empty name means the name dialog was cancelled, so nothing else happens.
                if (newProfileName != string.Empty)
                {
                    string sErrorMsg = null;
                    bool bReturn = ValidateAndSaveDisplayPrfNameCases(newProfileName, ref sErrorMsg);

                    //show appropriate message depending on the case.
                    if (true == bReturn && (string.Empty != sErrorMsg))
                    {
                        // True with a message is the already-exists case. Yes overwrites that
                        // profile and selects it; No starts the whole flow again.
                        GfxMessageBoxResult resMyMsgBox = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);

                        if (resMyMsgBox == GfxMessageBoxResult.Yes)
                        {
                            SaveDisplayProfileData(newProfileName);
                            profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
                        }
                        else
                        {
                            // The retry begins again from the selected item. If that is still the
                            // default entry, the name dialog opens again.
                            ValidateAndCreateNewDisplayProfile();
                        }

                    }
                    else if (false == bReturn)
                    {
                        // A false result carries an error message. Yes retries, and any other
                        // answer ends the flow without saving.
                        GfxMessageBoxResult resMyMsgBox = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);
                        if (resMyMsgBox == GfxMessageBoxResult.Yes)
                        {
                            ValidateAndCreateNewDisplayProfile();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the rename dialog prefilled with the old name. It returns the new name, or an
        /// empty string when the dialog does not return true.
        /// </summary>
        private string LaunchDisplayProfileRenameDialog(string oldProfileName)
        {
            string newProfileName = string.Empty;
            ProfileNameDialog renameDlg = new ProfileNameDialog(Utils.LoadResource("ProfileDialogHeaderRename"), true);
            renameDlg.ProfileName = oldProfileName;
            bool? result = renameDlg.ShowDialog();
            if ((true == result) && (true == result))
            {
                newProfileName = renameDlg.NewProfileName;
            }

            return newProfileName;
        }

        /// <summary>
        /// Writes a RENAME request that carries both the old and the new name. Unlike create and
        /// save, it captures no configuration, color or TV data. Afterwards it refreshes the combo
        /// and selects the new name.
        /// </summary>
        private void RenameDisplayProfile(string oldProfileName, string newProfileName)
        {
            if (IsDisplayProfileNameValid(newProfileName))
            {
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileCategory = (uint)GfxGlobals.GFX_UI_PROFILE_CATEGORY.GFX_UI_PROFILE_CATEGORY_WD_DISPLAY;
                wndParent.m_gfxFunc.m_builder.profilesData.uiProfileOps = (uint)GfxGlobals.GFX_UI_PROFILE_OPS.GFX_UI_PROFILE_OPS_RENAME;

                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiProfilePreference = (uint)GfxGlobals.GFX_UI_DISPLAY_PROFILE_PREFERENCE.GFX_UI_DISPLAY_PROFILE_PREFERENCE_COLOR;
                wndParent.m_gfxFunc.m_builder.profilesData.profileName = oldProfileName;
                wndParent.m_gfxFunc.m_builder.profilesData.newProfileName = newProfileName;
                wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.uiVersion = (uint)GfxGlobals.GFX_UI_DISPLAY_Structure.GFX_UI_DISPLAY;
                wndParent.m_gfxFunc.m_builder.profilesData.bValidProfilesOnly = false;

                wndParent.m_gfxFunc.m_builder.profilesData.IsServiceReq = (uint)GfxGlobals.GFX_UI_PROFILE_SERVICE_REQ.GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES;
                wndParent.m_gfxFunc.m_builder.profilesData.ProfilesInstance = wndParent.m_gfxFunc.m_builder.profilesData;

                this.UpdateDisplayProfilesCombo();
                // This must follow the combo refresh so the renamed entry can be found in Items.
                profileSelector.comboProfileSelector.SelectedIndex = profileSelector.comboProfileSelector.Items.IndexOf(newProfileName);
            }
            else
            {
                string sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);
            }
        }

        /// <summary>
        /// Asks for a new name for the selected profile and renames it. A name that already exists
        /// is renamed over only after the user confirms, and a name that is the default entry, the
        /// same as the old one, or a system profile is refused. Declining or dismissing an error
        /// reopens the rename dialog through recursion.
        /// </summary>
        private void ValidateAndRenameDisplayProfile()
        {
            string oldProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;
            string newProfileName = LaunchDisplayProfileRenameDialog(oldProfileName);

            if (string.Empty != newProfileName)
            {
                if (!IsExistingDisplayProfile(newProfileName))
                {
                    RenameDisplayProfile(oldProfileName, newProfileName);
                }
                else
                {
                    // Both comparisons ignore case. For example, renaming "Home" to "HOME" while
                    // "HOME" counts as existing gives iRetValCmp2 == 0, so it falls to the
                    // invalid-data message below.
                    int iRetValCmp1 = string.Compare(newProfileName, Utils.LoadResource("ProfileComboDefault"), true);
                    int iRetValCmp2 = string.Compare(newProfileName, oldProfileName, true);
                    if ((!IsSystemProfile(newProfileName)) && (0 != iRetValCmp1) && (0 != iRetValCmp2))
                    {
                        // This is an ordinal comparison with the currently selected entry.
                        if (newProfileName.Equals((string)profileSelector.comboProfileSelector.SelectedItem))
                        {
                            RenameDisplayProfile(oldProfileName, newProfileName);
                        }
                        else
                        {
                            string sErrorMsg = Utils.LoadResource("ProfilesErrorAlreadyExists");
                            // When the already-exists resource text is empty, no prompt can be
                            // shown, so the rename goes ahead directly.
                            if (!sErrorMsg.Equals(""))
                            {
                                GfxMessageBoxResult resMyMsgBox = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);

                                if (resMyMsgBox == GfxMessageBoxResult.Yes)
                                {
                                    RenameDisplayProfile(oldProfileName, newProfileName);
                                }
                                else
                                {
                                    ValidateAndRenameDisplayProfile();
                                }
                            }
                            else
                            {
                                RenameDisplayProfile(oldProfileName, newProfileName);
                            }
                        }
                    }
                    else
                    {
                        string sErrorMsg = null;
                        // A name equal to the default entry or to the old name gets the
                        // invalid-data message. Any other refused name reaches this branch only as
                        // a system profile and gets the invalid-operation message.
                        if ((0 == iRetValCmp2) || (0 == iRetValCmp1))
                        {
                            sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidData");
                        }
                        else
                        {
                            sErrorMsg = Utils.LoadResource("ProfilesErrorInvalidOperation");
                        }
                        Utils.LoadResource("ProfilesErrorInvalidOperation");
                        GfxMessageBoxResult resMyMsgBox = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, sErrorMsg, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok, false, 0);


                        // Closing the message with Ok reopens the rename dialog for another try.
                        if (resMyMsgBox == GfxMessageBoxResult.Ok)
                        {
                            ValidateAndRenameDisplayProfile();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the app closes, offers to save the selected profile if display values were changed
        /// in Advanced mode. The offer is made only when the selected profile is the last one
        /// applied, is neither the default entry nor a system profile, and
        /// CompareProfileDataWithCurrentData returns true for its stored data.
        /// </summary>
        public void DetectDisplayProfileChangesDuringAppClose()
        {
            if ((null != this.wndParent) &&
                (null != this.profileSelector) &&
                (AppMode.Advanced == AppLarrabeeControlPanel.appMode) &&
                (null != wndParent.m_gfxFunc.m_builder.profilesData) &&
                (wndParent.m_gfxFunc.m_builder.profilesData.displaySettings.bIsValueChanged))
            {
                // prompt need to save profile option
                string sCurProfileName = (string)profileSelector.comboProfileSelector.SelectedItem;
                // The conditions short-circuit in order, so the null check and the last-applied
                // name check run before GetDisplayProfileData is called.
                if ((null != sCurProfileName) &&
                    (LastAppliedDisplayProfileName == sCurProfileName) &&
                    (true == CompareProfileDataWithCurrentData(GetDisplayProfileData(sCurProfileName))) &&
                    (Utils.LoadResource("ProfileComboDefault") != sCurProfileName) &&
                    (false == IsSystemProfile(sCurProfileName)))
                {
                    // The owner window is taken from Application.Current.MainWindow cast to
                    // GCPAMainWindow. Only a Yes answer saves; any other answer closes without
                    // writing.
                    GfxMessageBoxResult resMyMsgBox = GfxMessageBoxControl.ShowDialogMe((GCPAMainWindow)Application.Current.MainWindow, WindowStartupLocation.CenterOwner, Utils.LoadResource("ProfilesSaveConfirmationMessage"), Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo, false, 0);
                    if (resMyMsgBox == GfxMessageBoxResult.Yes)
                    {
                        SaveDisplayProfileData(sCurProfileName);
                    }
                }
            }
        }

        #endregion

    }
}
