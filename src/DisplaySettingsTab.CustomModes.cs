/*
 * Drives the custom display mode part of a settings tab: a device combo, basic and advanced radio
 * buttons, a combo of already added modes for removal, and entry fields for a new mode.
 * InitCustomMode loads devices from CustomModeData.DeviceList, and device or radio changes set
 * panel visibility and relist the added modes of the active kind. Text and slider handlers copy
 * typed numbers into CustomModeData's basic Mode or advanced AdvMode and show values read back
 * from those objects. IsCMUpdateInprogress is shared state: ShowAdvancedTiming raises it while
 * filling boxes so AdvTextChanged ignores those edits. OnPreviewTextInput limits keystrokes to
 * digits, with separators allowed only in the vertical scan rate box.
 */
#region "Includes"
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Globalization;
using System.Windows.Input;

using Point = System.Drawing.Point;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using Timer = System.Timers.Timer;
using Size = System.Windows.Size;
using CheckBox = System.Windows.Controls.CheckBox;
using RadioButton = System.Windows.Controls.RadioButton;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
#endregion // Includes

namespace GfxUI
{
    public partial class DisplaySettingsTab : GfxTabControl
    {
        #region Custom Mode

        #region Showing of modes
        /// <summary>
        /// Relists the basic custom modes already added for the current device in comboRemoveMode
        /// and enables the remove controls only when there is at least one entry.
        /// </summary>
        private void ShowBasicModes()
        {
            int i = 0;
            string str = "";
            // Marks the shared CustomModeData for basic mode before its list is read.
            // ShowAdvancedModes writes the same two fields with the advanced flag, so they hold
            // whichever kind was shown last.
            CustomModeData.IsServiceReq = 1;
            CustomModeData.Flags = Utils.CUI_FLAG_BASIC_MODE;
            wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
            // Cleared first so that repeated calls, one per device or radio change, do not stack
            // duplicate entries.
            comboRemoveMode.Items.Clear();
            try
            {
                // Each added mode becomes one text line. Its five format arguments are effective
                // width, effective height, color value, refresh rate and a scan word. For example,
                // a mode with BScanType true, 1920, 1080, 32 and 60 is formatted with the
                // "Interlaced" resource text as the fifth argument.
                for (i = 0; i < CustomModeData.BasicCustomMode.AddedModes.Count; i++)
                {
                    if (CustomModeData.BasicCustomMode.AddedModes[i].BScanType)
                    {
                        str = string.Format(Utils.LoadResource("CustomModeListFormat"), CustomModeData.BasicCustomMode.AddedModes[i].U32HEffective, CustomModeData.BasicCustomMode.AddedModes[i].U32VEffective, CustomModeData.BasicCustomMode.AddedModes[i].U32Color, CustomModeData.BasicCustomMode.AddedModes[i].U32RR, Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        str = string.Format(Utils.LoadResource("CustomModeListFormat"), CustomModeData.BasicCustomMode.AddedModes[i].U32HEffective, CustomModeData.BasicCustomMode.AddedModes[i].U32VEffective, CustomModeData.BasicCustomMode.AddedModes[i].U32Color, CustomModeData.BasicCustomMode.AddedModes[i].U32RR, Utils.LoadResource("Progressive"));
                    }
                    comboRemoveMode.Items.Add(str);
                }
                // Index 0 is selected so the remove button always starts with a real entry. With
                // an empty list, the combo, button and both labels are disabled instead.
                if (comboRemoveMode.Items.Count > 0)
                {
                    comboRemoveMode.IsEnabled = true;
                    btnRemoveCustomMode.IsEnabled = true;
                    GBbtnRemoveCustomMode.IsEnabled = true;
                    GBlblRemoveCustomMode.IsEnabled = true;
                    lblRemoveCustomMode.IsEnabled = true;
                    comboRemoveMode.SelectedIndex = 0;
                }
                else
                {
                    comboRemoveMode.IsEnabled = false;
                    btnRemoveCustomMode.IsEnabled = false;
                    GBbtnRemoveCustomMode.IsEnabled = false;
                    GBlblRemoveCustomMode.IsEnabled = false;
                    lblRemoveCustomMode.IsEnabled = false;
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Switches the page to advanced entry. The basic panel is always hidden, but the advanced
        /// panel is shown only when the "CustomModeAdvanced" resource text is not empty.
        /// </summary>
        private void radioCustomModeAdvanced_Checked(object sender, RoutedEventArgs e)
        {
            stackPanelCustomModeBasic.Visibility = Visibility.Collapsed;
            if (!Utils.LoadResource("CustomModeAdvanced").Equals(""))
            {
                stackPanelCustomModeAdvanced.Visibility = Visibility.Visible;
            }

            // SelectedItem is null when no device is chosen, for example after
            // btnCustomModeNew_Click sets SelectedIndex to -1. In that case nothing is loaded.
            CCustomModeDevice Device = (CCustomModeDevice)this.comboCustomMode.SelectedItem;
            if (Device != null)
            {
                InitAdvCustomMode(Device);
            }
        }


        /// <summary>
        /// Shows the scan-mode row only for a device that reports interlaced support, then
        /// refreshes the remove list with that device's advanced modes.
        /// </summary>
        private void InitAdvCustomMode(CCustomModeDevice Device)
        {
            if (Device.IsInterlacedSupported)
            {
                this.stplAdvScanMode.Visibility = Visibility.Visible;
            }
            else
            {
                this.stplAdvScanMode.Visibility = Visibility.Collapsed;
            }

            ShowAdvancedModes();
        }
        /// <summary>
        /// Works like ShowBasicModes but reads AdvCustomMode.AddedModes and sets the advanced flag.
        /// Both methods fill the same comboRemoveMode, so the combo only ever lists modes of the
        /// kind shown last.
        /// </summary>
        public void ShowAdvancedModes()
        {
            int i = 0;
            CustomModeData.IsServiceReq = 1;
            CustomModeData.Flags = Utils.CUI_FLAG_ADV_MODE;
            wndParent.m_gfxFunc.m_builder.DisplaySettings.DisplayInstance = wndParent.m_gfxFunc.m_builder.DisplaySettings;
            comboRemoveMode.Items.Clear();
            try
            {
                for (i = 0; i < CustomModeData.AdvCustomMode.AddedModes.Count; i++)
                {
                    string str;
                    if (CustomModeData.AdvCustomMode.AddedModes[i].BScanType)
                    {
                        str = string.Format(Utils.LoadResource("CustomModeListFormat"), CustomModeData.AdvCustomMode.AddedModes[i].U32HEffective, CustomModeData.AdvCustomMode.AddedModes[i].U32VEffective, CustomModeData.AdvCustomMode.AddedModes[i].U32Color, CustomModeData.AdvCustomMode.AddedModes[i].U32RR, Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        str = string.Format(Utils.LoadResource("CustomModeListFormat"), CustomModeData.AdvCustomMode.AddedModes[i].U32HEffective, CustomModeData.AdvCustomMode.AddedModes[i].U32VEffective, CustomModeData.AdvCustomMode.AddedModes[i].U32Color, CustomModeData.AdvCustomMode.AddedModes[i].U32RR, Utils.LoadResource("Progressive"));
                    }
                    comboRemoveMode.Items.Add(str);
                }
                // Enabling remove if there are custom modes
                if (comboRemoveMode.Items.Count > 0)
                {
                    comboRemoveMode.IsEnabled = true;
                    btnRemoveCustomMode.IsEnabled = true;
                    GBbtnRemoveCustomMode.IsEnabled = true;
                    GBlblRemoveCustomMode.IsEnabled = true;
                    lblRemoveCustomMode.IsEnabled = true;
                    comboRemoveMode.SelectedIndex = 0;
                }
                else
                {
                    comboRemoveMode.IsEnabled = false;
                    btnRemoveCustomMode.IsEnabled = false;
                    GBbtnRemoveCustomMode.IsEnabled = false;
                    GBlblRemoveCustomMode.IsEnabled = false;
                    lblRemoveCustomMode.IsEnabled = false;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on every device change, including the ones caused by InitCustomMode and
        /// btnCustomModeNew_Click. It stores the device id in CustomModeData.DisplayDev, then fits
        /// the radio buttons to what the device supports.
        /// </summary>
        private void comboCustomMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CCustomModeDevice Device = (CCustomModeDevice)this.comboCustomMode.SelectedItem;

            if (Device != null)
            {
                CustomModeData.DisplayDev.U32DeviceID = Device.U32DeviceID;

                // The advanced radio is made visible only when the device supports advanced mode
                // and the radio's content is not empty.
                if (Device.IsAdvancedSupported)
                {
                    if (!radioCustomModeAdvanced.Content.Equals(""))
                    {
                        radioCustomModeAdvanced.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // When the advanced radio is checked on a device without advanced support,
                    // basic is checked before the radio is hidden. This keeps a checked radio from
                    // being invisible.
                    if (radioCustomModeAdvanced.IsChecked == true)
                    {
                        radioCustomModeBasic.IsChecked = true;
                    }
                    radioCustomModeAdvanced.Visibility = Visibility.Collapsed;
                }


                // On the first device selection neither radio is checked yet. Basic is checked and
                // the method returns without calling InitBasicCustomMode itself.
                if (radioCustomModeBasic.IsChecked == false && radioCustomModeAdvanced.IsChecked == false)
                {

                    radioCustomModeBasic.IsChecked = true;
                    return;
                }



                // Reloads the list for whichever radio is checked, so the remove combo always
                // matches the newly selected device.
                if (radioCustomModeAdvanced.IsChecked == true)
                {
                    InitAdvCustomMode(Device);
                }
                else if (radioCustomModeBasic.IsChecked == true)
                {
                    InitBasicCustomMode(Device);
                }
            }
        }

        /// <summary>
        /// Initializes all the components of Custom Mode
        /// </summary>
        public void InitCustomMode()
        {
            // The combo is disabled while it is refilled. Items.Clear raises SelectionChanged with
            // a null item, which comboCustomMode_SelectionChanged ignores.
            int count = 0;

            this.comboCustomMode.IsEnabled = false;
            this.comboCustomMode.Items.Clear();


            for (count = 0; count < CustomModeData.DeviceList.Count; count++)
            {
                this.comboCustomMode.Items.Add(CustomModeData.DeviceList[count]);
            }

            this.comboCustomMode.IsEnabled = true;
            // Selecting index 0 runs comboCustomMode_SelectionChanged for the first device before
            // the radio choice below. On a first call, with neither radio checked, that handler
            // has already checked basic.
            this.comboCustomMode.SelectedIndex = 0;

            // The default radio depends on resource text: basic when "CustomModeBasic" is not
            // empty, advanced otherwise.
            if (!Utils.LoadResource("CustomModeBasic").Equals(""))
            {
                this.radioCustomModeBasic.IsChecked = true;
            }
            else
            {
                this.radioCustomModeAdvanced.IsChecked = true;
            }
        }
        /// <summary>
        /// Starts a new mode entry. Setting SelectedIndex to -1 leaves no device selected, and
        /// SelectionChanged then does nothing because its item is null. Only the fields of the
        /// active kind are cleared.
        /// </summary>
        private void btnCustomModeNew_Click(object sender, RoutedEventArgs e)
        {
            int devIndex = this.comboCustomMode.SelectedIndex;
            this.comboCustomMode.SelectedIndex = -1;

            if (radioCustomModeBasic.IsChecked == true)
            {
                ClearBasicCustomModeDetails();
            }
            else if (radioCustomModeAdvanced.IsChecked == true)
            {
                ClearAdvancedCustomModeDetails();
            }
        }

        private void btnCustomModeSave_Click(object sender, RoutedEventArgs e)
        {


            string strErrorMessage;
            string strDeviceName;

            // Only basic mode checks its inputs: width, height and refresh rate must be non-empty
            // and a color depth chosen. Otherwise a warning dialog is shown and nothing else runs.
            if (radioCustomModeBasic.IsChecked == true)
            {
                if (this.textboxCustomModeBasicActiveHorizontalPixels.Text == string.Empty ||
                    this.textboxCustomModeBasicActiveVerticalLines.Text == string.Empty ||
                    this.textboxCustomModeBasicRefreshRate.Text == string.Empty ||
                    this.comboCustomModeBasicColorDepth.SelectedIndex == -1)
                {
                    strErrorMessage = Utils.LoadResource("CustomModeErrorMessage");
                    GfxUI.Resources.UserControls.GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, strErrorMessage, Utils.LoadResource("ApplicationName"), GfxUI.Resources.UserControls.GfxMessageBoxImage.Warning, GfxUI.Resources.UserControls.GfxMessageBoxButton.Ok);
                    return;
                }
            }
            else if (radioCustomModeAdvanced.IsChecked == true)
            {

            }
            else
            {
                // Reached only when neither radio is checked.
                throw new Exception("Encountered unexpected behavior");
            }

            strDeviceName = string.Empty;

            // After btnCustomModeNew_Click no device is selected, so the device name stays empty.
            if (this.comboCustomMode.SelectedIndex != -1)
            {
                strDeviceName = this.comboCustomMode.SelectedItem.ToString();
            }

            try
            {
                if (radioCustomModeBasic.IsChecked == true)
                {
                }
                else if (radioCustomModeAdvanced.IsChecked == true)
                {
                }
            }
            catch (Exception ex)
            {
                // Any exception from the save step is reported in a message box together with the
                // exception, instead of escaping the click handler.
                HelperClasses.Errors.ErrorMessageBox("Failed to save a custom mode.", ex);
            }
        }


        /// <summary>
        /// Resets the basic entry fields. Both combos go to their first entry rather than -1, so
        /// the color depth check in btnCustomModeSave_Click passes after a clear.
        /// </summary>
        private void ClearBasicCustomModeDetails()
        {
            this.textboxCustomModeBasicActiveHorizontalPixels.Text = string.Empty;
            this.textboxCustomModeBasicActiveVerticalLines.Text = string.Empty;
            this.textboxCustomModeBasicRefreshRate.Text = string.Empty;
            this.comboCustomModeBasicColorDepth.SelectedIndex = 0;
            this.comboTimingStandard.SelectedIndex = 0;
            // The underscan slider is set to 0 to 100 in steps of 1 and moved to 0. If it was not
            // already 0, this raises sliderUnderscan_ValueChanged, which writes 0 into
            // U32Underscan.
            sliderUnderScan.Minimum = 0;
            sliderUnderScan.Maximum = 100;
            sliderUnderScan.TickFrequency = 1.0;
            sliderUnderScan.Value = 0;
        }

        /// <summary>
        /// Copies the current AdvMode values into the advanced boxes. Without the flag, each text
        /// assignment would make AdvTextChanged re-parse boxes not yet refreshed, overwriting
        /// AdvMode fields with stale text and rewriting the derived boxes midway.
        /// </summary>
        private void ShowAdvancedTiming()
        {
            IsCMUpdateInprogress = true;

            this.textboxCustomModeAdvPixelClock.Text = CustomModeData.AdvCustomMode.AdvMode.DPixelClock.ToString();
            // The color depth is chosen by matching text: U32Color is formatted through the
            // "bppFormat" resource in the current UI culture and set as SelectedValue.
            string bppString = string.Format(CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), CustomModeData.AdvCustomMode.AdvMode.U32Color);
            this.comboCustomModeAdvColorDepth.SelectedValue = bppString;
            this.textboxCustomModeHorActive.Text = CustomModeData.AdvCustomMode.AdvMode.U32HActive.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeVerActive.Text = CustomModeData.AdvCustomMode.AdvMode.U32VActive.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeHorFrontPorch.Text = CustomModeData.AdvCustomMode.AdvMode.U32HFrontPorch.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeVerFrontPorch.Text = CustomModeData.AdvCustomMode.AdvMode.U32VFrontPorch.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeHorBackPorch.Text = CustomModeData.AdvCustomMode.AdvMode.U32HBackPorch.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeVerBackPorch.Text = CustomModeData.AdvCustomMode.AdvMode.U32VBackPorch.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeHorSyncWidth.Text = CustomModeData.AdvCustomMode.AdvMode.U32HSyncWidth.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeVerSyncWidth.Text = CustomModeData.AdvCustomMode.AdvMode.U32VSyncWidth.ToString(CultureInfo.InvariantCulture);
            // Polarity booleans map to combo indexes, with false as 0 and true as 1. This matches
            // ClearAdvancedCustomModeDetails, which resets both polarity combos to 0.
            this.comboCustomHorpolarity.SelectedIndex = Convert.ToInt32(CustomModeData.AdvCustomMode.AdvMode.BHSyncPolarity);
            this.comboCustomVerpolarity.SelectedIndex = Convert.ToInt32(CustomModeData.AdvCustomMode.AdvMode.BVSyncPolarity);
            // The two scan rates are written in the current culture, the same culture
            // AdvTextChanged uses to parse the vertical rate. The integer fields use the invariant
            // culture, which AdvTextChanged also uses to read them.
            this.textboxCustomModeHorScanRate.Text = CustomModeData.AdvCustomMode.AdvMode.DHScanRate.ToString();
            this.textboxCustomModeVerScanRate.Text = CustomModeData.AdvCustomMode.AdvMode.DVScanRate.ToString(Thread.CurrentThread.CurrentCulture);
            this.textboxCustomModeHorTotal.Text = CustomModeData.AdvCustomMode.AdvMode.U32HTotal.ToString(CultureInfo.InvariantCulture);
            this.textboxCustomModeVerTotal.Text = CustomModeData.AdvCustomMode.AdvMode.U32VTotal.ToString(CultureInfo.InvariantCulture);
            this.chkAdvInterlaced.IsChecked = CustomModeData.AdvCustomMode.AdvMode.BScanType;


            // The flag is cleared only at the end. If any line above throws, it stays set and
            // AdvTextChanged keeps ignoring edits.
            IsCMUpdateInprogress = false;
        }


        /// <summary>
        /// Empties every advanced box and resets the color depth and both polarity combos to their
        /// first entry. Unlike ShowAdvancedTiming, it leaves chkAdvInterlaced as it was.
        /// </summary>
        private void ClearAdvancedCustomModeDetails()
        {



            this.textboxCustomModeAdvPixelClock.Text = string.Empty;
            this.comboCustomModeAdvColorDepth.SelectedIndex = 0;
            this.textboxCustomModeHorActive.Text = string.Empty;
            this.textboxCustomModeVerActive.Text = string.Empty;
            this.textboxCustomModeHorFrontPorch.Text = string.Empty;
            this.textboxCustomModeVerFrontPorch.Text = string.Empty;
            this.textboxCustomModeHorBackPorch.Text = string.Empty;
            this.textboxCustomModeVerBackPorch.Text = string.Empty;
            this.textboxCustomModeHorSyncWidth.Text = string.Empty;
            this.textboxCustomModeVerSyncWidth.Text = string.Empty;
            this.comboCustomHorpolarity.SelectedIndex = 0;
            this.comboCustomVerpolarity.SelectedIndex = 0;
            this.textboxCustomModeHorScanRate.Text = string.Empty;
            this.textboxCustomModeVerScanRate.Text = string.Empty;
            this.textboxCustomModeHorTotal.Text = string.Empty;
            this.textboxCustomModeVerTotal.Text = string.Empty;
        }
        #endregion //Showing of modes

        #region Update Of Modes
        /// <summary>
        /// Copies the basic width, height and refresh rate text into
        /// CustomModeData.BasicCustomMode.Mode, then rebuilds the resulting-mode label from the
        /// effective sizes read back from Mode, the selected color depth item and the refresh rate.
        /// </summary>
        public void BasicTextChanged(object sender, TextChangedEventArgs arg)
        {

            string strResult;

            try
            {
                // An empty box is stored as 0 rather than left at its old value. Digits are parsed
                // with the invariant culture, which OnPreviewTextInput permits as the only input
                // in these boxes.
                if (this.textboxCustomModeBasicActiveHorizontalPixels.Text != string.Empty)
                {
                    CustomModeData.BasicCustomMode.Mode.U32HActive = Convert.ToUInt32(
                        this.textboxCustomModeBasicActiveHorizontalPixels.Text,
                        CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.BasicCustomMode.Mode.U32HActive = 0;
                }


                if (this.textboxCustomModeBasicActiveVerticalLines.Text != string.Empty)
                {
                    CustomModeData.BasicCustomMode.Mode.U32VActive = Convert.ToUInt32(
                        this.textboxCustomModeBasicActiveVerticalLines.Text,
                        CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.BasicCustomMode.Mode.U32VActive = 0;
                }



                // A refresh rate is accepted only when it is non-empty and nonzero, and the text
                // is parsed twice, once to test it and once to store it. For "1280", "1024" and
                // "75" with chkInterlaced unchecked, U32RR becomes 75 and the label's fifth
                // argument is the "Progressive" text.
                if (this.textboxCustomModeBasicRefreshRate.Text != string.Empty && Convert.ToUInt32(
                    this.textboxCustomModeBasicRefreshRate.Text,
                    CultureInfo.InvariantCulture.NumberFormat) != 0)
                {
                    CustomModeData.BasicCustomMode.Mode.U32RR = Convert.ToUInt32(
                        this.textboxCustomModeBasicRefreshRate.Text,
                        CultureInfo.InvariantCulture.NumberFormat);

                    if (this.chkInterlaced.IsChecked == true)
                    {
                        strResult = string.Format(
                            Utils.LoadResource("CustomModeResultingMode"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective,
                            CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            this.comboCustomModeBasicColorDepth.SelectedItem,
                            CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        strResult = string.Format(
                            Utils.LoadResource("CustomModeResultingMode"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective,
                            CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            this.comboCustomModeBasicColorDepth.SelectedItem,
                            CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Progressive"));
                    }
                }
                else
                {
                    // With no usable refresh rate, U32RR is forced to 0 and the scan word is an
                    // empty string, so the label shows no interlaced or progressive text.
                    CustomModeData.BasicCustomMode.Mode.U32RR = 0;

                    strResult = string.Format(
                        Utils.LoadResource("CustomModeResultingMode"),
                        CustomModeData.BasicCustomMode.Mode.U32HEffective,
                        CustomModeData.BasicCustomMode.Mode.U32VEffective,
                        this.comboCustomModeBasicColorDepth.SelectedItem,
                        CustomModeData.BasicCustomMode.Mode.U32RR, "");
                }

                this.labelResultingMode.Content = strResult;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Preview input from every child text box of the tab passes through this override. Setting
        /// Handled to true drops the keystroke before it reaches the box. Separators are allowed
        /// only when the source is the vertical scan rate box, the one field parsed as a
        /// culture-dependent double.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            int allowSeparators = 0;
            if (e.OriginalSource.Equals(this.textboxCustomModeVerScanRate))
                allowSeparators = 1;
            e.Handled = !AreAllValidNumericChars(e.Text, allowSeparators);
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Returns true when every character in str is a digit, and also for an empty str. When
        /// allowSeparators is 1, a str equal to the current culture's currency decimal or group separator is
        /// accepted as a whole. A single compose such as "5," is still rejected.
        /// </summary>
        private bool AreAllValidNumericChars(string str, int allowSeparators)
        {
            bool ret = true;

            // The single "|" evaluates both comparisons but gives the same result as "||". Both
            // comparisons use the currency separators of the current culture.
            if (allowSeparators == 1 &&
                (str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator |
                str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator))
            {
                return ret;
            }
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                // Char.IsDigit is true for any Unicode decimal digit, not just 0 to 9, and one
                // non-digit makes the whole string fail.
                ret &= Char.IsDigit(ch);
            }
            return ret;
        }
        /// <summary>
        /// Stores the slider position as the underscan value, then rebuilds the resulting-mode
        /// label the same way BasicTextChanged does. Width and height are not re-parsed here; the
        /// label uses the effective sizes already in Mode.
        /// </summary>
        private void sliderUnderscan_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            string strResult;

            try
            {
                // Convert.ToUInt32 rounds a fractional slider value to the nearest integer, with
                // ties going to even. For example, 12.5 becomes 12 and 13.5 becomes 14.
                CustomModeData.BasicCustomMode.Mode.U32Underscan =  Convert.ToUInt32(sliderUnderScan.Value);

                // Same refresh rate rule as in BasicTextChanged: an empty or zero rate stores 0
                // and omits the scan word from the label.
                if (this.textboxCustomModeBasicRefreshRate.Text != string.Empty && Convert.ToUInt32(
                    this.textboxCustomModeBasicRefreshRate.Text,
                    CultureInfo.InvariantCulture.NumberFormat) != 0)
                {
                    CustomModeData.BasicCustomMode.Mode.U32RR = Convert.ToUInt32(
                        this.textboxCustomModeBasicRefreshRate.Text,
                        CultureInfo.InvariantCulture.NumberFormat);

                    if (this.chkInterlaced.IsChecked == true)
                    {
                        strResult = string.Format(
                            Utils.LoadResource("CustomModeResultingMode"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective,
                            CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            this.comboCustomModeBasicColorDepth.SelectedItem,
                            CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Interlaced"));
                    }
                    else
                    {
                        strResult = string.Format(
                            Utils.LoadResource("CustomModeResultingMode"),
                            CustomModeData.BasicCustomMode.Mode.U32HEffective,
                            CustomModeData.BasicCustomMode.Mode.U32VEffective,
                            this.comboCustomModeBasicColorDepth.SelectedItem,
                            CustomModeData.BasicCustomMode.Mode.U32RR,
                            Utils.LoadResource("Progressive"));
                    }
                }
                else
                {
                    CustomModeData.BasicCustomMode.Mode.U32RR = 0;

                    strResult = string.Format(
                        Utils.LoadResource("CustomModeResultingMode"),
                        CustomModeData.BasicCustomMode.Mode.U32HEffective,
                        CustomModeData.BasicCustomMode.Mode.U32VEffective,
                        this.comboCustomModeBasicColorDepth.SelectedItem,
                        CustomModeData.BasicCustomMode.Mode.U32RR, "");
                }

                // On a parse failure, U32Underscan has already been stored, but the label keeps
                // its previous text.
                this.labelResultingMode.Content = strResult;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Copies the advanced boxes into AdvMode on each edit, then writes back the horizontal
        /// scan rate, pixel clock and both totals read from AdvMode. Those four boxes are outputs
        /// here, and any text typed into them is not parsed by this handler.
        /// </summary>
        public void AdvTextChanged(object sender, TextChangedEventArgs arg)
        {
            // Returns at once while ShowAdvancedTiming is filling the boxes, so programmatic text
            // changes do not re-enter this handler.
            if (IsCMUpdateInprogress)
                return;

            try
            {
                // Each of the eight integer fields follows the same rule: an empty box stores 0,
                // and anything else is parsed with the invariant culture. A parse failure stops at
                // that field, so earlier fields keep their new values and the four output boxes
                // are not refreshed.
                if (this.textboxCustomModeHorActive.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HActive = Convert.ToUInt32(
                        this.textboxCustomModeHorActive.Text,
                        CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HActive = 0;
                }


                if (this.textboxCustomModeVerActive.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VActive = Convert.ToUInt32(
                        this.textboxCustomModeVerActive.Text,
                        CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VActive = 0;
                }


                if (this.textboxCustomModeHorFrontPorch.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HFrontPorch = Convert.ToUInt32(this.textboxCustomModeHorFrontPorch.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HFrontPorch = 0;
                }

                if (this.textboxCustomModeVerFrontPorch.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VFrontPorch = Convert.ToUInt32(this.textboxCustomModeVerFrontPorch.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VFrontPorch = 0;
                }

                if (this.textboxCustomModeHorBackPorch.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HBackPorch = Convert.ToUInt32(this.textboxCustomModeHorBackPorch.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HBackPorch = 0;
                }

                if (this.textboxCustomModeVerBackPorch.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VBackPorch = Convert.ToUInt32(this.textboxCustomModeVerBackPorch.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VBackPorch = 0;
                }

                if (this.textboxCustomModeHorSyncWidth.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HSyncWidth = Convert.ToUInt32(this.textboxCustomModeHorSyncWidth.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32HSyncWidth = 0;
                }

                if (this.textboxCustomModeVerSyncWidth.Text != string.Empty)
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VSyncWidth = Convert.ToUInt32(this.textboxCustomModeVerSyncWidth.Text, CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.U32VSyncWidth = 0;
                }

                // For example, in a culture whose decimal separator is ",", the text "59,94" gives
                // 59.94.
                if (this.textboxCustomModeVerScanRate.Text != string.Empty)
                {
                    // Parses the vertical scan rate with the culture that
                    // Thread.CurrentThread.CurrentCulture returns. Every other field
                    // is parsed with the invariant culture, so this is the one box where a locale
                    // decimal separator is expected. OnPreviewTextInput lets separator keystrokes
                    // into this box only.
                    CustomModeData.AdvCustomMode.AdvMode.DVScanRate = Convert.ToDouble(this.textboxCustomModeVerScanRate.Text, Thread.CurrentThread.CurrentCulture);
                }
                else
                {
                    CustomModeData.AdvCustomMode.AdvMode.DVScanRate = 0;
                }




                // Written back after all inputs are stored, so these boxes show the values AdvMode
                // reports for the complete set of entries.
                this.textboxCustomModeHorScanRate.Text = CustomModeData.AdvCustomMode.AdvMode.DHScanRate.ToString();
                this.textboxCustomModeAdvPixelClock.Text = CustomModeData.AdvCustomMode.AdvMode.DPixelClock.ToString();
                // For a uint, the general format prints plain digits, so using the current culture
                // here and the invariant culture in ShowAdvancedTiming gives the same text, for
                // example 2200.
                this.textboxCustomModeHorTotal.Text = CustomModeData.AdvCustomMode.AdvMode.U32HTotal.ToString(Thread.CurrentThread.CurrentCulture);
                this.textboxCustomModeVerTotal.Text = CustomModeData.AdvCustomMode.AdvMode.U32VTotal.ToString(Thread.CurrentThread.CurrentCulture);
            }
            catch (Exception)
            {

            }
        }

        #endregion // Update of modes

        #endregion // Custom Mode
    }
}
