/*
 * Presents a WPF tab that edits the 3D settings object held at
 * wndParent.m_gfxFunc.m_builder.myThreeD. It maps that object's five numeric fields (basic mode,
 * texture quality, anisotropic filtering, vertex processing and vertical sync) to a slider, a
 * custom checkbox and combo boxes whose items are localized resource strings. On load,
 * InitialiseControls clones the settings into bckThreeD and fills the controls while bInitialise
 * is set, so the change handlers skip their writes, then shows the current values. Each user
 * change writes straight into the shared settings object, and any combo change also marks the
 * basic mode as custom. UpdateThreeDSettings, OnApply and OnCancel compare the live object with
 * the backup; when any field differs they set IsServiceReq to 2 and point D3DInstance at the
 * object, and OnCancel first restores a clone of the backup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.InteropServices;


namespace GfxUI
{
    /// <summary>
    /// Interaction logic for ThreeDSetting Tab.xaml
    /// </summary>
    /// 
    public partial class ThreeDSettingsTab : GfxUI.GfxTabControl
    {
        #region constants and consts
        /// <summary>
        /// The standard Win32 WM_COMMAND message code, 0x111.
        /// </summary>
        internal const int WM_COMMAND = 0x111;
        #endregion

        /// <summary>
        /// Hosted 3D control; in this class it is read only in the mouse handler below.
        /// </summary>
        private ThreeDControlHost ThreeDControl;
        private IntPtr ThreeDHwnd = IntPtr.Zero;
        
        /// <summary>
        /// Main window that owns the shared settings; InitialiseControls assigns it, and every
        /// handler reaches the settings through m_gfxFunc.m_builder.myThreeD, so they rely on
        /// InitialiseControls having set it.
        /// </summary>
        public GCPAMainWindow wndParent = null;
        /// <summary>
        /// Snapshot made by Clone, typed as object and cast back to ThreeDSettings in
        /// CompareWithBackup and OnCancel. It stays null until InitialiseControls or
        /// BackupCurrentSettings runs, and until then CompareWithBackup reports no change.
        /// </summary>
        public object bckThreeD = null;
        /// <summary>
        /// Static, so the flag is shared by every instance of this tab. While it is true, the
        /// slider and combo change handlers skip their writes, which lets InitialiseControls fill
        /// and select controls without recording those programmatic changes.
        /// </summary>
        public static bool bInitialise = false;

        #region DLLImports
        /// <summary>
        /// Win32 import that returns the handle of the named loaded module.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
        #endregion

        /// <summary>
        /// Failures in InitializeComponent are shown in a message box rather than thrown, so
        /// construction completes even when loading the XAML fails.
        /// </summary>
        public ThreeDSettingsTab()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.ToString());
            }
        }        

        /// <summary>
        /// WPF raises Loaded each time the tab enters the visual tree, so the controls are refilled
        /// and the backup is retaken on every load; errors go to the shared error box.
        /// </summary>
        private void ThreeDSettingsTab_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                InitialiseControls();
            }
            catch (Exception excep)
            {
                HelperClasses.Errors.ErrorMessageBox("Failed to load 3D settings tab", excep);
            }            
        }
            
        /// <summary>
        /// Runs setup in a fixed order: mark the settings object, snapshot it, raise bInitialise,
        /// fill labels and combo items, show the current values, lower bInitialise, then attach
        /// tooltips. Filling and selecting must happen while bInitialise is true, or clearing and
        /// reselecting combo items would run the change handlers and write into the settings.
        /// Filling must also come before DisplayCurrentValues, because selection matches against
        /// the items added here.
        /// </summary>
        public void InitialiseControls()
        {  
            try
            {
                // The cast throws if the main window is some other type, and the catch below
                // swallows that; a null MainWindow skips all setup.
                wndParent = (GCPAMainWindow)Application.Current.MainWindow;

                if (wndParent != null)
                {
                    // IsServiceReq is set to 1 here and to 2 after a detected change; D3DInstance
                    // is pointed at the settings object itself, here and at every place that sets
                    // the flag to 2.
                    wndParent.m_gfxFunc.m_builder.myThreeD.IsServiceReq = 1;
                    wndParent.m_gfxFunc.m_builder.myThreeD.D3DInstance = wndParent.m_gfxFunc.m_builder.myThreeD;

                    //Making a backup of current settings.
                    this.bckThreeD = wndParent.m_gfxFunc.m_builder.myThreeD.Clone();

                    //Needed to avoid registry updation while initialising.
                    bInitialise = true;

                    LoadBasicVal();                    

                    //Texture quality
                    grpThreeDTextureQuality.Visibility = Visibility.Collapsed;
                    // The texture quality and vertex processing groups are collapsed, and this
                    // method does not fill their combos; only anisotropic filtering and vertical
                    // sync receive items here.
                    LoadAnistropicFiltering();
                    grpThreeDVertexProcessing.Visibility = Visibility.Collapsed;
                    LoadVSync();

                    // An empty resource string hides the restore button; otherwise its enabled
                    // state comes from whether the current values already equal the defaults.
                    btnThreedRestoreDefault.Content = Utils.LoadResource("ThreeDAppRestoreDefaults");
                    if (btnThreedRestoreDefault.Content.Equals(String.Empty))
                    {
                        btnThreedRestoreDefault.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The button state depends only on the settings object, not on the
                        // controls, so it can be set before the values are displayed.
                        UpdateRestoreDefaultButton();
                    }                    

                    //Displaying current reg values in the panel.
                    DisplayCurrentValues();

                    // Cleared only after DisplayCurrentValues, so the slider and combo selections
                    // it makes are not written back by their change handlers.
                    bInitialise = false;                    

                    //Add Tool Tips
                    Initialize3DToolTips();
                }
            }
            catch (Exception )
            {
                 //Function class will take of reporting the error
            }
        }

        /// <summary>
        /// Gives each editable control help text from resources and hooks the shared MouseEnter and
        /// MouseLeave handlers that show and hide the help balloon. The handlers are added with +=,
        /// so every call to this method adds another subscription to each control.
        /// </summary>
        private void Initialize3DToolTips()
        {               
            ////Advanced settings
            HelpProvider.HelpAttachedProperties.SetHelpText(checkBoxCustom, Utils.LoadResource("TT_3D_GlobalBasic_Custom_CheckBox_IGX"));
            checkBoxCustom.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            checkBoxCustom.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);

            // Basic Settings slider
            HelpProvider.HelpAttachedProperties.SetHelpText(slider3dBasicSettings, Utils.LoadResource("TT_3D_GlobalBasic_PerfQual_Slider"));
            slider3dBasicSettings.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            slider3dBasicSettings.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);
            
            //Anisotropic filtering
            HelpProvider.HelpAttachedProperties.SetHelpText(combo3dAnistropicFiltering, Utils.LoadResource("TT_3D_Global_Anisotropic_Filter_Option_Menu"));
            combo3dAnistropicFiltering.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            combo3dAnistropicFiltering.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);
            
            //Texture Quality
            HelpProvider.HelpAttachedProperties.SetHelpText(combo3dTextureQuality, Utils.LoadResource("TT_3D_Global_Texture_Quality_Option_Menu_IGX"));
            combo3dTextureQuality.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            combo3dTextureQuality.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);
            
            //Vertex Processing
            HelpProvider.HelpAttachedProperties.SetHelpText(combo3dVertexProcessing, Utils.LoadResource("TT_3D_Global_VertextProc_Menu"));
            combo3dVertexProcessing.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            combo3dVertexProcessing.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);
            
            //Wait for V Sync
            HelpProvider.HelpAttachedProperties.SetHelpText(combo3dVerticalSync, Utils.LoadResource("TT_3D_Global_V_Sync_Flip_Option_Menu"));
            combo3dVerticalSync.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            combo3dVerticalSync.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);
                       
            // Restore Defaults
            HelpProvider.HelpAttachedProperties.SetHelpText(btnThreedRestoreDefault, Utils.LoadResource("TT_Main_Restore_Button_NoHide"));
            btnThreedRestoreDefault.MouseEnter += new MouseEventHandler(GfxUI.Utils.Enable_HelpBalloon_Handler);
            btnThreedRestoreDefault.MouseLeave += new MouseEventHandler(GfxUI.Utils.Disable_HelpBalloon_Handler);

        }

        #region loadDefaults
        /// <summary>
        /// Loads the basic slider's caption, its three tick labels and the custom option text from
        /// resources, collapsing each piece whose resource comes back empty. An empty caption hides
        /// the whole basic settings stack. An empty custom text hides the checkbox, its text, its
        /// group and the custom settings stack together.
        /// </summary>
        public void LoadBasicVal()
        {
            //label
            lbThreeDBasicSettingsSlider.Content = Utils.LoadResource("ThreeDBasicSliderLabel");
            if (lbThreeDBasicSettingsSlider.Content.Equals(String.Empty))
            {
                //If label is empty,                
                lbThreeDBasicSettingsSlider.Visibility = Visibility.Collapsed;
                stkBasicSettings.Visibility = Visibility.Collapsed;
            }

            //perf
            lbBasic_Perf.Content = Utils.LoadResource("ThreeDBasicPerf");
            if (lbBasic_Perf.Content.Equals(String.Empty))
            {
                lbBasic_Perf.Visibility = Visibility.Collapsed;
            }

            //balanced
            lbBasic_Bal.Content = Utils.LoadResource("ThreeDBasicBalanced");
            if (lbBasic_Bal.Content.Equals(String.Empty))
            {
                lbBasic_Bal.Visibility = Visibility.Collapsed;
            }

            //quality
            lbBasic_Qual.Content = Utils.LoadResource("ThreeDBasicQuality");
            if (lbBasic_Qual.Content.Equals(String.Empty))
            {
                lbBasic_Qual.Visibility = Visibility.Collapsed;
            }

            //checkbox custom
            textboxCustom.Text = Utils.LoadResource("ThreeDBasicCustom");
            if (textboxCustom.Text.Equals(""))
            {
                checkBoxCustom.Visibility = Visibility.Collapsed;
                textboxCustom.Visibility = Visibility.Collapsed;
                grpThreeDcheckBoxCustom.Visibility = Visibility.Collapsed;
                StackPanelCustomSettings.Visibility = Visibility.Collapsed;
            }           
        }

        /// <summary>
        /// Fills the texture quality combo with up to three resource strings, in performance,
        /// balanced, quality order, skipping any that are empty. The items are the strings
        /// themselves, so DisplayCurrentValues and combo3dTextureQuality_SelectionChanged convert
        /// to and from the numeric setting by comparing against the same resource keys. Clearing
        /// first stops repeated calls from duplicating items, and an empty caption collapses the
        /// label and group and leaves the combo empty.
        /// </summary>
        public void LoadTextureQuality()
        {
            lb3DAppTextureQual.Content = Utils.LoadResource("ThreeDAppTextureQual");
            combo3dTextureQuality.Items.Clear();

            //Option to hide this option
            if (lb3DAppTextureQual.Content.Equals(String.Empty))
            {
                lb3DAppTextureQual.Visibility = Visibility.Collapsed;
                grpThreeDTextureQuality.Visibility = Visibility.Collapsed;
                return;
            }

            // Each resource is loaded twice, once to test for empty and once to add, and selection
            // matching later loads it again, so all these loads must yield equal text.
            if (!(Utils.LoadResource("ThreeDAppPerformance").Equals("")))  //If empty dont show
            {
                combo3dTextureQuality.Items.Add(Utils.LoadResource("ThreeDAppPerformance"));
            }
            if (!(Utils.LoadResource("ThreeDAppBalance").Equals("")))  //If empty dont show
            {
                combo3dTextureQuality.Items.Add(Utils.LoadResource("ThreeDAppBalance"));
            }
            if (!(Utils.LoadResource("ThreeDAppQuality").Equals("")))  //If empty dont show
            {
                combo3dTextureQuality.Items.Add(Utils.LoadResource("ThreeDAppQuality"));
            }               
        }
        

        /// <summary>
        /// Anisotropic filtering version of the same pattern, with up to five items: application
        /// settings, then 2x, 4x, 8x and 16x. The ThreeDApplicationSettings text is shared with the
        /// vertex processing and vertical sync combos, so changing that resource changes all three.
        /// </summary>
        public void LoadAnistropicFiltering()
        {
            lb3DAppAnisotropicFiltering.Content = Utils.LoadResource("ThreeDAppAnisotropicFiltering");
            combo3dAnistropicFiltering.Items.Clear();

            //Option to hide this option
            if (lb3DAppAnisotropicFiltering.Content.Equals(String.Empty))
            {
                lb3DAppAnisotropicFiltering.Visibility = Visibility.Collapsed;
                grpThreeDAnisotropicFiltering.Visibility = Visibility.Collapsed;
                return;
            }

            if (!(Utils.LoadResource("ThreeDApplicationSettings").Equals("")))  //If empty dont show
            {
                combo3dAnistropicFiltering.Items.Add(Utils.LoadResource("ThreeDApplicationSettings"));
            }
            if (!(Utils.LoadResource("ThreeDApp2x").Equals("")))  //If empty dont show
            {
                combo3dAnistropicFiltering.Items.Add(Utils.LoadResource("ThreeDApp2x"));
            }
            if (!(Utils.LoadResource("ThreeDApp4x").Equals("")))  //If empty dont show
            {
                combo3dAnistropicFiltering.Items.Add(Utils.LoadResource("ThreeDApp4x"));
            }
            if (!(Utils.LoadResource("ThreeDApp8x").Equals("")))  //If empty dont show
            {
                combo3dAnistropicFiltering.Items.Add(Utils.LoadResource("ThreeDApp8x"));
            }
            if (!(Utils.LoadResource("ThreeDApp16x").Equals("")))  //If empty dont show
            {
                combo3dAnistropicFiltering.Items.Add(Utils.LoadResource("ThreeDApp16x"));
            }
        }

        /// <summary>
        /// Vertex processing version of the same pattern, adding application settings, driver
        /// choice and force software in that order.
        /// </summary>
        public void LoadVertexProcessing()
        {
            lb3DAppVertexProcessing.Content = Utils.LoadResource("ThreeDAppVertexProcessing");
            combo3dVertexProcessing.Items.Clear();
            
            //Option to hide this option
            if (lb3DAppVertexProcessing.Content.Equals(String.Empty))
            {
                lb3DAppVertexProcessing.Visibility = Visibility.Collapsed;
                grpThreeDVertexProcessing.Visibility = Visibility.Collapsed;
                return;
            }

            if (!(Utils.LoadResource("ThreeDApplicationSettings").Equals("")))  //If empty dont show
            {
                combo3dVertexProcessing.Items.Add(Utils.LoadResource("ThreeDApplicationSettings"));
            }
            if (!(Utils.LoadResource("ThreeDAppDriverChoice").Equals("")))  //If empty dont show
            {
                combo3dVertexProcessing.Items.Add(Utils.LoadResource("ThreeDAppDriverChoice"));
            }
            if (!(Utils.LoadResource("ThreeDAppForceSW").Equals("")))  //If empty dont show
            {
                combo3dVertexProcessing.Items.Add(Utils.LoadResource("ThreeDAppForceSW"));
            }                        
        }

        /// <summary>
        /// Vertical sync version of the same pattern, adding application settings, always on and
        /// always off in that order.
        /// </summary>
        public void LoadVSync()
        {
            lbAppWaitForVSync.Content = Utils.LoadResource("ThreeDAppWaitForVSync");            
            combo3dVerticalSync.Items.Clear();

            //Option to hide this option
            if (lbAppWaitForVSync.Content.Equals(String.Empty))
            {
                lbAppWaitForVSync.Visibility = Visibility.Collapsed;
                grpThreeDVSync.Visibility = Visibility.Collapsed;
                return;
            }

            if (!(Utils.LoadResource("ThreeDApplicationSettings").Equals("")))  //If empty dont show
            {
                combo3dVerticalSync.Items.Add(Utils.LoadResource("ThreeDApplicationSettings"));
            }
            if (!(Utils.LoadResource("ThreeDAppAlwaysON").Equals("")))  //If empty dont show
            {
                combo3dVerticalSync.Items.Add(Utils.LoadResource("ThreeDAppAlwaysON"));
            }
            if (!(Utils.LoadResource("ThreeDAppAlwaysOFF").Equals("")))  //If empty dont show
            {
                combo3dVerticalSync.Items.Add(Utils.LoadResource("ThreeDAppAlwaysOFF"));
            }
        }
        #endregion

        /// <summary>
        /// Pushes the five numeric fields of the settings object into the controls. Each switch
        /// maps an enum value to a slider position or to the resource string used as the combo
        /// item, and a value that matches no case leaves that control as it was. A combo selection
        /// takes effect only if the Load method for that combo added the same string, so an option
        /// hidden by an empty resource cannot be selected. When bInitialise is false, as from the
        /// visibility handler or the restore button, a selection changed here runs the matching
        /// SelectionChanged handler, which writes the value back and marks the basic mode custom.
        /// </summary>
        public void DisplayCurrentValues()
        {                         
            //Basic settings
            uint eBasicVal = wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal;
            
            switch(eBasicVal)
            {        
                case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_PERFORMANCE:
                    // The slider position is set before IsChecked because unchecking raises
                    // checkBoxCustom_Unchecked, which copies the slider value into I32BasicVal.
                    // For BALANCED the slider becomes 1 first, so the handler writes 1 back rather
                    // than the old position.
                    slider3dBasicSettings.Value = 0;
                    checkBoxCustom.IsChecked = false;
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_BALANCED:
                    slider3dBasicSettings.Value = 1;
                    checkBoxCustom.IsChecked = false;
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_QUALITY:
                    slider3dBasicSettings.Value = 2;
                    checkBoxCustom.IsChecked = false;
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM:
                    // Custom leaves the slider where it was; checking the box raises
                    // checkBoxCustom_Checked, which disables the slider and stores CUSTOM again.
                    checkBoxCustom.IsChecked = true;
                    break;
            }
            // Called here as well as in the checkbox handlers because assigning IsChecked raises
            // no event when the value does not change, and the stacks must still match the
            // checkbox.
            UpdateVisibleControls(checkBoxCustom.IsChecked.Value);

            //Texture Quality      
            uint eTextureVal = wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal;
            switch(eTextureVal)
            {        
                case (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_PERFORMANCE:
                    combo3dTextureQuality.SelectedItem = Utils.LoadResource("ThreeDAppPerformance"); 
                    break;

                 case (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_BALANCED:
                    combo3dTextureQuality.SelectedItem = Utils.LoadResource("ThreeDAppBalance");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_QUALITY:
                    combo3dTextureQuality.SelectedItem = Utils.LoadResource("ThreeDAppQuality"); 
                    break;
            }

            //Anistropic           
            uint eAnisotropicVal = wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal;
            switch(eAnisotropicVal)
            {        
                case (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_APPLICATION:
                    combo3dAnistropicFiltering.SelectedItem = Utils.LoadResource("ThreeDApplicationSettings");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_2X:
                    combo3dAnistropicFiltering.SelectedItem = Utils.LoadResource("ThreeDApp2x");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_4X:
                    combo3dAnistropicFiltering.SelectedItem = Utils.LoadResource("ThreeDApp4x"); 
                    break;
                
                case (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_8X:
                    combo3dAnistropicFiltering.SelectedItem = Utils.LoadResource("ThreeDApp8x"); 
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_16X:
                    combo3dAnistropicFiltering.SelectedItem = Utils.LoadResource("ThreeDApp16x"); 
                    break;
            }

            //Vertex processing            
            uint eVertexProcessing = wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal;
            switch(eVertexProcessing)
            {        
                case (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_APPLICATION:
                    combo3dVertexProcessing.SelectedItem = Utils.LoadResource("ThreeDApplicationSettings");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_DRIVERCHOICE:
                    combo3dVertexProcessing.SelectedItem = Utils.LoadResource("ThreeDAppDriverChoice");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_FORCESOFTWARE:
                    combo3dVertexProcessing.SelectedItem = Utils.LoadResource("ThreeDAppForceSW");
                    break;
            }

            //VSync
            uint eVSyncValue = wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal;
            switch(eVSyncValue)
            {        
                case (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_APPLICATION:
                    combo3dVerticalSync.SelectedItem = Utils.LoadResource("ThreeDApplicationSettings");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_ALWAYS:
                    combo3dVerticalSync.SelectedItem = Utils.LoadResource("ThreeDAppAlwaysON");
                    break;

                case (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_NEVER:
                    combo3dVerticalSync.SelectedItem = Utils.LoadResource("ThreeDAppAlwaysOFF");
                    break;
            }
        }

        /// <summary>
        /// Re-reads the settings into the controls each time visibility flips, in either direction,
        /// so the controls reflect the current settings object.
        /// </summary>
        void ThreeDBasic_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {            
           DisplayCurrentValues();
        }

        /// <summary>
        /// Keeps the basic slider stack and the custom settings stack mutually exclusive: exactly
        /// one is enabled, chosen by bChecked.
        /// </summary>
        private void UpdateVisibleControls(bool bChecked)
        {
            if (bChecked)
            {
                this.StackPanelCustomSettings.IsEnabled = true;
                this.stkBasicSettings.IsEnabled = false;
            }
            else
            {
                this.StackPanelCustomSettings.IsEnabled = false;
                this.stkBasicSettings.IsEnabled = true;
            }
        }

        /// <summary>
        /// Not gated by bInitialise, so the IsChecked assignments in DisplayCurrentValues also run
        /// this handler and store CUSTOM during initialisation. The slider is also disabled
        /// directly, in addition to the stack change.
        /// </summary>
        private void checkBoxCustom_Checked(object sender, RoutedEventArgs e)
        {
            this.slider3dBasicSettings.IsEnabled = false;

            UpdateVisibleControls((bool)checkBoxCustom.IsChecked);

            wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;

            UpdateThreeDSettings();
            
        }

        /// <summary>
        /// Leaving custom mode takes the basic mode from the slider position. This relies on the
        /// performance, balanced and quality enum values equalling slider positions 0, 1 and 2, as
        /// the slider handler's case labels note.
        /// </summary>
        private void checkBoxCustom_Unchecked(object sender, RoutedEventArgs e)
        {
            this.slider3dBasicSettings.IsEnabled = true;

            UpdateVisibleControls((bool)checkBoxCustom.IsChecked);

            wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)slider3dBasicSettings.Value;

            UpdateThreeDSettings();
        }


        /// <summary>
        /// Maps the slider position to a basic mode; the cast truncates the double, so 1.0 or 1.7
        /// both give BALANCED. Positions outside 0 to 2 match no case and leave I32BasicVal
        /// unchanged, but UpdateThreeDSettings still runs.
        /// </summary>
        private void slider3dBasicSettings_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!bInitialise)
            {
                switch ((uint)slider3dBasicSettings.Value)
                {
                    case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_PERFORMANCE://0
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_PERFORMANCE;
                        break;

                    case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_BALANCED://1
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_BALANCED;
                        break;

                    case (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_QUALITY://2
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_QUALITY;
                        break;
                }

                UpdateThreeDSettings();                
            }
        }

        /// <summary>
        /// Converts the selected resource string back to an enum by comparing it against each
        /// resource in turn. The first match wins, and a selection that matches none leaves
        /// I32AnisotropicVal unchanged. Any change here, even back to a default, marks the basic
        /// mode custom before the change check and the restore button refresh.
        /// </summary>
        private void combo3dAnisotropicFiltering_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInitialise)
            {
                try
                {
                    if (combo3dAnistropicFiltering.SelectedItem.Equals(Utils.LoadResource("ThreeDApplicationSettings")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_APPLICATION;

                    else if (combo3dAnistropicFiltering.SelectedItem.Equals(Utils.LoadResource("ThreeDApp2x")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_2X;

                    else if (combo3dAnistropicFiltering.SelectedItem.Equals(Utils.LoadResource("ThreeDApp4x")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_4X;

                    else if (combo3dAnistropicFiltering.SelectedItem.Equals(Utils.LoadResource("ThreeDApp8x")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_8X;

                    else if (combo3dAnistropicFiltering.SelectedItem.Equals(Utils.LoadResource("ThreeDApp16x")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal
                            = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_16X;                    

                    // Set after the branches so that every combo edit counts as custom; if the
                    // backup held a basic preset, CompareWithBackup then sees a change.
                    wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;

                    UpdateThreeDSettings();
                    UpdateRestoreDefaultButton();
                }
                catch (Exception exception)
                {
                    HelperClasses.Errors.ErrorMessageBox("Failed when 3d settings preference changed.", exception);
                }
            }
        }

        /// <summary>
        /// Vertex processing version of the same string-to-enum mapping, with the same custom
        /// marking and refresh steps.
        /// </summary>
        private void combo3dVertexProcessing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInitialise)
            {
                try
                {
                    if (combo3dVertexProcessing.SelectedItem.Equals(Utils.LoadResource("ThreeDApplicationSettings")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_APPLICATION;

                    else if (combo3dVertexProcessing.SelectedItem.Equals(Utils.LoadResource("ThreeDAppDriverChoice")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_DRIVERCHOICE;

                    else if (combo3dVertexProcessing.SelectedItem.Equals(Utils.LoadResource("ThreeDAppForceSW")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_FORCESOFTWARE;
                    
                    wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;

                    UpdateThreeDSettings();
                    UpdateRestoreDefaultButton();
                }
                catch (Exception exception)
                {
                    HelperClasses.Errors.ErrorMessageBox("Failed when 3d settings preference changed.", exception);
                }
            }
        }

        /// <summary>
        /// Vertical sync version of the handler, mapping always on to CTL_VERTICAL_SYNC_ALWAYS and
        /// always off to CTL_VERTICAL_SYNC_NEVER.
        /// </summary>
        private void combo3dVerticalSync_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInitialise)
            {
                try
                {
                    if (combo3dVerticalSync.SelectedItem.Equals(Utils.LoadResource("ThreeDApplicationSettings")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_APPLICATION;

                    else if (combo3dVerticalSync.SelectedItem.Equals(Utils.LoadResource("ThreeDAppAlwaysON")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_ALWAYS;

                    else if (combo3dVerticalSync.SelectedItem.Equals(Utils.LoadResource("ThreeDAppAlwaysOFF")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal
                            = (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_NEVER;
                    
                    wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;

                    UpdateThreeDSettings();
                    UpdateRestoreDefaultButton();
                }
                catch (Exception exception)
                {
                    HelperClasses.Errors.ErrorMessageBox("Failed when 3d settings preference changed.", exception);
                }
            }
        }

        /// <summary>
        /// Texture quality version of the handler; only LoadTextureQuality fills this combo.
        /// </summary>
        private void combo3dTextureQuality_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInitialise)
            {
                try
                {
                    if (combo3dTextureQuality.SelectedItem.Equals(Utils.LoadResource("ThreeDAppPerformance")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_PERFORMANCE;

                    else if (combo3dTextureQuality.SelectedItem.Equals(Utils.LoadResource("ThreeDAppBalance")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_BALANCED;

                    else if (combo3dTextureQuality.SelectedItem.Equals(Utils.LoadResource("ThreeDAppQuality")))
                        wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal
                            = (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_QUALITY;

                    wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;

                    UpdateThreeDSettings();
                    UpdateRestoreDefaultButton();
                }
                catch (Exception exception)
                {
                    HelperClasses.Errors.ErrorMessageBox("Failed when 3d settings preference changed.", exception);
                }
            }
        }

        /// <summary>
        /// Writes the default values straight into the settings object, then refreshes the controls
        /// and the button state. These four defaults must stay in step with the test in
        /// UpdateRestoreDefaultButton, or the button would stay enabled after a restore. Because
        /// bInitialise is false here, DisplayCurrentValues may also fire the combo handlers for
        /// selections it changes.
        /// </summary>
        private void btnThreedRestoreDefault_Click(object sender, RoutedEventArgs e)
        {              
            wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal = (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_DRIVERCHOICE;
            wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal = (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_BALANCED;
            wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal = (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_APPLICATION;
            wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal = (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_APPLICATION;
            wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal = (uint)GfxUI.GfxTabInterface.CTL_3D_BASIC.CTL_3D_BASIC_CUSTOM;
            // Set without consulting CompareWithBackup, unlike the other paths, which set it only
            // after a detected change.
            wndParent.m_gfxFunc.m_builder.myThreeD.IsServiceReq = 2;
            wndParent.m_gfxFunc.m_builder.myThreeD.D3DInstance = wndParent.m_gfxFunc.m_builder.myThreeD;
            DisplayCurrentValues();
            UpdateRestoreDefaultButton();
        }


        /// <summary>
        /// Sets the service flag only if the settings differ from the backup taken at
        /// initialisation or by BackupCurrentSettings; it does nothing when there is no difference
        /// or no backup yet.
        /// </summary>
        public void OnApply()
        {
            if (this.CompareWithBackup())
            {
                //Setting up the variable.
                wndParent.m_gfxFunc.m_builder.myThreeD.IsServiceReq = 2;
                wndParent.m_gfxFunc.m_builder.myThreeD.D3DInstance = wndParent.m_gfxFunc.m_builder.myThreeD;                
            }
        }

        /// <summary>
        /// Replaces the snapshot with a clone of the current settings, so later comparisons measure
        /// changes from this point rather than from load.
        /// </summary>
        public void BackupCurrentSettings()
        {
            this.bckThreeD = wndParent.m_gfxFunc.m_builder.myThreeD.Clone();
        }

        /// <summary>
        /// Does nothing when nothing changed. Otherwise it replaces the shared settings object with
        /// a clone of the backup, so further edits cannot alter the stored snapshot, and sets
        /// IsServiceReq to 2 as the other change paths do. It then reruns InitialiseControls, which
        /// also takes a fresh backup of the restored object.
        /// </summary>
        public void OnCancel()
        {
            if (this.CompareWithBackup())
            {
                wndParent.m_gfxFunc.m_builder.myThreeD = (ThreeDSettings)((ThreeDSettings)this.bckThreeD).Clone();

                //Setting up the Flag.
                wndParent.m_gfxFunc.m_builder.myThreeD.IsServiceReq = 2;
                wndParent.m_gfxFunc.m_builder.myThreeD.D3DInstance = wndParent.m_gfxFunc.m_builder.myThreeD;
                
                //Refresh the current panel.
                this.InitialiseControls();
            }
        }

        /// <summary>
        /// Disables the button when vertex processing, texture quality, anisotropic filtering and
        /// vertical sync all equal the values btnThreedRestoreDefault_Click writes. The basic mode
        /// is not part of the test, so changing the basic mode alone never enables the button.
        /// </summary>
        public void UpdateRestoreDefaultButton()
        {
            if (wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal == (uint)GfxUI.GfxTabInterface.CTL_VERTEX_PROCESSING.CTL_VERTEX_DRIVERCHOICE
                && wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal == (uint)GfxUI.GfxTabInterface.CTL_3D_TEXTURE_QUALITY.CTL_3D_TEXTURE_BALANCED
                && wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal == (uint)GfxUI.GfxTabInterface.CTL_ANISOTROPIC_FILTERING.CTL_ANISOTROPIC_APPLICATION
                && wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal == (uint)GfxUI.GfxTabInterface.CTL_VERTICAL_SYNC.CTL_VERTICAL_SYNC_APPLICATION
                )
            {
                this.btnThreedRestoreDefault.IsEnabled = false;
            }
            else
            {
                this.btnThreedRestoreDefault.IsEnabled = true;
            }            
        }

        /// <summary>
        /// Called after every user edit: if any of the five tracked fields now differs from the
        /// backup, it sets IsServiceReq to 2 and points D3DInstance at the settings object.
        /// Changing a value and then changing it back leaves the flag as already set, since nothing
        /// here resets it.
        /// </summary>
        public void UpdateThreeDSettings()
        {
            //1st time.
            if (this.CompareWithBackup())
            {
                //Setting up the variable.
                wndParent.m_gfxFunc.m_builder.myThreeD.IsServiceReq = 2;
                wndParent.m_gfxFunc.m_builder.myThreeD.D3DInstance = wndParent.m_gfxFunc.m_builder.myThreeD;                
            }
        }

        /// <summary>
        /// Returns true when anisotropic filtering, texture quality, vertex processing, vertical
        /// sync or basic mode differs from the backup; other fields of the settings object are not
        /// compared. With no main window or no backup it returns false, so callers treat that case
        /// as unchanged.
        /// </summary>
        private bool CompareWithBackup()
        {
            bool bChanged = false;
            ThreeDSettings bck = (ThreeDSettings)this.bckThreeD;

            if ((wndParent != null) && (bck != null))
            {
                // For example, if the backup's I32BasicVal is balanced and the user picks 4x
                // anisotropic, both I32AnisotropicVal and I32BasicVal now differ and the result is
                // true.
                if ((wndParent.m_gfxFunc.m_builder.myThreeD.I32AnisotropicVal != bck.I32AnisotropicVal)
                        || (wndParent.m_gfxFunc.m_builder.myThreeD.I32TextureQualityVal != bck.I32TextureQualityVal)
                        || (wndParent.m_gfxFunc.m_builder.myThreeD.I32VertexProcessingVal != bck.I32VertexProcessingVal)
                        || (wndParent.m_gfxFunc.m_builder.myThreeD.I32VSyncVal != bck.I32VSyncVal)
                        || (wndParent.m_gfxFunc.m_builder.myThreeD.I32BasicVal != bck.I32BasicVal)
                    )
                {
                    bChanged = true;
                }
            }

            return bChanged;
        }

        /// <summary>
        /// Only DllNotFoundException is caught, showing a generic message box and then the full
        /// exception text; other exception types propagate from the handler.
        /// </summary>
        private void border3dVideoWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _ = ThreeDControl;
            }            
            
            catch (System.DllNotFoundException excep)
            {
                MessageBox.Show("A required component could not be loaded. You may need to install the correctversion of the DirectX runtime.", "Intel(R) Graphics Properties");
                MessageBox.Show(excep.ToString());
            }
        }

        /// <summary>
        /// Matches the HwndSourceHook signature; it marks every message unhandled and returns
        /// IntPtr.Zero, so wherever it is installed, each message goes on to normal processing.
        /// </summary>
        private IntPtr MsgFilterProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            handled = false;
            return IntPtr.Zero;
        }
        
    }
}
