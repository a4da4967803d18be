/*
 * Wizard page that lists the display devices that can be combined under the mode stored in
 * WizardFramework.operatingmode, lets the user pick one device (single view) or two (clone or
 * extended), and applies the result as a new system display configuration. On load,
 * ShowDisplayDevices reads the device data from the main window and finds the available view type
 * matching the mode. It collects the distinct device IDs for each display slot from that type's
 * advised views, fills the combo boxes and preselects the current devices. The two
 * SelectionChanged handlers stop both combos from holding the same index. ApplyChanges turns the
 * selected indices back into device IDs through the same DeviceOptions lists, fills in native
 * resolutions and extended positions, and calls SetConfiguration.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardDisplayDevicesDetection.xaml
    /// </summary>
    public partial class WizardDisplayDevicesDectection : UserControl
    {

        private GCPAMainWindow dataFetcherWnd;  //To get main window instance.
        private WizardFramework dataFetcherWiz; //To get WizardFramework instance.
        /// <summary>
        /// One distinct, sorted device ID list per display slot; combo box indices map straight
        /// into these lists, so DeviceOptions[0] backs comboDisplayDevice1 and DeviceOptions[1]
        /// backs comboDisplayDevice2.
        /// </summary>
        private List<uint>[] DeviceOptions;
        private CDeviceData DeviceData;
        private List<ushort> ActiveDeviceOptions;
        private List<uint> PrimaryDeviceOptions;
        private List<uint> SecondaryDeviceOptions;
        private List<uint> ThirdDeviceOptions;
        private List<uint> FourthDeviceOptions;
        private List<uint> FifthDeviceOptions;
        private List<uint> SixthDeviceOptions;

        /// <summary>
        /// Last accepted index of each combo, used by the SelectionChanged handlers to move the
        /// other combo back when both would point to the same index; -1 means nothing recorded yet.
        /// </summary>
        int firstDisplaySelection = -1;
        int secondDisplaySelection = -1;
        /// <summary>
        /// Display Devices Class Constructor
        /// </summary>
        public WizardDisplayDevicesDectection()
        {
            ActiveDeviceOptions = new List<ushort>();

            // Initialize containers for the possible DisplayID's in the list
            PrimaryDeviceOptions = new List<uint>();
            SecondaryDeviceOptions = new List<uint>();
            ThirdDeviceOptions = new List<uint>();
            FourthDeviceOptions = new List<uint>();
            FifthDeviceOptions = new List<uint>();
            SixthDeviceOptions = new List<uint>();

            // The array holds references to the named lists, so clearing or filling
            // DeviceOptions[k] changes the matching named field.
            DeviceOptions = new List<uint>[] { 
				PrimaryDeviceOptions,
				SecondaryDeviceOptions,
				ThirdDeviceOptions,
				FourthDeviceOptions,
                FifthDeviceOptions,
				SixthDeviceOptions,
				};

            InitializeComponent();
            // Setting the stackpanel default visibility to be true
            stackPanelDisplayDevice1.Visibility = Visibility.Visible;
            stackPanelDisplayDevice2.Visibility = Visibility.Visible;

            //To get Main Window instance.
            dataFetcherWnd = (GCPAMainWindow)AppLarrabeeControlPanel.GetAppWindow;            
            dataFetcherWiz = AppLarrabeeControlPanel.GetWizardFrameworkWindow;
            // Both static flags are reset when the page is built; ApplyChanges sets them to true
            // just before applying the configuration.
            GCPAMainWindow.bApply_Wizard = false;

            WizardFramework.IsWizardDeviceChange = false;
        }


        /// <summary>
        /// This function is used to load the WizardDisplayDevicesDectection.xaml screen.
        /// </summary>       
        void WizardDeviceDetection_Loaded(object sender, RoutedEventArgs e)
        {
        

            // Clone and extended mode both show two device combos. Any other value is handled as
            // single display.
            if (WizardFramework.operatingmode == (int)eViewType.eCloneView || WizardFramework.operatingmode == (int)eViewType.eExtendedView)
            { //clone mode or extended mode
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

            // Called after the captions are set, so the device lists are rebuilt on each load from
            // the current mode and device data.
            ShowDisplayDevices();
         
        }

        /// <summary>
        /// To Show Display Devices Installed on the system
        /// </summary>
        private void ShowDisplayDevices()
        {
          
            // The adapter list and selector are hidden here whatever the mode.
            AdapterList.Visibility = Visibility.Collapsed;
            AdapterSelection.Visibility = Visibility.Collapsed;

            if (WizardFramework.operatingmode == (int)eViewType.eCloneView || WizardFramework.operatingmode == (int)eViewType.eExtendedView)
            { //clone or extended
                stackPanelDisplayDevice1.Visibility = Visibility.Visible;
                stackPanelDisplayDevice2.Visibility = Visibility.Visible;
                labelPrimary.Text = Utils.LoadResource("WizardDisplayPrimaryDevice");
                labelSecondary.Text = Utils.LoadResource("WizardDisplay2ndDevice");
            }
            else
            { //single
                stackPanelDisplayDevice1.Visibility = Visibility.Visible;
                // Single view shows only the first device combo; the second panel is collapsed and
                // its combo is not refilled.
                stackPanelDisplayDevice2.Visibility = Visibility.Collapsed;
                labelPrimary.Text = Utils.LoadResource("WizardDisplayPrimaryDevice");
            }

            // Read again on each call, so the lists reflect the current device data.
            DeviceData = dataFetcherWnd.m_gfxFunc.m_builder.DisplaySettings.DeviceData;

            // After the search below, curViewTypeIndex points at the view type entry for the
            // chosen mode, and activeCountIndex holds what GetIndexOf returns for 2 (clone,
            // extended) or 1 (single), the same counts ApplyChanges sets as active devices.
            int activeCountIndex = -1;
            int curViewTypeIndex = -1;

            int i;
            // Clear all of the device options
            for (i = 0; i < 4; i++)
                DeviceOptions[i].Clear();


            if (WizardFramework.operatingmode == (int)eViewType.eCloneView)
            {
                for (curViewTypeIndex = 0; curViewTypeIndex < DeviceData.AvailableConfigs.AvailableViewTypesList.Count; curViewTypeIndex++)
                {
                    if (DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].ViewType == eViewType.eCloneView)
                    {
                        activeCountIndex = DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].GetIndexOf(2);

                        break;
                    }
                }

            }
            else if (WizardFramework.operatingmode == (int)eViewType.eExtendedView)
            {
                for (curViewTypeIndex = 0; curViewTypeIndex < DeviceData.AvailableConfigs.AvailableViewTypesList.Count; curViewTypeIndex++)
                {
                    if (DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].ViewType == eViewType.eExtendedView)
                    {   // find extended view
                        activeCountIndex = DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].GetIndexOf(2);
                        break;
                    }
                }

            }
            else
            {
                //create dropdown based on single view
                for (curViewTypeIndex = 0; curViewTypeIndex < DeviceData.AvailableConfigs.AvailableViewTypesList.Count; curViewTypeIndex++)
                {
                    if (DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].ViewType == eViewType.eSingleView)
                    {
                        activeCountIndex = DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].GetIndexOf(1);

                        break;
                    }
                }
            }

            // Loop through all of the available display mode options to find DisplayIDs
            for (i = 0; i < DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList.Count; i++)
            {
                // Check for duplicate DisplayID entrys
                for (int j = 0; j < 4; j++)
                {
                    // Each advised view adds its device ID for slots 0 to 3 only when that slot
                    // does not list it yet, giving a distinct set per slot. Example: views (A,B),
                    // (A,C), (C,B) yield slot 0 = [A, C] and slot 1 = [B, C].
                    if (!DeviceOptions[j].Contains(DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList[i].Devices[j].U32DeviceID))
                        DeviceOptions[j].Add(DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList[i].Devices[j].U32DeviceID);
                }
            }

            //sort and add primary device
            DeviceOptions[0].Sort();
            // The combo is cleared and refilled from the sorted list, so item i shows the display
            // string for DeviceOptions[0][i]; ApplyChanges relies on that index alignment.
            comboDisplayDevice1.Items.Clear();
            comboDisplayDevice1.IsEnabled = false;
            for(i=0; i< DeviceOptions[0].Count;i++)
            {
                comboDisplayDevice1.Items.Add(Utils.GetDeviceDisplayStrings(DeviceOptions[0][i]));
            }
            comboDisplayDevice1.IsEnabled = true;
			
            //second display dev
            if (WizardFramework.operatingmode == (int)eViewType.eCloneView || WizardFramework.operatingmode == (int)eViewType.eExtendedView)
            {
                DeviceOptions[1].Sort();
                comboDisplayDevice2.Items.Clear();            
                comboDisplayDevice2.IsEnabled = false;
                for (i = 0; i < DeviceOptions[1].Count; i++)
                {
                    comboDisplayDevice2.Items.Add(Utils.GetDeviceDisplayStrings(DeviceOptions[1][i]));
                }
                comboDisplayDevice2.IsEnabled = true;
            }
            // Set the adapter list to show the current system setting 
            int n = 0;

            // Maps the current first device ID to its position in the sorted list; if the ID is
            // not listed, IndexOf gives -1, and assigning that clears the combo selection.
            n = DeviceOptions[0].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID);

            //to avoid calling handler if no change needed
		    
            if(comboDisplayDevice1.SelectedIndex!=n)
                {
                    comboDisplayDevice1.SelectedIndex = n;
                    firstDisplaySelection = n;
                }     

            // Runs only when the matched view type is not the first list entry. It finds the first
            // advised view whose first device equals the current first device, writes that view's
            // second device into DeviceData.CurConfig, and preselects it in the second combo, so
            // the preselected pair is one the advised list offers. If no view matches, the
            // existing second device is looked up unchanged and may give -1.
            if (curViewTypeIndex != 0)
            {
                for (i = 0; i < DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList.Count; i++)
                {
                    if (DeviceData.CurConfig.ConfigElements.Devices[0].U32DeviceID
                        == DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList[i].Devices[0].U32DeviceID)
                    {
                        //this list only open when clone or extended mode
                        //update the second disp selecion with the second dev from advised config list for the same first dev
                        DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID = DeviceData.AvailableConfigs.AvailableViewTypesList[curViewTypeIndex].AvailableViewsList[activeCountIndex].ViewList[i].Devices[1].U32DeviceID;
                        break;
                    }
                }

                n = DeviceOptions[1].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[1].U32DeviceID);

                //to avoid calling handler if no change needed
                  if (comboDisplayDevice2.SelectedIndex != n)
                  {
                      comboDisplayDevice2.SelectedIndex = n;
                      secondDisplaySelection = n;
                  }
            }

        }

        /// <summary>
        /// Keeps the two combos on different indices by swapping. If the new first index equals the
        /// second combo's index, the second combo takes the first combo's previous index. Example:
        /// first 0, second 1, the user picks 1 for the first, so the second moves to 0 and 1 is
        /// recorded.
        /// </summary>
        private void comboDisplayDevice1_SelectionChanged(object sender, RoutedEventArgs e)
        {          
            if (comboDisplayDevice1.SelectedIndex == comboDisplayDevice2.SelectedIndex)
                comboDisplayDevice2.SelectedIndex = firstDisplaySelection;

            firstDisplaySelection = comboDisplayDevice1.SelectedIndex;
        }

        /// <summary>
        /// Mirror of the first handler: on a clash the first combo moves to the second combo's
        /// previous index, and then the new second index is recorded.
        /// </summary>
        private void comboDisplayDevice2_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (comboDisplayDevice1.SelectedIndex == comboDisplayDevice2.SelectedIndex)
                comboDisplayDevice1.SelectedIndex = secondDisplaySelection;

            secondDisplaySelection = comboDisplayDevice2.SelectedIndex;
        }


        /// <summary>
        /// Selected combo indices are used directly as positions in DeviceOptions, so this relies
        /// on ShowDisplayDevices having filled the lists and combos in the same order.
        /// </summary>
        public void ApplyChanges()
        {
            // To ApplyChanges provided by user from the UI.
            CDisplayConfig.CSystemConfig sysCfg = new CDisplayConfig.CSystemConfig();
            CDisplayConfig display = new CDisplayConfig();                      
            CDisplayConfig.CDeviceInfo devInfo = new CDisplayConfig.CDeviceInfo();

            if (WizardFramework.operatingmode == (int)eViewType.eCloneView)
            {   //clone mode
                sysCfg.OpMode.ViewType = eViewType.eCloneView;
                sysCfg.OpMode.U16NActiveDevices = 2; //enforcing clone mode to atleast have 2 active devices
                sysCfg.DispCfg[0].DisplayDev.U32DeviceID = DeviceOptions[0][comboDisplayDevice1.SelectedIndex];
                sysCfg.DispCfg[1].DisplayDev.U32DeviceID = DeviceOptions[1][comboDisplayDevice2.SelectedIndex];
            }
            else if (WizardFramework.operatingmode == (int)eViewType.eExtendedView)
            {   //extended mode
                sysCfg.OpMode.ViewType = eViewType.eExtendedView;
                sysCfg.OpMode.U16NActiveDevices = 2; //enforcing extended mode to atleast have 2 active devices
                sysCfg.DispCfg[0].DisplayDev.U32DeviceID = DeviceOptions[0][comboDisplayDevice1.SelectedIndex];
                sysCfg.DispCfg[1].DisplayDev.U32DeviceID = DeviceOptions[1][comboDisplayDevice2.SelectedIndex];
            }
            else if (WizardFramework.operatingmode == (int)eViewType.eSingleView)
            {   //single mode
                sysCfg.OpMode.ViewType = eViewType.eSingleView;      
                sysCfg.OpMode.U16NActiveDevices = 1; //enforcing single mode to have 1 active devices
                sysCfg.DispCfg[0].DisplayDev.U32DeviceID = DeviceOptions[0][comboDisplayDevice1.SelectedIndex];
            }

            /**********************
             * 
             * Validate configuration
             *      get new valid configuration
             * 
             * *****************/
            if (sysCfg.OpMode.IsClone)
            {
                // In clone mode the chosen mode, device count and device IDs are copied into a
                // request, bIsCfgOnly is cleared, and the request is passed to
                // ValidateAdviseConfigMode by reference.
                CDisplayConfig.CValidateAdviceCfgMode configInfo = new CDisplayConfig.CValidateAdviceCfgMode();
                configInfo.bIsCfgOnly = false;
                configInfo.InSysConfig.OpMode.ViewType = sysCfg.OpMode.ViewType;
                configInfo.InSysConfig.OpMode.U16NActiveDevices = sysCfg.OpMode.U16NActiveDevices;
                for (int i = 0; i < sysCfg.OpMode.U16NActiveDevices; i++)
                {
                    configInfo.InSysConfig.DispCfg[i].DisplayDev.U32DeviceID = sysCfg.DispCfg[i].DisplayDev.U32DeviceID;
                }
                // On success the advised resolution of the first display is copied into
                // devInfo.NativeMode; every clone display later receives that one resolution.
                if (display.ValidateAdviseConfigMode(ref configInfo))
                {
                    for (int i = 0; i < sysCfg.OpMode.U16NActiveDevices; i++)
                    {
                        devInfo.NativeMode.Assign(configInfo.OutSysConfig.DispCfg[0].Resolution);
                    }
                }

            }

            // Setup the new mode to apply by getting mode resolution data from ControlPnlSys.dll
            // Get the device information for the Native mode
            for (int i = 0; i < sysCfg.OpMode.U16NActiveDevices; i++)
            {
                // Outside clone mode, each device's own native mode is fetched into the shared
                // devInfo before its fields are copied; in clone mode devInfo keeps what
                // validation set, so both displays share it.
                if (!sysCfg.OpMode.IsClone)
                {
                    devInfo.DisplayDev.U32DeviceID = sysCfg.DispCfg[i].DisplayDev.U32DeviceID;
                    display.GetDisplayDeviceInfo(ref devInfo);
                }
                sysCfg.DispCfg[i].Resolution.U16HzRes = devInfo.NativeMode.U16HzRes;
                sysCfg.DispCfg[i].Resolution.U16VtRes = devInfo.NativeMode.U16VtRes;
                // The preferred standard is copied only for devices that report IsTV.
                if (sysCfg.DispCfg[i].DisplayDev.IsTV())
                {
                    sysCfg.DispCfg[i].Resolution.U32PreferredStandard = devInfo.NativeMode.U32PreferredStandard;
                }
                sysCfg.DispCfg[i].Resolution.U16PixelDepth = devInfo.NativeMode.U16PixelDepth;
                sysCfg.DispCfg[i].Resolution.U16RefreshRate = devInfo.NativeMode.U16RefreshRate;
                sysCfg.DispCfg[i].Resolution.BInterlaceFlag = devInfo.NativeMode.BInterlaceFlag;

                // Extended displays are laid side by side from x = 0: each display starts where
                // the previous one ends and spans its own native width and height down from the
                // top edge. Example: 1920x1080 then 1280x1024 gives 0..1920 by 0..1080 and
                // 1920..3200 by 0..1024.
                if (sysCfg.OpMode.IsExtended)
                {
                    if (i == 0)
                    {
                        sysCfg.DispCfg[0].Position.ILeft = 0;
                    }
                    else
                    {
                        sysCfg.DispCfg[i].Position.ILeft = sysCfg.DispCfg[i - 1].Position.IRight;
                    }

                    sysCfg.DispCfg[0].Position.ITop = 0;
                    sysCfg.DispCfg[i].Position.IRight =
                        sysCfg.DispCfg[i].Position.ILeft + sysCfg.DispCfg[i].Resolution.U16HzRes;
                    sysCfg.DispCfg[i].Position.IBottom =
                        sysCfg.DispCfg[0].Position.ITop + sysCfg.DispCfg[i].Resolution.U16VtRes;
                }

            }

            GCPAMainWindow.bApply_Wizard = true; //to avoid calling write to registry of all wizard pages
            //In following windows platform, the wizard will update desktop mode and clear specific setting. Perform fresh HDMI detection

            WizardFramework.IsWizardDeviceChange = true;
            // Sends the built configuration, with resolutions and, in extended mode, positions
            // filled in, after both static flags have been set.
            display.SetConfiguration(sysCfg);
        }
    }
}
