using ServiceLibrary;
using System;

namespace GfxUI
{
    /// <summary>
    /// Holds one media profile: its version, preference value and media data.
    /// </summary>
    public class CProfilesMediaSettings : ICloneable
    {
        public uint uiVersion;
        public uint uiProfilePreference;
        public SrvMediaData mediaData = new SrvMediaData();
        public bool IsPresetProfile;
        /// <summary>
        /// Starts false on every new instance, including objects made by Clone.
        /// </summary>
        public bool bIsValueChanged = false;

        public object Clone()
        {
            CProfilesMediaSettings tempObj = new CProfilesMediaSettings()
            {
                uiProfilePreference = this.uiProfilePreference,
                uiVersion = this.uiVersion,
            };
            return tempObj;
        }
    }

    /// <summary>
    /// Storage class for display mode settings
    /// </summary>
    public class CProfilesDisplaySettings : ICloneable
    {
        public uint uiVersion;
        public uint uiProfilePreference;
        public CDisplayConfig.CSystemConfig sysConfig = new CDisplayConfig.CSystemConfig();
        /// <summary>
        /// Four slots, each null until assigned. The array's runtime type is CColor[], so storing
        /// another ColorInfo type throws ArrayTypeMismatchException.
        /// </summary>
        public ColorInfo[] colorData = new CColor[4];
        public bool bIsValueChanged = false;

        public object Clone()
        {
            return new CProfilesDisplaySettings();
        }
    }
}
