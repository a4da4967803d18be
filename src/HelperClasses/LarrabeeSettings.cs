/*
 * Reads and writes per-user boolean settings, stored as DWORD values under a fixed subkey of
 * HKEY_CURRENT_USER, and reads machine-wide permission flags from the same subkey under
 * HKEY_LOCAL_MACHINE. Each property opens its key through a helper and passes it to GetBoolValue
 * or SetBoolValue. These store true as 1 and false as 0, and they report failure by returning
 * false instead of throwing. A per-user getter that finds no readable value writes its default
 * back and returns it, throwing only if that write fails. Machine flags are only read, and they
 * fall back to false when the key or value is missing.
 */
using System;
using Microsoft.Win32;

namespace GfxUI.HelperClasses
{
    /// <summary>
    /// This class specifically manages HKCU/Software/Intel/Gfx/ which has
    /// the settings per-user
    /// </summary>
    class LarrabeeSettings
    {
        /// <summary>
        /// Subkey path shared by the user and machine key helpers.
        /// </summary>
        static string LARRABEE_KEY = @"Software\Intel\Gfx";
        static string strEventNotificationKey = "ShowEventNotifications";
        static string strShowTrayAppOnStartup = "ShowTrayAppOnStartup";
        static string strShowTrayAppIcon = "ShowTrayAppIcon";
        static string strDisableLaunchOverclockingUtilityWarning = "DisableLaunchOverclockingUtilityWarning";
        // HKLM settings
        static string strAllowOverclocking = "AllowOverclocking";
        static string strAllowDiags = "AllowDiags";
        static string strAllowHWSettings = "AllowHWSettings";


        /// <summary>
        /// The getter treats a missing or unreadable value as first use, so it writes true back and
        /// returns it, throwing only if that write fails. The setter traces errors and discards
        /// them.
        /// </summary>
        static public bool ShowEventNotifications
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAUserKey();

                if (GetBoolValue(rk, strEventNotificationKey, ref bValue) == false)
                {
                    // set default to true
                    bValue = true;
                    // The default is saved so that later reads find a value. If the key could not
                    // be opened, rk is null, SetBoolValue returns false and the getter throws.
                    if (SetBoolValue(rk, strEventNotificationKey, bValue) == false)
                        throw new Exception();
                }

