/*
 * Converts a bool binding value to Visibility: true gives Visible, and false or null gives
 * Collapsed. ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace GfxUI.Resources.Styles.ComboBoxes
{
  public class BoolToVisibilityConverter : IValueConverter
  {

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value != null)
      {
        // A non-null value that is not a bool throws InvalidCastException here.
        if ((bool)value == true)
          return Visibility.Visible;
      }
      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
