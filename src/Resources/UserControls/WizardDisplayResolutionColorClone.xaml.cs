/*
 * A wizard page for clone mode. It lists the resolutions that the cloned displays share and, for
 * each display, either refresh rates or (for a TV) supported TV standards, then writes the chosen
 * mode to the system display configuration. The constructor fills the combos from device and
 * resolution data reached through the wizard framework window, selects the entries that match the
 * current mode and records those indices as the baseline. Changing the resolution rebuilds both
 * second-level combos for the new entry. ApplyChanges compares the combos against the baseline and
 * acts only if something differs: it reads the live configuration, keeps part of it for revert,
 * patches sizes, rates or TV parameters, raises the wizard's apply and device-change flags and
 * sets the result.
 */
using System.Windows;
using System.Windows.Controls;
using ServiceLibrary;
using System.Globalization;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardDisplayResolutionColorClone.xaml
    /// </summary>
    public partial class WizardDisplayResolutionColorClone : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Selection indices shared by the constructor, the resolution handler and ApplyChanges.
        /// selectedResolutionIndex indexes comboResolution and each slot's SortedModeList, and the
        /// two RR indices index the two refresh combos. The old* copies hold the indices chosen at
        /// load, and ApplyChanges compares the combos against them to decide whether anything
        /// changed. selectedResolutionIndex has no initializer, so it starts at 0 and stays 0 when
        /// no listed mode matches the current one.
        /// </summary>
        private int selectedResolutionIndex, selectedRR_Display1Index = 0, selectedRR_Display2Index = 0, oldselectedResolutionIndex, oldselectedRR_Display1Index = 0, oldselectedRR_Display2Index = 0;
        /// <summary>
        /// Wizard framework window captured in the constructor. Every data read on this page goes
        /// through its dataFetcherWnd, so it has to be assigned before PopulateSettings
        /// dereferences it.
        /// </summary>
        public WizardFramework dataFetcherwiz = null;
        CDisplayConfig dispConfig;
        /// <summary>
        /// ApplyChanges fills this with the device IDs, sizes, refresh rates, view type and
        /// active-device count read just before a new configuration is set.
        /// </summary>
        CDisplayConfig.CSystemConfig revertSysConfig;

        /// <summary>
        /// C'tor
        /// </summary>
        public WizardDisplayResolutionColorClone()
        {
            // Order matters here. The wizard window is fetched before PopulateSettings uses it,
            // and both apply flags are cleared first, so a page that is never applied leaves them
            // false.
            InitializeComponent();
            dataFetcherwiz = AppLarrabeeControlPanel.GetWizardFrameworkWindow;
            GCPAMainWindow.bApply_Wizard = false;
            WizardFramework.IsWizardDeviceChange = false;
            PopulateDisplayDevice1();
            PopulateDisplayDevice2();
            PopulateSettings();
            // These are created after the combos are filled. PopulateSettings touches neither one,
            // and ApplyChanges writes into revertSysConfig.
            dispConfig = new CDisplayConfig();
            revertSysConfig = new CDisplayConfig.CSystemConfig();

        }

        /// <summary>
        /// Runs after the constructor, so the texts PopulateSettings set are already in place. Each
        /// caption is loaded from resources and collapsed when the resource yields an empty string,
        /// so no blank row takes up space.
        /// </summary>
        private void WizardResolutionColor_Loaded(object sender, RoutedEventArgs e)
        {
            tbDisplayResolutionColorCloneSubTitle.Text = Utils.LoadResource("WizardDisplayResolutionRRSubTitle");
            if (tbDisplayResolutionColorCloneSubTitle.Text.Equals(""))
            {
                tbDisplayResolutionColorCloneSubTitle.Visibility = Visibility.Collapsed;
            }
            tbDisplayResolutionColorCloneCaption.Text = Utils.LoadResource("WizardDisplayResolutionRRCaption");
            if (tbDisplayResolutionColorCloneCaption.Text.Equals(""))
            {
                tbDisplayResolutionColorCloneCaption.Visibility = Visibility.Collapsed;
            }
            tbDisplayResolution.Text = Utils.LoadResource("WizardDisplayResolution");
            if (tbDisplayResolution.Text.Equals(""))
            {
                tbDisplayResolution.Visibility = Visibility.Collapsed;
            }

            // A TV keeps the TV-standard label the constructor gave it.
            if (tbDisplayRefreshRateDisplayDevice1.Text.Equals(""))
            {
                tbDisplayRefreshRateDisplayDevice1.Text = Utils.LoadResource("WizardDisplayRR");
            }
            // Checked again after loading: a missing resource still leaves the label empty, and
            // then the label is hidden.
            if (tbDisplayRefreshRateDisplayDevice1.Text.Equals(""))
            {
                tbDisplayRefreshRateDisplayDevice1.Visibility = Visibility.Collapsed;
            }

            // The second display's label follows the same two-step rule, so a TV label set in
            // PopulateSettings survives here as well.
            if (tbDisplayRefreshRateDisplayDevice2.Text.Equals(""))
            {
                tbDisplayRefreshRateDisplayDevice2.Text = Utils.LoadResource("WizardDisplayRR");
            }
            if (tbDisplayRefreshRateDisplayDevice2.Text.Equals(""))
            {
                tbDisplayRefreshRateDisplayDevice2.Visibility = Visibility.Collapsed;
            }
        }

        // Insert the device1 information
        private void PopulateDisplayDevice1()
        {
            // Only makes the panel visible; the device names and combos are filled by
            // PopulateSettings.
            stackpanelDisplayDevice1.Visibility = Visibility.Visible;
        }

        // Insert the device2 information
        private void PopulateDisplayDevice2()
        {
            stackpanelDisplayDevice2.Visibility = Visibility.Visible;
        }

        // Insert the Settings information - Resolution and Refresh rate
        private void PopulateSettings()
        {
            // Nothing is filled unless the current configuration is a clone. Otherwise every combo
            // stays empty and every index field keeps its starting value.
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.IsClone )
            {
                // Device slots 0 and 1 are taken as the two cloned displays whose names are shown.
                tbDisplayDeviceName1.Text = Utils.GetDeviceDisplayStrings(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID);
                tbDisplayDeviceName2.Text = Utils.GetDeviceDisplayStrings(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID);
                // Before the mode lists are read, the shared display settings are marked as
                // needing service, the view type is forced to clone and DisplayInstance is pointed
                // at the settings object itself.
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.IsServiceReq = 1;
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.ViewType = eViewType.eCloneView;
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings;

                // Only the first of the four slots with a nonzero device ID fills the resolution
                // combo, and the break stops after that slot. Each mode becomes one formatted
                // item, so combo index j equals mode list index j.
                for (int i = 0; i < 4; i++)
                {
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID != 0)
                    {
                        for (int j = 0; j < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].GraphicsModes.SortedModeList.Count; j++)
                        {
                            // The format string comes from resources and receives horizontal then
                            // vertical resolution, formatted for the UI culture.
                            string strValue = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("ResolutionFormat"), dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].GraphicsModes.SortedModeList[j].U16HzRes, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].GraphicsModes.SortedModeList[j].U16VtRes);
                            comboResolution.Items.Add(strValue);
                            // Remembers the position of the current mode; if the same size appears
                            // twice, the later index wins. Example: the list 800x600, 1024x768,
                            // 1280x1024 with a current mode of 1024x768 gives
                            // selectedResolutionIndex 1.
                            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].Mode.U16HzRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].GraphicsModes.SortedModeList[j].U16HzRes &&
                                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].Mode.U16VtRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[i].GraphicsModes.SortedModeList[j].U16VtRes)
                            {
                                selectedResolutionIndex = j;
                            }
                        }
                        break;
                    }
                }

                #region Device 1 Refresh Rate

                // DEVICE 1 : refresh rate
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0) // primary device
                {
                    // A TV is offered standards instead of rates. The label switches to the
                    // TV-standard text, and the combo holds CIntStringPair items, which
                    // ApplyChanges later casts back.
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
                    {
                        tbDisplayRefreshRateDisplayDevice1.Text = Utils.LoadResource("DisplayTVStd");

                        // HDTV filters by the resolution data's TV standard mask and SDTV by the
                        // current mode's mask; the value read here is replaced in the SDTV branch.
                        uint supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                        Utils.CIntStringPair[] stdArray = null;
                        if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV)
                        {
                            stdArray = Utils.HDTVStandards;
                        }
                        else
                        {
                            stdArray = Utils.SDTVStandards;
                            supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                        }

                        if (stdArray != null)
                        {
                            // The combo is disabled while items are added and re-enabled
                            // afterwards. Only entries whose IsSupported accepts the mask are
                            // listed, so the combo follows the table order with the rejected
                            // entries left out.
                            comboRefreshRate1.IsEnabled = false;
                            for (int i = 0; i < stdArray.Length; i++)
                            {
                                if (stdArray[i].IsSupported(supported))
                                {
                                    comboRefreshRate1.Items.Add(stdArray[i]);
                                }
                            }
                            comboRefreshRate1.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // A monitor lists the scan rates of the selected resolution from slot 0's
                        // own mode list, using the index found in the first populated slot's list.
                        for (int j = 0; j < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.Count; j++)
                        {
                            comboRefreshRate1.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[j]);
                        }
                    }

                }

                #endregion

                #region Device 2 Refresh Rate

                // DEVICE 2 : refresh rate
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
                {
                    // Device 2 mirrors device 1, using slot 1's data and the second combo.
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
                    {
                        tbDisplayRefreshRateDisplayDevice2.Text = Utils.LoadResource("DisplayTVStd");

                        uint supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                        Utils.CIntStringPair[] stdArray = null;
                        if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV)
                        {
                            stdArray = Utils.HDTVStandards;
                        }
                        else
                        {
                            stdArray = Utils.SDTVStandards;
                            supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                        }

                        if (stdArray != null)
                        {
                            comboRefreshRate2.IsEnabled = false;
                            for (int i = 0; i < stdArray.Length; i++)
                            {
                                if (stdArray[i].IsSupported(supported))
                                {
                                    comboRefreshRate2.Items.Add(stdArray[i]);
                                }
                            }
                            comboRefreshRate2.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // Scan rates come from slot 1's mode list at the same shared resolution
                        // index.
                        for (int j = 0; j < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.Count; j++)
                        {
                            comboRefreshRate2.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[j]);
                        }
                    }

                }

                #endregion

                #region Device Selection
                // Select the Device 1 refresh rate
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
                {
                    // HDTV reads the mask of the selected resolution, SDTV the current mode's mask
                    // that filled the combo.
                    uint supportedStd;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV)
                    {
                        supportedStd = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U32SupportedStandard;
                    }
                    else
                    {
                        supportedStd = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                    }

                    // The result of GetBitIndexIn is used directly as the combo index for the
                    // preferred standard.
                    selectedRR_Display1Index = Utils.GetBitIndexIn(supportedStd, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32PreferredStandard);
                }
                else
                {
                    // Picks the scan rate that equals the current mode in both rate and
                    // interlacing. With no match, FindIndex returns -1, which is passed on
                    // unchanged, so the combo is left without a selection here.
                    selectedRR_Display1Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.FindIndex(sRate => sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16RefreshRate && sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.BInterlaceFlag);
                }

                // Select the Device 2 refresh rate
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
                {
                    // Same choice for device 2, using slot 1's resolution data and preferred
                    // standard.
                    uint supportedStd;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV)
                    {
                        supportedStd = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].U32SupportedStandard;
                    }
                    else
                    {
                        supportedStd = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                    }

                    selectedRR_Display2Index = Utils.GetBitIndexIn(supportedStd, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32PreferredStandard);
                }
                else
                {
                    selectedRR_Display2Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.FindIndex(sRate => sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16RefreshRate && sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.BInterlaceFlag);
                }

                // Refresh selections are applied before the resolution combo is set, and the
                // baseline below records these values.
                comboRefreshRate1.SelectedIndex = selectedRR_Display1Index;
                comboRefreshRate2.SelectedIndex = selectedRR_Display2Index;

                // Re init to selected device  
                oldselectedResolutionIndex = selectedResolutionIndex;
                oldselectedRR_Display1Index = selectedRR_Display1Index;
                oldselectedRR_Display2Index = selectedRR_Display2Index;
                // Set last, after the baseline is recorded. If SelectionChanged is bound to
                // comboResolution_SelectionChanged, this assignment rebuilds both refresh combos
                // for the same index, and there an unmatched monitor rate falls back to 0.
                comboResolution.SelectedIndex = selectedResolutionIndex;
                #endregion
            }
        }

        /// <summary>
        /// Activity upon clicking Apply button
        /// </summary>
        public void ApplyChanges()
        {
            // Determine if changes were made before reissuing Set
            if (oldselectedResolutionIndex != comboResolution.SelectedIndex || oldselectedRR_Display1Index != comboRefreshRate1.SelectedIndex || oldselectedRR_Display2Index != comboRefreshRate2.SelectedIndex)
            {
                // Copied from the combos because the non-TV branches below index ScanRateList with
                // these fields. Example: with a baseline of 1/0/0, picking resolution 2 passes the
                // test and sends a new mode, while leaving all three combos unchanged sends
                // nothing.
                selectedRR_Display1Index = comboRefreshRate1.SelectedIndex;
                selectedRR_Display2Index = comboRefreshRate2.SelectedIndex;

                /* Revert Deatils*/
                CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
                // This local instance performs both the GetConfiguration and the SetConfiguration
                // below.
                CDisplayConfig dispConfig = new CDisplayConfig();
                CDisplayConfig.CDeviceInfo deviceInfo = new CDisplayConfig.CDeviceInfo();
                // sysConfig now holds the live system configuration; any field not patched below
                // is sent back as read.
                dispConfig.GetConfiguration(ref sysConfig);
                // Slot 0 and slot 1 values plus the view type and active-device count are copied
                // before any field of sysConfig changes, so revertSysConfig holds the state before
                // applying.
                revertSysConfig.DispCfg[0].DisplayDev.U32DeviceID = sysConfig.DispCfg[0].DisplayDev.U32DeviceID;
                revertSysConfig.DispCfg[0].Resolution.U16HzRes = sysConfig.DispCfg[0].Resolution.U16HzRes;
                revertSysConfig.DispCfg[0].Resolution.U16VtRes = sysConfig.DispCfg[0].Resolution.U16VtRes;
                revertSysConfig.DispCfg[0].Resolution.U16RefreshRate = sysConfig.DispCfg[0].Resolution.U16RefreshRate;
                revertSysConfig.DispCfg[1].DisplayDev.U32DeviceID = sysConfig.DispCfg[1].DisplayDev.U32DeviceID;
                revertSysConfig.DispCfg[1].Resolution.U16HzRes = sysConfig.DispCfg[1].Resolution.U16HzRes;
                revertSysConfig.DispCfg[1].Resolution.U16VtRes = sysConfig.DispCfg[1].Resolution.U16VtRes;
                revertSysConfig.DispCfg[1].Resolution.U16RefreshRate = sysConfig.DispCfg[1].Resolution.U16RefreshRate;
                revertSysConfig.OpMode.ViewType = sysConfig.OpMode.ViewType;
                revertSysConfig.OpMode.U16NActiveDevices = sysConfig.OpMode.U16NActiveDevices;

                /* Revert Details ends*/

                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0 &&
                    dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
                {
                    // Every display of the clone takes its size from the list of slot 0. A clone
                    // needs one shared resolution, so the other slots' lists are not consulted.
                    sysConfig.DispCfg[0].Resolution.U16HzRes = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U16HzRes;
                    sysConfig.DispCfg[0].Resolution.U16VtRes = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U16VtRes;
                    // Pixel depth is fixed at 32 for every cloned display.
                    sysConfig.DispCfg[0].Resolution.U16PixelDepth = 32;
                    sysConfig.DispCfg[1].Resolution.U16HzRes = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U16HzRes;
                    sysConfig.DispCfg[1].Resolution.U16VtRes = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U16VtRes;
                    sysConfig.DispCfg[1].Resolution.U16PixelDepth = 32;
                    // Any further active displays copy slot 0's size and depth. Example:
                    // U16NActiveDevices 3 patches slot 2 only, and a count of 2 or fewer skips the
                    // loop.
                    for (int i = 2; i < sysConfig.OpMode.U16NActiveDevices; i++)
                    {
                        sysConfig.DispCfg[i].Resolution.U16HzRes = sysConfig.DispCfg[0].Resolution.U16HzRes;
                        sysConfig.DispCfg[i].Resolution.U16VtRes = sysConfig.DispCfg[0].Resolution.U16VtRes;
                        sysConfig.DispCfg[i].Resolution.U16PixelDepth = 32;
                    }

                    // Device 1
                    if (sysConfig.DispCfg[0].DisplayDev.IsTV())
                    {
                        // For a TV, the mode is described by TV parameters. The HDTV flag comes
                        // from the resolution data, the standard from the selected combo item and
                        // the available-standards mask from the resolution data's TV standard
                        // mask.
                        sysConfig.DispCfg[0].TVParam.bIsHDTV = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV;
                        sysConfig.DispCfg[0].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;
                        // The cast relies on the TV combo holding CIntStringPair items. With no
                        // selection, SelectedItem is null and u32TvStandard keeps the value read
                        // from the system.
                        Utils.CIntStringPair standard = (Utils.CIntStringPair)comboRefreshRate1.SelectedItem;
                        if (standard != null)
                        {
                            sysConfig.DispCfg[0].TVParam.u32TvStandard = standard.u32Value;
                        }
                        sysConfig.DispCfg[0].TVParam.u32AvbStandard = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                        // A fixed format value and the optimization flag are set, and both
                        // overscan values are set to 1000 for this display.
                        sysConfig.DispCfg[0].TVParam.u32TvFormat = 0xF9;
                        sysConfig.bIsInvOptimizationReqd = true;
                        sysConfig.DispCfg[0].TVParam.u32OverScanX = 1000;
                        sysConfig.DispCfg[0].TVParam.u32OverScanY = 1000;
                    }
                    else
                    {
                        // This needs a selected refresh rate; the selection handler falls back to
                        // the first one.
                        sysConfig.DispCfg[0].Resolution.U16RefreshRate = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[selectedRR_Display1Index].u16RefreshRate;
                        sysConfig.DispCfg[0].Resolution.BInterlaceFlag = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[selectedRR_Display1Index].IsInterlaced;
                    }

                    // Device 2
                    if (sysConfig.DispCfg[1].DisplayDev.IsTV())
                    {
                        // Device 2's TV branch fills the same fields from slot 1's data and the
                        // second combo, except that overscan is left as read.
                        sysConfig.DispCfg[1].TVParam.bIsHDTV = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV;
                        sysConfig.DispCfg[1].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;
                        Utils.CIntStringPair standard = (Utils.CIntStringPair)comboRefreshRate2.SelectedItem;
                        if (standard != null)
                        {
                            sysConfig.DispCfg[1].TVParam.u32TvStandard = standard.u32Value;
                        }
                        sysConfig.DispCfg[1].TVParam.u32AvbStandard = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                        sysConfig.DispCfg[1].TVParam.u32TvFormat = 0xF9;
                        sysConfig.DispCfg[1].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;
                        sysConfig.bIsInvOptimizationReqd = true;
                    }
                    else
                    {
                        // Slot 1's own mode list is indexed with the shared resolution index and
                        // device 2's rate index.
                        sysConfig.DispCfg[1].Resolution.U16RefreshRate = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[selectedRR_Display2Index].u16RefreshRate;
                        sysConfig.DispCfg[1].Resolution.BInterlaceFlag = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[selectedRR_Display2Index].IsInterlaced;
                    }
                }

                // Reached whether or not both slots held devices. If either slot is empty,
                // sysConfig is sent back exactly as GetConfiguration returned it, and the flags
                // are still raised before the configuration is set.
                WizardFramework.IsWizardDeviceChange = true;
                GCPAMainWindow.bApply_Wizard = true;
                dispConfig.SetConfiguration(sysConfig);
            }
        }

        /// <summary>
        /// Rebuilds both second-level combos for the newly chosen resolution, reselecting the
        /// current mode's rate or the preferred TV standard.
        /// </summary>
        private void comboResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The new index is stored first because every list lookup below uses it.
            selectedResolutionIndex = comboResolution.SelectedIndex;
            // Both combos are disabled and emptied before refilling and are re-enabled together at
            // the end, even for a slot with no device, whose combo then stays empty.
            comboRefreshRate1.IsEnabled = false;
            comboRefreshRate2.IsEnabled = false;
            comboRefreshRate1.Items.Clear();
            comboRefreshRate2.Items.Clear();

            // Device 1 : refresh rate
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0) // primary device
            {
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
                {
                    // Same mask choice as PopulateSettings: HDTV uses the resolution data's TV
                    // mask and SDTV the current mode's mask.
                    uint supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                    Utils.CIntStringPair[] stdArray = null;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV)
                    {
                        stdArray = Utils.HDTVStandards;
                        supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                    }
                    else
                    {
                        stdArray = Utils.SDTVStandards;
                        supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                    }

                    if (stdArray != null)
                    {
                        comboRefreshRate1.IsEnabled = false;
                        for (int i = 0; i < stdArray.Length; i++)
                        {
                            if (stdArray[i].IsSupported(supported))
                            {
                                comboRefreshRate1.Items.Add(stdArray[i]);
                            }
                        }
                        comboRefreshRate1.IsEnabled = true;
                    }

                    // The preferred standard is placed within the mask that filled the combo, as in
                    // PopulateSettings.
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV)
                    {
                        selectedRR_Display1Index = Utils.GetBitIndexIn(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].U32SupportedStandard, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32PreferredStandard);
                    }
                    else
                    {
                        selectedRR_Display1Index = Utils.GetBitIndexIn(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32PreferredStandard);
                    }
                }
                else
                {
                    // Lists the scan rates of the newly selected resolution in slot 0's mode list.
                    for (int j = 0; j < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.Count; j++)
                    {
                        comboRefreshRate1.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[j]);
                    }

                    // The refresh rate of the current mode is kept when the new resolution offers
                    // it. Otherwise the first rate is selected.
                    selectedRR_Display1Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.FindIndex(sRate => sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16RefreshRate && sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.BInterlaceFlag); // Select the index which matches with that of Mode
                    // Example: if the current mode is 60 Hz progressive, a new list of 75 and 60
                    // gives index 1, while a list of only 75 and 85 gives -1, which is replaced by
                    // 0 so that 75 is selected.
                    if (selectedRR_Display1Index == -1)
                    {
                        selectedRR_Display1Index = 0;
                    }
                }
            }

            // Device 2 : refresh rate
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
            {
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
                {
                    // Starts from the SD table and a zero mask, and whichever branch runs
                    // overwrites both.
                    Utils.CIntStringPair[] stdArray = Utils.SDTVStandards;
                    uint supported = 0;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV)
                    {
                        stdArray = Utils.HDTVStandards;
                        supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                    }
                    else
                    {
                        stdArray = Utils.SDTVStandards;
                        supported = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                    }

                    if (stdArray != null)
                    {
                        comboRefreshRate2.IsEnabled = false;
                        for (int i = 0; i < stdArray.Length; i++)
                        {
                            if (stdArray[i].IsSupported(supported))
                            {
                                comboRefreshRate2.Items.Add(stdArray[i]);
                            }
                        }
                        comboRefreshRate2.IsEnabled = true;
                    }

                    // The HDTV index is taken within the selected resolution's mask, as it is for
                    // device 1.
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV)
                    {
                        selectedRR_Display2Index = Utils.GetBitIndexIn(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].U32SupportedStandard, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32PreferredStandard);
                    }
                    else
                    {
                        // SDTV uses the current mode's mask here, as for device 1.
                        selectedRR_Display2Index = Utils.GetBitIndexIn(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32PreferredStandard);
                    }
                }
                else
                {
                    for (int j = 0; j < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.Count; j++)
                    {
                        comboRefreshRate2.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList[j]);
                    }

                    // Same match as for device 1, using slot 1's list and current mode; an
                    // unmatched rate falls back to the first entry.
                    selectedRR_Display2Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolutionIndex].ScanRateList.FindIndex(sRate => sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16RefreshRate && sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.BInterlaceFlag); // Select the index which matches with that of Mode
                    if (selectedRR_Display2Index == -1)
                    {
                        selectedRR_Display2Index = 0;
                    }
                }
            }

            // Selections are applied only after both combos are filled, and ApplyChanges later
            // reads the combo positions. A slot with no device keeps its previous index in the
            // field, since no branch assigned it.
            comboRefreshRate1.SelectedIndex = selectedRR_Display1Index;
            comboRefreshRate2.SelectedIndex = selectedRR_Display2Index;
            comboRefreshRate1.IsEnabled = true;
            comboRefreshRate2.IsEnabled = true;
        }

    }
}
