using System.Windows;
using System.Windows.Controls;

namespace GfxUI
{
    /// <summary>
    /// Power blade: page 0 plans, page 1 features (the Tags of the main window's power sub-tabs).
    /// Its settings are the builder's AC and DC power objects, sent to the service on Apply.
    /// </summary>
    public class PowerSettingsTab : GfxTabControl
    {
        public PowerSettingsTab()
        {
            Items.Add(new TabItem());
            Items.Add(new TabItem());
        }

        public void OnApply()
        {
            Builder builder = ((GCPAMainWindow)Application.Current.MainWindow).m_gfxFunc.m_builder;
            builder.powerSettingsDC.IsServiceReq = 2;
            builder.powerSettingsDC.PowerInstance = builder.powerSettingsDC;
            builder.powerSettingsAC.IsServiceReq = 2;
            builder.powerSettingsAC.PowerInstance = builder.powerSettingsAC;
        }

        // The power objects hold no value the pages change, so there is nothing to back up or
        // restore.
        public void BackupCurrentSettings()
        {
        }

        public void RestoreSettings()
        {
        }
    }
}
