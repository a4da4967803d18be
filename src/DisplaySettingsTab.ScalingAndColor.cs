/*
 * Handles the scaling, rotation and color controls of a display settings tab. Each event handler
 * copies a control's value into shared display data (ResolutionData, RotationScaling,
 * instanceColor, colorData, LastcolorData) and raises a service request flag so the change is
 * applied elsewhere. While IsInternalUpdate or m_displayGammaRampChangeEnabled show that code is
 * filling the controls, handlers skip their work, so loading values raises no requests.
 * InitColorControls picks the selected device's color data and calls LoadGammaCurveRelatedControls
 * to fill the sliders. The color slider handlers then write back to the channel chosen in
 * comboRGBSelector and refresh the preview window, whose shown state is kept in the registry.
 */
namespace GfxUI
{
	using GfxUI.ColorPreview;
	using ServiceLibrary;
	using System;
	using System.IO;
	using System.Media;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using Microsoft.Win32;
	using System.Windows.Controls.Primitives;
	using GfxUI.Resources.UserControls;
	using GfxUI.HelperClasses;
	using System.Windows.Threading;
	using System.Windows.Shell;

	public partial class DisplaySettingsTab : GfxTabControl
	{
		/// <summary>
		/// Copies the MBM checkbox into Resolution.MBMSettings and flags ResolutionData for a
		/// service update. A null IsChecked (indeterminate) counts as off. Any exception is
		/// swallowed, so a failed click changes nothing further.
		/// </summary>
		private void chkMBMClicked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (Resolution != null && false == IsInternalUpdate)
				{
					Resolution.MBMSettings.bEnabled = (chkMBM.IsChecked.HasValue && chkMBM.IsChecked.Value);
					ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Marks the display profiles dirty and requests a RotationScaling update with TV full
		/// screen turned on. It does nothing when RotationScaling is null or when the box is being
		/// set by code (IsInternalUpdate).
		/// </summary>
		private void checkboxTVFullScreen_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				// Proceeds only when RotationScaling exists and IsInternalUpdate is false.
				if ((RotationScaling==null || IsInternalUpdate) == false)
				{
					this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;
					this.UpdateDirtyBitForDisplayProfiles(true);
					RotationScaling.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
					RotationScaling.Scaling.bisTVFullScreenEnabled = true;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Matches the Checked handler, with the same guard and dirty marking, but clears
		/// bisTVFullScreenEnabled instead of setting it.
		/// </summary>
		private void checkboxTVFullScreen_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				if ((RotationScaling == null || IsInternalUpdate) == false)
				{
					this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;
					this.UpdateDirtyBitForDisplayProfiles(true);

					if (false == IsInternalUpdate)
					{
						RotationScaling.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
					}

					RotationScaling.Scaling.bisTVFullScreenEnabled = false;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Stores the horizontal slider value as U16CustomX in the compensation arguments of the
		/// path selected in comboDisplayDeviceSelector. Convert.ToUInt16 rounds to nearest, so 42.6
		/// is stored as 43. If the selected index is -1, the array access throws and the catch
		/// swallows it, so nothing is stored.
		/// </summary>
		private void sliderHScaling_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			try
			{
				if (((ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs == null || IsInternalUpdate) == false))
				{
					this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;
					this.UpdateDirtyBitForDisplayProfiles(true);

					ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomX =
					Convert.ToUInt16(sliderHorizontalScaling.Value);
					ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Works like the horizontal handler but writes U16CustomY. The 0..100 range set in
		/// comboScalingSelectionChanged keeps the value inside UInt16.
		/// </summary>
		private void sliderVScaling_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			try
			{
				if (((ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs == null || IsInternalUpdate) == false))
				{
					this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;
					this.UpdateDirtyBitForDisplayProfiles(true);

					ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomY =
					Convert.ToUInt16(sliderVerticalScaling.Value);
					if (false == IsInternalUpdate)
					{
						ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Writes the chosen rotation code to U16Rotation. ItemObj of the selected item must be a
		/// CIntStringPair. Convert.ToUInt16 throws OverflowException above 65535, and the catch
		/// swallows it.
		/// </summary>
		private void comboRotationSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex] != null && comboRotation.SelectedItem != null)
				{
                    ServiceLibrary.Utils.CIntStringPair pair = (ServiceLibrary.Utils.CIntStringPair)((DisplaySettingCustomComboBoxItem)comboRotation.SelectedItem).ItemObj;
					if (pair != null)
					{
						this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;
						this.UpdateDirtyBitForDisplayProfiles(true);

						// In clone view with bIsIDDCRotSupported false, every path up to
						// U32NumOfPaths gets the same rotation, keeping the cloned outputs
						// matched. When it is true, only the selected path is set, and the loop
						// exits on its first pass.
						if (ResolutionData.selTopology.OpMode.ViewType == eViewType.eCloneView)
						{
							for (int i = 0; i < ResolutionData.selTopology.U32NumOfPaths; i++)
							{
								if (ResolutionData.selTopology.bIsIDDCRotSupported == false)
								{
									ResolutionData.selTopology.PathInfo[i].currentMode.U16Rotation = Convert.ToUInt16(pair.u32Value);
								}
								else
								{
									ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation = Convert.ToUInt16(pair.u32Value);
									break;
								}
							}
							if (false == IsInternalUpdate)
							{
								ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
							}
						}
						else
						{
							// Outside clone view, only the selected path's rotation changes.
							ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation = Convert.ToUInt16(pair.u32Value);
							if (false == IsInternalUpdate)
							{
								ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
							}
						}
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Stores the chosen scaling mode in U16Compensation, then shows the custom scaling group
		/// only for CUSTOM_SCALING. The stored value and the visibility change even during internal
		/// updates; only the service request at the end waits for IsInternalUpdate to be false.
		/// </summary>
		private void comboScalingSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex] != null && comboScaling.SelectedItem != null)
				{
                    ServiceLibrary.Utils.CIntStringPair pair = (ServiceLibrary.Utils.CIntStringPair)((DisplaySettingCustomComboBoxItem)comboScaling.SelectedItem).ItemObj;
					ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation =
					Convert.ToUInt16(pair.u32Value);

					if (pair.u32Value == ((uint)ADL_DISPLAY_SCALING.CUSTOM_SCALING))
					{
						this.dspSettings.OnlyDispSettingsChanged = (this.dspSettings.OnlyDispSettingsChanged == 0) ? 0 : 1;

						grpCustomScaling.Visibility = System.Windows.Visibility.Visible;
						// Assigning Value fires sliderHScaling_ValueChanged, which writes the
						// slider value back to U16CustomX unless IsInternalUpdate is set. The
						// vertical slider below behaves the same way.
						sliderHorizontalScaling.Value = Convert.ToDouble(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomX);
						sliderHorizontalScaling.Minimum = 0;
						sliderHorizontalScaling.Maximum = 100;
						sliderHorizontalScaling.TickFrequency = 1;

						sliderVerticalScaling.Value = Convert.ToDouble(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomY);
						sliderVerticalScaling.Minimum = 0;
						sliderVerticalScaling.Maximum = 100;
						sliderVerticalScaling.TickFrequency = 1;

						// Style keys are looked up at runtime. FindResource throws when a key is
						// missing, and the outer catch swallows that.
						grpScaling.Style = (Style)FindResource("NoneRoundGroupBox");
					}
					else
					{
						grpScaling.Style = (Style)FindResource("BottomRoundGroupBox");
						grpCustomScaling.Visibility = System.Windows.Visibility.Collapsed;
					}

					if (false == IsInternalUpdate)
					{
						ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Builds a BitmapImage for the selected item's picture. Only the file name of ImageDesc is
		/// kept and joined to the fixed relative Images folder. For example, ImageDesc
		/// "a\rot90.png" gives
		/// "..\Resources\UserControls\DisplaySettingComboBoxControl\Images\rot90.png". The exact
		/// type check rejects subclasses as well as other senders, and it throws before the try.
		/// Load failures show an error dialog and return null.
		/// </summary>
		private BitmapImage GetImageByItem(object sender)
		{
			if (typeof(DisplaySettingComboBox) != sender.GetType())
			{
				throw new ArgumentException("GetImageByItem: Not a valid combobox for operation.");
			}
			BitmapImage bitmapImg = null;
			try
			{
				DisplaySettingCustomComboBoxItem imageComboBoxItem =
					(DisplaySettingCustomComboBoxItem)((DisplaySettingComboBox)sender).SelectedItem;
				string imageDesc = System.IO.Path.GetFileName(imageComboBoxItem.ImageDesc);
				string resourcePath =
					System.IO.Path.Combine(@"..\Resources\UserControls\DisplaySettingComboBoxControl\Images",
								 imageDesc);
				bitmapImg = new BitmapImage(new Uri(resourcePath, UriKind.Relative));
			}
			catch (System.Exception ex)
			{
				GfxUI.HelperClasses.Errors.ShowExceptionDialog(ex);
			}

			return bitmapImg;
		}

		/// <summary>
		/// Builds the path the same way as GetImageByItem but has no sender type check. A sender
		/// that is not a DisplaySettingComboBox fails in the cast inside the try, is reported
		/// through the error dialog, and yields null.
		/// </summary>
		private BitmapImage GetImagesBaseOnSelectedItem(object sender)
		{
			BitmapImage bitmapImg = null;
			try
			{
				DisplaySettingCustomComboBoxItem imageComboBoxItem =
					(DisplaySettingCustomComboBoxItem)((DisplaySettingComboBox)sender).SelectedItem;
				string imageDesc = System.IO.Path.GetFileName(imageComboBoxItem.ImageDesc);
				string resourcePath =
					System.IO.Path.Combine(@"..\Resources\UserControls\DisplaySettingComboBoxControl\Images",
								 imageDesc);
				bitmapImg = new BitmapImage(new Uri(resourcePath, UriKind.Relative));
			}
			catch (System.Exception ex)
			{
				GfxUI.HelperClasses.Errors.ShowExceptionDialog(ex);
			}

			return bitmapImg;
		}

		/// <summary>
		/// Fills the color sliders from instanceColor and decides which controls are visible.
		/// m_displayGammaRampChangeEnabled stays false for the whole method, so the ValueChanged
		/// and SelectionChanged handlers fired by these assignments return early. They neither
		/// write values back nor raise service requests until the flag is restored at the end.
		/// </summary>
		private void LoadGammaCurveRelatedControls()
		{
			m_displayGammaRampChangeEnabled = false;

			// The color section appears only when gamma is supported and the ColorSelect resource
			// has text.
			if (instanceColor.bGammaSupport && !Utils.LoadResource("ColorSelect").Equals(""))
			{
				lblColorSelect.Visibility = System.Windows.Visibility.Visible;
				comboRGBSelector.Visibility = System.Windows.Visibility.Visible;

				// Gamma is kept as an integer in hundredths, so a stored 220 shows as 2.2 on the
				// slider. The red channel (index 0) fills every slider before a channel is chosen.
				sliderDisplayGamma.Value = instanceColor.Gamma.I32CurrentValues[0] / 100f;  // divide by 100.
				sliderDisplayGamma.Minimum = instanceColor.Gamma.I32MinValue / 100f;
				sliderDisplayGamma.Maximum = instanceColor.Gamma.I32MaxValue / 100f;

				sliderDisplayBrightness.Value = instanceColor.Brightness.I32CurrentValues[0];
				sliderDisplayBrightness.Minimum = instanceColor.Brightness.I32MinValue;
				sliderDisplayBrightness.Maximum = instanceColor.Brightness.I32MaxValue;

				sliderDisplayContrast.Value = instanceColor.Contrast.I32CurrentValues[0];
				sliderDisplayContrast.Minimum = instanceColor.Contrast.I32MinValue;
				sliderDisplayContrast.Maximum = instanceColor.Contrast.I32MaxValue;

				// Show Color Restore Defaults button if resource is displayed.
				if (!Utils.LoadResource("ColorRestoreDefaults").Equals(""))
				{
					stackPanelColorRestoreDefaults.Visibility = System.Windows.Visibility.Visible;
				}
				groupBoxcolorUSB.Visibility = System.Windows.Visibility.Collapsed;
				HideShowHueControls(true);
				HideShowSaturationControls(true);

				// Starts in the per-channel Red view with hue and saturation hidden. The check
				// below switches to All only when the channels agree.
				comboRGBSelector.SelectedIndex = (int)EnumUIColorIndex.Red;
				// We only support combined gamma for HLS.
				HideShowHueControls(false);
				HideShowSaturationControls(false);
				// All is chosen only when R, G and B are equal for gamma, brightness and contrast.
				// With HLS support, saturation must also match, and then hue and saturation are
				// shown. If not, Red stays selected. Setting SelectedIndex here fires
				// comboRGBSelector_SelectionChanged, which returns early because the flag is off.
				if (
					instanceColor.Gamma.IsAllColorChannelsValueSame()
					&&
					instanceColor.Brightness.IsAllColorChannelsValueSame()
					&&
					instanceColor.Contrast.IsAllColorChannelsValueSame()
					)
				{
					if (instanceColor.bHLSSupport)
					{
						if (instanceColor.Saturation.IsAllColorChannelsValueSame())
						{
							comboRGBSelector.SelectedIndex = (int)EnumUIColorIndex.All;
							HideShowHueControls(true);
							HideShowSaturationControls(true);
						}
					}
					else
					{
						// pipe-off only.
						comboRGBSelector.SelectedIndex = (int)EnumUIColorIndex.All;
						HideShowHueControls(false);
						HideShowSaturationControls(false);
					}
				}

				// The gamut expansion group appears only when gamutExpansion exists and is
				// supported. The level is loaded into the slider without running its handler's
				// body.
				if (instanceColor.gamutExpansion != null && instanceColor.gamutExpansion.bSupported)
				{
					grpCP.Visibility = System.Windows.Visibility.Visible;
					sliderColorProcessing.Value = Convert.ToInt32(instanceColor.gamutExpansion.GamutExpansionLevel);
				}
				else
				{
					grpCP.Visibility = System.Windows.Visibility.Collapsed;
				}
				EnableOrDisableRestoreDefaults();
			}
			else
			{
				// Without gamma support or ColorSelect text, the groupBoxcolorUSB panel is shown
				// and every color control is hidden.
				groupBoxcolorUSB.Visibility = System.Windows.Visibility.Visible;
				GBlblColorSelect.Visibility = System.Windows.Visibility.Collapsed;
				groupBoxcolorFeatures.Visibility = System.Windows.Visibility.Collapsed;
				comboRGBSelector.Visibility = System.Windows.Visibility.Collapsed;
				lblColorSelect.Visibility = System.Windows.Visibility.Collapsed;
				grpCP.Visibility = System.Windows.Visibility.Collapsed;
				HideShowSaturationControls(false);
				HideShowHueControls(false);
				// Hide Color Restore Defaults button as Color tab is disabled for this platform-monitor.
				stackPanelColorRestoreDefaults.Visibility = System.Windows.Visibility.Collapsed;
			}

			// Hue and saturation ranges load only when both exist and HLS is supported. Otherwise
			// both are hidden, even if the All case above just showed them.
			if (instanceColor.Hue != null && instanceColor.Saturation != null && instanceColor.bHLSSupport)
			{
				sliderDisplayHue.Value = instanceColor.Hue.I32CurrentValues[0];
				sliderDisplayHue.Minimum = instanceColor.Hue.I32MinValue;
				sliderDisplayHue.Maximum = instanceColor.Hue.I32MaxValue;

				sliderDisplaySaturation.Value = instanceColor.Saturation.I32CurrentValues[0];
				sliderDisplaySaturation.Minimum = instanceColor.Saturation.I32MinValue;
				sliderDisplaySaturation.Maximum = instanceColor.Saturation.I32MaxValue;
			}
			else
			{
				HideShowSaturationControls(false);
				HideShowHueControls(false);
			}

			m_displayGammaRampChangeEnabled = true;
		}
		/// <summary>
		/// Shows the hue label, slider and value box only when bShow is true and the ColorHue
		/// resource has text. An empty resource hides them whatever bShow is.
		/// </summary>
		private void HideShowHueControls(bool bShow)
		{
			if ((!bShow) || Utils.LoadResource("ColorHue").Equals(""))
			{
				textboxDisplayHueValue.Visibility = System.Windows.Visibility.Collapsed;
				lblColorHue.Visibility = System.Windows.Visibility.Collapsed;
				sliderDisplayHue.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				textboxDisplayHueValue.Visibility = System.Windows.Visibility.Visible;
				lblColorHue.Visibility = System.Windows.Visibility.Visible;
				sliderDisplayHue.Visibility = System.Windows.Visibility.Visible;
			}
		}
		/// <summary>
		/// Uses the same rule as HideShowHueControls for the saturation controls, keyed on the
		/// ColorSaturation resource.
		/// </summary>
		private void HideShowSaturationControls(bool bShow)
		{
			if ((!bShow) || Utils.LoadResource("ColorSaturation").Equals(""))
			{
				lblColorSaturation.Visibility = System.Windows.Visibility.Collapsed;
				sliderDisplaySaturation.Visibility = System.Windows.Visibility.Collapsed;
				textboxDisplaySaturation.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				lblColorSaturation.Visibility = System.Windows.Visibility.Visible;
				sliderDisplaySaturation.Visibility = System.Windows.Visibility.Visible;
				textboxDisplaySaturation.Visibility = System.Windows.Visibility.Visible;
			}
		}

		/// <summary>
		/// Reads EnablePreview from the current user's registry, which defaults to 1 when the value
		/// name is missing. If the key itself is absent, GetValue returns null, and
		/// Convert.ToBoolean turns that into false. Passing bOverWrite true always hides the
		/// preview.
		/// </summary>
		public void UpdateColorPreviewVisibility(bool bOverWrite)
		{
			if (wndColorPreview != null)
			{
				object enablePreview =
					Registry.GetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Color",
										"EnablePreview", 1);
				bool bEnablePreview = System.Convert.ToBoolean(enablePreview);
				bEnablePreview = (bOverWrite == true) ? false : bEnablePreview;

				// The preview is shown only while the color tab item is selected. The old window
				// is closed and a new one is built with the same selected image and the current
				// gamma ramp, then shown.
				if (bEnablePreview && TabItemColorTonalSettings.IsSelected == true)
				{
					int iIndex = wndColorPreview.GetSelectedImage();
					wndColorPreview.Close();
					wndColorPreview = new ColorPreviewWindow();
					// Give non-zero max width and max height.
					wndColorPreview.UpdateSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
					wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);

					wndColorPreview.SetSelectedImage(iIndex);
					wndColorPreview.Show();
				}
				else
				{
					wndColorPreview.Hide();
				}
			}
		}

		/// <summary>
		/// Shows or hides the preview from the checkbox. Show throws InvalidOperationException once
		/// the window has been closed, so the catch builds a new window with the same selected
		/// image and gamma ramp and shows that instead.
		/// </summary>
		private void chkColorPreviewClicked(object sender, RoutedEventArgs e)
		{
			if (wndColorPreview != null)
			{
				if (chkColorPreview.IsChecked.HasValue && chkColorPreview.IsChecked.Value)
				{
					wndColorPreview.UpdateSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
					try	
					{
						wndColorPreview.Show();
					}
					catch (System.InvalidOperationException)
					{
						int iIndex = wndColorPreview.GetSelectedImage();
						wndColorPreview.Close();
						wndColorPreview = new ColorPreviewWindow();
						wndColorPreview.UpdateSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
						wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
						wndColorPreview.SetSelectedImage(iIndex);
						wndColorPreview.Show();
					}
				}
				else
				{
					wndColorPreview.Hide();
				}

				// Saves the choice as a DWORD in the value that UpdateColorPreviewVisibility and
				// InitColorControls read. Convert.ToInt32 on the boxed nullable stores 1 for
				// checked and 0 for unchecked or null.
				Registry.SetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Color",
									"EnablePreview", Convert.ToInt32(chkColorPreview.IsChecked),
									RegistryValueKind.DWord);
			}
		}

		/// <summary>
		/// The color device combo index picks the entry in ResolutionData.Resolutions. An index of
		/// -1 throws on access, and the catch swallows it.
		/// </summary>
		private void chkxvYCCClicked(object sender, RoutedEventArgs e)
		{
			int i = comboColorDeviceSelector.SelectedIndex;
			try
			{
				if (Resolution != null && false == IsInternalUpdate)
				{
					ResolutionData.Resolutions[i].COLORIMETRYSettings.bEnabled = (chkxvYCC.IsChecked.HasValue && chkxvYCC.IsChecked.Value);
					ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Points instanceColor at the color data of the device chosen in comboColorDeviceSelector
		/// and reloads all color controls from it. With no selection (-1), nothing changes. It also
		/// sets up the colorimetry group and reads the preview checkbox state from the registry.
		/// </summary>
		public void InitColorControls()
		{
			int i = comboColorDeviceSelector.SelectedIndex;
			CDevice Dev = new CDevice();
			CheckBoxFeature Feature = new CheckBoxFeature();
			uint ColorimetryType = 0;
			if (i != -1)
			{
				this.instanceColor = colorData.colors[i];

				LoadGammaCurveRelatedControls();

				// Update Gamma in Color Preview
				if (wndColorPreview != null)
				{
					wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
				}

				if (ResolutionData.Resolutions[i].COLORIMETRYSettings.bSupported == true)
				{
					Dev.U32DeviceID = ResolutionData.Resolutions[i].DisplayDev.U32DeviceID;
					// Asks for this device's colorimetry info by device id. Feature and
					// ColorimetryType are filled through the ref parameters.
					Settings.GetCOLORIMETRYInfo(Dev, ref Feature, ref ColorimetryType);
	
					// Bit 0x2 takes precedence over bit 0x1. A type of 3 shows DisplayYCbCr text,
					// 1 shows DisplayxvYCC, and 0 leaves the textbox text unchanged.
					if ((ColorimetryType & 0x00000002) != 0)
					{
						textboxxvYCC.Text = Utils.LoadResource("DisplayYCbCr");
					}
					else if ((ColorimetryType & 0x00000001) != 0)
					{
						textboxxvYCC.Text = Utils.LoadResource("DisplayxvYCC");
					}

					// The group is shown only when the chosen label text is not empty, so an empty
					// resource string hides the feature.
					if (textboxxvYCC.Text.Equals(""))
					{
						grpxvYCC.Visibility = System.Windows.Visibility.Collapsed;
					}
					else
					{
						grpxvYCC.Visibility = System.Windows.Visibility.Visible;
					}
					chkxvYCC.IsChecked = ResolutionData.Resolutions[i].COLORIMETRYSettings.bEnabled;
				}
				else
				{
					grpxvYCC.Visibility = System.Windows.Visibility.Collapsed;
				}

				if (wndColorPreview != null)
				{
					wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
				}

				// Uses the same registry value and default as UpdateColorPreviewVisibility.
				// Setting IsChecked from code does not raise Click, so chkColorPreviewClicked does
				// not write the value back.
				object enablePreview =
					Registry.GetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Color",
										"EnablePreview", 1);
				chkColorPreview.IsChecked = System.Convert.ToBoolean(enablePreview);
			}
		}

		/// <summary>
		/// Ignored while controls are being filled by code, which keeps InitColorControls from
		/// reentering itself through LoadGammaCurveRelatedControls.
		/// </summary>
		private void comboColorDevice_SelectionChanged(object sender, RoutedEventArgs e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}

			this.InitColorControls();
		}

		/// <summary>
		/// Reloads the sliders for the chosen channel. The flag is cleared first, so the slider
		/// handlers fired by setting Value return early and do not overwrite other channels.
		/// </summary>
		private void comboRGBSelector_SelectionChanged(object sender, RoutedEventArgs e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}

			m_displayGammaRampChangeEnabled = false;

			EnumUIColorIndex enumNewColorSelectionIndex = (EnumUIColorIndex)comboRGBSelector.SelectedIndex;

			// Stored as the channel index, as the saturation handler does: All and Red 0, Green 1, Blue 2.
			instanceColor.selectedColor = (comboRGBSelector.SelectedIndex > 0) ? (uint)(comboRGBSelector.SelectedIndex - 1) : 0;

			switch (enumNewColorSelectionIndex)
			{
				// When Combined Value is changed, we need to keep other
				// colors' sliders updated.
				case EnumUIColorIndex.All:
					// When switching to All with channels that differ, Red (index 0) is copied to
					// Green and Blue, so gamma 180/200/250 becomes 180/180/180. This changes the
					// display, so the equalized values are mirrored into LastcolorData and a color
					// update is requested. Channels that already agree send nothing.
					if (!instanceColor.Gamma.IsAllColorChannelsValueSame() ||
						!instanceColor.Brightness.IsAllColorChannelsValueSame() ||
						!instanceColor.Contrast.IsAllColorChannelsValueSame())
					{
						instanceColor.Brightness.I32CurrentValues[1] = instanceColor.Brightness.I32CurrentValues[2] = instanceColor.Brightness.I32CurrentValues[0];
						instanceColor.Contrast.I32CurrentValues[1] = instanceColor.Contrast.I32CurrentValues[2] = instanceColor.Contrast.I32CurrentValues[0];
						instanceColor.Gamma.I32CurrentValues[1] = instanceColor.Gamma.I32CurrentValues[2]  = instanceColor.Gamma.I32CurrentValues[0];

						sliderDisplayBrightness.Value = instanceColor.Brightness.I32CurrentValues[0];
						sliderDisplayContrast.Value = instanceColor.Contrast.I32CurrentValues[0];
						sliderDisplayGamma.Value = instanceColor.Gamma.I32CurrentValues[0] / 100f;     // divide by 100

						LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Brightness = instanceColor.Brightness;
						LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Contrast = instanceColor.Contrast;
						LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Gamma = instanceColor.Gamma;
						
						// 2 is the value every color handler here sets when a change must reach
						// the service.
						this.instanceColor.IsServiceReq = 2;
						this.colorData.IsServiceReq = 2;
						dspSettings.DisplayInstance = dspSettings;
					}
					if (instanceColor.Hue != null && instanceColor.Saturation != null && instanceColor.bHLSSupport)
					{
						HideShowHueControls(true);
						HideShowSaturationControls(true);
					}
					break;
				// Each per-channel view loads that channel's index into the sliders and hides hue
				// and saturation, which appear only in the All view.
				case EnumUIColorIndex.Red :
					sliderDisplayGamma.Value = instanceColor.Gamma.I32CurrentValues[0] / 100f;     // divide by 100
					sliderDisplayBrightness.Value = instanceColor.Brightness.I32CurrentValues[0];
					sliderDisplayContrast.Value = instanceColor.Contrast.I32CurrentValues[0];
					HideShowHueControls(false);
					HideShowSaturationControls(false);
					break;
				case EnumUIColorIndex.Green:
					sliderDisplayGamma.Value = instanceColor.Gamma.I32CurrentValues[1] / 100f;     // divide by 100
					sliderDisplayBrightness.Value = instanceColor.Brightness.I32CurrentValues[1];
					sliderDisplayContrast.Value = instanceColor.Contrast.I32CurrentValues[1];
					HideShowHueControls(false);
					HideShowSaturationControls(false);
					break;
				case EnumUIColorIndex.Blue:
					sliderDisplayGamma.Value = instanceColor.Gamma.I32CurrentValues[2] / 100f;     // divide by 100
					sliderDisplayBrightness.Value = instanceColor.Brightness.I32CurrentValues[2];
					sliderDisplayContrast.Value = instanceColor.Contrast.I32CurrentValues[2];
					HideShowHueControls(false);
					HideShowSaturationControls(false);
					break;
			}

			m_displayGammaRampChangeEnabled = true;
		}

		/// <summary>
		/// Stores the gamut expansion level. At the slider's maximum, the feature is stored as
		/// disabled; any lower value stores it as enabled. Unlike the other color handlers, this
		/// one also sets IsWGServiceReq.
		/// </summary>
		private void sliderColorProcessing_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}
			UpdateDirtyBitForDisplayProfiles(true);
			instanceColor.gamutExpansion.GamutExpansionLevel = Convert.ToUInt32(sliderColorProcessing.Value);
			if (sliderColorProcessing.Maximum == sliderColorProcessing.Value)
			{
				instanceColor.gamutExpansion.bEnabled = false;
			}
			else
			{
				instanceColor.gamutExpansion.bEnabled = true;
			}
			
			this.instanceColor.IsServiceReq = 2;
			this.instanceColor.IsWGServiceReq = 2;
			this.colorData.IsServiceReq = 2;
			dspSettings.DisplayInstance = dspSettings;

			// Update Color Restore Defaults button state.
			EnableOrDisableRestoreDefaults();
		}

		/// <summary>
		/// Writes the slider value into the channel or channels chosen in comboRGBSelector as
		/// truncated hundredths: 2.207 becomes (int)220.7 = 220. It then marks profiles dirty,
		/// requests a color update, mirrors gamma into LastcolorData, and refreshes the preview and
		/// the restore-defaults button.
		/// </summary>
		private void sliderDisplayGamma_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}

			if (instanceColor.Gamma == null)
			{
				return;
			}
			// An index outside the four cases, such as -1, matches no case. No value changes, but
			// the flags below are still set.
			EnumUIColorIndex enumNewColorSelectionIndex = (EnumUIColorIndex)comboRGBSelector.SelectedIndex;
			switch (enumNewColorSelectionIndex)
			{
				case EnumUIColorIndex.All:
					instanceColor.Gamma.I32CurrentValues[0] = instanceColor.Gamma.I32CurrentValues[1] = instanceColor.Gamma.I32CurrentValues[2] = (int)(sliderDisplayGamma.Value * 100);			// Multiply by 100
					break;

				case EnumUIColorIndex.Red:
					instanceColor.Gamma.I32CurrentValues[0] = (int)(sliderDisplayGamma.Value * 100);												// Multiply by 100
					break;

				case EnumUIColorIndex.Green:
					instanceColor.Gamma.I32CurrentValues[1] = (int)(sliderDisplayGamma.Value * 100);												// Multiply by 100
					break;

				case EnumUIColorIndex.Blue:
					instanceColor.Gamma.I32CurrentValues[2] = (int)(sliderDisplayGamma.Value * 100);												// Multiply by 100
					break;
			}
													
			UpdateDirtyBitForDisplayProfiles(true);
			instanceColor.IsServiceReq = 2;
			this.colorData.IsServiceReq = 2;
			// On any change related to Gamma do not call IdddGfxControl1 interface.
			this.RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
			LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Gamma = instanceColor.Gamma;
			dspSettings.DisplayInstance = dspSettings;

			if (wndColorPreview != null)
			{
				wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
			}

			// Update Color Restore Defaults button state.
			EnableOrDisableRestoreDefaults();
		}

		/// <summary>
		/// Follows the gamma handler with raw integers. The double slider value is truncated, so
		/// 12.9 is stored as 12, then mirrored into LastcolorData.Brightness.
		/// </summary>
		private void sliderDisplayBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}

