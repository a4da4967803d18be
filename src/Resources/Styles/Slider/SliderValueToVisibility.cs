/*
 * Turns a slider's value, minimum and maximum into a Visibility for one end of the slider. With
 * parameter "Min", the element collapses when the value equals the minimum. With "Max", it
 * collapses when the value equals the maximum. Otherwise the element is visible.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace GfxUI.Resources.Styles.Slider
{
    public class SliderValueToVisibility : IMultiValueConverter
    {
        #region IMultiValueConverter Members

		public SliderValueToVisibility()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
            // Expects value, minimum and maximum in that order, each boxed as a double; any other
            // type makes the cast throw.
            double value = (double)values[0];
            double min = (double)values[1];
            double max = (double)values[2];
            
            if (values != null && values.Length == 3)
            {
                if ("Min" == (string)parameter)
                {
                    if (value == min)
                    {
                        // Collapsed rather than Hidden, so the element gives up its layout space
                        // at the limit; the comparison is exact, so a value of 9.999 against a
                        // maximum of 10 stays Visible.
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else if ("Max" == (string)parameter)
                {
                    if (value == max)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
            }
           
            // Thrown for any parameter other than "Min" or "Max", or for an array that does not
            // hold exactly three items.
            throw new NotSupportedException();

        }

        /// <summary>
        /// Visibility cannot be mapped back to slider values.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
