/*
 * Keeps three on/off preferences in fields and moves them to and from driver registry DWORDs
 * through ServiceLibrary.Settings. getPreferencesRegistryValues overwrites every field from the
 * stored values, and setPreferencesRegistryValues writes each field back as 1 or 0.
 */
namespace GfxUI
{
    /// <summary>
    /// The user's preferences. A flag that was never stored counts as on.
    /// </summary>
    public class Preferences
    {
        public bool bShowTrayIcon = true;
        public bool bEnableBalloonNotification = true;
        public bool bEnableProfilesWarningMsgs = true;

        public void getPreferencesRegistryValues()
        {
            bShowTrayIcon = ReadFlag("ShowTrayIcon");
            bEnableBalloonNotification = ReadFlag("EnableBalloonNotification");
            bEnableProfilesWarningMsgs = ReadFlag("EnableProfilesWarningMsgs");
        }

        public void setPreferencesRegistryValues()
        {
            ServiceLibrary.Settings.SetDriverRegDWORD("ShowTrayIcon", bShowTrayIcon ? 1u : 0u);
            ServiceLibrary.Settings.SetDriverRegDWORD("EnableBalloonNotification", bEnableBalloonNotification ? 1u : 0u);
            ServiceLibrary.Settings.SetDriverRegDWORD("EnableProfilesWarningMsgs", bEnableProfilesWarningMsgs ? 1u : 0u);
        }

        private static bool ReadFlag(string name)
        {
            uint value = 1;
            // A failed read returns true before value is looked at. A value that was read counts
            // as on when nonzero, so 2 gives true and 0 gives false.
            if (!ServiceLibrary.Settings.GetDriverRegDWORD(name, ref value))
                return true;
            return (0 != value);
        }
    }
}
