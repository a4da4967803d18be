/*
 * Describes a display device by its numeric ID plus three capability flags, and gets its label
 * from Utils.GetDeviceDisplayStrings.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CAdvancedDisplayDevice : CDevice
    {
        private   bool  _isHDMISupported;
        private   bool _IsMCCSSupported;
        private   bool _IsTVSettingsSupported;

        /// <summary>
        /// Stores the ID in the inherited U32DeviceID and starts every capability flag as false;
        /// callers set the flags afterwards through the properties.
        /// </summary>
        public CAdvancedDisplayDevice( uint DeviceID )
        {
            U32DeviceID = DeviceID;
            _IsMCCSSupported = false;
            _IsTVSettingsSupported = false;
            _isHDMISupported = false;
        }
        public  bool IsHDMISupported
        {
            get { return _isHDMISupported; }
            set { _isHDMISupported = value; }
        }
        public  bool IsMCCSSupported
        {
            get { return _IsMCCSSupported; }
            set { _IsMCCSSupported = value; }
        }
        public  bool IsTVSettingsSupported
        {
            get { return _IsTVSettingsSupported; }
            set { _IsTVSettingsSupported = value; }
        }

        /// <summary>
        /// Returns the text Utils.GetDeviceDisplayStrings gives for U32DeviceID, so anything that
        /// formats the device with ToString shows that text.
        /// </summary>
        public override string ToString()
        {
        	return Utils.GetDeviceDisplayStrings(this.U32DeviceID);
        }
        

    }

}