			if (instanceColor.Brightness == null)
			{
				return;
			}

			EnumUIColorIndex enumNewColorSelectionIndex = (EnumUIColorIndex)comboRGBSelector.SelectedIndex;
			switch (enumNewColorSelectionIndex)
			{
				case EnumUIColorIndex.All:
					instanceColor.Brightness.I32CurrentValues[0] = instanceColor.Brightness.I32CurrentValues[1] = instanceColor.Brightness.I32CurrentValues[2] = (int)sliderDisplayBrightness.Value;
					break;

				case EnumUIColorIndex.Red:
					instanceColor.Brightness.I32CurrentValues[0] = (int)sliderDisplayBrightness.Value;
					break;

				case EnumUIColorIndex.Green:
					instanceColor.Brightness.I32CurrentValues[1] = (int)sliderDisplayBrightness.Value;
					break;

				case EnumUIColorIndex.Blue:
					instanceColor.Brightness.I32CurrentValues[2] = (int)sliderDisplayBrightness.Value;
					break;
			}
			
			UpdateDirtyBitForDisplayProfiles(true);
			instanceColor.IsServiceReq = 2;
			this.colorData.IsServiceReq = 2;
			// On any change related to Brightness do not call IdddGfxControl1 interface.
			this.RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
			LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Brightness = instanceColor.Brightness;
			dspSettings.DisplayInstance = dspSettings;
			if (wndColorPreview != null)
			{
				wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
			}

