/*
 * Builds the whole layout of the advanced display tab in code, with no XAML: a single tab item
 * whose root grid has a device selector row on top and a scrolling, vertically stacked list of
 * HDMI, monitor and TV setting sections below. InitializeComponent creates the tab and root. It
 * then calls the three Build methods, which assemble each section from small static helpers that
 * create labels, sliders, check boxes, buttons and grids and wire their event handlers at creation
 * time. Each control is kept in an internal field so the rest of the partial class can reach it,
 * and those fields stay null until InitializeComponent has run. Apart from the arrow glyphs on the
 * position buttons, no text, items or values are assigned here, so every control starts empty.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GfxUI.Resources.UserControls;

namespace GfxUI
{
	/// <summary>
	/// Interaction logic for Advanced display tab
	/// </summary>
	public partial class AdvancedDisplayTab : GfxTabControl
	{
		/// <summary>
		/// The single tab item added to this control's Items. Its Content is the two-row root grid,
		/// with an Auto-height row for the device selector and a star row for the scrolling
		/// sections.
		/// </summary>
		internal TabItem TabItemAdvanced;
		internal GroupBox grpBoxMCCSDeviceList;
		internal Label lbAdvDispDeviceSelection;
		/// <summary>
		/// Device selector in the top row. Its SelectionChanged handler is attached before any
		/// items exist, so it fires only once items are added and a selection is made later.
		/// </summary>
		internal ComboBox comboAdvancedDisplayDeviceSelection;
		/// <summary>
		/// Wraps the stack that every Build method appends to. It sits in root row 1 and shows its
		/// vertical scroll bar only when the sections are taller than the available space.
		/// </summary>
		internal ScrollViewer lrbMCCSScrollViewer;
		/// <summary>
		/// Also placed in root row 1 and added after the scroll viewer, so WPF draws it on top of
		/// the scrolling content in the same cell.
		/// </summary>
		internal FadeScrollPanel lrbMCCSFadeScrollPanel;

		/// <summary>
		/// Vertical stack holding all four HDMI group boxes. It is the only child BuildHdmiSettings
		/// adds to the host, so the HDMI block is one element in the section stack.
		/// </summary>
		internal StackPanel spAdvancedHDMI;
		internal GroupBox grpBoxAdvancedHDMIPAR;
		internal Label lblAdvancedHDMIPAR;
		/// <summary>
		/// The only control in this file of this combo box type; its SelectionChanged event is
		/// wired like an ordinary ComboBox.
		/// </summary>
		internal DisplaySettingComboBox cmbBoxAdvancedHDMIPAR;
		internal GroupBox grpBoxAdvancedHDMIQRange;
		internal Label lblAdvancedHDMIQRange;
		internal ComboBox cmbBoxAdvancedHDMIQRange;
		/// <summary>
		/// Holds the preview check box with its wrapped text, the sample image selector, a
		/// separator and the preview image, stacked in that order.
		/// </summary>
		internal GroupBox grpBoxAdvancedHDMIQRangeImage;
		internal CheckBox checkBoxAdvancedHDMIImagePreview;
		internal TextBlock textboxAdvancedHDMIImagePreview;
		internal ComboBox cmbBoxAdvancedHDMIQRangeSampleImages;
		internal Separator sepAdvancedHDMIImage;
		internal Image imgAdvancedHDMIQRangePreview;
		internal GroupBox grpBoxAdvancedHDMIITContent;
		internal CheckBox checkBoxAdvancedHDMIITContent;
		internal TextBlock textboxAdvancedHDMIITContent;

		/// <summary>
		/// Added to the host before any monitor section, so it appears directly above the monitor
		/// header/body pairs.
		/// </summary>
		internal GroupBox grpBoxMCCSNoSupport;
		internal Label lblMCCSNoSupportMessage;

		/// <summary>
		/// Each "...Label" group box holds only a header label. The matching group box without that
		/// suffix holds the sliders. The two are added as adjacent siblings in the section stack,
		/// not nested.
		/// </summary>
		internal GroupBox grpBoxMonitorSettingsLabel;
		internal Label lbMCCSSettings;
		internal GroupBox grpBoxMonitorSettings;
		/// <summary>
		/// Row definitions of the brightness/contrast/tilt grid, which is the only slider grid in
		/// this file given explicit rows.
		/// </summary>
		internal RowDefinition Row1;
		internal RowDefinition Row2;
		internal Grid panelMCCSBrightness;
		internal Label lbMCCSBrightness;
		internal Slider mccssliderBrightness;
		internal Grid panelMCCSContrast;
		internal Label lbMCCSContrast;
		internal Slider mccssliderContrast;
		internal Grid panelMCCSTilt;
		internal Label lbMCCSTilt;
		internal Slider mccssliderTilt;
		/// <summary>
		/// The 1-pixel gray divider between the slider column and the value column, returned
		/// through CreateSliderGrid's out parameter; every other "Seperator" rectangle field is
		/// filled the same way.
		/// </summary>
		internal Rectangle MCCSColorSeperator;
		/// <summary>
		/// Value labels sit in the slider grid's third column, one per slider, in the same order as
		/// the slider panels.
		/// </summary>
		internal Label mccstextboxBrightness;
		internal Label mccstextboxContrast;
		internal Label mccstextboxTilt;

		internal GroupBox grpBoxMonitorSizeLabel;
		internal Label lbMCCSSize;
		internal GroupBox grpBoxMonitorSize;
		internal Grid panelMCCSHSize;
		internal Label lbMCCSHSize;
		internal Slider mccssliderHorizontalSize;
		internal Grid panelMCCSVSize;
		internal Label lbMCCSVSize;
		internal Slider mccssliderVerticalSize;
		internal Rectangle MCCSSizeSeperator;
		internal Label mccstextboxHSize;
		internal Label mccstextboxVSize;

		internal GroupBox grpBoxMonitorMisconvergenceLabel;
		internal Label lbMCCSMisconvergence;
		internal GroupBox grpBoxMonitorMisconvergence;
		internal Grid panelMCCSGeoHor;
		internal Label lbMCCSMisHorizontal;
		internal Slider mccssliderGeoHorizontal;
		internal Grid panelMCCSGeoVer;
		internal Label lbMCCSMisVertical;
		internal Slider mccssliderGeoVertical;
		internal Rectangle MCCSMiscSeperator;
		internal Label mccstextBoxGeoHorizontal;
		internal Label mccstextBoxGeoVertical;

		internal GroupBox grpBoxMonitorDistortionLabel;
		internal Label lbMCCSDistortion;
		internal GroupBox grpBoxMonitorDistortion;
		internal Grid panelMCCSParallelogram;
		internal Label lbMCCSParallelogram;
		internal Slider mccssliderParallelogram;
		internal Grid panelMCCSTrapezoid;
		internal Label lbMCCSTrapezoid;
		internal Slider mccssliderTrapezoid;
		internal Grid panelMCCSFocus;
		internal Label lbMCCSFocus;
		internal Slider mccssliderFocus;
		internal Rectangle MCCSDistSeperator;
		internal Label mccstextBoxParallelogram;
		internal Label mccstextBoxTrapezoid;
		internal Label mccstextBoxFocus;

		internal GroupBox grpBoxMonitorVideoGainLabel;
		internal Label lbMCCSVG;
		internal GroupBox grpBoxMonitorVideoGain;
		internal Grid panelMCCSVGRed;
		internal Label lbMCCSVGRed;
		internal Slider mccssliderGainRed;
		internal Grid panelMCCSVGGreen;
		internal Label lbMCCSVGGreen;
		internal Slider mccssliderGainGreen;
		internal Grid panelMCCSVGBlue;
		internal Label lbMCCSVGBlue;
		internal Slider mccssliderGainBlue;
		internal Rectangle MCCSViGnSeperator;
		internal Label mccstextBoxGainRed;
		internal Label mccstextBoxGainGreen;
		internal Label mccstextBoxGainBlue;

		internal GroupBox grpBoxMonitorVideoBlackLabel;
		internal Label lbMCCSVB;
		internal GroupBox grpBoxMonitorVideoBlack;
		internal Grid panelMCCSVBRed;
		internal Label lbMCCSVBRed;
		internal Slider mccssliderBlacklevelRed;
		internal Grid panelMCCSVBGreen;
		internal Label lbMCCSVBGreen;
		internal Slider mccssliderBlacklevelGreen;
		internal Grid panelMCCSVBBlue;
		internal Label lbMCCSVBBlue;
		internal Slider mccssliderBlacklevelBlue;
		internal Rectangle MCCSViBlSeperator;
		internal Label mccstextBoxBlacklevelRed;
		internal Label mccstextBoxBlacklevelGreen;
		internal Label mccstextBoxBlacklevelBlue;

		internal GroupBox grpBoxMonitorPincushionLabel;
		internal Label lbMCCSPincushion;
		internal GroupBox grpBoxMonitorPincushion;
		internal Grid panelMCCSPinHorz;
		internal Label lbMCCSPincushionHorizontal;
		internal Slider mccssliderPincushionHorizontal;
		internal Grid panelMCCSPinHorzBal;
		internal Label lbMCCSPincushionHorizontalBal;
		internal Slider mccssliderPincushionHorizontalBal;
		internal Grid panelMCCSPinVer;
		internal Label lbMCCSPincushionVertical;
		internal Slider mccssliderPincushionVertical;
		internal Grid panelMCCSPinVerBal;
		internal Label lbMCCSPincushionVerticalBal;
		internal Slider mccssliderPincushionVerticalBal;
		internal Rectangle MCCSPCushSeperator;
		internal Label mccstextBoxPincushionHorizontal;
		internal Label mccstextBoxPincushionHorizontalBal;
		internal Label mccstextBoxPincushionVertical;
		internal Label mccstextBoxPincushionVerticalBal;

		internal GroupBox grpBoxMonitorLinearityLabel;
		internal Label lbMCCSLinearity;
		internal GroupBox grpBoxMonitorLinearity;
		internal Grid panelMCCSLinHorz;
		internal Label lbMCCSLinearityHorizontal;
		internal Slider mccssliderLinearityHorizontal;
		internal Grid panelMCCSLinHorzBal;
		internal Label lbMCCSLinearityHorizontalBal;
		internal Slider mccssliderLinearityHorizontalBal;
		internal Grid panelMCCSLinVer;
		internal Label lbMCCSLinearityVertical;
		internal Slider mccssliderLinearityVertical;
		internal Grid panelMCCSLinVerBal;
		internal Label lbMCCSLinearityVerticalBal;
		internal Slider mccssliderLinearityVerticalBal;
		internal Rectangle MCCSLinSeperator;
		internal Label mccstextBoxLinearityHorizontal;
		internal Label mccstextBoxLinearityHorizontalBal;
		internal Label mccstextBoxLinearityVertical;
		internal Label mccstextBoxLinearityVerticalBal;

		/// <summary>
		/// Position pad for the monitor. The four buttons are laid out by CreatePositionPad around
		/// an empty centre cell.
		/// </summary>
		internal GroupBox grpBoxMonitorPosition;
		internal Label lbMCCSPosition;
		internal Button btnMCCSBasicUp;
		internal Button btnMCCSBasicDown;
		internal Button btnMCCSBasicLeft;
		internal Button btnMCCSBasicRight;
		internal GroupBox grpBoxMonitorDegauss;
		internal Label lbMCCSDegauss;
		internal Button btnMCCSDegauss;
		internal GroupBox grpBoxMonitorDefaults;
		internal Label lbMCCSDefaults;
		internal Button btnMCCSFDefaults;

		/// <summary>
		/// TV format selector, the first child BuildTVSettings adds, so it heads the TV block.
		/// </summary>
		internal GroupBox grpBoxTVFormat;
		internal Label lbTVFormat;
		internal ComboBox comboAdvancedTVFormat;

		internal GroupBox grpBoxTVBasicIntensityLabel;
		internal Label lbTVIntensity;
		internal GroupBox grpBoxTVBasicIntensity;
		internal Grid panelTVBrightness;
		internal Label lbTVBrightness;
		internal Slider tvSettingsSliderBrightness;
		internal Grid panelTVContrast;
		internal Label lbTVContrast;
		internal Slider tvSettingsSliderContrast;
		internal Grid panelTVTilt;
		internal Label lbTVTilt;
		internal Slider tvSettingsSliderTilt;
		internal Rectangle TVIntensitySeperator;
		internal Label tvSettingsTextboxBrightness;
		internal Label tvSettingsTextboxContrast;
		internal Label tvSettingsTextboxTilt;

		internal GroupBox grpBoxTVBasicFilteringLabel;
		internal Label lbTVBFiltering;
		internal GroupBox grpBoxTVBasicFiltering;
		internal Grid panelTVBasicFiltering;
		internal Label lbTVBFFilter;
		/// <summary>
		/// The single slider in the basic filtering section; its grid still gets a separator and
		/// one value label like the multi-slider sections.
		/// </summary>
		internal Slider tvSettingsFlickerFilterSlider;
		internal Rectangle TVBasicFilteringSeperator;
		internal Label tvSettingsTextboxFFilter;

		internal GroupBox grpBoxTVBasicSizeLabel;
		internal Label lbTVSize;
		internal GroupBox grpBoxTVBasicSize;
		internal Grid panelTVHSize;
		internal Label lbTVHSize;
		/// <summary>
		/// The horizontal and vertical TV size sliders both subscribe to sliderTVSize_ValueChanged.
		/// That one handler receives changes from both, and its sender argument is what tells them
		/// apart.
		/// </summary>
		internal Slider tvSettingsSliderHSize;
		internal Grid panelTVVSize;
		internal Label lbTVVSize;
		internal Slider tvSettingsSliderVSize;
		internal Rectangle TVSizeSeperator;
		internal Label tvSettingsTextboxHSize;
		internal Label tvSettingsTextboxVSize;

		internal GroupBox grpBoxTVBasicPosition;
		internal Label lbTVPosition;
		internal Button btnTVSettingsUp;
		internal Button btnTVSettingsLeft;
		internal Button btnTVSettingsRight;
		internal Button btnTVSettingsDown;

		internal GroupBox grpBoxTVColorPurityLabel;
		internal Label lbTVPurity;
		internal GroupBox grpBoxTVColorPurity;
		internal Grid panelTVSat;
		internal Label lbTVSaturation;
		internal Slider tvSettingsSatSlider;
		internal Grid panelTVHue;
		internal Label lbTVHue;
		internal Slider tvSettingsHueSlider;
		internal Rectangle TVColorPuritySeperator;
		internal Label tvSettingsSatTextBox;
		internal Label tvSettingsHueTextBox;

		internal GroupBox grpBoxTVColorFilteringLabel;
		internal Label lbTVAdvFiltering;
		internal GroupBox grpBoxTVColorFiltering;
		internal Grid panelTVLuma;
		internal Label lbTVLumaFilter;
		internal Slider tvSettingsLumaSlider;
		internal Grid panelTVChroma;
		internal Label lbTVChromaFilter;
		internal Slider tvSettingsChromaSlider;
		internal Rectangle TVColorFilteringSeperator;
		internal Label tvSettingsLumaTextBox;
		internal Label tvSettingsChromaTextBox;

		internal GroupBox grpBoxTVAdvancedClarityLabel;
		internal Label lbTVClarity;
		internal GroupBox grpBoxTVAdvancedClarity;
		internal Grid panelTVSharpness;
		internal Label lbTVSharpness;
		internal Slider tvAdvSharpnessSlider;
		internal Rectangle TVAdvancedClaritySeperator;
		internal Label tvAdvSharpnessTextBox;
		/// <summary>
		/// Horizontal stack holding only the dot crawl check box, placed under the sharpness grid
		/// inside the clarity group box.
		/// </summary>
		internal StackPanel panelDotCrawl;
		internal CheckBox tvAdvDotCrawl;

		internal GroupBox grpBoxTVAdvancedFilteringLabel;
		internal Label lbTVAdvFFiltering;
		internal GroupBox grpBoxTVAdvancedFiltering;
		internal Grid panelTVFlickerFilter;
		internal Label lbTVAdvFFilter;
		internal Slider tvAdvFFilterSlider;
		internal Grid panelTVAdapFFilter;
		internal Label lbTVAdaptiveFlicker;
		internal Slider tvAdvAdaptiveFFilterSlider;
		internal Rectangle TVAdvancedFilteringSeperator;
		internal Label tvAdvFFilterTextBox;
		internal Label tvAdvAdaptiveFFilterTextBox;

		/// <summary>
		/// The check boxes are grouped into three horizontal rows: RGB with YC, HDTV with HDRGB,
		/// and composite alone. They sit under the DAC label.
		/// </summary>
		internal GroupBox grpBoxTVAdvancedDAC;
		internal Label lbTVDAC;
		internal StackPanel panelTVRGB;
		internal CheckBox tvAdvRGB;
		internal CheckBox tvAdvYC;
		internal StackPanel panelTVHD;
		internal CheckBox tvAdvHDTV;
		internal CheckBox tvAdvHDRGB;
		internal StackPanel panelTVComposite;
		internal CheckBox tvAdvComposite;

		/// <summary>
		/// Last child added to the host, so the TV restore-defaults row is the bottom of the whole
		/// scrolling stack.
		/// </summary>
		internal GroupBox grpBoxTVDefaults;
		internal Label lbTVDefaults;
		internal Button btnTVRDefaults;

		/// <summary>
		/// Builds the layout of the advanced display tab.
		/// </summary>
		public void InitializeComponent()
		{
			TabItemAdvanced = new TabItem();
			Items.Add(TabItemAdvanced);

			var root = new Grid();
			root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			root.RowDefinitions.Add(new RowDefinition());
			TabItemAdvanced.Content = root;

			lbAdvDispDeviceSelection = new Label();
			comboAdvancedDisplayDeviceSelection = new ComboBox();
			comboAdvancedDisplayDeviceSelection.SelectionChanged += ComboBox_AdvancedDisplaySelectionChanged;
			grpBoxMCCSDeviceList = new GroupBox { Content = Stack(Orientation.Horizontal, lbAdvDispDeviceSelection, comboAdvancedDisplayDeviceSelection) };
			root.Children.Add(grpBoxMCCSDeviceList);

			var sections = new StackPanel();
			lrbMCCSScrollViewer = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = sections };
			lrbMCCSFadeScrollPanel = new FadeScrollPanel();
			Grid.SetRow(lrbMCCSScrollViewer, 1);
			Grid.SetRow(lrbMCCSFadeScrollPanel, 1);
			root.Children.Add(lrbMCCSScrollViewer);
			root.Children.Add(lrbMCCSFadeScrollPanel);

			BuildHdmiSettings(sections);
			BuildMonitorSettings(sections);
			BuildTVSettings(sections);
		}

		/// <summary>
		/// Creates the HDMI controls and adds them to the host as one vertical stack. The host must
		/// be the section panel built by InitializeComponent, and this call runs first, so HDMI
		/// appears above monitor and TV settings.
		/// </summary>
		private void BuildHdmiSettings(Panel host)
		{
			lblAdvancedHDMIPAR = new Label();
			cmbBoxAdvancedHDMIPAR = new DisplaySettingComboBox();
			// The handler is attached before the combo box has items, so it does not run during
			// construction.
			cmbBoxAdvancedHDMIPAR.SelectionChanged += HDMI_PAR_SelectionChanged;
			grpBoxAdvancedHDMIPAR = new GroupBox { Content = Stack(Orientation.Vertical, lblAdvancedHDMIPAR, cmbBoxAdvancedHDMIPAR) };

			lblAdvancedHDMIQRange = new Label();
			cmbBoxAdvancedHDMIQRange = new ComboBox();
			cmbBoxAdvancedHDMIQRange.SelectionChanged += HDMI_QRange_SelectionChanged;
			grpBoxAdvancedHDMIQRange = new GroupBox { Content = Stack(Orientation.Vertical, lblAdvancedHDMIQRange, cmbBoxAdvancedHDMIQRange) };

			// CreateCheckBox attaches separate handlers for the Checked and Unchecked events, so
			// toggling the preview runs one handler or the other.
			checkBoxAdvancedHDMIImagePreview = CreateCheckBox(HDMI_Image_Preview_Checked, HDMI_Image_Preview_Unchecked);
			textboxAdvancedHDMIImagePreview = new TextBlock { TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
			cmbBoxAdvancedHDMIQRangeSampleImages = new ComboBox();
			cmbBoxAdvancedHDMIQRangeSampleImages.SelectionChanged += HDMI_QRange_Images_SelectionChanged;
			sepAdvancedHDMIImage = new Separator();
			imgAdvancedHDMIQRangePreview = new Image();
			// Nested stacks: the check box and its text share one horizontal row, and the
			// selector, separator and image follow vertically beneath it.
			grpBoxAdvancedHDMIQRangeImage = new GroupBox
			{
				Content = Stack(Orientation.Vertical,
					Stack(Orientation.Horizontal, checkBoxAdvancedHDMIImagePreview, textboxAdvancedHDMIImagePreview),
					cmbBoxAdvancedHDMIQRangeSampleImages,
					sepAdvancedHDMIImage,
					imgAdvancedHDMIQRangePreview)
			};

			checkBoxAdvancedHDMIITContent = CreateCheckBox(HDMI_ITC_Checked, HDMI_ITC_Unchecked);
			textboxAdvancedHDMIITContent = new TextBlock { TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
			grpBoxAdvancedHDMIITContent = new GroupBox { Content = Stack(Orientation.Horizontal, checkBoxAdvancedHDMIITContent, textboxAdvancedHDMIITContent) };

			// The four group boxes are passed in display order. Stack adds them in argument order,
			// so reordering these arguments reorders the on-screen sections.
			spAdvancedHDMI = Stack(Orientation.Vertical, grpBoxAdvancedHDMIPAR, grpBoxAdvancedHDMIQRange, grpBoxAdvancedHDMIQRangeImage, grpBoxAdvancedHDMIITContent);
			host.Children.Add(spAdvancedHDMI);
		}

		/// <summary>
		/// Appends the monitor controls to the host: a no-support message, eight header/body slider
		/// sections, then the position pad, degauss and factory-defaults rows. Children are
		/// appended in call order, which is also their top-to-bottom order in the section stack.
		/// </summary>
		private void BuildMonitorSettings(Panel host)
		{
			lblMCCSNoSupportMessage = new Label();
			grpBoxMCCSNoSupport = new GroupBox { Content = lblMCCSNoSupportMessage };
			host.Children.Add(grpBoxMCCSNoSupport);

			// The header label field is assigned inside the helper through the out parameter, so
			// lbMCCSSettings is set once this line returns.
			grpBoxMonitorSettingsLabel = CreateHeaderGroupBox(out lbMCCSSettings);
			panelMCCSBrightness = CreateSliderPanel(out lbMCCSBrightness, out mccssliderBrightness, sliderBrightness_ValueChanged);
			panelMCCSContrast = CreateSliderPanel(out lbMCCSContrast, out mccssliderContrast, sliderContrast_ValueChanged);
			panelMCCSTilt = CreateSliderPanel(out lbMCCSTilt, out mccssliderTilt, sliderTilt_ValueChanged);
			// Each value label is created inside the array initializer by an assignment
			// expression. The field and the array element are therefore the same Label object, and
			// updating the field's content updates the label shown in the grid.
			var settingsGrid = CreateSliderGrid(out MCCSColorSeperator,
				new[] { panelMCCSBrightness, panelMCCSContrast, panelMCCSTilt },
				new[] { mccstextboxBrightness = new Label(), mccstextboxContrast = new Label(), mccstextboxTilt = new Label() });
			// Row1 takes the remaining height (star sizing) and Row2 is Auto. None of the grid's
			// three children sets a row, so all of them stay in row 0 (Row1), and Row2 has no
			// content and takes no height.
			Row1 = new RowDefinition();
			Row2 = new RowDefinition { Height = GridLength.Auto };
			settingsGrid.RowDefinitions.Add(Row1);
			settingsGrid.RowDefinitions.Add(Row2);
			// Unlike the other sections, the grid is kept in a local first so the rows can be
			// added before it becomes the group box content.
			grpBoxMonitorSettings = new GroupBox { Content = settingsGrid };
			// AddSection adds the header and then the body, so each header sits directly above its
			// sliders.
			AddSection(host, grpBoxMonitorSettingsLabel, grpBoxMonitorSettings);

			grpBoxMonitorSizeLabel = CreateHeaderGroupBox(out lbMCCSSize);
			panelMCCSHSize = CreateSliderPanel(out lbMCCSHSize, out mccssliderHorizontalSize, sliderHSize_ValueChanged);
			panelMCCSVSize = CreateSliderPanel(out lbMCCSVSize, out mccssliderVerticalSize, sliderVSize_ValueChanged);
			grpBoxMonitorSize = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSSizeSeperator,
					new[] { panelMCCSHSize, panelMCCSVSize },
					new[] { mccstextboxHSize = new Label(), mccstextboxVSize = new Label() })
			};
			AddSection(host, grpBoxMonitorSizeLabel, grpBoxMonitorSize);

			grpBoxMonitorMisconvergenceLabel = CreateHeaderGroupBox(out lbMCCSMisconvergence);
			panelMCCSGeoHor = CreateSliderPanel(out lbMCCSMisHorizontal, out mccssliderGeoHorizontal, sliderMHorizontal_ValueChanged);
			panelMCCSGeoVer = CreateSliderPanel(out lbMCCSMisVertical, out mccssliderGeoVertical, sliderMVertical_ValueChanged);
			grpBoxMonitorMisconvergence = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSMiscSeperator,
					new[] { panelMCCSGeoHor, panelMCCSGeoVer },
					new[] { mccstextBoxGeoHorizontal = new Label(), mccstextBoxGeoVertical = new Label() })
			};
			AddSection(host, grpBoxMonitorMisconvergenceLabel, grpBoxMonitorMisconvergence);

			grpBoxMonitorDistortionLabel = CreateHeaderGroupBox(out lbMCCSDistortion);
			panelMCCSParallelogram = CreateSliderPanel(out lbMCCSParallelogram, out mccssliderParallelogram, sliderParallelogram_ValueChanged);
			panelMCCSTrapezoid = CreateSliderPanel(out lbMCCSTrapezoid, out mccssliderTrapezoid, sliderTrapezoid_ValueChanged);
			panelMCCSFocus = CreateSliderPanel(out lbMCCSFocus, out mccssliderFocus, sliderFocus_ValueChanged);
			grpBoxMonitorDistortion = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSDistSeperator,
					new[] { panelMCCSParallelogram, panelMCCSTrapezoid, panelMCCSFocus },
					new[] { mccstextBoxParallelogram = new Label(), mccstextBoxTrapezoid = new Label(), mccstextBoxFocus = new Label() })
			};
			AddSection(host, grpBoxMonitorDistortionLabel, grpBoxMonitorDistortion);

			grpBoxMonitorVideoGainLabel = CreateHeaderGroupBox(out lbMCCSVG);
			panelMCCSVGRed = CreateSliderPanel(out lbMCCSVGRed, out mccssliderGainRed, sliderVGRed_ValueChanged);
			panelMCCSVGGreen = CreateSliderPanel(out lbMCCSVGGreen, out mccssliderGainGreen, sliderVGGreen_ValueChanged);
			panelMCCSVGBlue = CreateSliderPanel(out lbMCCSVGBlue, out mccssliderGainBlue, sliderVGBlue_ValueChanged);
			grpBoxMonitorVideoGain = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSViGnSeperator,
					new[] { panelMCCSVGRed, panelMCCSVGGreen, panelMCCSVGBlue },
					new[] { mccstextBoxGainRed = new Label(), mccstextBoxGainGreen = new Label(), mccstextBoxGainBlue = new Label() })
			};
			AddSection(host, grpBoxMonitorVideoGainLabel, grpBoxMonitorVideoGain);

			grpBoxMonitorVideoBlackLabel = CreateHeaderGroupBox(out lbMCCSVB);
			panelMCCSVBRed = CreateSliderPanel(out lbMCCSVBRed, out mccssliderBlacklevelRed, sliderVBRed_ValueChanged);
			panelMCCSVBGreen = CreateSliderPanel(out lbMCCSVBGreen, out mccssliderBlacklevelGreen, sliderVBGreen_ValueChanged);
			panelMCCSVBBlue = CreateSliderPanel(out lbMCCSVBBlue, out mccssliderBlacklevelBlue, sliderVBBlue_ValueChanged);
			grpBoxMonitorVideoBlack = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSViBlSeperator,
					new[] { panelMCCSVBRed, panelMCCSVBGreen, panelMCCSVBBlue },
					new[] { mccstextBoxBlacklevelRed = new Label(), mccstextBoxBlacklevelGreen = new Label(), mccstextBoxBlacklevelBlue = new Label() })
			};
			AddSection(host, grpBoxMonitorVideoBlackLabel, grpBoxMonitorVideoBlack);

			// Pincushion and linearity are the only four-slider sections. Their panel and label
			// arrays are both four long and in matching order.
			grpBoxMonitorPincushionLabel = CreateHeaderGroupBox(out lbMCCSPincushion);
			panelMCCSPinHorz = CreateSliderPanel(out lbMCCSPincushionHorizontal, out mccssliderPincushionHorizontal, sliderPinHorz_ValueChanged);
			panelMCCSPinHorzBal = CreateSliderPanel(out lbMCCSPincushionHorizontalBal, out mccssliderPincushionHorizontalBal, sliderPinHorzBal_ValueChanged);
			panelMCCSPinVer = CreateSliderPanel(out lbMCCSPincushionVertical, out mccssliderPincushionVertical, sliderPinVer_ValueChanged);
			panelMCCSPinVerBal = CreateSliderPanel(out lbMCCSPincushionVerticalBal, out mccssliderPincushionVerticalBal, sliderPinVerBal_ValueChanged);
			// CreateSliderGrid stacks panels and value labels in two separate stack panels. A
			// value label lines up beside its slider only while the two stacks' items have
			// matching heights.
			grpBoxMonitorPincushion = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSPCushSeperator,
					new[] { panelMCCSPinHorz, panelMCCSPinHorzBal, panelMCCSPinVer, panelMCCSPinVerBal },
					new[]
					{
						mccstextBoxPincushionHorizontal = new Label(),
						mccstextBoxPincushionHorizontalBal = new Label(),
						mccstextBoxPincushionVertical = new Label(),
						mccstextBoxPincushionVerticalBal = new Label()
					})
			};
			AddSection(host, grpBoxMonitorPincushionLabel, grpBoxMonitorPincushion);

			grpBoxMonitorLinearityLabel = CreateHeaderGroupBox(out lbMCCSLinearity);
			panelMCCSLinHorz = CreateSliderPanel(out lbMCCSLinearityHorizontal, out mccssliderLinearityHorizontal, sliderLinHorz_ValueChanged);
			panelMCCSLinHorzBal = CreateSliderPanel(out lbMCCSLinearityHorizontalBal, out mccssliderLinearityHorizontalBal, sliderLinHorzBal_ValueChanged);
			panelMCCSLinVer = CreateSliderPanel(out lbMCCSLinearityVertical, out mccssliderLinearityVertical, sliderLinVer_ValueChanged);
			panelMCCSLinVerBal = CreateSliderPanel(out lbMCCSLinearityVerticalBal, out mccssliderLinearityVerticalBal, sliderLinVerBal_ValueChanged);
			grpBoxMonitorLinearity = new GroupBox
			{
				Content = CreateSliderGrid(out MCCSLinSeperator,
					new[] { panelMCCSLinHorz, panelMCCSLinHorzBal, panelMCCSLinVer, panelMCCSLinVerBal },
					new[]
					{
						mccstextBoxLinearityHorizontal = new Label(),
						mccstextBoxLinearityHorizontalBal = new Label(),
						mccstextBoxLinearityVertical = new Label(),
						mccstextBoxLinearityVerticalBal = new Label()
					})
			};
			AddSection(host, grpBoxMonitorLinearityLabel, grpBoxMonitorLinearity);

			lbMCCSPosition = new Label();
			btnMCCSBasicUp = CreateButton(btnMCCSUp_Clicked);
			btnMCCSBasicDown = CreateButton(btnMCCSDown_Clicked);
			btnMCCSBasicLeft = new Button();
			btnMCCSBasicRight = new Button();
			// CreatePositionPad arranges the four buttons in a 3×3 grid and sets their content to
			// arrow glyphs. The pad sits below the position label in a vertical stack.
			grpBoxMonitorPosition = new GroupBox
			{
				Content = Stack(Orientation.Vertical, lbMCCSPosition,
					CreatePositionPad(btnMCCSBasicUp, btnMCCSBasicLeft, btnMCCSBasicRight, btnMCCSBasicDown))
			};
			host.Children.Add(grpBoxMonitorPosition);

			// Degauss and factory-defaults rows each place a label and its button side by side and
			// are added directly, without a separate header group box.
			lbMCCSDegauss = new Label();
			btnMCCSDegauss = CreateButton(btnMCCSDegauss_Clicked);
			grpBoxMonitorDegauss = new GroupBox { Content = Stack(Orientation.Horizontal, lbMCCSDegauss, btnMCCSDegauss) };
			host.Children.Add(grpBoxMonitorDegauss);

			lbMCCSDefaults = new Label();
			btnMCCSFDefaults = CreateButton(btnMCCSFactoryDefaults_Clicked);
			grpBoxMonitorDefaults = new GroupBox { Content = Stack(Orientation.Horizontal, lbMCCSDefaults, btnMCCSFDefaults) };
			host.Children.Add(grpBoxMonitorDefaults);
		}

		/// <summary>
		/// Appends the TV controls after the monitor block. It adds the format selector, then
		/// slider sections, a position pad, the clarity section with dot crawl, filtering sliders,
		/// the DAC check boxes and a defaults button, in that on-screen order.
		/// </summary>
		private void BuildTVSettings(Panel host)
		{
			lbTVFormat = new Label();
			comboAdvancedTVFormat = new ComboBox();
			// Wired before any formats are loaded, so selection changes reach the handler only
			// after items are added later.
			comboAdvancedTVFormat.SelectionChanged += cmbBoxTVFormat_SelectionChanged;
			grpBoxTVFormat = new GroupBox { Content = Stack(Orientation.Vertical, lbTVFormat, comboAdvancedTVFormat) };
			host.Children.Add(grpBoxTVFormat);

			grpBoxTVBasicIntensityLabel = CreateHeaderGroupBox(out lbTVIntensity);
			panelTVBrightness = CreateSliderPanel(out lbTVBrightness, out tvSettingsSliderBrightness, sliderTVBrightness_ValueChanged);
			panelTVContrast = CreateSliderPanel(out lbTVContrast, out tvSettingsSliderContrast, sliderTVContrast_ValueChanged);
			panelTVTilt = CreateSliderPanel(out lbTVTilt, out tvSettingsSliderTilt, sliderTVTilt_ValueChanged);
			grpBoxTVBasicIntensity = new GroupBox
			{
				Content = CreateSliderGrid(out TVIntensitySeperator,
					new[] { panelTVBrightness, panelTVContrast, panelTVTilt },
					new[] { tvSettingsTextboxBrightness = new Label(), tvSettingsTextboxContrast = new Label(), tvSettingsTextboxTilt = new Label() })
			};
			AddSection(host, grpBoxTVBasicIntensityLabel, grpBoxTVBasicIntensity);

			grpBoxTVBasicFilteringLabel = CreateHeaderGroupBox(out lbTVBFiltering);
			// A one-element array still goes through CreateSliderGrid, giving this single slider
			// the same three-column layout as the larger sections.
			panelTVBasicFiltering = CreateSliderPanel(out lbTVBFFilter, out tvSettingsFlickerFilterSlider, sliderTVBasicFlicker_ValueChanged);
			grpBoxTVBasicFiltering = new GroupBox
			{
				Content = CreateSliderGrid(out TVBasicFilteringSeperator,
					new[] { panelTVBasicFiltering },
					new[] { tvSettingsTextboxFFilter = new Label() })
			};
			AddSection(host, grpBoxTVBasicFilteringLabel, grpBoxTVBasicFiltering);

			grpBoxTVBasicSizeLabel = CreateHeaderGroupBox(out lbTVSize);
			// Both size sliders are given the same handler delegate; see the note on the size
			// fields.
			panelTVHSize = CreateSliderPanel(out lbTVHSize, out tvSettingsSliderHSize, sliderTVSize_ValueChanged);
			panelTVVSize = CreateSliderPanel(out lbTVVSize, out tvSettingsSliderVSize, sliderTVSize_ValueChanged);
			grpBoxTVBasicSize = new GroupBox
			{
				Content = CreateSliderGrid(out TVSizeSeperator,
					new[] { panelTVHSize, panelTVVSize },
					new[] { tvSettingsTextboxHSize = new Label(), tvSettingsTextboxVSize = new Label() })
			};
			AddSection(host, grpBoxTVBasicSizeLabel, grpBoxTVBasicSize);

			lbTVPosition = new Label();
			// Unlike the monitor pad, all four TV position buttons are made with CreateButton, so
			// each has its own Click handler.
			btnTVSettingsUp = CreateButton(btnTVSettingsUp_Clicked);
			btnTVSettingsLeft = CreateButton(btnTVSettingsLeft_Clicked);
			btnTVSettingsRight = CreateButton(btnTVSettingsRight_Clicked);
			btnTVSettingsDown = CreateButton(btnTVSettingsDown_Clicked);
			grpBoxTVBasicPosition = new GroupBox
			{
				Content = Stack(Orientation.Vertical, lbTVPosition,
					CreatePositionPad(btnTVSettingsUp, btnTVSettingsLeft, btnTVSettingsRight, btnTVSettingsDown))
			};
			host.Children.Add(grpBoxTVBasicPosition);

			grpBoxTVColorPurityLabel = CreateHeaderGroupBox(out lbTVPurity);
			panelTVSat = CreateSliderPanel(out lbTVSaturation, out tvSettingsSatSlider, sliderTVSat_ValueChanged);
			panelTVHue = CreateSliderPanel(out lbTVHue, out tvSettingsHueSlider, sliderTVHue_ValueChanged);
			grpBoxTVColorPurity = new GroupBox
			{
				Content = CreateSliderGrid(out TVColorPuritySeperator,
					new[] { panelTVSat, panelTVHue },
					new[] { tvSettingsSatTextBox = new Label(), tvSettingsHueTextBox = new Label() })
			};
			AddSection(host, grpBoxTVColorPurityLabel, grpBoxTVColorPurity);

			grpBoxTVColorFilteringLabel = CreateHeaderGroupBox(out lbTVAdvFiltering);
			panelTVLuma = CreateSliderPanel(out lbTVLumaFilter, out tvSettingsLumaSlider, sliderTVLuma_ValueChanged);
			panelTVChroma = CreateSliderPanel(out lbTVChromaFilter, out tvSettingsChromaSlider, sliderTVChroma_ValueChanged);
			grpBoxTVColorFiltering = new GroupBox
			{
				Content = CreateSliderGrid(out TVColorFilteringSeperator,
					new[] { panelTVLuma, panelTVChroma },
					new[] { tvSettingsLumaTextBox = new Label(), tvSettingsChromaTextBox = new Label() })
			};
			AddSection(host, grpBoxTVColorFilteringLabel, grpBoxTVColorFiltering);

			grpBoxTVAdvancedClarityLabel = CreateHeaderGroupBox(out lbTVClarity);
			panelTVSharpness = CreateSliderPanel(out lbTVSharpness, out tvAdvSharpnessSlider, sliderTVSharpness_ValueChanged);
			// The clarity grid is kept in a local because it is stacked with the dot crawl panel
			// rather than used as the group box content directly.
			var clarityGrid = CreateSliderGrid(out TVAdvancedClaritySeperator,
				new[] { panelTVSharpness },
				new[] { tvAdvSharpnessTextBox = new Label() });
			tvAdvDotCrawl = CreateCheckBox(chkBoxDotCrawl_Checked, chkBoxDotCrawl_UnChecked);
			panelDotCrawl = Stack(Orientation.Horizontal, tvAdvDotCrawl);
			// The vertical stack puts the sharpness slider grid above the dot crawl check box
			// inside one body group box.
			grpBoxTVAdvancedClarity = new GroupBox { Content = Stack(Orientation.Vertical, clarityGrid, panelDotCrawl) };
			AddSection(host, grpBoxTVAdvancedClarityLabel, grpBoxTVAdvancedClarity);

			grpBoxTVAdvancedFilteringLabel = CreateHeaderGroupBox(out lbTVAdvFFiltering);
			panelTVFlickerFilter = CreateSliderPanel(out lbTVAdvFFilter, out tvAdvFFilterSlider, sliderTVFFilter_ValueChanged);
			panelTVAdapFFilter = CreateSliderPanel(out lbTVAdaptiveFlicker, out tvAdvAdaptiveFFilterSlider, sliderTVAdapFFilter_ValueChanged);
			grpBoxTVAdvancedFiltering = new GroupBox
			{
				Content = CreateSliderGrid(out TVAdvancedFilteringSeperator,
					new[] { panelTVFlickerFilter, panelTVAdapFFilter },
					new[] { tvAdvFFilterTextBox = new Label(), tvAdvAdaptiveFFilterTextBox = new Label() })
			};
			AddSection(host, grpBoxTVAdvancedFilteringLabel, grpBoxTVAdvancedFiltering);

			// The DAC section has no separate header group box; its label is the first element
			// inside the same group box as the check boxes.
			lbTVDAC = new Label();
			tvAdvRGB = CreateCheckBox(chkBoxRGB_Checked, chkBoxRGB_UnChecked);
			tvAdvYC = CreateCheckBox(chkBoxYC_Checked, chkBoxYC_UnChecked);
			panelTVRGB = Stack(Orientation.Horizontal, tvAdvRGB, tvAdvYC);
			tvAdvHDTV = CreateCheckBox(chkBoxHDTV_Checked, chkBoxHDTV_UnChecked);
			tvAdvHDRGB = CreateCheckBox(chkBoxHDRGB_Checked, chkBoxHDRGB_UnChecked);
			panelTVHD = Stack(Orientation.Horizontal, tvAdvHDTV, tvAdvHDRGB);
			tvAdvComposite = CreateCheckBox(chkBoxComposite_Checked, chkBoxComposite_UnChecked);
			panelTVComposite = Stack(Orientation.Horizontal, tvAdvComposite);
			// Rows are stacked in argument order: label, RGB/YC row, HD row, composite row.
			grpBoxTVAdvancedDAC = new GroupBox { Content = Stack(Orientation.Vertical, lbTVDAC, panelTVRGB, panelTVHD, panelTVComposite) };
			host.Children.Add(grpBoxTVAdvancedDAC);

			lbTVDefaults = new Label();
			btnTVRDefaults = CreateButton(btnTVRestoreDefauls_Clicked);
			grpBoxTVDefaults = new GroupBox { Content = Stack(Orientation.Horizontal, lbTVDefaults, btnTVRDefaults) };
			host.Children.Add(grpBoxTVDefaults);
		}

		/// <summary>
		/// Adds the header before the body, which places the header above the body in a vertical
		/// stack. Both elements must not already have a parent, since WPF throws when an element is
		/// added to a second panel.
		/// </summary>
		private static void AddSection(Panel host, GroupBox header, GroupBox body)
		{
			host.Children.Add(header);
			host.Children.Add(body);
		}

		/// <summary>
		/// Creates a stack panel with the given orientation and adds the children in argument
		/// order. With no children it returns an empty panel. Passing an element that already
		/// belongs to another panel makes WPF throw.
		/// </summary>
		private static StackPanel Stack(Orientation orientation, params UIElement[] children)
		{
			var panel = new StackPanel { Orientation = orientation };
			foreach (var child in children)
			{
				panel.Children.Add(child);
			}
			return panel;
		}

		/// <summary>
		/// Returns a group box whose only content is a new empty label, and hands that label back
		/// through the out parameter so the caller can store it in a field.
		/// </summary>
		private static GroupBox CreateHeaderGroupBox(out Label header)
		{
			header = new Label();
			return new GroupBox { Content = header };
		}

		/// <summary>
		/// Builds one slider row as a two-column grid and returns it. The caption and slider come
		/// back through out parameters, and the given handler is attached to the slider's
		/// ValueChanged event.
		/// </summary>
		private static Grid CreateSliderPanel(out Label caption, out Slider slider, RoutedPropertyChangedEventHandler<double> valueChanged)
		{
			var panel = new Grid();
			// Column 0 is Auto-sized for the caption. Column 1 is star-sized, so the slider takes
			// all remaining width, and a wider caption shortens the slider.
			panel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			panel.ColumnDefinitions.Add(new ColumnDefinition());
			caption = new Label();
			// Centred vertically so the slider lines up with the caption's text when the label is
			// taller than the slider track.
			slider = new Slider { VerticalAlignment = VerticalAlignment.Center };
			// Subscribed before the slider is returned, so any later change to its Value,
			// including setting an initial value, raises ValueChanged.
			slider.ValueChanged += valueChanged;
			// Only the slider is moved; the caption keeps the default column 0.
			Grid.SetColumn(slider, 1);
			panel.Children.Add(caption);
			panel.Children.Add(slider);
			return panel;
		}

		/// <summary>
		/// Builds a three-column grid: the stacked slider panels in column 0, a vertical separator
		/// in column 1, and the stacked value labels in column 2. The separator is returned through
		/// an out parameter. The panels and values arrays are independent, so they need matching
		/// lengths and order for each label to sit beside its slider.
		/// </summary>
		private static Grid CreateSliderGrid(out Rectangle separator, Grid[] panels, Label[] values)
		{
			var grid = new Grid();
			// Column 0 is star-sized and absorbs extra width. Columns 1 and 2 are Auto and take
			// only what the separator and the widest value label need.
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var sliders = new StackPanel();
			foreach (var panel in panels)
			{
				sliders.Children.Add(panel);
			}

			// The column 1 width comes to 1 + 5 + 5 = 11 pixels, since the rectangle's 1-pixel
			// width plus its 5-pixel left and right margins. With no Height set, it stretches to
			// the full grid height.
			separator = new Rectangle { Width = 1, Fill = Brushes.Gray, Margin = new Thickness(5, 0, 5, 0) };
			// The slider stack is never given a column, so it stays in the default column 0.
			Grid.SetColumn(separator, 1);

			var valueLabels = new StackPanel();
			foreach (var value in values)
			{
				valueLabels.Children.Add(value);
			}
			// Value labels stack top to bottom in array order, mirroring the order of the panels
			// array.
			Grid.SetColumn(valueLabels, 2);

			// The adding order does not change placement, which comes from the column settings; it
			// only sets the drawing order if elements overlap.
			grid.Children.Add(sliders);
			grid.Children.Add(separator);
			grid.Children.Add(valueLabels);
			return grid;
		}

		/// <summary>
		/// Builds a centred 3×3 grid of Auto rows and columns and places the four buttons in a plus
		/// shape around it. The parameter order is up, left, right, down, which is the order
		/// callers must pass the buttons in.
		/// </summary>
		private static Grid CreatePositionPad(Button up, Button left, Button right, Button down)
		{
			// Centring keeps the pad compact in the middle of its container instead of stretching
			// across the full width.
			var pad = new Grid { HorizontalAlignment = HorizontalAlignment.Center };
			// Three Auto rows and three Auto columns; empty cells collapse to zero size, so the
			// pad is only as large as its buttons.
			for (int i = 0; i < 3; i++)
			{
				pad.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				pad.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			}
			// Overwrites any content the buttons already had with arrow glyphs; these are the only
			// text values set anywhere in this layout code.
			up.Content = "▲";
			left.Content = "◀";
			right.Content = "▶";
			down.Content = "▼";
			// Cells use (row, column): up at (0,1), left at (1,0), right at (1,2), down at (2,1).
			// The centre cell and the four corners stay empty.
			PlaceInPad(pad, up, 0, 1);
			PlaceInPad(pad, left, 1, 0);
			PlaceInPad(pad, right, 1, 2);
			PlaceInPad(pad, down, 2, 1);
			return pad;
		}

		/// <summary>
		/// Sets the row and column attached properties and then adds the element, so it appears in
		/// that cell. An element that already has a parent makes WPF throw on the add.
		/// </summary>
		private static void PlaceInPad(Grid pad, UIElement element, int row, int column)
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			pad.Children.Add(element);
		}

		/// <summary>
		/// Creates a vertically centred check box and attaches the two handlers. Checked runs when
		/// the box becomes checked and Unchecked when it is cleared.
		/// </summary>
		private static CheckBox CreateCheckBox(RoutedEventHandler onChecked, RoutedEventHandler onUnchecked)
		{
			var checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
			// Handlers are attached before the caller sets IsChecked, so setting an initial
			// checked state later will run onChecked.
			checkBox.Checked += onChecked;
			checkBox.Unchecked += onUnchecked;
			return checkBox;
		}

		/// <summary>
		/// Creates an empty button with the given Click handler; its content is set by the caller,
		/// such as CreatePositionPad, or left empty.
		/// </summary>
		private static Button CreateButton(RoutedEventHandler onClick)
		{
			var button = new Button();
			button.Click += onClick;
			return button;
		}
	}
}
