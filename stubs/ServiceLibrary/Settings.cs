// Stand-in for the graphics driver's service library: Settings, the driver's registry values
// (kept under HKCU\Software\GfxUI\Driver) and per-device driver information of the simulated
// adapter (device kinds, HDMI values, colorimetry, chipset family, mobile platform).
using System;
using Microsoft.Win32;

namespace ServiceLibrary
{
    public class Settings
    {
        private const string DRIVER_KEY = @"Software\GfxUI\Driver";

        public const uint HDMI_FLAG_PICTURE_ASPECT_RATIO = 0x1000;
        public const uint HDMI_FLAG_QUANTIZATION_RANGE = 0x40000;
        public const uint HDMI_FLAG_IT_CONTENT = 0x800000;

        /// <summary>
        /// Reads a DWORD of the driver's key; false when it is absent or not a DWORD.
        /// </summary>
        public static bool GetDriverRegDWORD(string name, ref uint value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DRIVER_KEY))
                {
                    object data = key == null ? null : key.GetValue(name);
                    if (data is int)
                    {
                        value = unchecked((uint)(int)data);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool SetDriverRegDWORD(string name, uint value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DRIVER_KEY))
                {
                    key.SetValue(name, unchecked((int)value), RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The same write; flags are the caller's access flags and do not change where or how the
        /// value is kept.
        /// </summary>
        public static bool SetDriverRegDWORD(string name, uint value, int flags)
        {
            return SetDriverRegDWORD(name, value);
        }

        /// <summary>
        /// The family of the graphics device; false when no adapter is present.
        /// </summary>
        public static bool GetDisplayDriverInformation(ref GRAPHICS_FAMILY_NAME familyName)
        {
            if (Adapter.Devices.Count == 0)
            {
                return false;
            }
            familyName.eFamilyName = Adapter.FAMILY;
            return true;
        }

        /// <summary>
        /// A platform with a built-in panel is a mobile one.
        /// </summary>
        public static bool IsMobileChipset()
        {
            return Adapter.Find(Adapter.LFP) != null;
        }

        /// <summary>
        /// Extended colorimetry of a device: supported and on, and its type (0x1 xvYCC, 0x2 YCbCr).
        /// </summary>
        public static bool GetCOLORIMETRYInfo(CDevice device, ref CheckBoxFeature colorimetry, ref uint type)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            colorimetry.bSupported = d.ColorimetryType != 0;
            colorimetry.bEnabled = d.ColorimetryEnabled;
            type = d.ColorimetryType;
            return true;
        }

        public static bool SetCOLORIMETRYInfo(CDevice device, bool enable)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || d.ColorimetryType == 0)
            {
                return false;
            }
            d.ColorimetryEnabled = enable;
            return true;
        }

        /// <summary>
        /// Which advanced settings a device has: monitor control, TV controls, HDMI values.
        /// </summary>
        public static bool GetDeviceCaps(CDevice device, ref bool mccs, ref bool tv, ref bool hdmi)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null)
            {
                return false;
            }
            mccs = d.Vcp != null;
            tv = d.TV != null;
            hdmi = d.HDMI;
            return true;
        }

        /// <summary>
        /// HDMI values of a sink. pictureAspectRatio: 1 = 4:3, 2 = 16:9; quantizationRange:
        /// 0 = default, 1 = limited, 2 = full.
        /// </summary>
        public static bool GetHDMI(CDevice device, ref uint flags, ref uint pictureAspectRatio, ref uint quantizationRange, ref bool itContent)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.HDMI)
            {
                return false;
            }
            flags = HDMI_FLAG_PICTURE_ASPECT_RATIO | HDMI_FLAG_QUANTIZATION_RANGE | HDMI_FLAG_IT_CONTENT;
            pictureAspectRatio = d.HDMIPictureAspectRatio;
            quantizationRange = d.HDMIQuantizationRange;
            itContent = d.HDMIITContent;
            return true;
        }

        /// <summary>
        /// Sets the HDMI values; false (nothing set) for a value out of range.
        /// </summary>
        public static bool SetHDMI(CDevice device, uint pictureAspectRatio, uint quantizationRange, bool itContent)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            if (d == null || !d.HDMI || pictureAspectRatio < 1 || pictureAspectRatio > 2 || quantizationRange > 2)
            {
                return false;
            }
            d.HDMIPictureAspectRatio = pictureAspectRatio;
            d.HDMIQuantizationRange = quantizationRange;
            d.HDMIITContent = itContent;
            return true;
        }
    }
}