			// Update Color Restore Defaults button state.
			EnableOrDisableRestoreDefaults();
		}

		/// <summary>
		/// Follows the brightness handler for contrast. A null Contrast returns before any flag or
		/// dirty bit is touched.
		/// </summary>
		private void sliderDisplayContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (m_displayGammaRampChangeEnabled == false)
			{
				return;
			}

			if (instanceColor.Contrast == null)
			{
				return;
			}

			EnumUIColorIndex enumNewColorSelectionIndex = (EnumUIColorIndex)comboRGBSelector.SelectedIndex;
			switch (enumNewColorSelectionIndex)
			{
				case EnumUIColorIndex.All:
					instanceColor.Contrast.I32CurrentValues[0] = instanceColor.Contrast.I32CurrentValues[1] = instanceColor.Contrast.I32CurrentValues[2] = (int)sliderDisplayContrast.Value;
					break;

				case EnumUIColorIndex.Red:
					instanceColor.Contrast.I32CurrentValues[0] = (int)sliderDisplayContrast.Value;
					break;

				case EnumUIColorIndex.Green:
					instanceColor.Contrast.I32CurrentValues[1] = (int)sliderDisplayContrast.Value;
					break;

				case EnumUIColorIndex.Blue:
					instanceColor.Contrast.I32CurrentValues[2] = (int)sliderDisplayContrast.Value;
					break;
			}
			
			UpdateDirtyBitForDisplayProfiles(true);
			instanceColor.IsServiceReq = 2;
			this.colorData.IsServiceReq = 2;
			// On any change related to Contrast do not call IdddGfxControl1 interface.
			this.RotationScalingData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
			LastcolorData.colors[comboColorDeviceSelector.SelectedIndex].Contrast = instanceColor.Contrast;
			dspSettings.DisplayInstance = dspSettings;
			if (wndColorPreview != null)
			{
				wndColorPreview.PopulateGammaRamp(instanceColor.gammaRamp);
			}

			// Update Color Restore Defaults button state.
			EnableOrDisableRestoreDefaults();
		}
	}
}
