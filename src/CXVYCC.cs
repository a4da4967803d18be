using ServiceLibrary;

namespace GfxUI
{
    /// <summary>
    /// the CXVYCC class holds the device info, as well as it's current state (ie, enabled/disabled, supported/not supported)
    /// </summary>
    public class CXVYCC : FuncBaseClass 
    {
        /// <summary>
        /// A new CDevice is assigned so that DisplayDev is never null on a fresh instance.
        /// </summary>
        public CDevice DisplayDev = new CDevice();
        public bool isSupported;
        public bool isEnabled;
    }
}
