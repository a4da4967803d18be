/*
 * Builds the display settings tab's whole control tree in code. InitializeComponent first creates
 * every control field and hooks it to handlers defined elsewhere in the partial class. It then
 * adds four pages and calls the four Build methods, which nest the controls into group boxes and
 * scrolling pages through the small static helpers at the end. The order is required: the Build
 * methods read the control fields, so they may run only after every field has been created.
 * Because handlers are hooked before the Build methods run, any layout step that changed a slider
 * value or a combo selection would already reach those handlers.
 */
using System.Drawing;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Win32;
using GfxUI.Resources.UserControls;
using System.Windows.Interop;
using System.Security.Principal;

namespace GfxUI
{
    /// <summary>
    /// Interaction logic for DisplaySettingsTab.xaml
    /// </summary>
    public partial class DisplaySettingsTab : GfxTabControl
    {
        #region DEVICE DEFINITION
        private enum DisplayIndex //generic index values we'll use in the comboboxes for multiple connections
        {
            /// <summary>
            /// The members take the implicit values 0 to 4 in declaration order, so PRIMARY_DEVICE
            /// is 0 and UNKNOWN_DEVICE is 4.
            /// </summary>
            PRIMARY_DEVICE,
            SECONDARY_DEVICE,
            THIRD_DEVICE,
            FOURTH_DEVICE,
            UNKNOWN_DEVICE
        }
        #endregion

        #region Composite Objects
        /// <summary>
        /// The values start at 1, so default(MonitorState), which is 0, matches none of the named
        /// members.
        /// </summary>
        public enum MonitorState { STANDARD = 1, HOVER = 2, SELECTED_FOCUS = 3, SELECTED_IDLE = 4, PRESSED = 5, INVALID = 6 };

        /// <summary>
        /// NumColors equals the number of entries before it (All, Red, Green and Blue give 4), so
        /// it can serve as a count or array length. It is not a colour itself.
        /// </summary>
        public enum EnumUIColorIndex
        {
            All = 0,
            Red = 1,
            Green = 2,
            Blue = 3,
            NumColors = 4
        }
        #endregion

        #region Data
        public GCPAMainWindow wndParent;
        DisplaySettings dspSettings;
        CDeviceData DeviceData;
        CResolutionData ResolutionData;
        CRotationScalingData RotationScalingData;
        CColorData colorData;
        CCustomModes CustomModeData;
        CResolution Resolution;
        CRotationScaling RotationScaling;
        CColor instanceColor;
        CColorData LastcolorData;
        object backupColorData;
        public GfxUI.ColorPreview.ColorPreviewWindow wndColorPreview;
        System.Collections.Generic.List<ushort> ColorDepthOptions = new System.Collections.Generic.List<ushort>();
        System.Collections.Generic.List<ushort> ActiveDeviceOptions = new System.Collections.Generic.List<ushort>();
        /// <summary>
        /// The array holds exactly four separate lists, so only indexes 0 to 3 are valid. The first
        /// four DisplayIndex values fit, but UNKNOWN_DEVICE (4) used as an index would throw
        /// IndexOutOfRangeException.
        /// </summary>
        System.Collections.Generic.List<uint>[] DeviceOptions = { new System.Collections.Generic.List<uint>(), new System.Collections.Generic.List<uint>(), new System.Collections.Generic.List<uint>(), new System.Collections.Generic.List<uint>() };
        System.Collections.Generic.List<uint> OpModeOptions = new System.Collections.Generic.List<uint>();
        bool IsInternalUpdate;
        bool IsCMUpdateInprogress;
        bool bSkipUpdate;
        bool bIsInit;
        bool m_displayGammaRampChangeEnabled;
        ProfilesSelector profileSelector;
        string LastSelectedDisplayProfileName;
        string LastAppliedDisplayProfileName;
        GfxUI.MonitorLayout.MonitorControl[] adap1Monitors;
        System.Collections.Generic.List<GfxUI.MonitorLayout.MonitorControl> AttachedMonitorList = new System.Collections.Generic.List<GfxUI.MonitorLayout.MonitorControl>();
        double ScaleFactor = 1.0;
        System.Windows.Point origin;
        #endregion

