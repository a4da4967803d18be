/*
 * Turns a text box into a hotkey picker. When it gets focus it saves its text and shows a
 * localized prompt. Each key press that is not a repeat goes through ProcessKey, which records the
 * key, the modifiers and a KeyGesture. UpdateKeyText then writes a "modifiers + key" label.
 * Rejected keys put the saved text back, as does losing focus while the prompt is still shown.
 * KeyCode and KeyModifiers hold the last accepted combination.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GfxUI
{
  public class HotKeyTextBox : TextBox
  {
    /// <summary>
    /// Key shown by UpdateKeyText. It is set to None when a modifier is pressed alone, but KeyCode
    /// keeps the last accepted key in that case.
    /// </summary>
    private Key _hotkeyKey = Key.None;
    private KeyGesture Gesture;
	  /// <summary>
	  /// Updated on every non-repeat key press, including a modifier pressed alone, whereas
	  /// KeyModifiers changes only when a key is accepted.
	  /// </summary>
	  private ModifierKeys Modifiers;
    private Key keyCode;
    /// <summary>
    /// Text present when focus arrived, put back after a rejected key or when focus leaves while
    /// the prompt still shows.
    /// </summary>
    private string backupText;
    public Key KeyCode
    {
      get
      {
        return keyCode;
      }
      set
      {
        keyCode = value;
      }
    }
    // Modifiers that go with KeyCode: both are set when a key is accepted and cleared with the gesture.
    public ModifierKeys KeyModifiers { get; set; }

    public HotKeyTextBox()
    {
      PreviewKeyDown += new KeyEventHandler(HotKeyTextBox_PreviewKeyDown);
      GotKeyboardFocus += new KeyboardFocusChangedEventHandler(HotKeyTextBox_GotKeyboardFocus);
      LostKeyboardFocus += new KeyboardFocusChangedEventHandler(HotKeyTextBox_LostKeyboardFocus);

      // In these two UI cultures the label stays left-to-right, so the modifiers read before the
      // key, but it sits against the right edge.
      if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" ||
        System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
      {
        FlowDirection = System.Windows.FlowDirection.LeftToRight;
        TextAlignment = System.Windows.TextAlignment.Right;
      }

    }

    private void HotKeyTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // An accepted key has already replaced the prompt with its label, so the text is restored
      // only when nothing was accepted during focus.
      if (this.Text.CompareTo(Utils.LoadResource("HotkeyEnter")) == 0)
        this.Text = backupText;
    }

    private void HotKeyTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      backupText = this.Text;

      if (Text.Length < 0)
      {
        UpdateKeyText();
      }
      else
        Text = Utils.LoadResource("HotkeyEnter");
    }

    void HotKeyTextBox_KeyUp(object sender, KeyEventArgs e)
    {

    }

    void HotKeyTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {

      bool hotkeyhok = true;

      // Tab stays unhandled so focus navigation still works. Every other key is marked handled, so
      // the TextBox never inserts the typed character.
      if (e.Key == Key.Tab)
        return;

      e.Handled = true;
      if (!e.IsRepeat)
      {
        // Alt combinations arrive as Key.System with the real key in SystemKey; for example, Alt+F
        // gives SystemKey == F.
        Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
        Modifiers = Keyboard.Modifiers;
        hotkeyhok = ProcessKey(key);
        if (hotkeyhok)
        {
          UpdateKeyText();
        }
        else
        {
          Text = backupText;
        }
      }
    }

    private bool ProcessKey(Key K)
    {
      bool keyOk = true;
      // Check for Mod Keys
      if ((K >= Key.LeftShift && K <= Key.RightAlt))
      {
        // LeftShift through RightAlt covers Shift, Ctrl and Alt on both sides. A modifier alone
        // blanks the shown key, but Gesture and KeyCode are kept and Text is left unchanged.
        _hotkeyKey = Key.None;
      }
      // Check for good key
      else if ((K >= Key.D0 && K <= Key.Z) || (K >= Key.F1 && K <= Key.F12) || (K >= Key.NumPad0 && K <= Key.NumPad9) ||
          K == Key.Up || K == Key.Left || K == Key.Right || K == Key.Down)
      {
        // Accepted keys are D0–D9 and A–Z (one contiguous span of the Key enum), F1–F12, the
        // numeric keypad digits and the four arrows.
        _hotkeyKey = K;
        try
        {
          // If the gesture is rejected with the current modifiers, it is retried without them. If
          // that also throws, the outer handlers show an error dialog and return false, and
          // PreviewKeyDown puts the saved text back.
          try
          {
            Gesture = new KeyGesture(K, Keyboard.Modifiers);
          }
          catch (System.NotSupportedException)
          {
            Gesture = new KeyGesture(K);
          }
          KeyCode = K;
          KeyModifiers = Keyboard.Modifiers;
        }
        catch (System.NotSupportedException)
        {
          string errorMessage = Utils.LoadResource("HotkeyErrorMessage");
          GfxUI.Resources.UserControls.GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, errorMessage, Utils.LoadResource("ApplicationName"), GfxUI.Resources.UserControls.GfxMessageBoxImage.Error, GfxUI.Resources.UserControls.GfxMessageBoxButton.Ok);
          keyOk = false;
        }
        catch (System.ComponentModel.InvalidEnumArgumentException)
        {
          string errorMessage = Utils.LoadResource("HotkeyErrorMessage");
          GfxUI.Resources.UserControls.GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, errorMessage, Utils.LoadResource("ApplicationName"), GfxUI.Resources.UserControls.GfxMessageBoxImage.Error, GfxUI.Resources.UserControls.GfxMessageBoxButton.Ok);

          keyOk = false;
        }
        catch (Exception)
        {
          string errorMessage = Utils.LoadResource("HotkeyErrorMessage");
          GfxUI.Resources.UserControls.GfxMessageBoxControl.ShowDialogMe(GCPAMainWindow.myP, WindowStartupLocation.CenterOwner, errorMessage, Utils.LoadResource("ApplicationName"), GfxUI.Resources.UserControls.GfxMessageBoxImage.Error, GfxUI.Resources.UserControls.GfxMessageBoxButton.Ok);
          keyOk = false;
        }
      }


      else
      {
        // Any other key clears the whole recorded combination but still returns true.
        // UpdateKeyText then leaves Text as it was, because _hotkeyKey is None.
        Gesture = new KeyGesture(Key.None);
        _hotkeyKey = Key.None;
        Modifiers = ModifierKeys.None;
        KeyCode = Key.None;
        KeyModifiers = ModifierKeys.None;
      }
      return keyOk;
    }

    /// <summary>
    /// Gives the display name of a digit key: NumPad3 becomes "Num 3" and D3 becomes "3". Any other
    /// key keeps its enum name.
    /// </summary>
    private string GetConvertedNumberValue(Key key)
    {
      string k = key.ToString();
      switch (key)
      {
        case Key.NumPad0:
          k = "Num 0";
          break;
        case Key.NumPad1:
          k = "Num 1";
          break;
        case Key.NumPad2:
          k = "Num 2";
          break;
        case Key.NumPad3:
          k = "Num 3";
          break;
        case Key.NumPad4:
          k = "Num 4";
          break;
        case Key.NumPad5:
          k = "Num 5";
          break;
        case Key.NumPad6:
          k = "Num 6";
          break;
        case Key.NumPad7:
          k = "Num 7";
          break;
        case Key.NumPad8:
          k = "Num 8";
          break;
        case Key.NumPad9:
          k = "Num 9";
          break;
        case Key.D0:
          k = "0";
          break;
        case Key.D1:
          k = "1";
          break;
        case Key.D2:
          k = "2";
          break;
        case Key.D3:
          k = "3";
          break;
        case Key.D4:
          k = "4";
          break;
        case Key.D5:
          k = "5";
          break;
        case Key.D6:
          k = "6";
          break;
        case Key.D7:
          k = "7";
          break;
        case Key.D8:
          k = "8";
          break;
        case Key.D9:
          k = "9";
          break;
      }
      return k;
    }

    private void UpdateKeyText()
    {
      KeyGestureConverter c = new KeyGestureConverter();
      if (c.ConvertToString(Gesture) == "" && _hotkeyKey == Key.None && Modifiers == ModifierKeys.None)
      {
        if (IsFocused == false)
          return;
      }
      if (_hotkeyKey == Key.Snapshot)
      {
        Text += "PrintScreen";
        return;
      }


      if (_hotkeyKey != Key.None)
      {
        string key = _hotkeyKey.ToString();
        if ((_hotkeyKey >= Key.D0 && _hotkeyKey <= Key.D9) || (_hotkeyKey >= Key.NumPad0 && _hotkeyKey <= Key.NumPad9))
        {
          key = GetConvertedNumberValue(_hotkeyKey);
        }

        string CONTROL = Utils.LoadResource("HotkeyModifierControlKey");
        string SHIFT = Utils.LoadResource("HotkeyModifierShiftKey");
        string ALT = Utils.LoadResource("HotkeyModifierAltKey");

        // The label is rebuilt in Control, Shift, Alt order and then the key. For Ctrl+Shift+D5
        // that is the Control and Shift resource strings followed by "5", so any separators must
        // come from those strings.
        Text = string.Empty;
        if ((Modifiers & ModifierKeys.Control) != ModifierKeys.None)
          Text = CONTROL;

        if ((Modifiers & ModifierKeys.Shift) != ModifierKeys.None)
          Text += SHIFT;

        if ((Modifiers & ModifierKeys.Alt) != ModifierKeys.None)
          Text += ALT; ;

        Text += key;
      }
    }
  }
}
