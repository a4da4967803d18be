namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Place of an item in a DisplaySettingComboBox list.
    /// </summary>
    public enum GfxComboBoxItemPosition
    {
        Top,
        Middle,
        Bottom
    }
}
