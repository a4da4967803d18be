/*
 * Handles the custom display mode controls of the display settings tab: adding a basic or fully
 * timed advanced mode, removing an added mode, and keeping the mode fields and a preview label in
 * step with the inputs. Every handler works on the shared CustomModeData object, whose mode fields
 * are filled by the selection and checkbox handlers here and whose request fields (IsServiceReq,
 * Flags, RemoveModes, IsForceModeAddition) are set by the add and remove handlers. A request ends
 * with the DisplaySettings object being assigned to its own DisplayInstance property. The add
 * handlers then read ErrorCode: codes 22 to 24 offer a forced retry, zero redraws the mode lists,
 * and other values show a warning. After a successful change, the first active device in
 * DeviceData that matches the custom mode's device marks ResolutionData for refresh, and the
 * resolution controls are rebuilt when the Resolution page shows that same device.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using GfxUI.Resources.UserControls;
using ServiceLibrary;

namespace GfxUI
{
    public partial class DisplaySettingsTab : GfxTabControl
    {
        #region Methods Implementation

        /// <summary>
        /// Adds the mode held in CustomModeData.BasicCustomMode.Mode after two gates and a
        /// confirmation. The gates are non-empty inputs and Mode.IsValid. The mode values
        /// themselves come from CustomModeData, which the selection and checkbox handlers fill. The
        /// text boxes are only tested for emptiness here.
        /// </summary>
        private void btnAddBasicMode_Click(object sender, RoutedEventArgs e)
        {
            // Any exception raised below ends the handler with no message, and request fields set
            // before the throw keep their new values.
            try
            {
                // Only emptiness is tested, so whitespace or non-numeric text passes this gate. A
                // missing colour depth is detected by SelectedIndex -1.
                if ((textboxCustomModeBasicActiveHorizontalPixels.Text == string.Empty) ||
                    (textboxCustomModeBasicActiveVerticalLines.Text == string.Empty) ||
                    (textboxCustomModeBasicRefreshRate.Text == string.Empty) ||
                    (comboCustomModeBasicColorDepth.SelectedIndex == -1))
                {
                    string message = Utils.LoadResource("CustomModeErrorMessage");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                    return;
                }
                if (CustomModeData.BasicCustomMode.Mode.IsValid) //Continue with add device mode only if it is valid
                {
                    string message;
                    // The two branches differ only in the last format argument, the Interlaced or
                    // Progressive resource string. IsChecked is a nullable bool, so an
                    // indeterminate checkbox counts as progressive.
                    if (chkInterlaced.IsChecked == true)
                    {
                        message = string.Format(Utils.LoadResource("CustomModeConfirmationMessage"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        message = string.Format(Utils.LoadResource("CustomModeConfirmationMessage"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Progressive"));
                    }
                    // Answering No leaves CustomModeData as it was, and nothing further happens.
                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                    if (result == GfxMessageBoxResult.Yes)
                    {
                        // All request fields are set before DisplayInstance is assigned below.
                        // BScanType is copied from the checkbox only at this point, not while
                        // editing.
                        CustomModeData.IsServiceReq = 4u;
                        CustomModeData.Flags = Utils.CUI_FLAG_BASIC_MODE;
                        CustomModeData.BasicCustomMode.Mode.BScanType = (chkInterlaced.IsChecked == true);
                        // The first attempt is never forced. IsForceModeAddition becomes true only
                        // after the user accepts the warning for codes 22 to 24.
                        CustomModeData.BasicCustomMode.IsForceModeAddition = false;

                        // ErrorCode is read right after this assignment, so the branches below
                        // treat it as the outcome of the request just built.
                        wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;

                        // For the basic path, 22 or 23 select CustomModeWarningBasicMsg and 24
                        // selects CustomModeWarningMsgAdv. For example, code 24 shows the advanced
                        // warning, and Yes resends with the force flag set.
                        if (CustomModeData.BasicCustomMode.ErrorCode == 22u ||
                            CustomModeData.BasicCustomMode.ErrorCode == 23u ||
                            CustomModeData.BasicCustomMode.ErrorCode == 24u )
                        {
                            if (CustomModeData.BasicCustomMode.ErrorCode == 22u ||
                                 CustomModeData.BasicCustomMode.ErrorCode == 23u)
                            {
                                message = Utils.LoadResource("CustomModeWarningBasicMsg");
                            }
                            else
                            {
                                message = Utils.LoadResource("CustomModeWarningMsgAdv");
                            }
                            result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                            if (result == GfxMessageBoxResult.Yes)
                            {
                                // The retry repeats the same request with the force flag set. The
                                // ErrorCode left after this second assignment decides between the
                                // refresh branch and the error messages below.
                                CustomModeData.IsServiceReq = 4u;
                                CustomModeData.Flags = Utils.CUI_FLAG_BASIC_MODE;
                                CustomModeData.BasicCustomMode.IsForceModeAddition = true;
                                wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                            }
                            else
                            {
                                // Clearing the code on No sends control into the refresh branch
                                // below as if the addition had succeeded. The lists are redrawn
                                // and no error message follows.
                                CustomModeData.BasicCustomMode.ErrorCode = 0u;
                            }
                        }
                        if(CustomModeData.BasicCustomMode.ErrorCode == 0u)
                        {
                            try
                            {
                                // The resolution data is marked for refresh only when the device
                                // that got the mode is among the active devices, and not while a
                                // general-page edit waits for Apply: the re-read would drop it.
                                // The scan stops at the first match.
                                for (ushort i = 0; i < DeviceData.CurConfig.OpMode.U16NActiveDevices; i++)
                                {
                                    if (DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID == CustomModeData.DisplayDev.U32DeviceID && ResolutionData.IsServiceReq != MODE_UPDATE_STATE.UPDATE_REQUEST)
                                    {
                                        ResolutionData.IsServiceReq = 1u;
                                        break;
                                    }
                                }
                                // ShowBasicModes runs whether or not the loop found a match. The
                                // resolution controls are rebuilt only when the Resolution page
                                // shows the same device and the selector has a selection.
                                ShowBasicModes();
                                if (Resolution.DisplayDev.U32DeviceID == CustomModeData.DisplayDev.U32DeviceID &&
                                        -1 != comboDisplayDeviceSelector.SelectedIndex)
                                {
                                    InitResolutionControls(comboDisplayDeviceSelector.SelectedIndex);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else 
                        {
                            // Any other nonzero code ends in a single OK message: 21 or 27 give
                            // CustomModeWarningMfr, 25 CustomModeWarningBW, 26
                            // CustomModeWarningMem, and every other value CustomModeErrorMsgTitle.
                            // A code of 22 to 24 that remains after a forced retry also lands here
                            // and gets the last of these.
                            if (CustomModeData.BasicCustomMode.ErrorCode == 21u ||
                                CustomModeData.BasicCustomMode.ErrorCode == 27u)
                            {
                                message = Utils.LoadResource("CustomModeWarningMfr");
                            }
                            else if (CustomModeData.BasicCustomMode.ErrorCode == 25u)
                            {
                                message = Utils.LoadResource("CustomModeWarningBW");
                            }
                            else if (CustomModeData.BasicCustomMode.ErrorCode == 26u)
                            {
                                message = Utils.LoadResource("CustomModeWarningMem");
                            }
                            else
                            {
                                message = Utils.LoadResource("CustomModeErrorMsgTitle");
                            }
                            GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                        }
                    }
                }
                else
                {
                    // Reached when Mode.IsValid is false. No request is made, and only this OK
                    // message is shown.
                    string message = Utils.LoadResource("CustomModeWarningMfr");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                        
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Acts only when the advanced radio is checked and the index lies inside
        /// AdvCustomMode.AddedModes; with the basic radio a selection changes nothing. It copies
        /// the chosen added mode into AdvCustomMode.BasicMode and records the index as the only
        /// entry of BasicCustomMode.RemoveModes. It then requests timing with CUI_FLAG_GET_TIMING
        /// and redraws through ShowAdvancedTiming.
        /// </summary>
        private void comboRemoveMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = comboRemoveMode.SelectedIndex;
            // The upper-bound check keeps AddedModes[index] in range when the combo holds more
            // entries than the list.
            if (radioCustomModeAdvanced.IsChecked == true && index != -1 && index < CustomModeData.AdvCustomMode.AddedModes.Count)
            {
                CustomModeData.AdvCustomMode.BasicMode.Assign(CustomModeData.AdvCustomMode.AddedModes[index]);
                CustomModeData.BasicCustomMode.RemoveModes.Clear();
                CustomModeData.BasicCustomMode.RemoveModes.Add(comboRemoveMode.SelectedIndex);
                // IsServiceReq is 1 here, not the 4 used by the add and remove handlers.
                // ShowAdvancedTiming runs after the DisplayInstance assignment, so it sees
                // whatever that assignment leaves in CustomModeData.
                CustomModeData.IsServiceReq = 1u;
                CustomModeData.Flags = Utils.CUI_FLAG_GET_TIMING;
                wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                ShowAdvancedTiming();
            }
        }

        /// <summary>
        /// Removes the mode selected in comboRemoveMode from the basic or advanced list, depending
        /// on which radio button is checked, after a Yes/No confirmation. With neither radio
        /// checked, or an empty combo, nothing happens. When the request is made, RemoveModes holds
        /// exactly the one selected index.
        /// </summary>
        private void btnRemoveMode_Click(object sender, RoutedEventArgs e)
        {
            if (comboRemoveMode != null && comboRemoveMode.Items.Count != 0)
            {
                string message;
                int index;
                if (radioCustomModeBasic.IsChecked == true)
                {
                    // The combo index addresses BasicCustomMode.AddedModes directly, so the combo
                    // entries must stay in the same order as that list.
                    index = comboRemoveMode.SelectedIndex;
                    // bppFormat receives the stored U32Color. For example, a mode added with the
                    // second colour depth entry holds 16, as set by
                    // comboBasicColor_SelectionChanged.
                    string mode = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), CustomModeData.BasicCustomMode.AddedModes[index].U32Color);
                    if (CustomModeData.BasicCustomMode.AddedModes[index].BScanType)
                    {
                        message = string.Format(Utils.LoadResource("CustomModeDeleteWarningMsg"),
                            CustomModeData.BasicCustomMode.AddedModes[index].U32HEffective, CustomModeData.BasicCustomMode.AddedModes[index].U32VEffective,
                                    mode, CustomModeData.BasicCustomMode.AddedModes[index].U32RR, Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        message = string.Format(Utils.LoadResource("CustomModeDeleteWarningMsg"),
                            CustomModeData.BasicCustomMode.AddedModes[index].U32HEffective, CustomModeData.BasicCustomMode.AddedModes[index].U32VEffective,
                                    mode, CustomModeData.BasicCustomMode.AddedModes[index].U32RR, Utils.LoadResource("Progressive"));
                    }
                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                    if (result == GfxMessageBoxResult.Yes)
                    {
                        // The list is cleared first so that an index left by an earlier selection
                        // or removal is not sent along with the new one.
                        CustomModeData.BasicCustomMode.RemoveModes.Clear();
                        CustomModeData.BasicCustomMode.RemoveModes.Add(comboRemoveMode.SelectedIndex);
                        CustomModeData.IsServiceReq = 4u;
                        // IsServiceReq is 4, as in the add handler. The added CUI_FLAG_REMOVE_MODE
                        // is what separates this request from a basic addition.
                        CustomModeData.Flags = Utils.CUI_FLAG_BASIC_MODE | Utils.CUI_FLAG_REMOVE_MODE;
                        wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                        // Unlike the add handlers, no ErrorCode is checked after a removal. The
                        // lists are refreshed straight away, and exceptions during the refresh are
                        // swallowed.
                        try
                        {
                            for (ushort i = 0; i < DeviceData.CurConfig.OpMode.U16NActiveDevices; i++)
                            {
                                if (DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID == CustomModeData.DisplayDev.U32DeviceID && ResolutionData.IsServiceReq != MODE_UPDATE_STATE.UPDATE_REQUEST)
                                {
                                    ResolutionData.IsServiceReq = 1u;
                                    break;
                                }
                            }
                            ShowBasicModes();
                            if (Resolution.DisplayDev.U32DeviceID == CustomModeData.DisplayDev.U32DeviceID &&
                                    -1 != comboDisplayDeviceSelector.SelectedIndex)
                            {
                                InitResolutionControls(comboDisplayDeviceSelector.SelectedIndex);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (radioCustomModeAdvanced.IsChecked == true)
                {
                    index = comboRemoveMode.SelectedIndex;
                    // Resolution, colour and scan rate in this message come from
                    // AdvCustomMode.AdvMode. The interlaced or progressive word comes from
                    // AddedModes[index].
                    string mode = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), CustomModeData.AdvCustomMode.AdvMode.U32Color);
                    if (CustomModeData.AdvCustomMode.AddedModes[index].BScanType)
                    {
                        message =
                            string.Format(Utils.LoadResource("CustomModeDeleteWarningMsg"), CustomModeData.AdvCustomMode.AdvMode.U32HActive, CustomModeData.AdvCustomMode.AdvMode.U32VActive,
                                          mode, CustomModeData.AdvCustomMode.AdvMode.DVScanRate, Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        message =
                            string.Format(Utils.LoadResource("CustomModeDeleteWarningMsg"), CustomModeData.AdvCustomMode.AdvMode.U32HActive, CustomModeData.AdvCustomMode.AdvMode.U32VActive,
                                          mode, CustomModeData.AdvCustomMode.AdvMode.DVScanRate, Utils.LoadResource("Progressive"));
                    }
                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                    if (result == GfxMessageBoxResult.Yes)
                    {
                        // Advanced removals go through AdvCustomMode.RemoveModes, and
                        // CUI_FLAG_ADV_MODE takes the place of the basic flag.
                        CustomModeData.AdvCustomMode.RemoveModes.Clear();
                        CustomModeData.AdvCustomMode.RemoveModes.Add(comboRemoveMode.SelectedIndex);
                        CustomModeData.IsServiceReq = 4u;
                        CustomModeData.Flags = Utils.CUI_FLAG_ADV_MODE | Utils.CUI_FLAG_REMOVE_MODE;
                        wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                        try
                        {
                            for (ushort i = 0; i < DeviceData.CurConfig.OpMode.U16NActiveDevices; i++)
                            {
                                if (DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID == CustomModeData.DisplayDev.U32DeviceID && ResolutionData.IsServiceReq != MODE_UPDATE_STATE.UPDATE_REQUEST)
                                {
                                    ResolutionData.IsServiceReq = 1u;
                                    break;
                                }
                            }
                            // The advanced list is redrawn instead of the basic one. The
                            // active-device scan and resolution rebuild match the basic branch.
                            ShowAdvancedModes();
                            if (Resolution.DisplayDev.U32DeviceID == CustomModeData.DisplayDev.U32DeviceID &&
                                    -1 != comboDisplayDeviceSelector.SelectedIndex)
                            {
                                InitResolutionControls(comboDisplayDeviceSelector.SelectedIndex);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

 
        /// <summary>
        /// Follows the same flow as btnAddBasicMode_Click for a fully timed mode: nine non-empty
        /// timing boxes, AdvMode.IsValid, confirmation, then a request with CUI_FLAG_ADV_MODE. The
        /// error code then decides between a forced retry, a refresh and a message. No colour depth
        /// selection is required. An empty SelectedItem formats as empty text in the confirmation.
        /// </summary>
        private void btnAddAdvMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only emptiness is tested. The polarity combos are not part of this gate and are
                // read later only as index 1 or not.
                if ((textboxCustomModeHorActive.Text == string.Empty) ||
                        (textboxCustomModeVerActive.Text == string.Empty) ||
                        (textboxCustomModeHorFrontPorch.Text == string.Empty) ||
                        (textboxCustomModeVerFrontPorch.Text == string.Empty) ||
                        (textboxCustomModeHorBackPorch.Text == string.Empty) ||
                        (textboxCustomModeVerBackPorch.Text == string.Empty) ||
                        (textboxCustomModeHorSyncWidth.Text == string.Empty) ||
                        (textboxCustomModeVerSyncWidth.Text == string.Empty) ||
                    (textboxCustomModeVerScanRate.Text == string.Empty))
                {
                    string message = Utils.LoadResource("CustomModeParamVal");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"), GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                    return;
                }
                if (CustomModeData.AdvCustomMode.AdvMode.IsValid) //Continue with add device mode only if it is valid
                {
                    string message;
                    if (chkAdvInterlaced.IsChecked == true)
                    {
                        message = string.Format(Utils.LoadResource("CustomModeConfirmationMessage"),
                            CustomModeData.AdvCustomMode.AdvMode.U32HActive, CustomModeData.AdvCustomMode.AdvMode.U32VActive,
                            comboCustomModeAdvColorDepth.SelectedItem, CustomModeData.AdvCustomMode.AdvMode.DVScanRate,
                            Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        message = string.Format(Utils.LoadResource("CustomModeConfirmationMessage"),
                            CustomModeData.AdvCustomMode.AdvMode.U32HActive, CustomModeData.AdvCustomMode.AdvMode.U32VActive,
                            comboCustomModeAdvColorDepth.SelectedItem, CustomModeData.AdvCustomMode.AdvMode.DVScanRate,
                            Utils.LoadResource("Progressive"));
                    }
                    GfxMessageBoxResult result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                            GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                    if (result == GfxMessageBoxResult.Yes)
                    {
                        CustomModeData.IsServiceReq = 4u;
                        CustomModeData.Flags = Utils.CUI_FLAG_ADV_MODE;
                        // Scan type and both sync polarities are copied from the controls only
                        // now, just before the request. Until this point AdvMode keeps their
                        // earlier values.
                        CustomModeData.AdvCustomMode.AdvMode.BScanType = (chkAdvInterlaced.IsChecked == true);
                        // Polarity is true only for combo index 1; index 0 or no selection (-1)
                        // both give false.
                        CustomModeData.AdvCustomMode.AdvMode.BHSyncPolarity = (comboCustomHorpolarity.SelectedIndex == 1);
                        CustomModeData.AdvCustomMode.AdvMode.BVSyncPolarity = (comboCustomVerpolarity.SelectedIndex == 1);
                        CustomModeData.AdvCustomMode.IsForceModeAddition = false;
                        
                        wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
 
                        // For the advanced path, 22 or 24 select CustomModeWarningBasicMsg and 23
                        // selects CustomModeWarningMsgBasic. A Yes resends the same request with
                        // IsForceModeAddition true.
                        if (CustomModeData.AdvCustomMode.ErrorCode == 22u ||
                            CustomModeData.AdvCustomMode.ErrorCode == 23u ||
                            CustomModeData.AdvCustomMode.ErrorCode == 24u)
                        {
                            if (CustomModeData.AdvCustomMode.ErrorCode == 22u ||
                                CustomModeData.AdvCustomMode.ErrorCode == 24u)
                            {
                                message = Utils.LoadResource("CustomModeWarningBasicMsg");
                            }
                            else
                            {
                                message = Utils.LoadResource("CustomModeWarningMsgBasic");
                            }
                            result = GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.YesNo);
                            if (result == GfxMessageBoxResult.Yes)
                            {
                                CustomModeData.IsServiceReq = 4u;
                                CustomModeData.Flags = Utils.CUI_FLAG_ADV_MODE;
                                CustomModeData.AdvCustomMode.IsForceModeAddition = true;
                                wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
                            }
                            else
                            {
                                // As in the basic handler, declining clears the code so the lists
                                // below are refreshed without an error message.
                                CustomModeData.AdvCustomMode.ErrorCode = 0u;
                            }
                        }
                        if(CustomModeData.AdvCustomMode.ErrorCode == 0u)
                        {
                            try
                            {
                                // This is the same active-device scan as in the basic handler. The
                                // first active device whose ID matches CustomModeData.DisplayDev
                                // marks the resolution data, unless an update request is already
                                // pending.
                                for (ushort i = 0; i < DeviceData.CurConfig.OpMode.U16NActiveDevices; i++)
                                {
                                    if (DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID == CustomModeData.DisplayDev.U32DeviceID && ResolutionData.IsServiceReq != MODE_UPDATE_STATE.UPDATE_REQUEST)
                                    {
                                        ResolutionData.IsServiceReq = 1u;
                                        break;
                                    }
                                }
                                ShowAdvancedModes();
                                if (Resolution.DisplayDev.U32DeviceID == CustomModeData.DisplayDev.U32DeviceID &&
                                        -1 != comboDisplayDeviceSelector.SelectedIndex)
                                {
                                    InitResolutionControls(comboDisplayDeviceSelector.SelectedIndex);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else 
                        {
                            // Uses the same code-to-message mapping as the basic handler: 21 or
                            // 27, 25 and 26 have their own warnings, and everything else gets
                            // CustomModeErrorMsgTitle.
                            if (CustomModeData.AdvCustomMode.ErrorCode == 21u ||
                                CustomModeData.AdvCustomMode.ErrorCode == 27u)
                            {
                                message = Utils.LoadResource("CustomModeWarningMfr");
                            }
                            else if (CustomModeData.AdvCustomMode.ErrorCode == 25u)
                            {
                                message = Utils.LoadResource("CustomModeWarningBW");
                            }
                            else if (CustomModeData.AdvCustomMode.ErrorCode == 26u)
                            {
                                message = Utils.LoadResource("CustomModeWarningMem");
                            }
                            else
                            {
                                message = Utils.LoadResource("CustomModeErrorMsgTitle");
                            }
                                GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                        }
                    }
                }
                else
                {
                    // Reached when AdvMode.IsValid is false. No request is made.
                    string message = Utils.LoadResource("CustomModeWarningMfr");
                    GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, message, Utils.LoadResource("ApplicationName"),
                                    GfxMessageBoxImage.Warning, GfxMessageBoxButton.Ok);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The combo position is stored unchanged in U32TimingAlgo, so the first entry stores 0 and
        /// the second 1. No selection (-1) leaves the previous value.
        /// </summary>
        private void comboTimingStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = comboTimingStandard.SelectedIndex;
            if (-1 != index)
            {
                CustomModeData.BasicCustomMode.Mode.U32TimingAlgo = (uint)index;
            }
        }

        /// <summary>
        /// Rebuilds the preview label when interlaced is switched on. A non-zero rate in the box is
        /// parsed with the invariant culture into U32RR, and the label ends with the Interlaced
        /// word.
        /// </summary>
        private void checkboxBasic_CustomInterlaced_Checked(object sender, RoutedEventArgs e)
        {
            string result;

            // The && stops before Convert.ToUInt32 runs on empty text. For example, "60" stores 60
            // with the Interlaced suffix, while "0" or "" store 0 and leave the suffix blank, so
            // no scan type is shown.
            if ((textboxCustomModeBasicRefreshRate.Text != string.Empty) &&
                    (Convert.ToUInt32(textboxCustomModeBasicRefreshRate.Text, CultureInfo.InvariantCulture) != 0))
            {
                CustomModeData.BasicCustomMode.Mode.U32RR = Convert.ToUInt32(textboxCustomModeBasicRefreshRate.Text, CultureInfo.InvariantCulture);
                result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, Utils.LoadResource("Interlaced"));
            }
            else
            {
                CustomModeData.BasicCustomMode.Mode.U32RR = 0;
                result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, "");
            }

            labelResultingMode.Content = result;
        }

        /// <summary>
        /// Unlike the checked handler, a non-zero rate is not copied into U32RR here, and the label
        /// shows whatever U32RR already holds. Only the empty-or-zero case writes U32RR, setting it
        /// to 0.
        /// </summary>
        private void checkboxBasic_CustomInterlaced_Unchecked(object sender, RoutedEventArgs e)
        {
            string result;
            if ((textboxCustomModeBasicRefreshRate.Text != string.Empty) &&
                    (Convert.ToUInt32(textboxCustomModeBasicRefreshRate.Text, CultureInfo.InvariantCulture) != 0))
            {
                result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, Utils.LoadResource("Progressive"));
            }
            else
            {
                CustomModeData.BasicCustomMode.Mode.U32RR = 0;
                result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, "");
            }
            labelResultingMode.Content = result;
        }

        /// <summary>
        /// Stores the colour depth from the combo position and rebuilds the preview label the same
        /// way as the interlaced handlers, taking the scan word from chkInterlaced.
        /// </summary>
        private void comboBasicColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = comboCustomModeBasicColorDepth.SelectedIndex;
            if (-1 != index)
            {
                // The depth doubles with each combo position: index 0 gives 8, 1 gives 16, 2 gives
                // 32. The combo entries must be listed in that order.
                CustomModeData.BasicCustomMode.Mode.U32Color = 8u << index;
                string result;
                if ((textboxCustomModeBasicRefreshRate.Text != string.Empty) &&
                        (Convert.ToUInt32(textboxCustomModeBasicRefreshRate.Text, CultureInfo.InvariantCulture) != 0))
                {
                    CustomModeData.BasicCustomMode.Mode.U32RR = Convert.ToUInt32(textboxCustomModeBasicRefreshRate.Text, CultureInfo.InvariantCulture);
                    if (chkInterlaced.IsChecked == true)
                    {
                        result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                        comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                        comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, Utils.LoadResource("Progressive"));
                    }
                }
                else
                {
                    CustomModeData.BasicCustomMode.Mode.U32RR = 0;
                    result = string.Format(Utils.LoadResource("CustomModeResultingMode"), CustomModeData.BasicCustomMode.Mode.U32HEffective, CustomModeData.BasicCustomMode.Mode.U32VEffective,
                                    comboCustomModeBasicColorDepth.SelectedItem, CustomModeData.BasicCustomMode.Mode.U32RR, "");
                }
                labelResultingMode.Content = result;
            }
        }

        /// <summary>
        /// Uses the same 8 &lt;&lt; index mapping as the basic combo, so index 2 stores 32. Unlike
        /// the basic handler, no preview label is updated.
        /// </summary>
        private void comboAdvColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = comboCustomModeAdvColorDepth.SelectedIndex;
            if (-1 != index)
            {
                CustomModeData.AdvCustomMode.AdvMode.U32Color = 8u << index;
            }
        }

        /// <summary>
        /// The cast takes comboCustomMode.SelectedItem as a string, and null passes through. The
        /// value stays in a local and is not stored on the tab.
        /// </summary>
        private void ViewCustomModeDetails()
        {
            string modeKey = string.Empty;
            modeKey = (string)comboCustomMode.SelectedItem;
        }

        #endregion
    }
}
