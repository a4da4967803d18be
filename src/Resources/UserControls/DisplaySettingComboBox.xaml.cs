/*
 * Provides a read-only combo box whose items are DisplaySettingCustomComboBoxItem objects. On each
 * selection it moves a selection image path onto the chosen item and re-applies the item template
 * selector so the items render again. Whenever the items change, the first item is tagged Top and
 * the last Bottom. Item equality depends on the wrapped ItemObj.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.Resources.UserControls
{
    public partial class DisplaySettingComboBox : ComboBox
    {

        public DisplaySettingComboBox()
        {
            // Editing is switched off after the XAML loads, so users can only pick from the list.
            InitializeComponent();
            this.IsEditable = false;
            this.IsReadOnly = true;
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast assumes every item is a DisplaySettingCustomComboBoxItem; any other type
            // throws here.
            DisplaySettingCustomComboBoxItem item = (DisplaySettingCustomComboBoxItem)this.SelectedItem;

            if (item != null)
            {
                // Goes through ItemsSource rather than Items, so the selection marker is only
                // managed when the control is bound to a source.
                foreach (DisplaySettingCustomComboBoxItem objectItem in ItemsSource)
                {
                    // Clears the marker from every item that holds it, so afterwards only the new
                    // selection carries the selected image.
                    if (@"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SEL.png".Equals(objectItem.ImageState))
                    {
                        objectItem.ImageState = string.Empty;
                    }
                }

                item.ImageState = @"Images\CMD_CMD2_[Orientation-_-Rotation]_MENU_SEL.png";
                // The item class raises no change notifications, so the selector is set to null
                // and then restored to make the items pick their templates again and show the new
                // ImageState.
                DataTemplateSelector savedTemplateSelector = ItemTemplateSelector;
                this.ItemTemplateSelector = null;
                this.ItemTemplateSelector = savedTemplateSelector;
            }
        }

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if(Items != null && Items.Count > 0)
			{
				// With a single item, that item is first set to Top and then overwritten with
				// Bottom; items in between keep the Position they already had.
				DisplaySettingCustomComboBoxItem Topitem = (DisplaySettingCustomComboBoxItem)Items[0];
				DisplaySettingCustomComboBoxItem Bottomitem = (DisplaySettingCustomComboBoxItem)Items[Items.Count - 1];
				Topitem.Position = GfxComboBoxItemPosition.Top;
				Bottomitem.Position = GfxComboBoxItemPosition.Bottom;
			}
			// Positions are assigned before the base class handles the change.
			base.OnItemsChanged(e);
		}
    }

    /// <summary>
    /// Wraps a display-setting value (ItemObj) together with its caption, image path, selection
    /// image state and list position for the combo box.
    /// </summary>
    public class DisplaySettingCustomComboBoxItem
    {
        private string _imageState;
        private string _stringDesc;
        private string _imageDesc;
        private GfxComboBoxItemPosition _position;
        private Object _itemObj;

        public DisplaySettingCustomComboBoxItem(string descText, string descImagePath, GfxComboBoxItemPosition position, Object itemObj)
        {
            this._stringDesc = descText;
            this._imageDesc = descImagePath;
            // A new item starts with no selection image; the combo box assigns one when the item
            // is selected.
            this._imageState = string.Empty;
            this._itemObj = itemObj;
            this._position = position;
        }

        public Object ItemObj
        {
            get { return _itemObj; }
            set { _itemObj = value; }
        }

        public string StringDesc
        {
            get { return _stringDesc; }
            set { _stringDesc = value; }
        }

        public string ImageDesc
        {
            get { return _imageDesc; }
            set { _imageDesc = value; }
        }

        public string ImageState
        {
            get { return _imageState; }
            set { _imageState = value; }
        }

        public GfxComboBoxItemPosition Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// The caption is the text shown wherever the item is turned into a string.
        /// </summary>
        public override string ToString()
        {
            return this.StringDesc;
        }

        /// <summary>
        /// Two items count as equal when their ItemObj values are equal, whatever their captions or
        /// images; this throws if this item's ItemObj is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DisplaySettingCustomComboBoxItem)
            {
                DisplaySettingCustomComboBoxItem objectCustomCombo = (DisplaySettingCustomComboBoxItem)obj;
                if (this._itemObj.Equals(objectCustomCombo._itemObj))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
