/*
 * Picks one of three menu-bar button images from ten bound flags, and values needs at least ten
 * non-null entries. The normal image shows when every flag is false, the hovered image when any of
 * the first three is true, and the pressed image when any of the last seven is true. Hover is
 * tested before the pressed groups, so a button that is both hovered and pressed shows the hovered
 * image.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace LrbTSFCustomControls.ProfileMenu
{
    public class IsPressedToBackgroundConvertor : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string imageFileNames = parameter as string;
            // The converter parameter must hold exactly three file names separated by ';', in the
            // order normal, hovered, pressed; for example "a.png;b.png;c.png" gives three URLs
            // under the menu-bar image folder. StringSplitOptions.None keeps empty entries, so
            // "a.png;;c.png" still passes the count check.
            string[] split = imageFileNames.Split(new string[] { ";" }, StringSplitOptions.None);
            if (split.Length != 3)
            {
                throw new NotSupportedException();
            }
            string buttonUrl = "pack://application:,,,/Resources/Styles/MenuBar/Images/" + split[0];
            string buttonHoveredUrl = "pack://application:,,,/Resources/Styles/MenuBar/Images/" + split[1];
            string buttonPressedUrl = "pack://application:,,,/Resources/Styles/MenuBar/Images/" + split[2];
            
            //Default button is Enabled
            if (values[0].Equals(false)
                && values[1].Equals(false)
                && values[2].Equals(false)
                && values[3].Equals(false)
                && values[4].Equals(false)
                && values[5].Equals(false)
                && values[6].Equals(false)
                && values[7].Equals(false)
                && values[8].Equals(false)
                && values[9].Equals(false))
            {
                 return new BitmapImage(new Uri(buttonUrl));
            }
            //Profile Menu or Wizard menu button is hovered
            if (values[0].Equals(true) ||
                values[1].Equals(true) ||
                values[2].Equals(true))
            {
                return new BitmapImage(new Uri(buttonHoveredUrl));
            }
            //Profile Menu  button is pressed
            if (values[3].Equals(true) ||
                values[4].Equals(true) ||
                values[5].Equals(true))
            {
                return new BitmapImage(new Uri(buttonPressedUrl));
            }
            //Wizard  button is pressed
            if (values[6].Equals(true) ||
                values[7].Equals(true) ||
                values[8].Equals(true))
            {
                return new BitmapImage(new Uri(buttonPressedUrl));
            }
            
            //Wizard Menu Combobox is dropped down
            if (values[9].Equals(true))
            {
                return new BitmapImage(new Uri(buttonPressedUrl));
            }
            // Reached when no flag is true but at least one is not a boxed false, such as a value
            // that isn't a bool; the normal image is shown.
            return new BitmapImage(new Uri(buttonUrl));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();
        }


    }
}