        /// <summary>
        /// Loaded is subscribed only after the controls exist. WPF raises Loaded once the tab joins
        /// a visual tree, which is later than construction, so the handler always finds a fully
        /// built tree.
        /// </summary>
        public DisplaySettingsTab()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DisplaySettingsTab_Loaded);
        }

        #region Layout
        /// <summary>
        /// These fields are null until InitializeComponent assigns them. The Build methods and the
        /// handlers hooked in InitializeComponent all depend on that assignment having happened
        /// first.
        /// </summary>
        internal TabItem TabItemGeneralSettings;
        internal GroupBox GBlbDisplayDevice;
        internal Label lbDisplayDevice;
        internal ComboBox comboDisplayDeviceSelector;
        internal GroupBox GBlbDisplayResolution;
        internal Label lbDisplayResolution;
        internal ComboBox comboResolutions;
        internal GroupBox GBlbDisplayColorDepth;
        internal Label lbDisplayColorDepth;
        internal ComboBox comboColorDepth;
        internal GroupBox GBlblRefreshRate;
        internal Label lblRefreshRate;
        internal ComboBox comboRefreshRate;
        internal GroupBox grpMBM;
        internal CheckBox chkMBM;
        internal GroupBox grpRotation;
        internal Label lblRotation;
        internal DisplaySettingComboBox comboRotation;
        internal GroupBox grpScaling;
        internal Grid StkpanelScaling;
        internal Label lblScaling;
        internal DisplaySettingComboBox comboScaling;
        internal StackPanel StkpanelTVFullScreen;
        internal CheckBox chkTVFullScreen;
        internal GroupBox grpCustomScaling;
        internal Label labelHorizontalScaling;
        internal Slider sliderHorizontalScaling;
        internal Label labelVerticalScaling;
        internal Slider sliderVerticalScaling;
        internal System.Windows.Shapes.Rectangle ScalingSeperator;
        internal Label textboxSliderHorizontalScaling;
        internal Label textboxSliderVerticalScaling;

        internal TabItem TabItemColorTonalSettings;
        internal GroupBox GBlblColorDevice;
        internal Label lblColorDevice;
        internal ComboBox comboColorDeviceSelector;
        internal DockPanel stackPanelColorRestoreDefaults;
        internal CheckBox chkColorPreview;
        internal TextBlock textboxColorPreview;
        internal Button btnColorRestoreDefaults;
        internal GroupBox GBlblColorSelect;
        internal Label lblColorSelect;
        internal ComboBox comboRGBSelector;
        internal GroupBox groupBoxcolorFeatures;
        internal Label lblColorBrightness;
        internal Slider sliderDisplayBrightness;
        internal Label lblColorContrast;
        internal Slider sliderDisplayContrast;
        internal Label lblColorGamma;
        internal Slider sliderDisplayGamma;
        internal Label lblColorHue;
        internal Slider sliderDisplayHue;
        internal Label lblColorSaturation;
        internal Slider sliderDisplaySaturation;
        internal Label textboxDisplayBrightnessValue;
        internal Label textboxDisplayContrastValue;
        internal Label textboxDisplayGammaValue;
        internal Label textboxDisplayHueValue;
        internal Label textboxDisplaySaturation;
        internal GroupBox grpCP;
        internal Label lbColorProcessing;
        internal Slider sliderColorProcessing;
        internal Label lbCP_Accurate;
        internal Label lbCP_Full;
        internal GroupBox grpxvYCC;
        internal CheckBox chkxvYCC;
        internal TextBlock textboxxvYCC;
        internal GroupBox groupBoxcolorUSB;
        internal Label labelUSBDeviceMessage;

        /// <summary>
        /// This page is declared after the colour page but is added to Items second, ahead of it.
        /// The Items order, not the declaration order, decides its position.
        /// </summary>
        internal TabItem TabItemDisplayDevices;
        internal GroupBox grpDevicesOpMode;
        internal Label lblDevicesOpMode;
        internal DisplaySettingComboBox comboDisplayOpMode;
        internal GroupBox grpActiveDisplay;
        internal Label lblActiveDisplays;
        internal ComboBox cmbActiveDevices;
        internal GroupBox grpPrimaryDevice;
        internal Label lblPrimaryDevice;
        internal ComboBox comboPrimaryDevice;
        internal GroupBox grpSecondaryDevice;
        internal Label lblSecondaryDevice;
        internal ComboBox comboSecondaryDevice;
        internal GroupBox grpThirdDevice;
        internal Label lblThirdDevice;
        internal ComboBox comboThirdDevice;
        internal GroupBox grpFourthDevice;
        internal Label lblFourthDevice;
        internal ComboBox comboFourthDevice;
        internal GroupBox grpFifthDevice;
        internal Label lblFifthDevice;
        internal ComboBox comboFifthDevice;
        internal GroupBox grpSixthDevice;
        internal Label lblSixthDevice;
        internal ComboBox comboSixthDevice;
        internal GroupBox grpImageViewer;
        internal System.Windows.Controls.Image imgDisplay;
        internal GroupBox grpPositionBox;
        internal Label lblPositioning;
        internal Button btnRemoteDesktopPreview;
        internal Canvas canvasMonitorLayout;

        internal TabItem TabItemCustomMode;
        internal GroupBox GBlblAddCustomMode;
        internal Label lblAddCustomMode;
        internal GroupBox GBlblCustomModeDevice;
        internal Label lblCustomModeDevice;
        internal ComboBox comboCustomMode;
        internal RadioButton radioCustomModeBasic;
        internal RadioButton radioCustomModeAdvanced;
        internal StackPanel stackPanelCustomModeBasic;
        internal GroupBox GBCustomModeWidthandHeight;
        internal Label lblBasicActiveWidth;
        internal TextBox textboxCustomModeBasicActiveHorizontalPixels;
        internal Label lblBasicActiveHeight;
        internal TextBox textboxCustomModeBasicActiveVerticalLines;
        internal GroupBox GBrrAndColorDepth;
        internal Label lblCustomModeRR;
        internal TextBox textboxCustomModeBasicRefreshRate;
        internal Label labelCustomModeColorDepth;
        internal ComboBox comboCustomModeBasicColorDepth;
        internal GroupBox stplBasicScanMode;
        internal CheckBox chkInterlaced;
        internal Label lblCustomModeInterlaced;
        internal GroupBox grpUnderscale;
        internal Label lblCustomModeUnderscan;
        internal Slider sliderUnderScan;
        internal GroupBox stplTimingSelector;
        internal Label labelTimingSelector;
        internal ComboBox comboTimingStandard;
        internal GroupBox GBlblResultingMode;
        internal Label labelResultingMode;
        internal GroupBox GBCustomModebtnAddBasic;
        internal Button btnAddBasicCustomMode;
        internal StackPanel stackPanelCustomModeAdvanced;
        internal GroupBox GBCustomModePixelClkandColorDepth;
        internal Label lblPixelClock;
        internal TextBox textboxCustomModeAdvPixelClock;
        internal Label labelCustomModeAdvColorDepth;
        internal ComboBox comboCustomModeAdvColorDepth;
        internal GroupBox GBCustomModeHorizontalandVertical;
        internal Label lblHorizontal;
        internal Label lblVertical;
        internal GroupBox GBCustomModeFrontPorch;
        internal Label lblHFrontPorch;
        internal TextBox textboxCustomModeHorFrontPorch;
        internal TextBox textboxCustomModeVerFrontPorch;
        internal GroupBox GBCustomModeBackPorch;
        internal Label lblHBackPorch;
        internal TextBox textboxCustomModeHorBackPorch;
        internal TextBox textboxCustomModeVerBackPorch;
        internal GroupBox GBCustomModeSyncWidth;
        internal Label lblHSyncWidth;
        internal TextBox textboxCustomModeHorSyncWidth;
        internal TextBox textboxCustomModeVerSyncWidth;
        internal GroupBox GBCustomModeActive;
        internal Label lblHActive;
        internal TextBox textboxCustomModeHorActive;
        internal TextBox textboxCustomModeVerActive;
        internal GroupBox GBCustomModeSyncPolarity;
        internal Label lblHSyncPolarity;
        internal ComboBox comboCustomHorpolarity;
        internal ComboBox comboCustomVerpolarity;
        internal GroupBox GBCustomModeScanRate;
        internal Label lblHScanRate;
        internal TextBox textboxCustomModeHorScanRate;
        internal TextBox textboxCustomModeVerScanRate;
        internal GroupBox GBCustomModeTotal;
        internal Label lblHTotal;
        internal TextBox textboxCustomModeHorTotal;
        internal TextBox textboxCustomModeVerTotal;
        internal GroupBox GBCustomModeAdvInterlaced;
        internal StackPanel stplAdvScanMode;
        internal CheckBox chkAdvInterlaced;
        internal Label lblCustomModeAdvInterlaced;
        internal Button btnAddAdvacedCustomMode;
        internal GroupBox GBlblRemoveCustomMode;
        internal Label lblRemoveCustomMode;
        internal GroupBox GBbtnRemoveCustomMode;
        internal ComboBox comboRemoveMode;
        internal Button btnRemoveCustomMode;

        internal TabItem TabItemAdvancedPlaceHolder;

        /// <summary>
        /// Each call creates fresh controls and adds four more pages to Items, so the constructor's
        /// single call is what keeps the tab set at four pages. The rotation, scaling,
        /// operating-mode and canvas handlers are hooked after all pages' controls exist. The pages
        /// are added to Items before their content is built, which is harmless because the Build
        /// methods only fill in TabItem.Content.
        /// </summary>
        public void InitializeComponent()
        {
            // General settings
            TabItemGeneralSettings = new TabItem();
            GBlbDisplayDevice = new GroupBox();
            lbDisplayDevice = new Label();
            comboDisplayDeviceSelector = new ComboBox();
            comboDisplayDeviceSelector.SelectionChanged += comboDisplayDeviceSelectorSelectionChanged;
            GBlbDisplayResolution = new GroupBox();
            lbDisplayResolution = new Label();
            comboResolutions = new ComboBox();
            comboResolutions.SelectionChanged += comboResolutionsSelectionChanged;
            GBlbDisplayColorDepth = new GroupBox();
            lbDisplayColorDepth = new Label();
            comboColorDepth = new ComboBox();
            comboColorDepth.SelectionChanged += comboColorDepthSelectionChanged;
            GBlblRefreshRate = new GroupBox();
            lblRefreshRate = new Label();
            comboRefreshRate = new ComboBox();
            comboRefreshRate.SelectionChanged += comboRefreshRateSelectionChanged;
            grpMBM = new GroupBox();
            chkMBM = new CheckBox();
            chkMBM.Click += chkMBMClicked;
            grpRotation = new GroupBox();
            lblRotation = new Label();
            comboRotation = new DisplaySettingComboBox();
            grpScaling = new GroupBox();
            StkpanelScaling = new Grid();
            lblScaling = new Label();
            comboScaling = new DisplaySettingComboBox();
            StkpanelTVFullScreen = new StackPanel();
            chkTVFullScreen = new CheckBox();
            chkTVFullScreen.Checked += checkboxTVFullScreen_Checked;
            chkTVFullScreen.Unchecked += checkboxTVFullScreen_Unchecked;
            grpCustomScaling = new GroupBox();
            labelHorizontalScaling = new Label();
            sliderHorizontalScaling = new Slider();
            sliderHorizontalScaling.ValueChanged += sliderHScaling_ValueChanged;
            labelVerticalScaling = new Label();
            sliderVerticalScaling = new Slider();
            sliderVerticalScaling.ValueChanged += sliderVScaling_ValueChanged;
            ScalingSeperator = new System.Windows.Shapes.Rectangle();
            textboxSliderHorizontalScaling = new Label();
            textboxSliderVerticalScaling = new Label();

            // Color settings
            TabItemColorTonalSettings = new TabItem();
            GBlblColorDevice = new GroupBox();
            lblColorDevice = new Label();
            comboColorDeviceSelector = new ComboBox();
            comboColorDeviceSelector.SelectionChanged += comboColorDevice_SelectionChanged;
            stackPanelColorRestoreDefaults = new DockPanel();
            chkColorPreview = new CheckBox();
            chkColorPreview.Click += chkColorPreviewClicked;
            textboxColorPreview = new TextBlock();
            btnColorRestoreDefaults = new Button();
            btnColorRestoreDefaults.Click += btnColorRestoreDefaults_Click;
            GBlblColorSelect = new GroupBox();
            lblColorSelect = new Label();
            comboRGBSelector = new ComboBox();
            comboRGBSelector.SelectionChanged += comboRGBSelector_SelectionChanged;
            groupBoxcolorFeatures = new GroupBox();
            lblColorBrightness = new Label();
            sliderDisplayBrightness = new Slider();
            sliderDisplayBrightness.ValueChanged += sliderDisplayBrightness_ValueChanged;
            lblColorContrast = new Label();
            sliderDisplayContrast = new Slider();
            sliderDisplayContrast.ValueChanged += sliderDisplayContrast_ValueChanged;
            lblColorGamma = new Label();
            sliderDisplayGamma = new Slider();
            sliderDisplayGamma.ValueChanged += sliderDisplayGamma_ValueChanged;
            lblColorHue = new Label();
            sliderDisplayHue = new Slider();
            sliderDisplayHue.ValueChanged += sliderDisplayHue_ValueChanged;
            lblColorSaturation = new Label();
            sliderDisplaySaturation = new Slider();
            sliderDisplaySaturation.ValueChanged += sliderDisplaySaturation_ValueChanged;
            textboxDisplayBrightnessValue = new Label();
            textboxDisplayContrastValue = new Label();
            textboxDisplayGammaValue = new Label();
            textboxDisplayHueValue = new Label();
            textboxDisplaySaturation = new Label();
            grpCP = new GroupBox();
            lbColorProcessing = new Label();
            sliderColorProcessing = new Slider();
            sliderColorProcessing.ValueChanged += sliderColorProcessing_ValueChanged;
            lbCP_Accurate = new Label();
            lbCP_Full = new Label();
            grpxvYCC = new GroupBox();
            chkxvYCC = new CheckBox();
            chkxvYCC.Click += chkxvYCCClicked;
            textboxxvYCC = new TextBlock();
            groupBoxcolorUSB = new GroupBox();
            labelUSBDeviceMessage = new Label();

            // Display devices
            TabItemDisplayDevices = new TabItem();
            grpDevicesOpMode = new GroupBox();
            lblDevicesOpMode = new Label();
            comboDisplayOpMode = new DisplaySettingComboBox();
            grpActiveDisplay = new GroupBox();
            lblActiveDisplays = new Label();
            cmbActiveDevices = new ComboBox();
            cmbActiveDevices.SelectionChanged += cmbActiveDevicesSelectionChanged;
            grpPrimaryDevice = new GroupBox();
            lblPrimaryDevice = new Label();
            comboPrimaryDevice = new ComboBox();
            comboPrimaryDevice.SelectionChanged += comboPrimaryDevice_SelectionChanged;
            grpSecondaryDevice = new GroupBox();
            lblSecondaryDevice = new Label();
            comboSecondaryDevice = new ComboBox();
            comboSecondaryDevice.SelectionChanged += comboSecondaryDevice_SelectionChanged;
            grpThirdDevice = new GroupBox();
            lblThirdDevice = new Label();
            comboThirdDevice = new ComboBox();
            comboThirdDevice.SelectionChanged += comboThirdDevice_SelectionChanged;
            grpFourthDevice = new GroupBox();
            lblFourthDevice = new Label();
            comboFourthDevice = new ComboBox();
            comboFourthDevice.SelectionChanged += comboFourthDevice_SelectionChanged;
            grpFifthDevice = new GroupBox();
            lblFifthDevice = new Label();
            comboFifthDevice = new ComboBox();
            grpSixthDevice = new GroupBox();
            lblSixthDevice = new Label();
            comboSixthDevice = new ComboBox();
            grpImageViewer = new GroupBox();
            imgDisplay = new System.Windows.Controls.Image();
            grpPositionBox = new GroupBox();
            lblPositioning = new Label();
            btnRemoteDesktopPreview = new Button();
            canvasMonitorLayout = new Canvas();

            // Custom modes
            TabItemCustomMode = new TabItem();
            GBlblAddCustomMode = new GroupBox();
            lblAddCustomMode = new Label();
            GBlblCustomModeDevice = new GroupBox();
            lblCustomModeDevice = new Label();
            comboCustomMode = new ComboBox();
            comboCustomMode.SelectionChanged += comboCustomMode_SelectionChanged;
            radioCustomModeBasic = new RadioButton();
            radioCustomModeBasic.Checked += radioCustomModeBasic_Checked;
            radioCustomModeAdvanced = new RadioButton();
            radioCustomModeAdvanced.Checked += radioCustomModeAdvanced_Checked;
            stackPanelCustomModeBasic = new StackPanel();
            GBCustomModeWidthandHeight = new GroupBox();
            lblBasicActiveWidth = new Label();
            textboxCustomModeBasicActiveHorizontalPixels = new TextBox();
            textboxCustomModeBasicActiveHorizontalPixels.TextChanged += BasicTextChanged;
            lblBasicActiveHeight = new Label();
            textboxCustomModeBasicActiveVerticalLines = new TextBox();
            textboxCustomModeBasicActiveVerticalLines.TextChanged += BasicTextChanged;
            GBrrAndColorDepth = new GroupBox();
            lblCustomModeRR = new Label();
            textboxCustomModeBasicRefreshRate = new TextBox();
            textboxCustomModeBasicRefreshRate.TextChanged += BasicTextChanged;
            labelCustomModeColorDepth = new Label();
            comboCustomModeBasicColorDepth = new ComboBox();
            comboCustomModeBasicColorDepth.SelectionChanged += comboBasicColor_SelectionChanged;
            stplBasicScanMode = new GroupBox();
            chkInterlaced = new CheckBox();
            chkInterlaced.Checked += checkboxBasic_CustomInterlaced_Checked;
            chkInterlaced.Unchecked += checkboxBasic_CustomInterlaced_Unchecked;
            lblCustomModeInterlaced = new Label();
            grpUnderscale = new GroupBox();
            lblCustomModeUnderscan = new Label();
            sliderUnderScan = new Slider();
            sliderUnderScan.ValueChanged += sliderUnderscan_ValueChanged;
            stplTimingSelector = new GroupBox();
            labelTimingSelector = new Label();
            comboTimingStandard = new ComboBox();
            comboTimingStandard.SelectionChanged += comboTimingStandard_SelectionChanged;
            GBlblResultingMode = new GroupBox();
            labelResultingMode = new Label();
            GBCustomModebtnAddBasic = new GroupBox();
            btnAddBasicCustomMode = new Button();
            btnAddBasicCustomMode.Click += btnAddBasicMode_Click;
            stackPanelCustomModeAdvanced = new StackPanel();
            GBCustomModePixelClkandColorDepth = new GroupBox();
            lblPixelClock = new Label();
            textboxCustomModeAdvPixelClock = new TextBox();
            labelCustomModeAdvColorDepth = new Label();
            comboCustomModeAdvColorDepth = new ComboBox();
            comboCustomModeAdvColorDepth.SelectionChanged += comboAdvColor_SelectionChanged;
            GBCustomModeHorizontalandVertical = new GroupBox();
            lblHorizontal = new Label();
            lblVertical = new Label();
            GBCustomModeFrontPorch = new GroupBox();
            lblHFrontPorch = new Label();
            textboxCustomModeHorFrontPorch = new TextBox();
            textboxCustomModeHorFrontPorch.TextChanged += AdvTextChanged;
            textboxCustomModeVerFrontPorch = new TextBox();
            textboxCustomModeVerFrontPorch.TextChanged += AdvTextChanged;
            GBCustomModeBackPorch = new GroupBox();
            lblHBackPorch = new Label();
            textboxCustomModeHorBackPorch = new TextBox();
            textboxCustomModeHorBackPorch.TextChanged += AdvTextChanged;
            textboxCustomModeVerBackPorch = new TextBox();
            textboxCustomModeVerBackPorch.TextChanged += AdvTextChanged;
            GBCustomModeSyncWidth = new GroupBox();
            lblHSyncWidth = new Label();
            textboxCustomModeHorSyncWidth = new TextBox();
            textboxCustomModeHorSyncWidth.TextChanged += AdvTextChanged;
            textboxCustomModeVerSyncWidth = new TextBox();
            textboxCustomModeVerSyncWidth.TextChanged += AdvTextChanged;
            GBCustomModeActive = new GroupBox();
            lblHActive = new Label();
            textboxCustomModeHorActive = new TextBox();
            textboxCustomModeHorActive.TextChanged += AdvTextChanged;
            textboxCustomModeVerActive = new TextBox();
            textboxCustomModeVerActive.TextChanged += AdvTextChanged;
            GBCustomModeSyncPolarity = new GroupBox();
            lblHSyncPolarity = new Label();
            comboCustomHorpolarity = new ComboBox();
            comboCustomVerpolarity = new ComboBox();
            GBCustomModeScanRate = new GroupBox();
            lblHScanRate = new Label();
            textboxCustomModeHorScanRate = new TextBox();
            textboxCustomModeVerScanRate = new TextBox();
            textboxCustomModeVerScanRate.TextChanged += AdvTextChanged;
            GBCustomModeTotal = new GroupBox();
            lblHTotal = new Label();
            textboxCustomModeHorTotal = new TextBox();
            textboxCustomModeVerTotal = new TextBox();
            GBCustomModeAdvInterlaced = new GroupBox();
            stplAdvScanMode = new StackPanel();
            chkAdvInterlaced = new CheckBox();
            lblCustomModeAdvInterlaced = new Label();
            btnAddAdvacedCustomMode = new Button();
            btnAddAdvacedCustomMode.Click += btnAddAdvMode_Click;
            GBlblRemoveCustomMode = new GroupBox();
            lblRemoveCustomMode = new Label();
            GBbtnRemoveCustomMode = new GroupBox();
            comboRemoveMode = new ComboBox();
            comboRemoveMode.SelectionChanged += comboRemoveMode_SelectionChanged;
            btnRemoveCustomMode = new Button();
            btnRemoveCustomMode.Click += btnRemoveMode_Click;

            // Advanced
            TabItemAdvancedPlaceHolder = new TabItem();

            comboDisplayOpMode.SelectionChanged += comboDisplayOpModeSelectionChanged;
            comboRotation.SelectionChanged += comboRotationSelectionChanged;
            comboScaling.SelectionChanged += comboScalingSelectionChanged;
            canvasMonitorLayout.SizeChanged += PositionWindow_SizeChanged;

            // Pages in the order of the main window's display sub-tabs (Tag 0 to 3).
            Items.Add(TabItemGeneralSettings);
            Items.Add(TabItemDisplayDevices);
            Items.Add(TabItemColorTonalSettings);
            Items.Add(TabItemCustomMode);
            BuildGeneralSettings();
            BuildDisplayDevices();
            BuildColorSettings();
            BuildCustomModes();
        }

        /// <summary>
        /// Each group box receives a vertical stack with a caption label above its selector, so the
        /// caption always sits on top.
        /// </summary>
        private void BuildGeneralSettings()
        {
            GBlbDisplayDevice.Content = Stack(Orientation.Vertical, lbDisplayDevice, comboDisplayDeviceSelector);
            GBlbDisplayResolution.Content = Stack(Orientation.Vertical, lbDisplayResolution, comboResolutions);
            GBlbDisplayColorDepth.Content = Stack(Orientation.Vertical, lbDisplayColorDepth, comboColorDepth);
            GBlblRefreshRate.Content = Stack(Orientation.Vertical, lblRefreshRate, comboRefreshRate);
            grpMBM.Content = chkMBM;
            grpRotation.Content = Stack(Orientation.Vertical, lblRotation, comboRotation);
            StkpanelTVFullScreen.Children.Add(chkTVFullScreen);
            // The TV full-screen panel is the third child of the same vertical stack, so its check
            // box appears directly under the scaling combo inside the single-child grid.
            StkpanelScaling.Children.Add(Stack(Orientation.Vertical, lblScaling, comboScaling, StkpanelTVFullScreen));
            grpScaling.Content = StkpanelScaling;
            // The separator is a one-pixel gray rectangle placed between the horizontal and
            // vertical slider rows. Its width comes from the stack that holds it.
            ScalingSeperator.Height = 1;
            ScalingSeperator.Fill = System.Windows.Media.Brushes.Gray;
            // Format "0" shows the bound slider value rounded to a whole number. For example, a
            // horizontal value of 12.6 is displayed as 13, while the slider itself keeps 12.6.
            grpCustomScaling.Content = Stack(Orientation.Vertical,
                SliderRow(labelHorizontalScaling, sliderHorizontalScaling, textboxSliderHorizontalScaling, "0"),
                ScalingSeperator,
                SliderRow(labelVerticalScaling, sliderVerticalScaling, textboxSliderVerticalScaling, "0"));
            // Page stacks the groups top to bottom in this exact argument order.
            TabItemGeneralSettings.Content = Page(GBlbDisplayDevice, GBlbDisplayResolution, GBlbDisplayColorDepth, GBlblRefreshRate, grpMBM, grpRotation, grpScaling, grpCustomScaling);
        }

        private void BuildDisplayDevices()
        {
            grpDevicesOpMode.Content = Stack(Orientation.Vertical, lblDevicesOpMode, comboDisplayOpMode);
            grpActiveDisplay.Content = Stack(Orientation.Vertical, lblActiveDisplays, cmbActiveDevices);
            grpPrimaryDevice.Content = Stack(Orientation.Vertical, lblPrimaryDevice, comboPrimaryDevice);
            grpSecondaryDevice.Content = Stack(Orientation.Vertical, lblSecondaryDevice, comboSecondaryDevice);
            grpThirdDevice.Content = Stack(Orientation.Vertical, lblThirdDevice, comboThirdDevice);
            grpFourthDevice.Content = Stack(Orientation.Vertical, lblFourthDevice, comboFourthDevice);
            grpFifthDevice.Content = Stack(Orientation.Vertical, lblFifthDevice, comboFifthDevice);
            grpSixthDevice.Content = Stack(Orientation.Vertical, lblSixthDevice, comboSixthDevice);
            grpImageViewer.Content = imgDisplay;
            // Collapsed, unlike Hidden, takes no layout space, so the positioning group moves up
            // directly under the sixth device group.
            grpImageViewer.Visibility = Visibility.Collapsed;
            // Remote desktop preview is off in this version (InitRDPButton).
            btnRemoteDesktopPreview.Visibility = Visibility.Collapsed;
            // Only the height is fixed at 200. The width follows the page, so after the first
            // layout it is mainly width changes that raise the canvas SizeChanged handler hooked
            // in InitializeComponent.
            canvasMonitorLayout.Height = 200;
            // Monitor controls placed partly outside the 200-high area are cut off at the canvas
            // edge instead of being drawn over neighbouring groups.
            canvasMonitorLayout.ClipToBounds = true;
            // The collapsed button still sits between the caption and the canvas, so showing it
            // again would push the canvas down without any other change.
            grpPositionBox.Content = Stack(Orientation.Vertical, lblPositioning, btnRemoteDesktopPreview, canvasMonitorLayout);
            TabItemDisplayDevices.Content = Page(grpDevicesOpMode, grpActiveDisplay, grpPrimaryDevice, grpSecondaryDevice, grpThirdDevice, grpFourthDevice, grpFifthDevice, grpSixthDevice, grpImageViewer, grpPositionBox);
        }

        private void BuildColorSettings()
        {
            GBlblColorDevice.Content = Stack(Orientation.Vertical, lblColorDevice, comboColorDeviceSelector);
            // The dock must be set on the button before it is added. A DockPanel fills its
            // remaining space with its last child by default, so the button must come first for
            // the preview check box and text to take the space to its left.
            DockPanel.SetDock(btnColorRestoreDefaults, Dock.Right);
            stackPanelColorRestoreDefaults.Children.Add(btnColorRestoreDefaults);
            stackPanelColorRestoreDefaults.Children.Add(Stack(Orientation.Horizontal, chkColorPreview, textboxColorPreview));
            GBlblColorSelect.Content = Stack(Orientation.Vertical, lblColorSelect, comboRGBSelector);
            // Each row binds its value label to its slider. Gamma alone uses "0.00", so 1.234
            // shows as 1.23, while the other four rows round to whole numbers.
            groupBoxcolorFeatures.Content = Stack(Orientation.Vertical,
                SliderRow(lblColorBrightness, sliderDisplayBrightness, textboxDisplayBrightnessValue, "0"),
                SliderRow(lblColorContrast, sliderDisplayContrast, textboxDisplayContrastValue, "0"),
                SliderRow(lblColorGamma, sliderDisplayGamma, textboxDisplayGammaValue, "0.00"),
                SliderRow(lblColorHue, sliderDisplayHue, textboxDisplayHueValue, "0"),
                SliderRow(lblColorSaturation, sliderDisplaySaturation, textboxDisplaySaturation, "0"));
            // Gamut expansion levels are whole steps; the top of the range turns it off.
            sliderColorProcessing.Minimum = 0;
            // With no explicit tick list, snapping follows the default TickFrequency of 1, which
            // gives eleven positions from 0 to 10.
            sliderColorProcessing.Maximum = 10;
            sliderColorProcessing.IsSnapToTickEnabled = true;
            // As with the restore button, the right-docked label is added first. That puts
            // lbCP_Full at the right end under the maximum, and lets lbCP_Accurate fill the left
            // side under the minimum.
            DockPanel.SetDock(lbCP_Full, Dock.Right);
            var processingLabels = new DockPanel();
            processingLabels.Children.Add(lbCP_Full);
            processingLabels.Children.Add(lbCP_Accurate);
            grpCP.Content = Stack(Orientation.Vertical, lbColorProcessing, sliderColorProcessing, processingLabels);
            grpxvYCC.Content = Stack(Orientation.Horizontal, chkxvYCC, textboxxvYCC);
            groupBoxcolorUSB.Content = labelUSBDeviceMessage;
            TabItemColorTonalSettings.Content = Page(GBlblColorDevice, stackPanelColorRestoreDefaults, GBlblColorSelect, groupBoxcolorFeatures, grpCP, grpxvYCC, groupBoxcolorUSB);
        }

        /// <summary>
        /// The basic and advanced panels both go onto the page, one after the other. This method
        /// sets no visibility for either panel.
        /// </summary>
        private void BuildCustomModes()
        {
            GBlblAddCustomMode.Content = lblAddCustomMode;
            // Both radio buttons share one parent StackPanel and have no GroupName, so WPF treats
            // them as one group. Checking one unchecks the other, which raises its own Checked
            // handler.
            GBlblCustomModeDevice.Content = Stack(Orientation.Vertical, lblCustomModeDevice, comboCustomMode, Stack(Orientation.Horizontal, radioCustomModeBasic, radioCustomModeAdvanced));

            GBCustomModeWidthandHeight.Content = Stack(Orientation.Vertical, lblBasicActiveWidth, textboxCustomModeBasicActiveHorizontalPixels, lblBasicActiveHeight, textboxCustomModeBasicActiveVerticalLines);
            GBrrAndColorDepth.Content = Stack(Orientation.Vertical, lblCustomModeRR, textboxCustomModeBasicRefreshRate, labelCustomModeColorDepth, comboCustomModeBasicColorDepth);
            stplBasicScanMode.Content = Stack(Orientation.Horizontal, chkInterlaced, lblCustomModeInterlaced);
            grpUnderscale.Content = Stack(Orientation.Vertical, lblCustomModeUnderscan, sliderUnderScan);
            stplTimingSelector.Content = Stack(Orientation.Vertical, labelTimingSelector, comboTimingStandard);
            GBlblResultingMode.Content = labelResultingMode;
            GBCustomModebtnAddBasic.Content = btnAddBasicCustomMode;
            // The basic panel lists width and height, refresh rate and colour depth, scan mode,
            // underscan, timing standard, the resulting mode and the add button, in that
            // top-to-bottom order.
            AddChildren(stackPanelCustomModeBasic, GBCustomModeWidthandHeight, GBrrAndColorDepth, stplBasicScanMode, grpUnderscale, stplTimingSelector, GBlblResultingMode, GBCustomModebtnAddBasic);

            GBCustomModePixelClkandColorDepth.Content = Stack(Orientation.Vertical, lblPixelClock, textboxCustomModeAdvPixelClock, labelCustomModeAdvColorDepth, comboCustomModeAdvColorDepth);
            // An empty Grid fills the caption column, so the Horizontal and Vertical headers land
            // in columns 1 and 2. That lines them up with the horizontal and vertical boxes of
            // every timing row below.
            GBCustomModeHorizontalandVertical.Content = TimingRow(new Grid(), lblHorizontal, lblVertical);
            GBCustomModeFrontPorch.Content = TimingRow(lblHFrontPorch, textboxCustomModeHorFrontPorch, textboxCustomModeVerFrontPorch);
            GBCustomModeBackPorch.Content = TimingRow(lblHBackPorch, textboxCustomModeHorBackPorch, textboxCustomModeVerBackPorch);
            GBCustomModeSyncWidth.Content = TimingRow(lblHSyncWidth, textboxCustomModeHorSyncWidth, textboxCustomModeVerSyncWidth);
            GBCustomModeActive.Content = TimingRow(lblHActive, textboxCustomModeHorActive, textboxCustomModeVerActive);
            // The polarity row holds combos instead of text boxes. TimingRow accepts any
            // UIElement, so the three-column alignment stays the same.
            GBCustomModeSyncPolarity.Content = TimingRow(lblHSyncPolarity, comboCustomHorpolarity, comboCustomVerpolarity);
            GBCustomModeScanRate.Content = TimingRow(lblHScanRate, textboxCustomModeHorScanRate, textboxCustomModeVerScanRate);
            GBCustomModeTotal.Content = TimingRow(lblHTotal, textboxCustomModeHorTotal, textboxCustomModeVerTotal);
            AddChildren(stplAdvScanMode, chkAdvInterlaced, lblCustomModeAdvInterlaced);
            // Setting Orientation after the children are added is fine, because the panel arranges
            // its children at layout time, not when they are added.
            stplAdvScanMode.Orientation = Orientation.Horizontal;
            // The advanced add button sits under the interlace check box, inside the last group of
            // the advanced panel.
            GBCustomModeAdvInterlaced.Content = Stack(Orientation.Vertical, stplAdvScanMode, btnAddAdvacedCustomMode);
            AddChildren(stackPanelCustomModeAdvanced, GBCustomModePixelClkandColorDepth, GBCustomModeHorizontalandVertical, GBCustomModeFrontPorch, GBCustomModeBackPorch,
                GBCustomModeSyncWidth, GBCustomModeActive, GBCustomModeSyncPolarity, GBCustomModeScanRate, GBCustomModeTotal, GBCustomModeAdvInterlaced);

            GBlblRemoveCustomMode.Content = lblRemoveCustomMode;
            GBbtnRemoveCustomMode.Content = Stack(Orientation.Vertical, comboRemoveMode, btnRemoveCustomMode);
            // The removal groups come after both add panels, so they are at the bottom of the
            // page.
            TabItemCustomMode.Content = Page(GBlblAddCustomMode, GBlblCustomModeDevice, stackPanelCustomModeBasic, stackPanelCustomModeAdvanced, GBlblRemoveCustomMode, GBbtnRemoveCustomMode);
        }

        /// <summary>
        /// A page scrolls vertically through its groups, stacked in argument order.
        /// </summary>
        private static ScrollViewer Page(params UIElement[] groups)
        {
            // With Auto, the vertical scrollbar appears only when the stacked groups are taller
            // than the visible area. The ScrollViewer's horizontal default is Disabled, so groups
            // are sized to the viewport's width rather than scrolled sideways.
            return new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = Stack(Orientation.Vertical, groups) };
        }

        /// <summary>
        /// This creates a new panel on every call, so nested calls such as the device group's inner
        /// horizontal stack build independent panels.
        /// </summary>
        private static StackPanel Stack(Orientation orientation, params UIElement[] children)
        {
            var panel = new StackPanel { Orientation = orientation };
            AddChildren(panel, children);
            return panel;
        }

        /// <summary>
        /// A WPF element can have only one logical parent, and adding a child that already sits in
        /// another panel throws InvalidOperationException. That is why each control field is passed
        /// to exactly one layout call.
        /// </summary>
        private static void AddChildren(Panel panel, params UIElement[] children)
        {
            foreach (var child in children)
            {
                panel.Children.Add(child);
            }
        }

        /// <summary>
        /// Caption, slider and a value label bound to the slider's value, in three columns.
        /// </summary>
        private static Grid SliderRow(Label caption, Slider slider, Label value, string format)
        {
            // ContentStringFormat takes effect because Content receives the raw double from the
            // binding. The label then formats that number instead of showing its default text.
            value.ContentStringFormat = format;
            // The binding reads the slider's Value one way, so the label follows every change,
            // including values set by code. Typing into the label cannot change the slider.
            value.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("Value") { Source = slider });
            // In a 500-pixel-wide row, the 150-pixel caption and the 50-pixel value leave 300
            // pixels for the slider.
            return Row(caption, slider, value, new GridLength(1, GridUnitType.Star), new GridLength(50));
        }

        /// <summary>
        /// Caption, horizontal and vertical value of one custom timing line.
        /// </summary>
        private static Grid TimingRow(UIElement caption, UIElement horizontal, UIElement vertical)
        {
            // The two star columns split the space left after the 150-pixel caption. In a
            // 500-pixel-wide row, the horizontal and vertical columns get 175 pixels each.
            return Row(caption, horizontal, vertical, new GridLength(1, GridUnitType.Star), new GridLength(1, GridUnitType.Star));
        }

        /// <summary>
        /// This builds a one-row grid with a fixed 150-pixel first column. The first element is not
        /// given a column because Grid.Column defaults to 0, and only the second and third elements
        /// are moved to columns 1 and 2.
        /// </summary>
        private static Grid Row(UIElement first, UIElement second, UIElement third, GridLength secondWidth, GridLength thirdWidth)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = secondWidth });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = thirdWidth });
            Grid.SetColumn(second, 1);
            Grid.SetColumn(third, 2);
            AddChildren(row, first, second, third);
            return row;
        }
        #endregion
    }
}
