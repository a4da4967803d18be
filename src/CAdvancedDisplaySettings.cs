using System;
using System.Collections.Generic;
using ServiceLibrary;

namespace GfxUI
{
    public enum BoolValue : uint
    {
        GFX_FALSE = 0,
        GFX_TRUE = 1
    }

    /// <summary>
    /// The rotation values equal CAdvancedDisplaySettings.Rotation; the directions lie above them,
    /// so a rotation and a direction OR-ed together stay distinct.
    /// </summary>
    public enum PositionOrientationFlags : uint
    {
        MCCS_NONE = 0,
        MCCS_90_RIGHT = 1,
        MCCS_90_LEFT = 2,
        MCCS_90_DOWN = 4,
        MCCS_LEFT = 0x1000,
        MCCS_RIGHT = 0x2000,
        MCCS_DOWN = 0x4000,
        MCCS_UP = 0x8000
    }

    /// <summary>
    /// Requests that write only the monitor's horizontal or vertical picture position.
    /// </summary>
    public enum IADL_SERVICE_EXIT_REQUEST_TYPE : uint
    {
        HORIZONTAL_POSITION_ADVANCEDDISPLAY = 0x200000,
        VERTICAL_POSITION_ADVANCEDDISPLAY = 0x400000
    }

    /// <summary>
    /// Monitor, TV and HDMI settings of the display in DeviceID.
    /// </summary>
    public class CAdvancedDisplaySettings : FuncBaseClass, ICloneable
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        public CAdvancedMonitorSettings advMonitorSettings = new CAdvancedMonitorSettings();
        public CAdvancedTVSettings advTVSettings = new CAdvancedTVSettings();
        public CAdvancedHDMISettings advHDMISettings = new CAdvancedHDMISettings();
        public List<CAdvancedDisplayDevice> GDGDeviceList = new List<CAdvancedDisplayDevice>();
        public CDevice DeviceID;
        /// <summary>
        /// 0 none, 1 and 4 the quarter turns, 2 upside down (as the arrow tables of the tab read it).
        /// </summary>
        public uint Rotation;
        /// <summary>
        /// With a read, true lists the displays in GDGDeviceList instead of reading DeviceID.
        /// </summary>
        public bool bIsSupportedToBeQueried;

        /// <summary>
        /// A pending user change enables Apply.
        /// </summary>
        private bool _isModified;
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                _isModified = value;
                if (value)
                    OnApplyRequested();
            }
        }

        private object _advancedDisplayInstance;
        public object AdvancedDisplayInstance
        {
            set { _advancedDisplayInstance = value; _StatesChanged(_advancedDisplayInstance); }
        }

        /// <summary>
        /// MemberwiseClone keeps the StatesChanged handlers, so a restored clone still reaches the
        /// service. The three settings groups and the device list are copied.
        /// </summary>
        public object Clone()
        {
            CAdvancedDisplaySettings clone = (CAdvancedDisplaySettings)this.MemberwiseClone();
            clone.advMonitorSettings = (CAdvancedMonitorSettings)advMonitorSettings.Clone();
            clone.advTVSettings = (CAdvancedTVSettings)advTVSettings.Clone();
            if (null != advHDMISettings)
                clone.advHDMISettings = (CAdvancedHDMISettings)advHDMISettings.Clone();
            clone.GDGDeviceList = new List<CAdvancedDisplayDevice>(GDGDeviceList);
            return clone;
        }
    }
}
