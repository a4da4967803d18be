using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    public class ListItemStateTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedStateTemplate
        {
            get;
            set;
        }

        public DataTemplate DeselectedStateTemplate
        {
            get;
            set;
        }

        public string PropertyToEvaluate
        {
            get;
            set;
        }

        public string PropertyValueToUseDeselectImage
        {
            get;
            set;
        }

        /// <summary>
        /// Picks a template by reading the property named in PropertyToEvaluate through reflection
        /// and comparing its string form with PropertyValueToUseDeselectImage; a match returns
        /// SelectedStateTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            // Items must be DisplaySettingCustomComboBoxItem; any other type makes this cast
            // throw.
            DisplaySettingCustomComboBoxItem compItem = (DisplaySettingCustomComboBoxItem)item;
            Type itemType = compItem.GetType();

            PropertyInfo typeMethod = itemType.GetProperty(PropertyToEvaluate);
            if(typeMethod.GetValue(compItem, null).ToString() == PropertyValueToUseDeselectImage)
            {
                return SelectedStateTemplate;
            }
            else
            {
                return DeselectedStateTemplate;
            }
        }
    }
}
