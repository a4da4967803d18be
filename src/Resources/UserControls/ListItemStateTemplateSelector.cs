/*
 * Chooses between two data templates for a combo box item by checking whether one of its
 * properties, named in markup, holds a given value.
 */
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

        public string PropertyValueForSelectedTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Picks a template by reading the property named in PropertyToEvaluate through reflection
        /// and comparing its string form with PropertyValueForSelectedTemplate; a match returns
        /// SelectedStateTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            // The cast throws for any item that is not a DisplaySettingCustomComboBoxItem, so this
            // selector suits only lists of that type.
            DisplaySettingCustomComboBoxItem compItem = (DisplaySettingCustomComboBoxItem)item;
            Type itemType = compItem.GetType();

            // Lookup is by exact, case-sensitive public property name on the item's runtime type.
            PropertyInfo evaluatedProperty = itemType.GetProperty(PropertyToEvaluate);
            // Comparison is on the string form, so a bool property matches "True", not "true".
            if(evaluatedProperty.GetValue(compItem, null).ToString() == PropertyValueForSelectedTemplate)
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
