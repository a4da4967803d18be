/*
 * Turns a slider's current value, minimum and maximum into a margin for one end of the slider.
 * With parameter "Min", a value at the minimum gets a left margin of -2. With "Max", a value at
 * the maximum gets a right margin of -2. Every other case gets zero margin.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace GfxUI.Resources.Styles.Slider
{
    public class SliderValueToMargin : IMultiValueConverter
    {

        #region IMultiValueConverter Members

		public SliderValueToMargin()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding must supply the three values in the order value, minimum, maximum, each
            // boxed as a double, or these casts throw.
            double value = (double)values[0];
            double min = (double)values[1];
            double max = (double)values[2];

            if (values != null && values.Length == 3)
            {
                if ("Min" == (string)parameter)
                {
                    // Equality is exact: with a minimum of 0, a value of 0 yields
                    // Thickness(-2,0,0,0), while 0.0001 yields a zero margin.
                    if (value == min)
                    {
                        return new Thickness(-2, 0, 0, 0);
                    }
                    else
                    {
                        return new Thickness(0, 0, 0, 0);
                    }
                }
                else if ("Max" == (string)parameter)
                {
                    if (value == max)
                    {
                        return new Thickness(0, 0, -2, 0);
                    }
                    else
                    {
                        return new Thickness(0, 0, 0, 0);
                    }
                }
            }
            
			// Reached for any parameter other than "Min" or "Max", or when the array does not hold
			// exactly three items.
			throw new NotSupportedException();
        }
        
	    /// <summary>
	    /// Returns null, so the margin never flows back into the slider's values.
	    /// </summary>
	    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
