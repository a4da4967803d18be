/*
 * WPF tab for advanced display settings. On load it wires the left and right MCCS buttons to match
 * the flow direction, reads device data from the main window's builder and fills the HDMI
 * aspect-ratio combo box with two items. It also sets up tooltips. A five-second dispatcher timer
 * gets its tick handler in the constructor but is not started here. BackupCurrentSettings reads
 * wndParent, so it must run after the Loaded handler has set it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using GfxUI.Resources.UserControls;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for AdvancedDisplayTab.xaml
    /// </summary>
#region AdvancedDisplayTab
    public partial class AdvancedDisplayTab : GfxTabControl
    {
        public GCPAMainWindow wndParent;
        CDeviceData DeviceData;
        CAdvancedDisplaySettings bkpUpAdvancedDisplaySettings;
        List<uint> DeviceIds = new List<uint>();
        public bool bAdvDisplayInit = false;
        private Cursor currentCursor;

        DispatcherTimer RefreshTimerMCCS = new DispatcherTimer();
       

        public AdvancedDisplayTab()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AdvancedDisplayTab_Loaded);
            RefreshTimerMCCS.Interval = new TimeSpan(0, 0, 0, 5); //5 sec 
            RefreshTimerMCCS.Tick += new EventHandler(OnElapsed_RefreshTimerMCCS);
            TabItemAdvanced.Height = 0; //These tab are not seen. But we will use as run time tabs. so to save space
        }

        void AdvancedDisplayTab_Loaded(object sender, RoutedEventArgs e)
        {
            // All four handlers are removed first so that a later Loaded event does not attach
            // duplicates. Removing a handler that is not attached does nothing.
            btnMCCSBasicLeft.Click -= new RoutedEventHandler(btnMCCSLeft_Clicked);
            btnMCCSBasicLeft.Click -= new RoutedEventHandler(btnMCCSRight_Clicked);
            btnMCCSBasicRight.Click -= new RoutedEventHandler(btnMCCSLeft_Clicked);
            btnMCCSBasicRight.Click -= new RoutedEventHandler(btnMCCSRight_Clicked);
            if (this.FlowDirection == System.Windows.FlowDirection.LeftToRight)
            {
                btnMCCSBasicLeft.Click += new RoutedEventHandler(btnMCCSLeft_Clicked);
                btnMCCSBasicRight.Click += new RoutedEventHandler(btnMCCSRight_Clicked);
            }
            else
            {
                // In right-to-left layout the handlers are swapped, so each button's action
                // matches the mirrored layout.
                btnMCCSBasicLeft.Click += new RoutedEventHandler(btnMCCSRight_Clicked);
                btnMCCSBasicRight.Click += new RoutedEventHandler(btnMCCSLeft_Clicked);
            }

            try
            {
                // If the main window is not a GCPAMainWindow, this cast throws and the empty catch
                // swallows it. wndParent and DeviceData then stay unset, but tooltip setup below
                // still runs.
                wndParent = (GCPAMainWindow)System.Windows.Application.Current.MainWindow;
                DeviceData = wndParent.m_gfxFunc.m_builder.DisplaySettings.DeviceData;      
                
                lbAdvDispDeviceSelection.Content = Utils.LoadResource("AdvDispDevice");
                // An empty resource string hides both the device label and the device list group
                // box.
                if (lbAdvDispDeviceSelection.Content.Equals(""))
                {
                    lbAdvDispDeviceSelection.Visibility = Visibility.Hidden;
                    grpBoxMCCSDeviceList.Visibility = Visibility.Hidden;
                }

                List<DisplaySettingCustomComboBoxItem> cmbItems = new List<DisplaySettingCustomComboBoxItem>();
                // Index 0 of Utils.HDMIPARStrings goes with the 4:3 caption and index 1 with the
                // 16:9 caption.
                cmbItems.Add(new DisplaySettingCustomComboBoxItem(Utils.LoadResource("HDMIPAR43"), @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO4.png", GfxComboBoxItemPosition.Middle, Utils.HDMIPARStrings[0]));
                cmbItems.Add(new DisplaySettingCustomComboBoxItem(Utils.LoadResource("HDMIPAR169"), @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO3.png", GfxComboBoxItemPosition.Middle, Utils.HDMIPARStrings[1]));
                cmbBoxAdvancedHDMIPAR.ItemsSource = cmbItems;
            }
            catch (Exception)
            {
            }

            InitializeToolTipForADS();

            TabItemAdvanced.IsTabStop = false;
        }

        public void BackupCurrentSettings()
        {
            // When the builder has no advanced settings, any earlier backup is kept unchanged.
            if (wndParent.m_gfxFunc.m_builder.advancedDisplaySettings != null)
            {
                bkpUpAdvancedDisplaySettings = (CAdvancedDisplaySettings)wndParent.m_gfxFunc.m_builder.advancedDisplaySettings.Clone();
            }
        }
    }
#endregion
}
