/*
 * Attaches hover help to the display settings tab. Four private methods each cover one group of
 * controls: colour enhancement, general resolution settings, multiple displays and custom modes.
 * Each method works in two passes: it adds the shared Utils.Enable_HelpBalloon_Handler and
 * Utils.Disable_HelpBalloon_Handler to a control's MouseEnter and MouseLeave events, then stores a
 * resource string on the same control through HelpProvider.HelpAttachedProperties.SetHelpText.
 * InitDeviceControls is separate; it refreshes topology, modes and custom modes while
 * IsInternalUpdate is raised.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security;
using System.Security.Permissions;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace GfxUI
{
	/// <summary>
	/// Interaction logic for DisplaySettingsTab.xaml
	/// </summary>
	public partial class DisplaySettingsTab : GfxTabControl
	{
		/// <summary>
		/// sets help ballon for color enhancement sliders
		/// </summary>
		private void IntializeToolTipsForColorEnhancement()
		{
			// Every control here gets the same enter/leave pair. Because += adds rather than
			// replaces, calling this method a second time on the same tab would attach each
			// handler twice, so both would run twice per mouse event. Call it once per instance.
			comboColorDeviceSelector.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboColorDeviceSelector.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboRGBSelector.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboRGBSelector.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderDisplayGamma.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderDisplayGamma.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderDisplayBrightness.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderDisplayBrightness.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderDisplayContrast.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderDisplayContrast.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderDisplayHue.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderDisplayHue.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderDisplaySaturation.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderDisplaySaturation.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			btnColorRestoreDefaults.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			btnColorRestoreDefaults.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// The xvYCC checkbox and the colour processing slider follow the same pattern as the
			// sliders above. Any new control added to this group needs both an enter and a leave
			// line, or its handlers are left unbalanced.
			chkxvYCC.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkxvYCC.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderColorProcessing.MouseEnter +=new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderColorProcessing.MouseLeave +=new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			chkColorPreview.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkColorPreview.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

			// Help text is set on exactly the eleven controls wired above, so each control that
			// reacts to hover also carries text. The key given here is also used for
			// comboDisplayDeviceSelector and comboCustomMode, so those three selectors show the
			// same text.
			HelpProvider.HelpAttachedProperties.SetHelpText(comboColorDeviceSelector, Utils.LoadResource("TT_Display_Header_Display_Name_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboRGBSelector, Utils.LoadResource("TT_Display_ColorEnhance_Color_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderDisplayGamma, Utils.LoadResource("TT_Display_ColorEnhance_Gamma_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderDisplayBrightness, Utils.LoadResource("TT_Display_ColorEnhance_Brightness_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderDisplayContrast, Utils.LoadResource("TT_Display_ColorEnhance_Contrast_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderDisplayHue, Utils.LoadResource("TT_Display_ColorEnhance_Hue_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderDisplaySaturation, Utils.LoadResource("TT_Display_ColorEnhance_Saturation_Slider"));
			// The restore button takes its text from a TT_Main key rather than a
			// TT_Display_ColorEnhance key, so editing that resource changes text shared outside
			// this tab group.
			HelpProvider.HelpAttachedProperties.SetHelpText(btnColorRestoreDefaults, Utils.LoadResource("TT_Main_Restore_Button_NoHide"));
			HelpProvider.HelpAttachedProperties.SetHelpText(chkxvYCC, Utils.LoadResource("TT_Display_ColorEnhance_XVYCC_Gamut_CheckBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderColorProcessing, Utils.LoadResource("TT_Display_ColorEnhance_GE_Slider"));
			// Each Utils.LoadResource call runs once, here, and its return value is what gets
			// attached. A later change to the resource does not reach the control unless help text
			// is set again.
			HelpProvider.HelpAttachedProperties.SetHelpText(chkColorPreview, Utils.LoadResource("TT_Color_Preview_CheckBox"));
		}

		/// <summary>
		/// Sets help ballon for all resolution settings on resolution tab 
		/// </summary>
		private void IntializeToolTipsForGeneralSettings()
		{
			// The general-settings group wires ten controls: the device selector, four combos for
			// resolution, colour depth, refresh rate and rotation, the scaling combo, two
			// checkboxes and two scaling sliders.
			comboDisplayDeviceSelector.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboDisplayDeviceSelector.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			
			comboResolutions.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboResolutions.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboColorDepth.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboColorDepth.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboRefreshRate.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboRefreshRate.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboRotation.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboRotation.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboScaling.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboScaling.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// chkMBM is wired like the other controls. Its help key further down is
			// TT_Display_General_EnableMotionBlur_CheckBox.
			chkMBM.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkMBM.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// The horizontal and vertical scaling sliders and the TV full-screen checkbox complete
			// the set. All ten controls here appear again in the SetHelpText list below, in the
			// same order.
			sliderHorizontalScaling.MouseEnter +=new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderHorizontalScaling.MouseLeave +=new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderVerticalScaling.MouseEnter +=new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderVerticalScaling.MouseLeave +=new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			chkTVFullScreen.MouseEnter +=new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkTVFullScreen.MouseLeave +=new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

			// The device selector shares its key with the colour tab's device selector and the
			// custom-mode combo. Editing that resource therefore changes all three tooltips at
			// once.
			HelpProvider.HelpAttachedProperties.SetHelpText(comboDisplayDeviceSelector, Utils.LoadResource("TT_Display_Header_Display_Name_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboResolutions, Utils.LoadResource("TT_Display_General_Resolution_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboColorDepth, Utils.LoadResource("TT_Display_General_ColorDepth_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboRefreshRate, Utils.LoadResource("TT_Display_General_RefreshRate_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboRotation, Utils.LoadResource("TT_Display_General_Rotation_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboScaling, Utils.LoadResource("TT_Display_General_Scaling_Menu"));
			// The key names an EnableMotionBlur checkbox, and the control keeps its short name
			// chkMBM as it stands.
			HelpProvider.HelpAttachedProperties.SetHelpText(chkMBM, Utils.LoadResource("TT_Display_General_EnableMotionBlur_CheckBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderHorizontalScaling, Utils.LoadResource("TT_Display_General_Horiz_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderVerticalScaling, Utils.LoadResource("TT_Display_General_Vertical_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(chkTVFullScreen, Utils.LoadResource("TT_Display_General_TVFullScreen_CheckBox"));
		}

		/// <summary>
		/// Sets help ballon for all settings on Multiple Displays settings 
		/// </summary>
		private void IntializeToolTipsForMultipleDisplays()
		{
			// The multiple-displays group wires the operating-mode combo, six per-position device
			// combos, the active-devices combo, two group boxes and the remote desktop preview
			// button, eleven controls in all.
			comboDisplayOpMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboDisplayOpMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboPrimaryDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboPrimaryDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboSecondaryDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboSecondaryDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboThirdDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboThirdDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboFourthDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboFourthDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboFifthDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboFifthDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboSixthDevice.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboSixthDevice.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// cmbActiveDevices is wired in the middle of this list, but its help text is set last
			// below. The two lists are independent, so their order does not matter. What matters
			// is that every control appears in both lists.
			cmbActiveDevices.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			cmbActiveDevices.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// Hover help is attached to grpImageViewer and grpPositionBox as containers, not only
			// to input controls. Pointing anywhere over either group raises the enter and leave
			// events.
			grpImageViewer.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			grpImageViewer.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			grpPositionBox.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			grpPositionBox.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			btnRemoteDesktopPreview.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			btnRemoteDesktopPreview.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

			// The operating-mode combo uses the key ending in _IGX, the only key in this file with
			// that suffix.
			HelpProvider.HelpAttachedProperties.SetHelpText(comboDisplayOpMode, Utils.LoadResource("TT_Display_MultipleDisplays_Mode_List_IGX"));
			// Each of the six device combos has its own key, running from PrimaryD through SixthD,
			// so their texts can differ per position.
			HelpProvider.HelpAttachedProperties.SetHelpText(comboPrimaryDevice, Utils.LoadResource("TT_Display_MultipleDisplays_PrimaryD_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboSecondaryDevice, Utils.LoadResource("TT_Display_MultipleDisplays_SecondD_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboThirdDevice, Utils.LoadResource("TT_Display_MultipleDisplays_ThirdD_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboFourthDevice, Utils.LoadResource("TT_Display_MultipleDisplays_FourthD_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboFifthDevice, Utils.LoadResource("TT_Display_MultipleDisplays_FifthD_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboSixthDevice, Utils.LoadResource("TT_Display_MultipleDisplays_SixthD_Menu"));
			// Both group boxes use the same Spanning_Image key, so they show identical help text.
			HelpProvider.HelpAttachedProperties.SetHelpText(grpImageViewer, Utils.LoadResource("TT_Display_MultipleDisplays_Spanning_Image"));
			HelpProvider.HelpAttachedProperties.SetHelpText(grpPositionBox, Utils.LoadResource("TT_Display_MultipleDisplays_Spanning_Image"));
			HelpProvider.HelpAttachedProperties.SetHelpText(btnRemoteDesktopPreview, Utils.LoadResource("TT_Display_MultipleDisplays_RDP_Button"));
			// This sets the active-devices selector's text, completing the match with the eleven
			// wired controls.
			HelpProvider.HelpAttachedProperties.SetHelpText(cmbActiveDevices, Utils.LoadResource("TT_Display_MultipleDisplays_ActiveDevice_Sel"));

		}

		/// <summary>
		/// set ToolTips for custom modes
		/// </summary>
		private void IntializeToolTipsForCustomMode()
		{
			// The custom-mode group is the largest, with thirty-one controls. It spans the mode
			// combo, the Basic and Advanced radio buttons, the fields of each panel and the remove
			// controls. Each one appears once in the handler list and once in the help-text list.
			comboCustomMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboCustomMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			radioCustomModeBasic.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			radioCustomModeBasic.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			radioCustomModeAdvanced.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			radioCustomModeAdvanced.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// The basic panel's controls run from here to btnAddBasicCustomMode: refresh rate,
			// colour depth, active width and height, interlace, underscan and timing standard.
			textboxCustomModeBasicRefreshRate.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeBasicRefreshRate.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboCustomModeBasicColorDepth.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboCustomModeBasicColorDepth.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeBasicActiveHorizontalPixels.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeBasicActiveHorizontalPixels.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeBasicActiveVerticalLines.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeBasicActiveVerticalLines.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// chkInterlaced and chkAdvInterlaced are separate controls, wired separately, though
			// they share one help key below.
			chkInterlaced.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkInterlaced.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			chkAdvInterlaced.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			chkAdvInterlaced.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			sliderUnderScan.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			sliderUnderScan.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboTimingStandard.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboTimingStandard.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			btnAddBasicCustomMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			btnAddBasicCustomMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// The advanced panel starts here. It covers the pixel clock, colour depth and, for
			// each axis, front porch, back porch, sync width, active size, sync polarity, scan
			// rate and total, followed by its add button.
			textboxCustomModeAdvPixelClock.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeAdvPixelClock.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboCustomModeAdvColorDepth.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboCustomModeAdvColorDepth.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorFrontPorch.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorFrontPorch.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerFrontPorch.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerFrontPorch.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorBackPorch.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorBackPorch.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerBackPorch.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerBackPorch.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorSyncWidth.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorSyncWidth.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerSyncWidth.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerSyncWidth.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorActive.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorActive.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerActive.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerActive.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboCustomHorpolarity.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboCustomHorpolarity.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			comboCustomVerpolarity.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboCustomVerpolarity.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorScanRate.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorScanRate.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerScanRate.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerScanRate.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeHorTotal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeHorTotal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			textboxCustomModeVerTotal.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			textboxCustomModeVerTotal.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// btnAddAdvacedCustomMode keeps its spelling as declared. Any rename must match the
			// field name exactly or this will not compile.
			btnAddAdvacedCustomMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			btnAddAdvacedCustomMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			// The remove combo and button end the list and belong to neither the basic nor the
			// advanced panel.
			comboRemoveMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			comboRemoveMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);
			btnRemoveCustomMode.MouseEnter += new MouseEventHandler(Utils.Enable_HelpBalloon_Handler);
			btnRemoveCustomMode.MouseLeave += new MouseEventHandler(Utils.Disable_HelpBalloon_Handler);

			// comboCustomMode reuses the display-name key used by the two device selectors on the
			// other groups.
			HelpProvider.HelpAttachedProperties.SetHelpText(comboCustomMode, Utils.LoadResource("TT_Display_Header_Display_Name_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(radioCustomModeBasic, Utils.LoadResource("TT_Display_Custom_Resolutions_Basic_Button"));
			HelpProvider.HelpAttachedProperties.SetHelpText(radioCustomModeAdvanced, Utils.LoadResource("TT_Display_Custom_Resolutions_Adv_Button"));
			// The refresh-rate textbox uses a key ending in _Menu, as does the pixel-clock textbox
			// further down. Keys are matched by their resource names, not by control type.
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeBasicRefreshRate, Utils.LoadResource("TT_Display_Custom_Resolutions_RefreshRate_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboCustomModeBasicColorDepth, Utils.LoadResource("TT_Display_Custom_Resolutions_ColorDepth_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeBasicActiveHorizontalPixels, Utils.LoadResource("TT_Display_Custom_Resolutions_Width_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeBasicActiveVerticalLines, Utils.LoadResource("TT_Display_Custom_Resolutions_Height_TextBox"));
			// Both interlace checkboxes share one key, so the basic and advanced panels show
			// identical text for them.
			HelpProvider.HelpAttachedProperties.SetHelpText(chkInterlaced, Utils.LoadResource("TT_Custom_Modes_Interlaced_Checkbox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(chkAdvInterlaced, Utils.LoadResource("TT_Custom_Modes_Interlaced_Checkbox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(sliderUnderScan, Utils.LoadResource("TT_Display_Custom_Resolutions_UnderScan_Slider"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboTimingStandard, Utils.LoadResource("TT_Display_Custom_Resolutions_TimingStd_Menu"));
			// The basic and advanced add buttons share the Add_Button key, and the two colour
			// depth combos share ColorDepth_Menu. Editing either resource affects both panels.
			HelpProvider.HelpAttachedProperties.SetHelpText(btnAddBasicCustomMode, Utils.LoadResource("TT_Display_Custom_Resolutions_Add_Button"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeAdvPixelClock, Utils.LoadResource("TT_Display_Custom_Resolutions_PixelClock_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboCustomModeAdvColorDepth, Utils.LoadResource("TT_Display_Custom_Resolutions_ColorDepth_Menu"));
			// From here on, horizontal and vertical fields use paired keys that differ only in the
			// _H_ or _V_ part. This mirrors the Hor and Ver control pairs.
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorFrontPorch, Utils.LoadResource("TT_Display_Custom_Resolutions_FrontPorch_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerFrontPorch, Utils.LoadResource("TT_Display_Custom_Resolutions_FrontPorch_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorBackPorch, Utils.LoadResource("TT_Display_Custom_Resolutions_BackPorch_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerBackPorch, Utils.LoadResource("TT_Display_Custom_Resolutions_BackPorch_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorSyncWidth, Utils.LoadResource("TT_Display_Custom_Resolutions_SyncWidth_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerSyncWidth, Utils.LoadResource("TT_Display_Custom_Resolutions_SyncWidth_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorActive, Utils.LoadResource("TT_Display_Custom_Resolutions_Active_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerActive, Utils.LoadResource("TT_Display_Custom_Resolutions_Active_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboCustomHorpolarity, Utils.LoadResource("TT_Display_Custom_Resolutions_SyncPol_H_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboCustomVerpolarity, Utils.LoadResource("TT_Display_Custom_Resolutions_SyncPol_V_Menu"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorScanRate, Utils.LoadResource("TT_Display_Custom_Resolutions_ScanRate_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerScanRate, Utils.LoadResource("TT_Display_Custom_Resolutions_ScanRate_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeHorTotal, Utils.LoadResource("TT_Display_Custom_Resolutions_Total_H_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(textboxCustomModeVerTotal, Utils.LoadResource("TT_Display_Custom_Resolutions_Total_V_TextBox"));
			HelpProvider.HelpAttachedProperties.SetHelpText(btnAddAdvacedCustomMode, Utils.LoadResource("TT_Display_Custom_Resolutions_Add_Button"));
			HelpProvider.HelpAttachedProperties.SetHelpText(comboRemoveMode, Utils.LoadResource("TT_Display_Custom_Resolutions_Remove_Menu"));
			// This is the last of the thirty-one help texts, matching the last wired control,
			// btnRemoveCustomMode.
			HelpProvider.HelpAttachedProperties.SetHelpText(btnRemoveCustomMode, Utils.LoadResource("TT_Display_Custom_Resolutions_Remove_Button"));
		}

		/// <summary>
		/// Refreshes the tab's device-related controls from the current display state. It does
		/// nothing when DeviceData is null. Otherwise it marks DeviceData as needing service and
		/// raises IsInternalUpdate for the duration. It then reads the current topology, rebuilds
		/// modes and devices, and initialises custom modes. Finally it clears both markers.
		/// </summary>
		public void InitDeviceControls()
		{
			// Only DeviceData is checked here. wndParent and each step of the m_gfxFunc.m_builder
			// chain below are dereferenced without checks, so a null anywhere in that chain
			// throws.
			if (DeviceData != null)
			{
				// IsServiceReq holds 1 while the three refresh calls run, and is set to
				// MODE_UPDATE_STATE.NO_UPDATE at the end of this block.
				DeviceData.IsServiceReq = 1;
				//last update the instance
				wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
				// IsInternalUpdate is true only between here and the reset below. Other members of
				// the class can read it during the three calls.
				IsInternalUpdate = true;
				// The topology is read first, before UpdateModeAndDevices and InitCustomMode. Any
				// state it stores on ResolutionData is therefore in place when those two run.
				ResolutionData.getCurTopology();
				UpdateModeAndDevices();
				InitCustomMode();
				// There is no try/finally. If any of the three calls throws, IsInternalUpdate
				// stays true and IsServiceReq stays 1 until something else resets them.
				IsInternalUpdate = false;
				DeviceData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
			}
		}

	}
}
