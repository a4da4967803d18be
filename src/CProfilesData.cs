namespace GfxUI
{
    /// <summary>
    /// Profile request codes of the media tab. Categories and operations share their numbers with
    /// the display tab's constants, so the service sees one profile protocol.
    /// </summary>
    public enum eProfileCategory : uint
    {
        Media = 1
    }

    public enum eProfileOps : uint
    {
        Create = 2,
        Rename = 3,
        Delete = 4
    }

    public enum eProfilePreferences : uint
    {
        Current = 2
    }

    public enum eProfileVersionInfo : uint
    {
        Windows = 1
    }

    public class GFX
    {
        public enum eProfileRequest : uint
        {
            eRequest_NoReq = 0
        }
    }

    public class ProfilesCenter
    {
        public enum Category : uint
        {
            Media_Settings = 1
        }
        public enum Operations : uint
        {
            Query = 1,
            AddUpdate = 2
        }
        public enum Preference : uint
        {
            Default = 0,
            Custom = 1
        }
        public enum ServiceReq : uint
        {
            GetAllMediaData = 1,
            AddAllMediaData = 2
        }
    }

    /// <summary>
    /// One profile request: the category, operation and names, and the display or media data to
    /// store or that was loaded.
    /// </summary>
    public class CProfilesData
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        /// <summary>
        /// Profile operations take effect at once, so unlike FuncBaseClass this does not enable Apply.
        /// </summary>
        public uint IsServiceReq;
        public string profileName;
        public string newProfileName;
        public uint uiProfileCategory;
        public uint uiProfileOps;
        /// <summary>
        /// Set by a get: false when the stored display profile no longer fits the attached displays.
        /// </summary>
        public bool bValidProfilesOnly;
        public CProfilesDisplaySettings displaySettings = new CProfilesDisplaySettings();
        public CProfilesMediaSettings mediaSettings = new CProfilesMediaSettings();

        private object _profilesInstance;
        public object ProfilesInstance
        {
            set { _profilesInstance = value; _StatesChanged(_profilesInstance); }
        }
    }
}
