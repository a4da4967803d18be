/*
 * Builds and runs a modal message box. ShowDialogMe makes the window through the private
 * constructor, which sets the caption, the text, the icon and one button per result of the chosen
 * button set. ShowDialogMe then optionally starts a one-second countdown, shows the window modally
 * and returns m_SelectedOption. A button click or the last timer tick writes m_SelectedOption and
 * closes the window, and the Closed handler stops the timer. The enums name the results, icons and
 * button sets a caller picks from.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GfxUI.CustomControls.GfxDialogWindow;

namespace GfxUI.Resources.UserControls
{
    public enum GfxMessageBoxResult
    {
        Cancel,
        Ok,
        Yes,
        No,
        YesToAll,
        NoToAll
    }

    public enum GfxMessageBoxImage
    {
        Info,
        Warning,
        Error,
        Question
    }

    public enum GfxMessageBoxButton
    {
        None,
        Ok,
        OKCancel,
        YesNo,
        YesNoCancel,
        Yes_No_YesToAll_NoToAll
    }

    /// <summary>
    /// The program's message box. A timed box closes itself when its seconds have run out and then
    /// returns Cancel, as it does when it is closed without a button.
    /// </summary>
    public partial class GfxMessageBoxControl : GfxDialogWindow
    {
        /// <summary>
        /// Read by ShowDialogMe after ShowDialog returns; written only by a button click or by the
        /// final tick.
        /// </summary>
        GfxMessageBoxResult m_SelectedOption = GfxMessageBoxResult.Cancel;
        DispatcherTimer m_Timer;
        int m_SecondsLeft;
        string m_CountdownText;

        public static GfxMessageBoxResult ShowDialogMe(Window owner, WindowStartupLocation loc, string messageBoxText, string caption, GfxMessageBoxImage messageBoxImage, GfxMessageBoxButton messageButtons, bool timed = false, int seconds = 0, string countdownText = null)
        {
            GfxMessageBoxControl messageBox = new GfxMessageBoxControl(messageBoxText, caption, messageBoxImage, messageButtons);
            // A window can own a dialog only once it has been shown.
            if (owner != null && owner.IsLoaded)
            {
                messageBox.Owner = owner;
            }
            messageBox.WindowStartupLocation = loc;
            // A countdown needs both timed and a positive seconds, so timed with 0 seconds shows
            // an untimed box.
            if (timed && seconds > 0)
            {
                messageBox.StartCountdown(seconds, countdownText);
            }
            // Blocks until the window closes; the countdown ticks run on this window's dispatcher
            // meanwhile.
            messageBox.ShowDialog();
            return messageBox.m_SelectedOption;
        }

        /// <summary>
        /// Makes an empty box with no text, icon or buttons, and it does not hook the Closed
        /// handler.
        /// </summary>
        public GfxMessageBoxControl()
        {
            InitializeComponent();
        }

        GfxMessageBoxControl(string messageBoxText, string caption, GfxMessageBoxImage messageBoxImage, GfxMessageBoxButton messageButtons)
        {
            InitializeComponent();
            Title = caption;
            txbDescription.Text = messageBoxText;

            // Information is the starting value, so Info and any value the switch does not name
            // show the information icon.
            Icon icon = SystemIcons.Information;
            switch (messageBoxImage)
            {
                case GfxMessageBoxImage.Warning: icon = SystemIcons.Warning; break;
                case GfxMessageBoxImage.Error: icon = SystemIcons.Error; break;
                case GfxMessageBoxImage.Question: icon = SystemIcons.Question; break;
            }
            // Converts the GDI icon handle into a WPF image source covering the whole icon.
            imgIcon.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // Buttons go into spButtonPanel in the order created. None adds no button, so such a
            // box closes only from its frame or by the countdown.
            switch (messageButtons)
            {
                case GfxMessageBoxButton.Ok:
                    CreateMessageBoxButton(GfxMessageBoxResult.Ok, Utils.LoadResource("OK"));
                    break;
                case GfxMessageBoxButton.OKCancel:
                    CreateMessageBoxButton(GfxMessageBoxResult.Ok, Utils.LoadResource("OK"));
                    CreateMessageBoxButton(GfxMessageBoxResult.Cancel, Utils.LoadResource("Cancel"));
                    break;
                case GfxMessageBoxButton.YesNo:
                    CreateMessageBoxButton(GfxMessageBoxResult.Yes, Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(GfxMessageBoxResult.No, Utils.LoadResource("No"));
                    break;
                case GfxMessageBoxButton.YesNoCancel:
                    CreateMessageBoxButton(GfxMessageBoxResult.Yes, Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(GfxMessageBoxResult.No, Utils.LoadResource("No"));
                    CreateMessageBoxButton(GfxMessageBoxResult.Cancel, Utils.LoadResource("Cancel"));
                    break;
                case GfxMessageBoxButton.Yes_No_YesToAll_NoToAll:
                    CreateMessageBoxButton(GfxMessageBoxResult.Yes, Utils.LoadResource("Yes"));
                    CreateMessageBoxButton(GfxMessageBoxResult.No, Utils.LoadResource("No"));
                    CreateMessageBoxButton(GfxMessageBoxResult.YesToAll, Utils.LoadResource("YesToAll"));
                    CreateMessageBoxButton(GfxMessageBoxResult.NoToAll, Utils.LoadResource("NoToAll"));
                    break;
            }
            Closed += new EventHandler(GfxMessageBoxControl_Closed);
        }

        void CreateMessageBoxButton(GfxMessageBoxResult result, string text)
        {
            Button button = new Button();
            button.Style = (Style)TryFindResource("ButtonStyleDefault");
            button.Height = 25;
            button.Width = 80;
            button.Margin = new Thickness(10, 0, 10, 0);
            button.Content = text;
            // Only the first button added gets IsDefault, so Enter picks Ok or Yes in every button
            // set.
            button.IsDefault = (0 == spButtonPanel.Children.Count);
            // The delegate captures result, so each button writes its own value before Close
            // raises Closed.
            button.Click += delegate(object sender, RoutedEventArgs e)
            {
                m_SelectedOption = result;
                Close();
            };
            spButtonPanel.Children.Add(button);
        }

        void StartCountdown(int seconds, string countdownText)
        {
            m_SecondsLeft = seconds;
            m_CountdownText = countdownText;
            // Shows the starting number at once, a second before the first tick.
            UpdateCountdownText();
            m_Timer = new DispatcherTimer();
            m_Timer.Interval = TimeSpan.FromSeconds(1);
            m_Timer.Tick += new EventHandler(Timer_Tick);
            m_Timer.Start();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // With seconds 3 the label shows 3, then 2 and 1 on the next two ticks. The third tick
            // brings it to 0 and closes the box without showing 0.
            --m_SecondsLeft;
            if (m_SecondsLeft <= 0)
            {
                // Stopped before Close so that no further tick arrives while the window shuts.
                m_Timer.Stop();
                m_SelectedOption = GfxMessageBoxResult.Cancel;
                Close();
                return;
            }
            UpdateCountdownText();
        }

        void UpdateCountdownText()
        {
            // m_CountdownText is a format string whose {0} takes the seconds left; null or empty
            // leaves labelSeconds untouched.
            if (!string.IsNullOrEmpty(m_CountdownText))
            {
                labelSeconds.Content = string.Format(m_CountdownText, m_SecondsLeft);
                labelSeconds.Visibility = Visibility.Visible;
            }
        }

        void GfxMessageBoxControl_Closed(object sender, EventArgs e)
        {
            // m_Timer is null for a box that was not timed.
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }
        }
    }
}
