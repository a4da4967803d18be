/*
 * Aggregates one display-settings state: device data, resolution data, rotation and scaling data,
 * color data and custom modes, all created at construction. It also holds previous and current
 * path values and two switches. Setting DisplayInstance stores the object and raises StatesChanged
 * with it.
 */
using System;

namespace GfxUI
{
    public class DisplaySettings : FuncBaseClass
    {
        public UInt32 previousPath;
        public UInt32 currentPath;
        public delegate void StateChangedDelegate(object aService);

        private StateChangedDelegate _StatesChanged;
        public int OnlyDispSettingsChanged = -1;

        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }
        public CDeviceData DeviceData = new CDeviceData();
        public CResolutionData ResolutionData = new CResolutionData();
        public CRotationScalingData RotationScalingData = new CRotationScalingData();
        public CColorData colorData = new CColorData();
        public CCustomModes CustomModes = new CCustomModes();

        public bool bUpdateOnlyScaling = false;

        private object _displayInstance;
        public object DisplayInstance
        {
            // The setter calls the delegate directly, so with no subscriber it throws
            // NullReferenceException after storing the value. It has no getter.
            set { _displayInstance = value; _StatesChanged(_displayInstance); }
        }
    }
}