                return bValue;
            }
            set
            {
                try
                {
                    RegistryKey rk = GetLarrabeeGCPAUserKey();
                    SetBoolValue(rk, strEventNotificationKey, value);
                }
                catch
                (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Same read-or-store-default pattern as ShowEventNotifications, with a default of true.
        /// </summary>
        static public bool ShowTrayAppOnStartup
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAUserKey();

                if (GetBoolValue(rk, strShowTrayAppOnStartup, ref bValue) == false)
                {
                    // set default to true
                    bValue = true;
                    if (SetBoolValue(rk, strShowTrayAppOnStartup, bValue) == false)
                        throw new Exception();
                }

                return bValue;
            }
            set
            {
                try
                {
                    RegistryKey rk = GetLarrabeeGCPAUserKey();
                    SetBoolValue(rk, strShowTrayAppOnStartup, value);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }


        /// <summary>
        /// Same pattern again, with a default of true; the setter traces errors and continues.
        /// </summary>
        static public bool ShowTrayAppIcon
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAUserKey();

                if (GetBoolValue(rk, strShowTrayAppIcon, ref bValue) == false)
                {
                    // set default to true
                    bValue = true;
                    if (SetBoolValue(rk, strShowTrayAppIcon, bValue) == false)
                        throw new Exception();
                }

                return bValue;
            }
            set
            {
                try {
                    RegistryKey rk = GetLarrabeeGCPAUserKey();
                    SetBoolValue(rk, strShowTrayAppIcon, value);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Same read-or-store-default pattern with a default of false; unlike the other setters,
        /// this one passes failures to Errors.ShowExceptionDialog instead of the trace output.
        /// </summary>
        static public bool DisableOverclockingUtilityWarning
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAUserKey();

                if (GetBoolValue(rk, strDisableLaunchOverclockingUtilityWarning, ref bValue) == false)
                {
                    // set default to false
                    bValue = false;
                    if (SetBoolValue(rk, strDisableLaunchOverclockingUtilityWarning, bValue) == false)
                        throw new Exception();
                }

                return bValue;
            }
            set
            {
                try
                {
                    RegistryKey rk = GetLarrabeeGCPAUserKey();
                    SetBoolValue(rk, strDisableLaunchOverclockingUtilityWarning, value);
                }
                catch
                (Exception ex)
                {
                    Errors.ShowExceptionDialog(ex);
                }
            }
        }

        /// <summary>
        /// Machine-wide flag: the read result is ignored, so a missing key, a missing value or a
        /// non-integer value all yield false.
        /// </summary>
        static public bool AllowOverclocking
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAMachineKey();

                GetBoolValue(rk, strAllowOverclocking, ref bValue);

                return bValue;
            }
        }

        static public bool AllowDiags
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAMachineKey();

                GetBoolValue(rk, strAllowDiags, ref bValue);

                return bValue;
            }
        }

        static public bool AllowHWSettings
        {
            get
            {
                bool bValue = false;

                RegistryKey rk = GetLarrabeeGCPAMachineKey();

                GetBoolValue(rk, strAllowHWSettings, ref bValue);

                return bValue;
            }
        }
        
        /// <summary>
        /// Gets HKCU/Software/Intel/Gfx as a RegistryKey
        /// </summary>
        static private RegistryKey GetLarrabeeGCPAUserKey()
        {
            // Opened writable because the per-user getters may need to store a default.
            return GetLarrabeeGCPAUserKey(true);
        }

        /// <summary>
        /// Gets HKCU/Software/Intel/Gfx as a RegistryKey
        /// </summary>
        /// <returns>The RegistryKey or null on exception</returns>
        static private RegistryKey GetLarrabeeGCPAUserKey(bool bWriteable)
        {
            RegistryKey rk = null;

            try
            {
                // OpenSubKey returns null when the key does not exist, while CreateSubKey creates
                // the key if needed and opens it for writing.
                if (bWriteable==false)
                {
                    rk = Registry.CurrentUser.OpenSubKey(LARRABEE_KEY);
                }
                else
                {
                    rk = Registry.CurrentUser.CreateSubKey(LARRABEE_KEY);
                }
            }
            catch (Exception ex)
            {
                // On failure rk stays null, and callers then see GetBoolValue and SetBoolValue
                // return false rather than an exception here.
                Errors.ShowExceptionDialog(ex);
            }
            return rk;
        }

        /// <summary>
        /// Gets HKLM/Software/Intel/Gfx as a RegistryKey
        /// </summary>
        static private RegistryKey GetLarrabeeGCPAMachineKey()
        {
            return GetLarrabeeGCPAMachineKey(true);
        }

        /// <summary>
        /// Gets HKLM/Software/Intel/Gfx as a RegistryKey
        /// </summary>
        /// <returns>The RegistryKey or null on exception</returns>
        static private RegistryKey GetLarrabeeGCPAMachineKey(bool bWriteable)
        {
            RegistryKey rk = null;
            bWriteable = false; // all HKLM is considered read-only at this time.

            try
            {
                if (bWriteable==false)
                {
                    // The key is opened read-only; OpenSubKey gives null when it is absent, and
                    // GetBoolValue turns that null into a false result.
                    rk = Registry.LocalMachine.OpenSubKey(LARRABEE_KEY);
                }
                else
                {
                    rk = Registry.LocalMachine.CreateSubKey(LARRABEE_KEY);
                }
            }
            catch (Exception ex)
            {
                Errors.ShowExceptionDialog(ex);
            }

            return rk;
        }


        /// <summary>
        /// Stores true as 1 and false as 0, written as a DWORD because an int is passed to
        /// SetValue. It returns false instead of throwing when rk is null or the key is read-only.
        /// </summary>
        static private bool SetBoolValue(RegistryKey rk, string strValueName, bool bValue)
        {
            bool bSuccess = true;

            try
            {
                int iValue = 0;
                if (bValue)
                    iValue = 1;
                rk.SetValue(strValueName, iValue);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("SetBoolValue: " + ex.ToString());
                bSuccess = false;
            }
            return bSuccess;
        }
        static private bool GetBoolValue(RegistryKey rk, string strValueName, ref bool bValue)
        {
            bool bSuccess = true;
            try
            {
                // GetValue returns null for a missing value, and the cast to int then throws. That
                // case and a value of another type, such as a string, both land in the catch and
                // return false with bValue unchanged. Any nonzero DWORD, such as 5, reads as true.
                if ((int)rk.GetValue(strValueName) == 0)
                    bValue = false;
                else
                    bValue = true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("GetBoolValue: " + ex.ToString());
                bSuccess = false;
            }
            return bSuccess;
        }
    }
}
