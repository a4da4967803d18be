/*
 * Data holders for custom display-mode requests. CCustomModes gathers a display device, one basic
 * and one advanced request, and a list of CCustomModeDevice entries that record which kinds of
 * custom mode each device supports and which standards it lists. Both request types inherit from
 * CCustomModeBaseClass a force-addition switch, flags, an error code, a list of basic modes to add
 * and a list of integers for removal. The advanced request carries both an advanced and a basic
 * mode plus two timing switches. Every list and nested object is created at construction, so none
 * starts null.
 */
using System;
using System.Collections.Generic;
using ServiceLibrary;

namespace GfxUI
{
    public class CCustomModeDevice : CDevice
    {
        private bool _IsBasicSupported;
        private bool _IsAdvancedSupported;
        private bool _IsInterlacedSupported;

        public List<string> SupportedStandards = new List<string>();

        /// <summary>
        /// Only the device ID is set. All three support switches start false and SupportedStandards
        /// starts empty.
        /// </summary>
        public CCustomModeDevice(UInt32 DevID)
        {
            this.U32DeviceID = DevID;
        }
        public bool IsBasicSupported
        {
            get { return _IsBasicSupported; }
            set { _IsBasicSupported = value; }
        }
        public bool IsAdvancedSupported
        {
            get { return _IsAdvancedSupported; }
            set { _IsAdvancedSupported = value; }
        }
        public bool IsInterlacedSupported
        {
            get { return _IsInterlacedSupported; }
            set { _IsInterlacedSupported = value; }
        }
        
        /// <summary>
        /// Any code that formats the object as text, such as a list control showing it, gets the
        /// string from Utils.GetDeviceDisplayStrings for this device ID instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return Utils.GetDeviceDisplayStrings(this.U32DeviceID);
        }
    }

    public class CCustomModeBaseClass : FuncBaseClass
    {
        private bool _IsForceModeAddition;
        private UInt32 _Flags;
        private UInt32 _ErrorCode;
        public CCustomModeBaseClass()
        {

        }
        public bool IsForceModeAddition
        {
            get { return _IsForceModeAddition; }
            set { _IsForceModeAddition = value; }
        }
        public UInt32 Flags
        {
            get { return _Flags; }
            set { _Flags = value; }
        }
        public UInt32 ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }


        /// <summary>
        /// Both lists start empty. Added modes are always basic custom modes, even in the advanced
        /// request, while removals are plain integers.
        /// </summary>
        public List<CDisplayConfig.CBasicCustomMode> AddedModes = new List<CDisplayConfig.CBasicCustomMode>();
        public List<int> RemoveModes = new List<int>();
    }

    public class CBasicCustomMode : CCustomModeBaseClass
    {
        public CDisplayConfig.CBasicCustomMode Mode = new CDisplayConfig.CBasicCustomMode();
    }

    public class CAdvCustomMode : CCustomModeBaseClass
    {
        private bool _IsTimingInfo;
        private bool _IsCurrentTiming;
        public bool IsTimingInfo
        {
            get { return _IsTimingInfo; }
            set { _IsTimingInfo = value; }
        }
        public bool IsCurrentTiming
        {
            get { return _IsCurrentTiming; }
            set { _IsCurrentTiming = value; }
        }
        /// <summary>
        /// The advanced request holds an advanced mode and a basic mode side by side, each created
        /// here.
        /// </summary>
        public CDisplayConfig.CAdvCustomMode AdvMode = new CDisplayConfig.CAdvCustomMode();
        public CDisplayConfig.CBasicCustomMode BasicMode = new CDisplayConfig.CBasicCustomMode();
    }

    public class CCustomModes : FuncBaseClass
    {
        private UInt32 _Flags;
        public UInt32 Flags
        {
            get { return _Flags; }
            set { _Flags = value; }
        }
        public CDevice DisplayDev = new CDevice();
        public CBasicCustomMode BasicCustomMode = new CBasicCustomMode();
        public CAdvCustomMode AdvCustomMode = new CAdvCustomMode();

        /// <summary>
        /// Starts empty, with one entry added for each device that supports custom modes.
        /// </summary>
        public List<CCustomModeDevice> DeviceList = new List<CCustomModeDevice>();
    }
}
