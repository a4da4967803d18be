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
            return new CProfilesMediaSettings()
            {
                uiProfilePreference = this.uiProfilePreference,
                uiVersion = this.uiVersion,
                mediaData = this.mediaData,
                IsPresetProfile = this.IsPresetProfile,
            };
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

    /// <summary>
    /// The media settings the service reads and writes: one section (curService) or all of them.
    /// </summary>
    public class CMediaSettings : SrvMediaData, ICloneable
    {
        public enum Service : uint
        {
            Color = 0,
            Quality = 1,
            Scaling = 2,
            Gamut = 3,
            AllMedia = 4
        }

        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        /// <summary>
        /// 1 reads every section into this object, 2 writes the curService section. Media changes
        /// take effect at once, so this does not enable Apply.
        /// </summary>
        public uint IsServiceReq;
        public Service curService;

        private object _mediaInstance;
        public object MediaInstance
        {
            set { _mediaInstance = value; _StatesChanged(_mediaInstance); }
        }

        /// <summary>
        /// The sections are cloned; MemberwiseClone keeps the StatesChanged handlers.
        /// </summary>
        public object Clone()
        {
            CMediaSettings clone = (CMediaSettings)this.MemberwiseClone();
            clone.cColor = (videoColor)cColor.Clone();
            clone.cQuality = (videoQuality)cQuality.Clone();
            clone.cScaling = (videoScaling)cScaling.Clone();
            clone.cGamut = (videoGamut)cGamut.Clone();
            return clone;
        }
    }
}
