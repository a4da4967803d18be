using System.Windows;

namespace GfxUI.HelpProvider
{
    /// <summary>
    /// Attached help text of a control, shown in the main window's help balloon.
    /// </summary>
    public static class HelpAttachedProperties
    {
        public static readonly DependencyProperty HelpTextProperty =
            DependencyProperty.RegisterAttached("HelpText", typeof(string), typeof(HelpAttachedProperties), new PropertyMetadata(""));

        public static string GetHelpText(DependencyObject element)
        {
            return (string)element.GetValue(HelpTextProperty);
        }

        public static void SetHelpText(DependencyObject element, string value)
        {
            element.SetValue(HelpTextProperty, value);
        }
    }
}
