/*
 * Holds one category's user and system profile names. It does not derive from FuncBaseClass, so
 * setting IsServiceReq never enables Apply; setting ProfilesListInstance hands the object to each
 * StatesChanged handler.
 */
namespace GfxUI
{
    /// <summary>
    /// The names of the stored profiles of one category.
    /// </summary>
    public class CProfilesList
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        public uint IsServiceReq;
        public ServiceLibrary.Utils.CUI_PROFILE_CATEGORY ProfileCategory;
        public string[] userProfiles;
        public string[] systemProfiles;

        private object _profilesListInstance;
        public object ProfilesListInstance
        {
            // Subscribe to StatesChanged before this runs: the delegate is invoked unchecked.
            set { _profilesListInstance = value; _StatesChanged(_profilesListInstance); }
        }
    }
}
