/*
 * Turns a bound string into a BitmapImage for one-way image bindings; ConvertBack throws, so
 * bindings cannot write an image back to a path.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Converts file path (string) to BitmapImage.
    /// </summary>
    public class FilePathToBitmapConverter : IValueConverter
    {
        public object Convert(
                            object value,   // Path to Image file
                            Type targetType,
                            object parameter,
                            System.Globalization.CultureInfo culture)
        {
            string filePath = (string)value;
            // The path is always treated as a relative URI; a null value makes the Uri constructor
            // throw.
            return new BitmapImage(new Uri(filePath, UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
