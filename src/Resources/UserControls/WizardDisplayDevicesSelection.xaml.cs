/*
 * Builds the wizard page where the user picks which display device drives each active output, and
 * writes those choices back into the wizard's selected topology. On load, the page sets its
 * caption texts and creates one monitor-details control per active device. It fills each control's
 * combo box with device IDs gathered from the available views for the current view type and device
 * count, then preselects the current config's device. Selection changes update both the current
 * device data and the wizard topology, swapping device IDs when the chosen one is already used by
 * another path. ApplyChanges then compares that topology with the system's current one and sends
 * it only if something differs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    public partial class WizardDisplayDevicesSelection : UserControl
    {

        #region Private/Public Members
        private GCPAMainWindow dataFetcherWnd;

        private int firstDisplaySelection = -1;
        private int secondDisplaySelection = -1;
        /// <summary>
        /// Maps the Name given to each combo box in ShowDisplayDevices back to its slot index; the
        /// selection handler uses it to find which slot raised the event, and only these three
        /// names are mapped.
        /// </summary>
        private Dictionary<string, int> devices = new Dictionary<string, int> { { "primary", 0 }, { "second", 1 }, { "third", 2 } };
        /// <summary>
        /// One details control per active device, in slot order, so index i here lines up with
        /// DeviceOptions[i] and PathInfo[i].
        /// </summary>
        private List<WizardDisplayMonitorDetails> MonitorControlList = new List<WizardDisplayMonitorDetails>();

        /// <summary>
        /// Indexes the six per-slot option lists below by slot number; each list holds the distinct
        /// device IDs offered in that slot's combo box, in the combo's item order.
        /// </summary>
        private List<uint>[] DeviceOptions;
        private CDeviceData DeviceData;
        public WizardFramework dataFetcherwiz;

        private List<ushort> ActiveDeviceOptions = new List<ushort>();
        private List<uint> PrimaryDeviceOptions = new List<uint>();
        private List<uint> SecondaryDeviceOptions = new List<uint>();
        private List<uint> ThirdDeviceOptions = new List<uint>();
        private List<uint> FourthDeviceOptions = new List<uint>();
        private List<uint> FifthDeviceOptions = new List<uint>();
        private List<uint> SixthDeviceOptions = new List<uint>();

        public WizardDataProvider wizDataProvider;
        #endregion

        #region Constructor
        public WizardDisplayDevicesSelection()
        {            
            // Must be built before ShowDisplayDevices or the selection handler run, since both
            // index into it; it holds the same list objects as the fields above, so clearing
            // through either affects both.
            DeviceOptions = new List<uint>[] { PrimaryDeviceOptions, SecondaryDeviceOptions, ThirdDeviceOptions, FourthDeviceOptions, FifthDeviceOptions, SixthDeviceOptions };

            InitializeComponent();
            // Takes the shared wizard data provider; every topology read and write on this page
            // goes through it.
            wizDataProvider = AppLarrabeeControlPanel.GetWizDataProvider;
            // Reset on construction; ApplyChanges sets it to true once it finishes.
            WizardDataProvider.bApplyWizard = false;
        
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Runs on each load of the page: chooses the subtitle by view type, hides any caption
        /// whose resource string is empty, then rebuilds the device controls from scratch.
        /// </summary>
        private void WizardDeviceDetection_Loaded(object sender, RoutedEventArgs e)
        {
            // Extended and clone views share one subtitle resource; every other view type uses the
            // single-display one.
            if ((ServiceLibrary.eViewType.eExtendedView == wizDataProvider.wizselTopology.OpMode.ViewType) || (ServiceLibrary.eViewType.eCloneView == wizDataProvider.wizselTopology.OpMode.ViewType))
             {
                tbDisplayDetectionSubTitle.Text = Utils.LoadResource("WizardDisplayDetectionSubTitle");
                if (tbDisplayDetectionSubTitle.Text.Equals(""))
		            {
		            tbDisplayDetectionSubTitle.Visibility = Visibility.Collapsed;
		            }
             }
            else
		      {
                tbDisplayDetectionSubTitle.Text = Utils.LoadResource("WizardSingleDisplayDetectionSubTitle");
                if (tbDisplayDetectionSubTitle.Text.Equals(""))
                   {
                   tbDisplayDetectionSubTitle.Visibility = Visibility.Collapsed;
                   }
             }

            tbDisplayDetectionCaption.Text = Utils.LoadResource("WizardDisplayDetectionCaption");

            if (tbDisplayDetectionCaption.Text.Equals(""))
            {
                tbDisplayDetectionCaption.Visibility = Visibility.Collapsed;
            }

            // Both the panel and the list are cleared before rebuilding, so a second load leaves
            // no duplicate controls and MonitorControlList indices stay aligned with slot numbers.
            Devcies_StackPanel.Children.Clear();
            MonitorControlList.Clear();
            ShowDisplayDevices();

        }

        /// <summary>
        /// Creates one details control per active device, fills each combo with that slot's
        /// candidate device IDs, selects the device from the current config, and finally attaches
        /// the selection handler.
        /// </summary>
        private void ShowDisplayDevices()
        {
            WizardDisplayMonitorDetails monitorDetails;

            //Add UI elements needed
            for (int monitorIndex = 0; monitorIndex < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; monitorIndex++)
            {
                monitorDetails = new WizardDisplayMonitorDetails();

                //Hide resolution component
                monitorDetails.tbDisplayResolution.Visibility = Visibility.Collapsed;
                monitorDetails.comboResolution.Visibility = Visibility.Collapsed;

                // Only the first three slots get a label and one of the Names known to the devices
                // map; further slots keep the Name the control already had.
                switch (monitorIndex)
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
                    default:
                        break;
                }

                // Make the font style "Normal" when the resources ask for a non-bold style
                string szFontStyle = Utils.LoadResource("WizardFontStyle");
                // An empty resource or the value Bold keeps the control's default weight; any
                // other value switches the three text blocks to Normal.
                if ((szFontStyle != "") && (szFontStyle != "Bold"))
                {
                    monitorDetails.tbDisplayDeviceName.FontWeight = FontWeights.Normal;
                    monitorDetails.tbDisplayRefreshRate.FontWeight = FontWeights.Normal;
                    monitorDetails.tbDisplayResolution.FontWeight = FontWeights.Normal;
                }

                Devcies_StackPanel.Children.Add(monitorDetails);
                MonitorControlList.Add(monitorDetails);
            }

            // Device data comes from the display settings held by the wizard's graphics builder;
            // when it is null, no combo is filled.
            DeviceData = wizDataProvider.wiz_gfxfunc.m_builder.DisplaySettings.DeviceData;
            try
            {
                //Populate device menus
                if (DeviceData != null)
                {

                    // GetIndexOf returns -1 when the current view type has no entry, and then the
                    // combos stay empty.
                    int indexOfViewType = DeviceData.AvailableConfigs.GetIndexOf(wizDataProvider.wizselTopology.OpMode.ViewType);
                    if (-1 != indexOfViewType && DeviceData.AvailableConfigs.AvailableViewTypesList.Count != 0) // if device data has incorrect view type, there is nothing that would happen   
                    {
                        // Finds, within that view type, the entry for the current number of active
                        // devices; its view list supplies the candidate devices per slot.
                        int indexOfActiveDevices = DeviceData.AvailableConfigs.AvailableViewTypesList[indexOfViewType].GetIndexOf(wizDataProvider.wizselTopology.OpMode.U16NActiveDevices);
                        //Sort out device options
                        for (int monitorIndex = 0; monitorIndex < 4; monitorIndex++)
                        {
                            DeviceOptions[monitorIndex].Clear();
                        }

                        // Collects, for each slot, every distinct device ID that appears in that
                        // slot across all views. Example: views whose slot 0 devices are 4, 1, 4
                        // give slot 0 the list 4, 1, which the sort below turns into 1, 4.
                        for (int viewIndex = 0; viewIndex < DeviceData.AvailableConfigs.AvailableViewTypesList[indexOfViewType].AvailableViewsList[indexOfActiveDevices].ViewList.Count; viewIndex++)
                        {
                            for (int monitorIndex = 0; monitorIndex < 4; monitorIndex++)
                            {
                                if (!DeviceOptions[monitorIndex].Contains(DeviceData.AvailableConfigs.AvailableViewTypesList[indexOfViewType].AvailableViewsList[indexOfActiveDevices].ViewList[viewIndex].Devices[monitorIndex].U32DeviceID))
                                {
                                    DeviceOptions[monitorIndex].Add(DeviceData.AvailableConfigs.AvailableViewTypesList[indexOfViewType].AvailableViewsList[indexOfActiveDevices].ViewList[viewIndex].Devices[monitorIndex].U32DeviceID);
                                }
                            }
                        }

                        //Sort in ascending order, build menu items
                        for (int monitorIndex = 0; monitorIndex < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; monitorIndex++)
                        {
                            // Sorting fixes the combo order, so combo index k means
                            // DeviceOptions[slot][k]; the selection handler relies on this to map
                            // SelectedIndex back to a device ID.
                            DeviceOptions[monitorIndex].Sort();
                            MonitorControlList[monitorIndex].comboRefreshRate.Items.Clear();
                            MonitorControlList[monitorIndex].comboRefreshRate.IsEnabled = false;

                            //removed event handler while the items are being populated.
                            MonitorControlList[monitorIndex].comboRefreshRate.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(deviceCombo_SelectionChanged);

                            for (int indexJ = 0; indexJ < DeviceOptions[monitorIndex].Count; indexJ++)
                            {
                                // Each item is the display string for the device ID, added in the
                                // same order as the sorted list.
                                MonitorControlList[monitorIndex].comboRefreshRate.Items.Add(Utils.GetDeviceDisplayStrings(DeviceOptions[monitorIndex][indexJ]));
                            }

                            //everything is done, enable the combo box.
                            MonitorControlList[monitorIndex].comboRefreshRate.IsEnabled = true;
                        }

                        // Copies the current config's device for each slot into the wizard
                        // topology and selects it in the combo; the inner body runs only when the
                        // slot has at least one option. IndexOf gives -1 if the device is not
                        // among the options, which leaves the combo with no selection.
                        for (int monitorIndex = 0; monitorIndex < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; monitorIndex++)
                        {
                            for (int indexJ = 0; indexJ < DeviceOptions[monitorIndex].Count; indexJ++)
                            {
                                wizDataProvider.wizselTopology.PathInfo[monitorIndex].TargetDevice.U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[monitorIndex].U32DeviceID;
                                int indexOfDeviceID = DeviceOptions[monitorIndex].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[monitorIndex].U32DeviceID);
                                if (MonitorControlList[monitorIndex].comboRefreshRate.SelectedIndex != indexOfDeviceID)
                                {
                                    MonitorControlList[monitorIndex].comboRefreshRate.SelectedIndex = indexOfDeviceID;
                                    break;
                                }
                            }
                        }
                    } // end of if there is a view type entry in the device data.
                }
             }            
             catch (Exception)
             {
             }
            //Add event handlers
            for (int monitorIndex = 0; monitorIndex < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; monitorIndex++)
            {
                // Runs for every active slot even when the try block above threw, because that
                // exception is caught and dropped; from here on user choices reach the handler.
                MonitorControlList[monitorIndex].comboRefreshRate.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(deviceCombo_SelectionChanged);
            }
        }

        /// <summary>
        /// Finds the sender's slot by its combo Name, reads the chosen device ID from that slot's
        /// option list, and stores it in both the current device data and the wizard topology. If
        /// another path already targets that device, the two slots exchange devices, so one device
        /// does not sit on two paths. Example: slot 0 shows device 1 and slot 1 shows device 2;
        /// choosing 2 in slot 0 sets slot 1 to 1 and slot 0 to 2.
        /// </summary>
        private void deviceCombo_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isNamedSlot = false;
                int devPos = -1;
                // OriginalSource is cast directly, so the event is expected to come from a
                // ComboBox.
                ComboBox tempCombo = (ComboBox)e.OriginalSource;
                isNamedSlot = devices.TryGetValue(tempCombo.Name, out devPos);
                bool changed = false;

                if (isNamedSlot)
                {
                    uint tempDisplay = DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex];

                    // Scans every path except the changed slot for one already targeting the
                    // chosen device; only the first match is swapped.
                    for (int indexI = 0; indexI < wizDataProvider.wizselTopology.U32NumOfPaths; indexI++)
                    {
                        if (indexI != devPos && wizDataProvider.wizselTopology.PathInfo[indexI].TargetDevice.U32DeviceID == DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex])
                        {
                            

                            // The changed slot's old device is handed to the conflicting slot
                            // first; overwriting the changed slot before this would lose its old
                            // ID.
                            DeviceData.CurConfig.ConfigElements.Devices[indexI].U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[devPos].U32DeviceID;
                            wizDataProvider.wizselTopology.PathInfo[indexI].TargetDevice.U32DeviceID = wizDataProvider.wizselTopology.PathInfo[devPos].TargetDevice.U32DeviceID;

                            

                            DeviceData.CurConfig.ConfigElements.Devices[devPos].U32DeviceID = DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex];
                            wizDataProvider.wizselTopology.PathInfo[devPos].TargetDevice.U32DeviceID = DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex];


                            // removed event handler to avoid execution when there is an swap
                            MonitorControlList[indexI].comboRefreshRate.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(deviceCombo_SelectionChanged);

                            // IndexOf yields -1 if the swapped-in device is not in that slot's
                            // options, which clears that combo's selection.
                            int secondindexOfDeviceID = DeviceOptions[indexI].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[indexI].U32DeviceID);
                            MonitorControlList[indexI].comboRefreshRate.SelectedIndex = secondindexOfDeviceID;

                            MonitorControlList[indexI].comboRefreshRate.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(deviceCombo_SelectionChanged);

                            changed = true;
                            break;
                        }
                    }

                    // No other path uses the chosen device, so it is simply assigned to this slot.
                    if (!changed)
                    {
                        DeviceData.CurConfig.ConfigElements.Devices[devPos].U32DeviceID = DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex];
                        wizDataProvider.wizselTopology.PathInfo[devPos].TargetDevice.U32DeviceID = DeviceOptions[devPos][MonitorControlList[devPos].comboRefreshRate.SelectedIndex];
                    }
                }
            }
            catch (Exception)
              {
              }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts the wizard topology to a system config and gives each active display whose
        /// orientation is 0 the value 8. It then sends the config only if the view type, the active
        /// device count or any active path's target device differs from the current system
        /// topology.
        /// </summary>
        public void ApplyChanges()
        {
            ServiceLibrary.CDisplayConfig.CSystemConfig sysCfg = new ServiceLibrary.CDisplayConfig.CSystemConfig();
            ServiceLibrary.CDisplayConfig displayConfig = new ServiceLibrary.CDisplayConfig();
            ServiceLibrary.CDisplayConfig.CTopology curTopo = new ServiceLibrary.CDisplayConfig.CTopology();            
            
            // Reads the live topology before anything is sent, so the comparison below is made
            // against the system's present state.
            displayConfig.GetConfiguration(ref curTopo);

            wizDataProvider.wizselTopology.ConvertTopology(ref sysCfg);
            for (int adap_num = 0; adap_num < sysCfg.OpMode.U16NActiveDevices; adap_num++)
            {
                if (sysCfg.DispCfg[adap_num].DisplayOrientation.Orientation == 0)
                {
                    sysCfg.DispCfg[adap_num].DisplayOrientation.Orientation = 8u;
                }
            }

            bool bTopologyChanged = false;
            // A different view type or device count counts as a change by itself; only when both
            // match are the per-path device IDs compared.
            if (curTopo.OpMode.ViewType != wizDataProvider.wizselTopology.OpMode.ViewType ||
                curTopo.OpMode.U16NActiveDevices != wizDataProvider.wizselTopology.OpMode.U16NActiveDevices)
            {                
                bTopologyChanged = true;
            }
            else
            {
                for (int i = 0; i < wizDataProvider.wizselTopology.OpMode.U16NActiveDevices; i++)
                {
                    if (curTopo.PathInfo[i].TargetDevice.U32DeviceID != wizDataProvider.wizselTopology.PathInfo[i].TargetDevice.U32DeviceID)
                    {
                        bTopologyChanged = true;
                        break;
                    }
                }
            }
                  
            if (bTopologyChanged)
            {
                // An unchanged topology is not sent again.
                displayConfig.SetConfiguration(sysCfg);
            }

            // Set whether or not a configuration was sent.
            WizardDataProvider.bApplyWizard = true;
        }
        #endregion
    }
}
