using System;
using System.Windows;
using System.Windows.Media.Animation;


namespace Intel.GfxUI.Resources.Animations
{
  class Animations
  {
    /// <summary>
    /// Fades an element in or out and sets its visibility.
    /// </summary>
    /// <param name="fe"></param>
    /// <param name="vis"></param>
    static public void Fader(FrameworkElement fe, Visibility vis)
    {
      // 350 ms is used for both the delay and the duration.
      TimeSpan time = TimeSpan.FromMilliseconds(350);

      // If the control is already visible and stays 
      // visible, there no reason to animate it; a fade-out
      // still pending is stopped so it cannot hide the control
      if (Visibility.Visible == vis && Visibility.Visible == fe.Visibility)
      {
        fe.BeginAnimation(FrameworkElement.OpacityProperty, null);
        return;
      }

      if (false == fe.IsVisible && Visibility.Visible == vis)
      {
        // Must be visible before the fade-in, otherwise the opacity change is not seen.
        fe.Visibility = Visibility.Visible;
      }

      DoubleAnimation anim = new DoubleAnimation(0, time);
      // The animation starts only after a 350 ms delay.
      anim.BeginTime = time;

      // We only want to change the visibility once the animation has completed.
      if (Visibility.Collapsed == vis || Visibility.Hidden == vis)
      {
        anim.From = 1;
        anim.To = 0;
        // Visibility changes only at the end, so the fade-out is visible before the element is
        // hidden or collapsed.
        anim.Completed += delegate(object sender, EventArgs args)
        {
          fe.Visibility = vis;
        };
      }
      else
      {
        anim.From = 0;
        anim.To = 1;
      }

      // Compose blends with any running opacity animation instead of cutting it off.
      fe.BeginAnimation(FrameworkElement.OpacityProperty, anim,
       HandoffBehavior.Compose);
    }

    /// <summary>
    /// Resizer is used to anmiate changes in Width or Height.
    /// </summary>
    /// <param name="fe"></param>
    /// <param name="NewValue"></param>
    /// <param name="dp"></param>
    static public void Resizer(FrameworkElement fe, double NewValue, DependencyProperty dp)
    {
      TimeSpan time = TimeSpan.FromMilliseconds(350);

      // Only Width and Height are accepted; any other property throws.
      if (FrameworkElement.HeightProperty != dp &&
        FrameworkElement.WidthProperty != dp)
      {
        throw new ArgumentException("Can only resize the Width or Height property");
      }

      // Fix the current size to the actual rendered size
      fe.Height = fe.ActualHeight;
      fe.Width = fe.ActualWidth;

      // If the current size is not a number, there is nothing to animate from.
      if (FrameworkElement.HeightProperty == dp && double.IsNaN(fe.Height))
      {
        return;
      }
      if (FrameworkElement.WidthProperty == dp && double.IsNaN(fe.Width))
      {
        return;
      }

      DoubleAnimation anim = new DoubleAnimation(0, time);
      // Starts from the pinned current size, e.g. 120 to NewValue 200 over 350 ms.
      anim.From = FrameworkElement.HeightProperty == dp ? fe.Height : fe.Width;
      anim.To = NewValue;
      fe.BeginAnimation(dp, anim, HandoffBehavior.Compose);
    }
  }
}
