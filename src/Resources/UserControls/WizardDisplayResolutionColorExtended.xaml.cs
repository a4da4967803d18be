/*
 * Builds and applies the display settings for an extended desktop across two displays, a
 * resolution and a refresh-rate choice for each. The constructor resets two wizard flags and calls
 * PopulateSettings. That method fills the combos from the shared DisplaySettings object reached
 * through dataFetcherwiz, selects each display's current mode and saves those indices as the
 * unchanged values. The SelectionChanged handlers rebuild a display's refresh-rate list whenever
 * its resolution changes. ApplyChanges compares the combos with the saved indices and, only if any
 * differ, reads the system configuration, rewrites both display slots side by side and writes it
 * back.
 */
namespace GfxUI.Resources.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WizardDisplayResolutionColorExtended.xaml
    /// </summary>
    public partial class WizardDisplayResolutionColorExtended : UserControl
    {

        #region Attributes

        /// <summary>
        /// Current choices: the resolution indices point into each display's SortedModeList, and
        /// the refresh-rate indices point into the matching refresh-rate combo. The selection
        /// handlers keep the resolution indices in step with the combos, and ApplyChanges reads
        /// them directly.
        /// </summary>
        private int selectedResolution_Display1Index;
        private int selectedResolution_Display2Index;
        private int selectedRR_Display1Index;
        private int selectedRR_Display2Index;

        //Unchanged but old setting values INDEX to the corresponding global object lists
        private int oldselectedResolution_Display1Index;
        /// <summary>
        /// Together with the field above, these are written once, at the end of PopulateSettings,
        /// and only ApplyChanges reads them to decide whether anything changed.
        /// </summary>
        private int oldselectedResolution_Display2Index;
        private int oldselectedRR_Display1Index;
        private int oldselectedRR_Display2Index;

        /// <summary>
        /// Every device and mode lookup goes through
        /// dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings, so this must be
        /// assigned before PopulateSettings runs.
        /// </summary>
        public WizardFramework dataFetcherwiz;

        /// <summary>
        /// ApplyChanges uses this to read the current system configuration and to write the new
        /// one.
        /// </summary>
        private ServiceLibrary.CDisplayConfig dispConfig;
        private ServiceLibrary.CDisplayConfig.CSystemConfig revertSysConfig;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Order matters here: the wizard reference must be set before PopulateSettings, because
        /// every lookup in that method goes through it.
        /// </summary>
        public WizardDisplayResolutionColorExtended()
        {
            InitializeComponent();
            dataFetcherwiz = GfxUI.AppLarrabeeControlPanel.GetWizardFrameworkWindow;
            // Both flags start false; only ApplyChanges sets them to true, and only when it
            // actually writes a configuration.
            GCPAMainWindow.bApply_Wizard = false;
            WizardFramework.IsWizardDeviceChange = false;

            // This runs before the Loaded event, so a TV-standard label placed here is still
            // present when the Loaded handler checks it.
            this.PopulateSettings();

            // Created after PopulateSettings; nothing in the population path uses it, only
            // ApplyChanges.
            dispConfig = new ServiceLibrary.CDisplayConfig();
            revertSysConfig = new ServiceLibrary.CDisplayConfig.CSystemConfig();
        }

        #endregion Constructor

        #region Control Events

        /// <summary>
        /// Fills the static captions from localized resources and hides each TextBlock whose
        /// resource string comes back empty, so no blank row takes up space.
        /// </summary>
        private void WizardResolutionColorExtended_Loaded(object sender, RoutedEventArgs e)
        {
            tbDisplayResolutionColorExtSubTitle.Text = Utils.LoadResource("WizardDisplayResolutionRRSubTitle");
            if (tbDisplayResolutionColorExtSubTitle.Text.Equals(""))
                tbDisplayResolutionColorExtSubTitle.Visibility = System.Windows.Visibility.Collapsed;

            tbDisplayResolutionColorExtCaption.Text = Utils.LoadResource("WizardExtendedDisplayResolutionRRCaption");
            if (tbDisplayResolutionColorExtCaption.Text.Equals(""))
                tbDisplayResolutionColorExtCaption.Visibility = System.Windows.Visibility.Collapsed;

            tbDisplayResolutionDisplayDevice1.Text = Utils.LoadResource("WizardDisplayResolution");
            if (tbDisplayResolutionDisplayDevice1.Text.Equals(""))
                tbDisplayResolutionDisplayDevice1.Visibility = System.Windows.Visibility.Collapsed;

            tbDisplayResolutionDisplayDevice2.Text = Utils.LoadResource("WizardDisplayResolution");
            if (tbDisplayResolutionDisplayDevice2.Text.Equals(""))
                tbDisplayResolutionDisplayDevice2.Visibility = System.Windows.Visibility.Collapsed;

            // A TV keeps the TV-standard label the constructor gave it.
            if (tbDisplayRefreshRateDisplayDevice1.Text.Equals(""))
                tbDisplayRefreshRateDisplayDevice1.Text = Utils.LoadResource("WizardDisplayRR");
            // The second check collapses the label only when both the earlier text and the
            // fallback resource are empty.
            if (tbDisplayRefreshRateDisplayDevice1.Text.Equals(""))
                tbDisplayRefreshRateDisplayDevice1.Visibility = System.Windows.Visibility.Collapsed;

            if (tbDisplayRefreshRateDisplayDevice2.Text.Equals(""))
                tbDisplayRefreshRateDisplayDevice2.Text = Utils.LoadResource("WizardDisplayRR");
            if (tbDisplayRefreshRateDisplayDevice2.Text.Equals(""))
                tbDisplayRefreshRateDisplayDevice2.Visibility = System.Windows.Visibility.Collapsed;
        }

        #endregion Control Events

        #region Property Helper Methods

        /// <summary>
        /// Fills both displays' resolution and refresh-rate combos, selects the current mode of
        /// each, then saves those indices for ApplyChanges.
        /// </summary>
        private void PopulateSettings()
        {
            stackpanelDisplayDevice2.Visibility = System.Windows.Visibility.Visible;
            stackpanelDisplayDevice1.Visibility = System.Windows.Visibility.Visible;
            // Devices[0] and Devices[1] are read without a count check, so the current
            // configuration must hold at least two device entries.
            this.tbDisplayDeviceName1.Text = Utils.GetDeviceDisplayStrings(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID);
            this.tbDisplayDeviceName2.Text = Utils.GetDeviceDisplayStrings(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID);

            // The combos are filled only in extended mode, but the refresh-rate selection further
            // down runs whatever the mode is.
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.IsExtended == true)
            {
                // These three writes change the shared DisplaySettings object reached through
                // dataFetcherwiz, so their effect outlasts this control.
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.IsServiceReq = 1;
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.OpMode.ViewType = ServiceLibrary.eViewType.eExtendedView;
                dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings;

                #region Display 0
                // A device ID of zero skips this slot entirely: its combo stays empty and its
                // selected index keeps its default of 0.
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0)
                {
                    for (int i = 0; i < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList.Count; i++)
                    {
                        // The mode's width is passed as the first format argument and its height
                        // as the second, using the UI culture.
                        String strResolutionMode = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Utils.LoadResource("ResolutionFormat"), dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[i].U16HzRes, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[i].U16VtRes);

                        comboResolutionDisplayDevice1.Items.Add(strResolutionMode);

                        // There is no break, so the last mode whose width and height equal the
                        // current mode wins. Example: for modes 800x600, 1024x768 and 1280x1024
                        // with a current 1024x768, the index becomes 1. If no mode matches, the
                        // index keeps its earlier value.
                        if ((dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16HzRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[i].U16HzRes)
                            && (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16VtRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[i].U16VtRes))
                        {
                            selectedResolution_Display1Index = i;
                        }
                    }
                }
                #endregion

                #region Display 1
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
                {
                    for (int i = 0; i < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList.Count; i++)
                    {
                        String strResolutionMode = String.Format(System.Globalization.CultureInfo.CurrentUICulture, Utils.LoadResource("ResolutionFormat"), dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[i].U16HzRes, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[i].U16VtRes);

                        comboResolutionDisplayDevice2.Items.Add(strResolutionMode);

                        if ((dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16HzRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[i].U16HzRes)
                            && (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16VtRes == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[i].U16VtRes))
                        {
                            selectedResolution_Display2Index = i;
                        }
                    }
                }
                #endregion 

                #region Display 0 refresh rate and HD TV handling
                // For a TV the second combo lists TV standards, not refresh rates.
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0)
                {
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
                    {
                        // This replaces the refresh-rate caption. The Loaded handler only fills
                        // that caption when it is empty, so this text stays.
                        tbDisplayRefreshRateDisplayDevice1.Text = Utils.LoadResource("DisplayTVStd");
                        // HDTV filters the standards table by the mode table's u32SupportedTVStds
                        // mask. SDTV replaces that mask with the current mode's
                        // U32SupportedStandard.
                        uint u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                        Utils.CIntStringPair[] format = null;
                        if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV == true)
                        {
                            format = Utils.HDTVStandards;
                        }
                        else
                        {
                            format = Utils.SDTVStandards;
                            u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                        }

                        if (format != null)
                        {
                            // The combo is disabled while items are added and enabled again
                            // afterwards.
                            comboRefreshRateDisplayDevice1.IsEnabled = false;
                            for (int j = 0; j < format.Length; j++)
                            {
                                // Only standards whose IsSupported accepts the mask are added, so
                                // combo positions follow table order with the unsupported entries
                                // skipped.
                                if (format[j].IsSupported(u32Mask) == true)
                                {
                                    comboRefreshRateDisplayDevice1.Items.Add(format[j]);
                                }
                            }
                            comboRefreshRateDisplayDevice1.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // Lists the scan rates of the resolution chosen above, as ScanRate objects
                        // rather than strings, so ApplyChanges can read their rate and interlace
                        // flag back by index.
                        for (int k = 0; k < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList.Count; k++)
                        {
                            comboRefreshRateDisplayDevice1.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList[k]);
                        }
                    }
                }
                #endregion

                #region Display 1 refresh rate and HD TV handling
                // Same steps as display 0, applied to Devices[1], Resolutions[1] and the second
                // combos.
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
                {
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
                    {
                    tbDisplayRefreshRateDisplayDevice2.Text = Utils.LoadResource("DisplayTVStd");
                    uint u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                    Utils.CIntStringPair[] format = null;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV == true)
                    {
                        format = Utils.HDTVStandards;
                    }
                    else
                    {
                        format = Utils.SDTVStandards;
                        u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                    }

                    if (format != null)
                    {
                        comboRefreshRateDisplayDevice2.IsEnabled = false;
                        for (int j = 0; j < format.Length; j++)
                        {
                            if (format[j].IsSupported(u32Mask) == true)
                            {
                                comboRefreshRateDisplayDevice2.Items.Add(format[j]);
                            }
                        }
                        comboRefreshRateDisplayDevice2.IsEnabled = true;
                    }
                    }
                    else
                    {
                        for (int k = 0; k < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList.Count; k++)
                        {
                            comboRefreshRateDisplayDevice2.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList[k]);
                        }
                    }
                }
                #endregion
            }

            #region Select anhd display refresh rate based on TV standards
            // Chooses the refresh-rate or TV-standard index for each display; this runs outside
            // the extended-mode block and without the device-ID check.
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
            {
                uint u32Mask;
                // For HDTV the mask is the selected resolution's own U32SupportedStandard. For
                // SDTV it is the current mode's mask, the same one used to fill the list.
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV == true)
                {
                    u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].U32SupportedStandard;
                }
                else
                {
                    u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                }

                // The result of Utils.GetBitIndexIn for the preferred standard within the mask is
                // used directly as the combo index.
                selectedRR_Display1Index = Utils.GetBitIndexIn(u32Mask, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32PreferredStandard);
            }
            else
            {
                // FindIndex returns -1 when no scan rate matches both the current refresh rate and
                // the interlace flag. Example: list {60 Hz progressive, 75 Hz progressive} with a
                // current 75 Hz progressive gives 1, while a current 60 Hz interlaced gives -1. A
                // SelectedIndex of -1 leaves the combo with nothing selected.
                this.selectedRR_Display1Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList.FindIndex(sRate => 
                    ((sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16RefreshRate) && (sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.BInterlaceFlag)));
            }

            // Same selection for display 1.
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
            {
                uint u32Mask;
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV == true)
                {
                    u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].U32SupportedStandard;
                }
                else
                {
                    u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                }

                selectedRR_Display2Index = Utils.GetBitIndexIn(u32Mask, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32PreferredStandard);
            }
            else
            {
                this.selectedRR_Display2Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList.FindIndex(sRate => 
                    ((sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16RefreshRate) && (sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.BInterlaceFlag)));
            }
            #endregion

            // Refresh-rate indices are set first and resolution indices last. Setting a resolution
            // SelectedIndex to a new value raises that combo's SelectionChanged event.
            this.comboRefreshRateDisplayDevice1.SelectedIndex = this.selectedRR_Display1Index;
            this.comboRefreshRateDisplayDevice2.SelectedIndex = this.selectedRR_Display2Index;
            this.comboResolutionDisplayDevice1.SelectedIndex = this.selectedResolution_Display1Index;
            this.comboResolutionDisplayDevice2.SelectedIndex = this.selectedResolution_Display2Index;

            // The snapshot reads the fields, not the combos. ApplyChanges treats any combo that
            // differs from these values as a change.
            this.oldselectedResolution_Display1Index = this.selectedResolution_Display1Index;
            this.oldselectedResolution_Display2Index = this.selectedResolution_Display2Index;
            this.oldselectedRR_Display1Index = this.selectedRR_Display1Index;
            this.oldselectedRR_Display2Index = this.selectedRR_Display2Index;
        }

        /// <summary>
        /// Called from outside the control. It does nothing when all four combo indices still equal
        /// the snapshot. Otherwise it rebuilds both display slots from the chosen modes and writes
        /// the whole configuration back.
        /// </summary>
        public void ApplyChanges()
        {
            if ((this.oldselectedResolution_Display1Index != this.comboResolutionDisplayDevice1.SelectedIndex)
            || (this.oldselectedResolution_Display2Index != this.comboResolutionDisplayDevice2.SelectedIndex)
            || (this.oldselectedRR_Display1Index != this.comboRefreshRateDisplayDevice1.SelectedIndex)
            || (this.oldselectedRR_Display2Index != this.comboRefreshRateDisplayDevice2.SelectedIndex)
            )
            {
                //Update the User Selected Modes
                selectedRR_Display1Index = this.comboRefreshRateDisplayDevice1.SelectedIndex;
                selectedRR_Display2Index = this.comboRefreshRateDisplayDevice2.SelectedIndex;

                // The resolution indices are not re-read from the combos here; they come from the
                // fields that the SelectionChanged handlers update.
                ServiceLibrary.CDisplayConfig.CSystemConfig dispsysConfig = new ServiceLibrary.CDisplayConfig.CSystemConfig();
                ServiceLibrary.CDisplayConfig.CDeviceInfo dispdevConfig = new ServiceLibrary.CDisplayConfig.CDeviceInfo();

                // The current system configuration is loaded first, so any field not overwritten
                // below, such as a slot whose device ID is zero, is written back unchanged.
                dispConfig.GetConfiguration(ref dispsysConfig);

                if (this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0)
                {
                    dispsysConfig.DispCfg[0].Resolution.U16HzRes = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].U16HzRes;
                    dispsysConfig.DispCfg[0].Resolution.U16VtRes = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].U16VtRes;
                    // Colour depth is always written as 32 bits per pixel, whatever the earlier
                    // value was.
                    dispsysConfig.DispCfg[0].Resolution.U16PixelDepth = 32;
                    // Display 0 is anchored at the origin, and its right and bottom edges come
                    // from the chosen width and height. Example: 1920x1080 gives left 0, right
                    // 1920, top 0, bottom 1080.
                    dispsysConfig.DispCfg[0].Position.ILeft = 0;
                    dispsysConfig.DispCfg[0].Position.IRight = dispsysConfig.DispCfg[0].Position.ILeft + dispsysConfig.DispCfg[0].Resolution.U16HzRes;
                    dispsysConfig.DispCfg[0].Position.ITop = 0;
                    dispsysConfig.DispCfg[0].Position.IBottom = dispsysConfig.DispCfg[0].Resolution.U16VtRes;

                    // The TV test here uses DisplayDev from the configuration just read, not
                    // Devices[0] as used elsewhere in this control.
                    if (dispsysConfig.DispCfg[0].DisplayDev.IsTV() == true)
                    {
                        dispsysConfig.DispCfg[0].TVParam.bIsHDTV = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV;
                        dispsysConfig.DispCfg[0].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;
                        // For a TV the combo holds CIntStringPair items. With nothing selected the
                        // cast yields null, and the TV standard from GetConfiguration is kept.
                        Utils.CIntStringPair pair = (Utils.CIntStringPair)this.comboRefreshRateDisplayDevice1.SelectedItem;
                        if (pair != null)
                        {
                            dispsysConfig.DispCfg[0].TVParam.u32TvStandard = pair.u32Value;
                        }
                        // The available-standards mask comes from u32SupportedTVStds for both HDTV
                        // and SDTV.
                        dispsysConfig.DispCfg[0].TVParam.u32AvbStandard = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                        dispsysConfig.DispCfg[0].TVParam.u32TvFormat = (uint)ServiceLibrary.eTvFormat.CUSTOM_TV_FORMAT;
                        dispsysConfig.bIsInvOptimizationReqd = true;
                        // The overscan values are set only for display 0; the display 1 branch
                        // sets none.
                        dispsysConfig.DispCfg[0].TVParam.u32OverScanX = 1000;
                        dispsysConfig.DispCfg[0].TVParam.u32OverScanY = 1000;
                    }
                    else
                    {
                        // For a non-TV display, the refresh rate and interlace flag come from the
                        // scan rate at the selected refresh index within the selected resolution.
                        // TV slots get no refresh rate written.
                        dispsysConfig.DispCfg[0].Resolution.U16RefreshRate = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList[selectedRR_Display1Index].u16RefreshRate;
                        dispsysConfig.DispCfg[0].Resolution.BInterlaceFlag = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList[selectedRR_Display1Index].IsInterlaced;
                    }
                }

                // Same rebuild for display 1, placed to the right of display 0.
                if (this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
                {
                    dispsysConfig.DispCfg[1].Resolution.U16HzRes = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].U16HzRes;
                    dispsysConfig.DispCfg[1].Resolution.U16VtRes = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].U16VtRes;
                    dispsysConfig.DispCfg[1].Resolution.U16PixelDepth = 32;
                    // Display 1 starts where display 0 ends. Example: with 1920x1080 and
                    // 1280x1024, display 1 spans 1920 to 3200 horizontally and 0 to 1024
                    // vertically. If display 0 was skipped, its right edge is whatever
                    // GetConfiguration returned.
                    dispsysConfig.DispCfg[1].Position.ILeft = dispsysConfig.DispCfg[0].Position.IRight;
                    dispsysConfig.DispCfg[1].Position.IRight = dispsysConfig.DispCfg[1].Position.ILeft + dispsysConfig.DispCfg[1].Resolution.U16HzRes;
                    dispsysConfig.DispCfg[1].Position.ITop = 0;
                    dispsysConfig.DispCfg[1].Position.IBottom = dispsysConfig.DispCfg[1].Resolution.U16VtRes;

                    if (dispsysConfig.DispCfg[1].DisplayDev.IsTV() == true)
                    {
                        dispsysConfig.DispCfg[1].TVParam.bIsHDTV = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV;
                        dispsysConfig.DispCfg[1].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;

                        // As for display 0, a null selection keeps the TV standard already in the
                        // configuration.
                        Utils.CIntStringPair pair = (Utils.CIntStringPair)this.comboRefreshRateDisplayDevice2.SelectedItem;
                        if (pair != null)
                        {
                            dispsysConfig.DispCfg[1].TVParam.u32TvStandard = pair.u32Value;
                        }

                        dispsysConfig.DispCfg[1].TVParam.u32AvbStandard = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                        dispsysConfig.DispCfg[1].TVParam.u32TvFormat = (uint)ServiceLibrary.eTvFormat.CUSTOM_TV_FORMAT;
                        dispsysConfig.DispCfg[1].TVParam.u32Flags = (uint)ServiceLibrary.eTVParamFlags.TVPARAM_FLAGS_SD_STANDARD;
                        dispsysConfig.bIsInvOptimizationReqd = true;
                    }
                    else
                    {
                        dispsysConfig.DispCfg[1].Resolution.U16RefreshRate = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList[selectedRR_Display2Index].u16RefreshRate;
                        dispsysConfig.DispCfg[1].Resolution.BInterlaceFlag = this.dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList[selectedRR_Display2Index].IsInterlaced;
                    }
                }
                
                // Both flags are set before SetConfiguration, so they already read true even if
                // that call fails.
                WizardFramework.IsWizardDeviceChange = true;
                GCPAMainWindow.bApply_Wizard = true;
                // The whole configuration is written back, including any slot left as
                // GetConfiguration returned it.
                dispConfig.SetConfiguration(dispsysConfig);
            }
        }

        #endregion

        /// <summary>
        /// When display 0's resolution changes, this rebuilds its refresh-rate list for the new
        /// mode and reselects the current rate or preferred standard, falling back to the first
        /// entry.
        /// </summary>
        private void comboResolutionDisplayDevice1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The field is updated first because ApplyChanges reads the resolution index from it,
            // not from the combo.
            selectedResolution_Display1Index = comboResolutionDisplayDevice1.SelectedIndex;
            // The list is cleared even when the device ID is zero, so an absent device ends up
            // with an empty refresh-rate combo.
            comboRefreshRateDisplayDevice1.Items.Clear();

            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID != 0)
            {
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[0].IsTV())
                {
                    // The same masks as in PopulateSettings: u32SupportedTVStds for HDTV, replaced
                    // by the current mode's U32SupportedStandard for SDTV.
                    uint u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.u32SupportedTVStds;
                    Utils.CIntStringPair[] format = null;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV == true)
                    {
                        format = Utils.HDTVStandards;
                    }
                    else
                    {
                        format = Utils.SDTVStandards;
                        u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                    }

                    if (format != null)
                    {
                        comboRefreshRateDisplayDevice1.IsEnabled = false;
                        for (int j = 0; j < format.Length; j++)
                        {
                            if (format[j].IsSupported(u32Mask) == true)
                            {
                                comboRefreshRateDisplayDevice1.Items.Add(format[j]);
                            }
                        }
                        comboRefreshRateDisplayDevice1.IsEnabled = true;
                    }

                    // For HDTV, the preferred-standard search uses the newly selected resolution's
                    // mask rather than the list-filling mask.
                    uint u32HDTVMask;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].IsHDTV == true)
                    {
                        u32HDTVMask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].U32SupportedStandard;
                    }
                    else
                    {
                        u32HDTVMask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32SupportedStandard;
                    }

                    selectedRR_Display1Index = Utils.GetBitIndexIn(u32HDTVMask, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U32PreferredStandard);
                }
                else
                {
                    // Lists the scan rates of the newly chosen resolution.
                    for (int i = 0; i < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList.Count; i++)
                    {
                        comboRefreshRateDisplayDevice1.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList[i]);
                    }

                    // The search matches the current mode's rate and interlace flag, not anything
                    // tied to the new resolution, so the running rate stays selected whenever the
                    // new resolution offers it; otherwise the result is -1.
                    this.selectedRR_Display1Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].GraphicsModes.SortedModeList[selectedResolution_Display1Index].ScanRateList.FindIndex(sRate =>
                        ((sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.U16RefreshRate) && (sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[0].Mode.BInterlaceFlag)));

                }
                // When the search yields -1, selection falls back to the first entry and the field
                // is kept in step, so ApplyChanges never sees -1 from this path.
                if (selectedRR_Display1Index == -1) 
                {
                    comboRefreshRateDisplayDevice1.SelectedIndex = 0;
                    selectedRR_Display1Index = 0;
                }

                // The field and the combo end with the same index.
                comboRefreshRateDisplayDevice1.SelectedIndex = selectedRR_Display1Index;
            }
        }

        /// <summary>
        /// Mirror of the display 0 handler for Devices[1] and Resolutions[1]. Here the list-filling
        /// mask is assigned inside each HDTV or SDTV branch, but it takes the same values as in the
        /// display 0 handler.
        /// </summary>
        private void comboResolutionDisplayDevice2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selectedResolution_Display2Index = comboResolutionDisplayDevice2.SelectedIndex;
            comboRefreshRateDisplayDevice2.Items.Clear();
            
            if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID != 0)
            {
                // As in the display 0 handler, a TV lists supported standards and then selects the
                // preferred one through Utils.GetBitIndexIn.
                if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData.CurConfig.ConfigElements.Devices[1].IsTV())
                {
                    uint u32Mask;
                    Utils.CIntStringPair[] format = null;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV == true)
                    {
                        format = Utils.HDTVStandards;
                        u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.u32SupportedTVStds;
                    }
                    else
                    {
                        format = Utils.SDTVStandards;
                        u32Mask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                    }

                    if (format != null)
                    {
                        comboRefreshRateDisplayDevice2.IsEnabled = false;
                        for (int j = 0; j < format.Length; j++)
                        {
                            if (format[j].IsSupported(u32Mask) == true)
                            {
                                comboRefreshRateDisplayDevice2.Items.Add(format[j]);
                            }
                        }
                        comboRefreshRateDisplayDevice2.IsEnabled = true;
                    }

                    // As for display 0, the HDTV selection mask is the chosen resolution's own
                    // U32SupportedStandard.
                    uint u32HDTVMask;
                    if (dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].IsHDTV == true)
                    {
                        u32HDTVMask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].U32SupportedStandard;
                    }
                    else
                    {
                        u32HDTVMask = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32SupportedStandard;
                    }
                    
                    selectedRR_Display2Index = Utils.GetBitIndexIn(u32HDTVMask, dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U32PreferredStandard);
                }
                else
                {
                    // A non-TV display lists the new resolution's scan rates and then looks for
                    // the current rate and interlace flag among them.
                    for (int i = 0; i < dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList.Count; i++)
                    {
                        comboRefreshRateDisplayDevice2.Items.Add(dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList[i]);
                    }

                    this.selectedRR_Display2Index = dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].GraphicsModes.SortedModeList[selectedResolution_Display2Index].ScanRateList.FindIndex(sRate =>
                       ((sRate.u16RefreshRate == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.U16RefreshRate) && (sRate.IsInterlaced == dataFetcherwiz.dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.ResolutionData.Resolutions[1].Mode.BInterlaceFlag)));
                }
                // The same fallback to the first entry when no match is found.
                if (selectedRR_Display2Index == -1)
                {
                    comboRefreshRateDisplayDevice2.SelectedIndex = 0;
                    selectedRR_Display2Index = 0;
                }

                comboRefreshRateDisplayDevice2.SelectedIndex = selectedRR_Display2Index;
            }



        }
    }
}
