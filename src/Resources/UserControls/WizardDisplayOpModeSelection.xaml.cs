/*
 * This WPF wizard page lets the user pick a display operating mode, the number of active displays
 * and the device shown in each display slot, and then applies that choice. When the page loads it
 * fills the mode combo from the view types in the shared device data and preselects the current
 * mode. Picking single view collapses the topology to one path. Picking any other mode fills the
 * active-count combo, and a count change resizes the path list and rebuilds one panel per display.
 * A device change in a panel swaps or assigns target IDs, revalidates the current configuration,
 * and resyncs every combo with its handler detached. The selected topology in wizDataProvider and
 * DeviceData.CurConfig are edited together throughout, and ApplyChanges converts the topology and
 * sends it as the new system configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GfxUI.HelperClasses;
using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardDisplayOpModeSelection.xaml
    /// </summary>
    public partial class WizardDisplayOpModeSelection : UserControl
    {
        /// <summary>
        /// Shared wizard state. wizselTopology holds the selected mode, the active count and the
        /// per-path target devices that ApplyChanges converts and sends.
        /// </summary>
        public WizardDataProvider wizDataProvider;
        public WizardFramework dataFetcherwiz;
        /// <summary>
        /// Distinct active-device counts offered for the selected mode, sorted ascending. Their
        /// order matches the items in cmbNumOfDev one for one.
        /// </summary>
        private List<UInt16> ActiveDeviceOptions;
        /// <summary>
        /// View type values behind cmbOpMode, sorted ascending. cmbOpMode_SelectionChanged uses the
        /// combo's selected index directly as an index into this list, so the combo items are built
        /// in this list's order.
        /// </summary>
        private List<uint> OpModeOptions = new List<uint>();
        /// <summary>
        /// Candidate device IDs, one list per display slot. Slot k's list fills the k-th panel's
        /// combo, and that combo's selected index maps back to a device ID through the same list.
        /// </summary>
        private List<uint>[] DeviceOptions;
        private List<uint> PrimaryDeviceOptions;
        private List<uint> SecondaryDeviceOptions;
        private List<uint> ThirdDeviceOptions;
        private List<uint> FourthDeviceOptions;
        private List<uint> FifthDeviceOptions;
        private List<uint> SixthDeviceOptions;
        /// <summary>
        /// Assigned in populateOpmodeComboBox. AvailableConfigs is read to build the choices, and
        /// CurConfig is edited in place as the user picks.
        /// </summary>
        private CDeviceData DeviceData;
        private int firstDisplaySelection = -1;
        private int secondDisplaySelection = -1;

        /// <summary>
        /// Maps the Name given to each panel combo in updateDevicePanels back to its slot index.
        /// Only three names exist, so device changes are resolved for the first three slots only.
        /// </summary>
        private Dictionary<string, int> devices = new Dictionary<string, int>() { { "primary", 0 }, { "second", 1 }, { "third", 2 } };
        /// <summary>
        /// Panels are accessed by slot index. updateDevicePanels appends one new panel per active
        /// device on each call, and indexes 0 to count minus one are the ones shown and wired.
        /// </summary>
        List<WizardDisplayMonitorDetails> MonitorControlList = new List<WizardDisplayMonitorDetails>();
        public WizardDisplayOpModeSelection()
        {
            InitializeComponent();

            // All six slot lists are created here so that indexing DeviceOptions never meets a
            // null list, even for slots that are never filled.
            ActiveDeviceOptions = new List<ushort>();

            PrimaryDeviceOptions = new List<uint>();
            SecondaryDeviceOptions = new List<uint>();
            ThirdDeviceOptions = new List<uint>();
            FourthDeviceOptions = new List<uint>();
            FifthDeviceOptions = new List<uint>();
            SixthDeviceOptions = new List<uint>();

            DeviceOptions = new List<uint>[] { PrimaryDeviceOptions, SecondaryDeviceOptions, ThirdDeviceOptions, FourthDeviceOptions, FifthDeviceOptions, SixthDeviceOptions };
            wizDataProvider = AppLarrabeeControlPanel.GetWizDataProvider;
            // Static flag, shared across instances. It is cleared when the page is built and set
            // to true only in ApplyChanges, just before the configuration is sent.
            WizardDataProvider.bApplyWizard = false;
        }

        /// <summary>
        /// Loaded handler. Each caption is loaded from resources and collapsed when its text is
        /// empty, so no blank row is left behind.
        /// </summary>
        private void WizardDisplayDesktopModeOpion_Loaded(object sender, RoutedEventArgs e)
        {
            lblNumOfDev.Text = Utils.LoadResource("WizardDisplayOpmodeActiveDisplays");
            if (lblNumOfDev.Text.Equals(""))
            {
                lblNumOfDev.Visibility = Visibility.Collapsed;
            }

            tbOperatingMode.Text = Utils.LoadResource("WizardDisplayOpMode");

            if (tbOperatingMode.Text.Equals(""))
            {
                tbOperatingMode.Visibility = Visibility.Collapsed;
            }
            tbDisplayOpModeOptionSubTitle.Text = Utils.LoadResource("WizardDisplayOpmodeSubTitle");
            if (tbDisplayOpModeOptionSubTitle.Text.Equals(""))
            {
                tbDisplayOpModeOptionSubTitle.Visibility = Visibility.Collapsed;
            }
            tbDisplayOpModeOptionCaption.Text = Utils.LoadResource("WizardDisplayOpmodeCaption");
            if (tbDisplayOpModeOptionCaption.Text.Equals(""))
            {
                tbDisplayOpModeOptionCaption.Visibility = Visibility.Collapsed;
            }

            // Matches the count combo's width to the mode combo's rendered width. ActualWidth is
            // only meaningful once layout has run, which is why this happens on Loaded.
            cmbNumOfDev.Width = cmbOpMode.ActualWidth;
            
            // The order matters: populateNumOfDevComboBox does nothing unless cmbOpMode already
            // has a selection and DeviceData is set, and both come from populateOpmodeComboBox.
            populateOpmodeComboBox();
            populateNumOfDevComboBox();            

            // Any non-empty font style other than "Bold" switches these captions to normal weight.
            // An empty value or "Bold" keeps the weight set in XAML.
            string fontWeight = Utils.LoadResource("WizardFontStyle");
            if ("" != fontWeight && "Bold" != fontWeight)
            {
                tbDisplayOpModeOptionSubTitle.FontWeight = FontWeights.Normal;
                tbOperatingMode.FontWeight = FontWeights.Normal;
                lblNumOfDev.FontWeight = FontWeights.Normal;
                tbDisplayOpModeOptionCaption.FontWeight = FontWeights.Normal;
            }
        }

        /// <summary>
        /// Builds the mode combo from the available view types. It keeps only types that have
        /// display text, sorts them, gives each an item and icon, and preselects the item matching
        /// the current configuration's mode.
        /// </summary>
        private void populateOpmodeComboBox()
        {
            // This read sits outside the try block, so a failure while resolving the device data
            // chain is not caught by the handler below.
            DeviceData = wizDataProvider.wiz_gfxfunc.m_builder.DisplaySettings.DeviceData;

            try
            {
                if (null != DeviceData)
                {
                    OpModeOptions.Clear();

                    if (0 != DeviceData.AvailableConfigs.AvailableViewTypesList.Count)
                    {
                        int index = 0;                        
                        // A view type is kept only when GetOpModeDisplayString returns non-empty
                        // text for it. Types without a label never reach the combo or
                        // OpModeOptions.
                        for (index = 0; index < DeviceData.AvailableConfigs.AvailableViewTypesList.Count; index++)
                        {
                            if (0 != (Utils.GetOpModeDisplayString((uint)DeviceData.AvailableConfigs.AvailableViewTypesList[index].ViewType)).Length)
                            {
                                OpModeOptions.Add((uint)DeviceData.AvailableConfigs.AvailableViewTypesList[index].ViewType);
                            }
                        }

                        // Sorting numerically fixes the combo order, and the selection handler
                        // relies on that order.
                        OpModeOptions.Sort();
                        
                        // The combo stays disabled unless at least one item is built below.
                        cmbOpMode.IsEnabled = false;

                        List<DisplaySettingCustomComboBoxItem> items = new List<DisplaySettingCustomComboBoxItem>();

                        foreach (uint enumValue in OpModeOptions)
                        {
                            // Chooses an icon for each view type. A value that matches no case
                            // adds no item.
                            switch (enumValue)
                            {
                                case (uint)eViewType.eSingleView:
                                    items.Add(
                                        new DisplaySettingCustomComboBoxItem(
                                                Utils.GetOpModeDisplayString(enumValue),
                                                @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO5.png",
                                                GfxComboBoxItemPosition.Middle, enumValue));
                                    break;
                                case (uint)eViewType.eCloneView:
                                    items.Add(
                                        new DisplaySettingCustomComboBoxItem(
                                                Utils.GetOpModeDisplayString(enumValue),
                                                @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO2.png",
                                                GfxComboBoxItemPosition.Middle, enumValue));
                                    break;
                                case (uint)eViewType.eExtendedView:
                                    items.Add(
                                        new DisplaySettingCustomComboBoxItem(
                                                Utils.GetOpModeDisplayString(enumValue),
                                                @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO2.png",
                                                GfxComboBoxItemPosition.Middle, enumValue));
                                    break;
                                case 0x00000004:
                                    items.Add(
                                        new DisplaySettingCustomComboBoxItem(
                                                        Utils.GetOpModeDisplayString(enumValue),
                                                        @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO1.png",
                                                        GfxComboBoxItemPosition.Middle, enumValue));
                                    break;
                            }
                        }

                        if (0 < items.Count)
                        {
                            cmbOpMode.IsEnabled = true;
                            DisplaySettingCustomComboBoxItem[] comboBoxItems = items.ToArray();
                            // The first and last items get Top and Bottom positions for styling.
                            // With a single item, that item is set to Top and then overwritten to
                            // Bottom.
                            comboBoxItems[0].Position = GfxComboBoxItemPosition.Top;
                            comboBoxItems[comboBoxItems.Length - 1].Position = GfxComboBoxItemPosition.Bottom;

                            // Setting SelectedItem below raises the combo's SelectionChanged
                            // event, because WPF raises it for programmatic selection too.
                            cmbOpMode.ItemsSource = comboBoxItems;
                            
                            foreach (DisplaySettingCustomComboBoxItem item in items)
                            {
                                // ItemObj carries the view type value. The item equal to the
                                // current configuration's mode is selected, and the topology mode
                                // is copied from it first.
                                int opMode = Convert.ToInt32(item.ItemObj);
                                
                                if ((uint)DeviceData.CurConfig.OpMode.ViewType == opMode)
                                {
                                    wizDataProvider.wizselTopology.OpMode.ViewType = DeviceData.CurConfig.OpMode.ViewType;
                                    cmbOpMode.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Errors.ErrorMessageBox("Error in populating the operating mode combobox in wizard", ex);
            }
            
        }

        /// <summary>
        /// Fills the active-count combo for a non-single mode. It gathers the distinct counts
        /// available for the mode, sizes the path list to the current configuration's count, and
        /// selects that count, or the first entry when it is not offered.
        /// </summary>
        private void populateNumOfDevComboBox()
        {
            int index = 0;

            if (-1 != cmbOpMode.SelectedIndex && null != DeviceData)
            {
                if (eViewType.eSingleView != wizDataProvider.wizselTopology.OpMode.ViewType)
                {
                    try
                    {
                        cmbNumOfDev.Items.Clear();
                        ActiveDeviceOptions.Clear();

                        // k is the position of the selected view type in AvailableViewTypesList,
                        // and the counts are read from its view list.
                        int k = DeviceData.AvailableConfigs.GetIndexOf(wizDataProvider.wizselTopology.OpMode.ViewType);

                        for (index = 0; index < DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList.Count; index++)
                        {
                            // IndexOf returning -1 means the count is new, so duplicates are
                            // dropped. For example, views with counts 2, 3, 2 give [2, 3].
                            if (-1 == ActiveDeviceOptions.IndexOf(DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList[index].u16NActiveDevices))
                            {
                                ActiveDeviceOptions.Add(DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList[index].u16NActiveDevices);
                            }
                        }

                        ActiveDeviceOptions.Sort();

                        // The count is seeded from the current configuration, not from the combo,
                        // so the path list is resized before any combo selection is made.
                        wizDataProvider.wizselTopology.OpMode.U16NActiveDevices = DeviceData.CurConfig.OpMode.U16NActiveDevices;

                        // The loop removes paths from the end until the count matches. With 4
                        // paths and a count of 2, it removes index 3 and then index 2, leaving 2
                        // paths.
                        if (wizDataProvider.wizselTopology.PathInfo.Count > wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
                        {
                            for (int index1 = wizDataProvider.wizselTopology.PathInfo.Count; index1 > wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; index1--)
                            {
                                wizDataProvider.wizselTopology.PathInfo.RemoveAt(index1 - 1);
                            }
                        }
                        else if (wizDataProvider.wizselTopology.PathInfo.Count < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
                        {
                            // When there are too few paths, addPaths is given the shortfall. For
                            // example, 1 path and a count of 3 adds 2.
                            wizDataProvider.wizselTopology.addPaths(Convert.ToUInt32(wizDataProvider.wizselTopology.OpMode.U16NActiveDevices - wizDataProvider.wizselTopology.PathInfo.Count));
                        }

                        // Clearing the selection first means only a count that matches the current
                        // configuration is selected while the combo is filled. Each selection
                        // change raises cmbNumOfDev_SelectionChanged.
                        cmbNumOfDev.IsEnabled = false;
                        cmbNumOfDev.SelectedIndex = -1;

                        for (index = 0; index < ActiveDeviceOptions.Count; index++)
                        {
                            cmbNumOfDev.Items.Add(ActiveDeviceOptions[index]);

                            if (ActiveDeviceOptions[index] == wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
                            {
                                cmbNumOfDev.SelectedIndex = index;
                            }
                        }
                        
                        cmbNumOfDev.IsEnabled = true;

                        // Fallback when the current count is not offered: selecting index 0 picks
                        // the smallest count, because the list is sorted.
                        if (-1 == cmbNumOfDev.SelectedIndex)
                        {
                            cmbNumOfDev.SelectedIndex = 0;
                        }                        
                    }
                    catch (Exception ex)
                    {
                        Errors.ErrorMessageBox("Error in populating the actve devices combo in wizard", ex);
                    }
                }
            }       
        }

        /// <summary>
        /// Mode changes are written to both the selected topology and CurConfig so that the two
        /// agree.
        /// </summary>
        private void cmbOpMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cmbOpMode.SelectedIndex != -1)
                {
                    wizDataProvider.wizselTopology.OpMode.ViewType = (eViewType)OpModeOptions[cmbOpMode.SelectedIndex];
                    DeviceData.CurConfig.OpMode.ViewType = (eViewType)OpModeOptions[cmbOpMode.SelectedIndex];
                    
                    if (eViewType.eSingleView == wizDataProvider.wizselTopology.OpMode.ViewType)
                    {
                        // Single view forces one active device and one path. It also hides the
                        // count panel and centres the mode panel across all three grid columns.
                        wizDataProvider.wizselTopology.OpMode.U16NActiveDevices = 1;
                        wizDataProvider.wizselTopology.U32NumOfPaths = 1;                       
                        stpNumOfDev.Visibility = Visibility.Collapsed;
                        Grid.SetColumnSpan(stpOperatingMode, 3);
                        stpOperatingMode.HorizontalAlignment = HorizontalAlignment.Center;
                        // Ensures exactly one path: one is added to an empty list, otherwise paths
                        // are removed from the end until one remains.
                        if (wizDataProvider.wizselTopology.PathInfo.Count == 0)
                        {
                            wizDataProvider.wizselTopology.addPaths(1);
                        }
                        else
                        {
                            for (int index = wizDataProvider.wizselTopology.PathInfo.Count; index > 1; index--)
                            {
                                wizDataProvider.wizselTopology.PathInfo.RemoveAt(index - 1);
                            }
                        }

                        // Single view has no count combo whose event could rebuild the panels, so
                        // they are rebuilt here directly.
                        updateDevicePanels();
                    }
                    else
                    {
                        // Restores the two-panel layout with the mode panel in one column, aligned
                        // right.
                        Grid.SetColumnSpan(stpOperatingMode, 1);
                        stpOperatingMode.HorizontalAlignment = HorizontalAlignment.Right;
                        stpNumOfDev.Visibility = Visibility.Visible;
                        // Refilling the combo selects a count, and the resulting
                        // cmbNumOfDev_SelectionChanged resizes the paths and rebuilds the panels.
                        populateNumOfDevComboBox();
                    }
                    

                }
            }
            catch (Exception ex)
            {
                Errors.ErrorMessageBox("Error in cmbOpmode_selectionChanged", ex);
            }
            
        }

        /// <summary>
        /// Combo items are the ushort counts from ActiveDeviceOptions. Both the active count and
        /// the path count take that value, and CurConfig is updated to match.
        /// </summary>
        private void cmbNumOfDev_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 != cmbNumOfDev.SelectedIndex)
            {
                wizDataProvider.wizselTopology.OpMode.U16NActiveDevices = Convert.ToUInt16(cmbNumOfDev.SelectedItem);
                wizDataProvider.wizselTopology.U32NumOfPaths = Convert.ToUInt32(cmbNumOfDev.SelectedItem);
                DeviceData.CurConfig.OpMode.U16NActiveDevices = wizDataProvider.wizselTopology.OpMode.U16NActiveDevices;

                // Trims or extends PathInfo to the new count, using the same end-first removal as
                // populateNumOfDevComboBox. Going from 3 paths to a count of 1 removes index 2 and
                // then index 1.
                if (wizDataProvider.wizselTopology.PathInfo.Count > wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
                {
                    for (int index = wizDataProvider.wizselTopology.PathInfo.Count; index > wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; index--)
                    {
                        wizDataProvider.wizselTopology.PathInfo.RemoveAt(index - 1);
                    }

                }
                else if (wizDataProvider.wizselTopology.PathInfo.Count < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
                {
                    wizDataProvider.wizselTopology.addPaths(Convert.ToUInt32(wizDataProvider.wizselTopology.OpMode.U16NActiveDevices - wizDataProvider.wizselTopology.PathInfo.Count));
                }

                // Panels are rebuilt only after PathInfo has the new length, because
                // updateDevicePanels writes PathInfo[k] for each active slot.
                updateDevicePanels();
            }
        }

        /// <summary>
        /// Rebuilds one panel per active device. It gathers the candidate IDs per slot from the
        /// views that match the selected mode and count, fills each combo in sorted order,
        /// validates CurConfig, and preselects each slot's device from it.
        /// </summary>
        private void updateDevicePanels()
        {
            Devcies_StackPanel.Children.Clear();

            for (int i = 0; i < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; i++)
            {
                // A new panel is appended on every call, while the code below reads entries by
                // index from 0.
                MonitorControlList.Add(new WizardDisplayMonitorDetails());

            }

            int k = 0;

            try
            {
                if (null != DeviceData)
                {
                    int viewTypeIndex = DeviceData.AvailableConfigs.GetIndexOf(wizDataProvider.wizselTopology.OpMode.ViewType);

                    if (-1 != viewTypeIndex && 0 != DeviceData.AvailableConfigs.AvailableViewTypesList.Count)
                    {
                        // m locates the group of views for the selected active count within the
                        // selected view type.
                        int m = DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].GetIndexOf(wizDataProvider.wizselTopology.OpMode.U16NActiveDevices);

                        // Only the first four slot lists are cleared and refilled here.
                        for (k = 0; k < 4; k++)
                        {
                            DeviceOptions[k].Clear();
                        }

                        // Collects the distinct device IDs seen at each slot position across all
                        // views in the group. For example, slot 0 IDs 1, 2, 1 across three views
                        // give [1, 2]. Each view is read at Devices[0] to Devices[3].
                        for (k = 0; k < DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].AvailableViewsList[m].ViewList.Count; k++)
                        {
                            for (int k1 = 0; k1 < 4; k1++)
                            {
                                if (false == DeviceOptions[k1].Contains(DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].AvailableViewsList[m].ViewList[k].Devices[k1].U32DeviceID))
                                {
                                    DeviceOptions[k1].Add(DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].AvailableViewsList[m].ViewList[k].Devices[k1].U32DeviceID);
                                }
                            }
                        }

                        for (k = 0; k < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; k++)
                        {
                            DeviceOptions[k].Sort();
                            // The handler is detached so that clearing and refilling the combo
                            // does not run deviceCombo_SelectionChanged. It is reattached at the
                            // end of this method.
                            MonitorControlList[k].comboRefreshRate.SelectionChanged -= deviceCombo_SelectionChanged;
                            MonitorControlList[k].comboRefreshRate.Items.Clear();
                            MonitorControlList[k].comboRefreshRate.IsEnabled = false;

                            for (int index1 = 0; index1 < DeviceOptions[k].Count; index1++)
                            {
                                // Display strings are added in sorted ID order, so a combo index
                                // equals the index in DeviceOptions[k].
                                MonitorControlList[k].comboRefreshRate.Items.Add(Utils.GetDeviceDisplayStrings(DeviceOptions[k][index1]));
                            }
                            MonitorControlList[k].comboRefreshRate.IsEnabled = true;
                        }

                        // After MakeConfigValid returns with source 0, CurConfig's device IDs are
                        // the values copied into the path list and used to preselect each combo.
                        DeviceData.AvailableConfigs.MakeConfigValid(ref DeviceData.CurConfig, 0);

                        for (k = 0; k < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; k++)
                        {
                            // The body does its work on the first pass. It copies the
                            // configuration's device into the path and selects it if the combo has
                            // no selection, giving -1 when the ID is not in the list.
                            for (int index = 0; index < DeviceOptions[k].Count; index++)
                            {
                                wizDataProvider.wizselTopology.PathInfo[k].TargetDevice.U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[k].U32DeviceID;

                                int selectedIndex = DeviceOptions[k].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[k].U32DeviceID);
                                if (-1 == MonitorControlList[k].comboRefreshRate.SelectedIndex)
                                {
                                    MonitorControlList[k].comboRefreshRate.SelectedIndex = selectedIndex;
                                    break;
                                }
                            }
                        }
                    }
                }

                string fontWeight = Utils.LoadResource("WizardFontStyle");

                for (int i = 0; i < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; i++)
                {
                    WizardDisplayMonitorDetails monitorDetails = MonitorControlList[i];
                    monitorDetails.tbDisplayResolution.Visibility = Visibility.Collapsed;
                    monitorDetails.comboResolution.Visibility = Visibility.Collapsed;
                    // Only slots 0 to 2 get a caption and a Name. Any later slot keeps its default
                    // name, so the lookup in deviceCombo_SelectionChanged fails for it.
                    switch (i)
                    {
                        case 0:
                            monitorDetails.tbDisplayRefreshRate.Text = Utils.LoadResource("WizardDisplayPrimaryDevice");
                            monitorDetails.comboRefreshRate.Name = "primary";
                            break;
                        case 1:
                            monitorDetails.tbDisplayRefreshRate.Text = Utils.LoadResource("WizardDisplay2ndDevice");
                            monitorDetails.comboRefreshRate.Name = "second";
                            break;
                        case 2:
                            monitorDetails.tbDisplayRefreshRate.Text = Utils.LoadResource("WizardDisplay3rdDevice");
                            monitorDetails.comboRefreshRate.Name = "third";
                            break;
                    }

                    // Uses the same rule as the page captions: a non-empty style other than "Bold"
                    // means normal weight.
                    if ("" != fontWeight && "Bold" != fontWeight)
                    {
                        monitorDetails.tbDisplayDeviceName.FontWeight = FontWeights.Normal;
                        monitorDetails.tbDisplayRefreshRate.FontWeight = FontWeights.Normal;
                        monitorDetails.tbDisplayResolution.FontWeight = FontWeights.Normal;
                    }

                    // Panels are added in slot order, so the on-screen order matches the PathInfo
                    // indexes.
                    Devcies_StackPanel.Children.Add(monitorDetails);
                }

            }
            catch (Exception ex) { }

            // This runs after the try block, so the handlers are reattached whether or not the
            // block above threw.
            for (int i = 0; i < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; i++)
            {
                MonitorControlList[i].comboRefreshRate.SelectionChanged += deviceCombo_SelectionChanged;
            }
        }

        /// <summary>
        /// Runs when a panel's device changes. If another path already targets the chosen device,
        /// the two paths swap devices; otherwise the device is simply assigned. CurConfig is then
        /// revalidated for the changed path's source and every combo is resynced to the result.
        /// </summary>
        private void deviceCombo_SelectionChanged(object sender, RoutedEventArgs e)
        {
            int sourceID = 0;
            try
            {                        
                int currentDisplaySelection = -1;               
                // OriginalSource is the combo that raised the event. Its Name, set in
                // updateDevicePanels, gives the slot index.
                bool valid = devices.TryGetValue(((ComboBox)e.OriginalSource).Name, out currentDisplaySelection);
                ComboBox comboBox = (ComboBox)e.OriginalSource;
                
                if (-1 != comboBox.SelectedIndex)
                {
                    // Reads the source ID of the path behind the changed slot, which is later
                    // passed to MakeConfigValid.
                    switch (comboBox.Name)
                    {
                        case "primary":
                            {
                                sourceID = (int)wizDataProvider.wizselTopology.PathInfo[0].SourceID;
                            }
                            break;
                        case "second":
                            {
                                sourceID = (int)wizDataProvider.wizselTopology.PathInfo[1].SourceID;
                            }
                            break;
                        case "third":
                            {
                                sourceID = (int)wizDataProvider.wizselTopology.PathInfo[2].SourceID;
                            }
                            break;
                    }

                    valid = devices.TryGetValue(comboBox.Name, out currentDisplaySelection);
                    bool swapped = false;

                    if (valid)
                    {
                        // Swap example: slot 0 shows device 5 and slot 1 shows device 7, and the
                        // user picks 7 in slot 0. Path 1 matches 7, so it receives 5, slot 0
                        // receives 7, and slot 1's combo is moved to 5.
                        uint deviceid = DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex];
                        for (int i = 0; i < wizDataProvider.wizselTopology.U32NumOfPaths; i++)
                        {
                            if (i != currentDisplaySelection && wizDataProvider.wizselTopology.PathInfo[i].TargetDevice.U32DeviceID == DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex])
                            {
                                DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[currentDisplaySelection].U32DeviceID;
                                wizDataProvider.wizselTopology.PathInfo[i].TargetDevice.U32DeviceID = wizDataProvider.wizselTopology.PathInfo[currentDisplaySelection].TargetDevice.U32DeviceID;

                                DeviceData.CurConfig.ConfigElements.Devices[currentDisplaySelection].U32DeviceID = DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex];
                                wizDataProvider.wizselTopology.PathInfo[currentDisplaySelection].TargetDevice.U32DeviceID = DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex];

                                // The other combo is changed with its handler detached, so this
                                // handler does not run again for the swapped slot.
                                MonitorControlList[i].comboRefreshRate.SelectionChanged -= deviceCombo_SelectionChanged;
                                int selectedIndex = DeviceOptions[i].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID);

                                MonitorControlList[i].comboRefreshRate.SelectedIndex = selectedIndex;
                                MonitorControlList[i].comboRefreshRate.SelectionChanged += deviceCombo_SelectionChanged;

                                swapped = true;
                                break;
                            }
                        }

                        // When no other path holds the chosen device, it is assigned to this slot
                        // directly in both CurConfig and the path list.
                        if (false == swapped)
                        {
                            DeviceData.CurConfig.ConfigElements.Devices[currentDisplaySelection].U32DeviceID = DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex];
                            wizDataProvider.wizselTopology.PathInfo[currentDisplaySelection].TargetDevice.U32DeviceID = DeviceOptions[currentDisplaySelection][MonitorControlList[currentDisplaySelection].comboRefreshRate.SelectedIndex];
                        }
                        // Validation is done relative to the changed path's source ID, and the
                        // loop below follows whatever device IDs CurConfig holds afterwards.
                        DeviceData.AvailableConfigs.MakeConfigValid(ref DeviceData.CurConfig, (ushort)sourceID);

                        // Resync pass: each path takes its device from CurConfig, and a combo
                        // whose selection differs is moved silently, with its handler detached and
                        // then reattached.
                        for (int ndex = 0; ndex < DeviceData.CurConfig.OpMode.U16NActiveDevices; ndex++)
                        {
                            wizDataProvider.wizselTopology.PathInfo[ndex].TargetDevice.U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[ndex].U32DeviceID;
                            
                            for (int index1 = 0; index1 < DeviceOptions[ndex].Count; index1++)
                            {
                                int selectedIndex = DeviceOptions[ndex].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[ndex].U32DeviceID);
                                if (MonitorControlList[ndex].comboRefreshRate.SelectedIndex != selectedIndex)
                                {
                                    MonitorControlList[ndex].comboRefreshRate.SelectionChanged -= deviceCombo_SelectionChanged;
                                    MonitorControlList[ndex].comboRefreshRate.SelectedIndex = selectedIndex;
                                    MonitorControlList[ndex].comboRefreshRate.SelectionChanged += deviceCombo_SelectionChanged;
                                    break;
                                }
                            }
                        }
                    }

                }               
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Sends the wizard's selection to the system. Ordinals are assigned first and each path
        /// gets a fresh mode object. The selected topology is then converted into a system
        /// configuration and passed to SetConfiguration.
        /// </summary>
        public void ApplyChanges()
        {
			CDisplayConfig.CSystemConfig systemConfigInfo = new CDisplayConfig.CSystemConfig();            
			CDisplayConfig cdisp = new CDisplayConfig();
			CDisplayConfig.CTopology topology = new CDisplayConfig.CTopology();
            wizDataProvider.wizselTopology.AssigImpOrdinal(); 
			
            for (int index = 0; index < wizDataProvider.wizselTopology.U32NumOfPaths; index++)
            {
                // Every path up to U32NumOfPaths gets a new mode object before conversion, so
                // PathInfo must hold at least that many entries.
                wizDataProvider.wizselTopology.PathInfo[index].currentMode = new CDisplayConfig.CThreePipe_CMode();
            }
            
            cdisp.GetConfiguration(ref topology);            

            wizDataProvider.wizselTopology.ConvertTopology(ref systemConfigInfo);

            // The static flag is set before SetConfiguration is called.
            WizardDataProvider.bApplyWizard = true;
			cdisp.SetConfiguration(systemConfigInfo);
		}
    }
}
