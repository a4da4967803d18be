using System.Windows.Controls;

namespace GfxUI
{
    /// <summary>
    /// Power blade: page 0 plans, page 1 features (the Tags of the main window's power sub-tabs).
    /// No power setting is defined yet: the pages are empty and the blade only shows on mobile chipsets.
    /// </summary>
    public class PowerSettingsTab : GfxTabControl
    {
        public PowerSettingsTab()
        {
            Items.Add(new TabItem());
            Items.Add(new TabItem());
        }

        // The power objects hold no value the pages change, so there is nothing to apply, back up
        // or restore.
        public void OnApply()
        {
        }

        public void BackupCurrentSettings()
        {
        }

        public void RestoreSettings()
        {
        }
    }
}
