/*
 * Groups rotation and aspect scaling per display. CRotationScaling pairs a device with a CRotation
 * and a CAspectScaling, and CRotationScalingData holds four of these along with a selected index.
 * Setting GfxUIScalingOptions stores the object and raises StatesChanged with it.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CRotationScaling : FuncBaseClass
    {
        public CDevice DisplayDev = new CDevice();
        public CRotation Rotation = new CRotation();
        public CAspectScaling Scaling = new CAspectScaling();
    }
    
    public class CRotationScalingData : FuncBaseClass
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }
        /// <summary>
        /// The four entries are created in the constructor, so indices 0 to 3 are never null.
        /// </summary>
        public CRotationScaling[] RotationScaling = new CRotationScaling[4];
        public uint SelectedDeviceIndex;

        private object _GfxUIScalingOptions;
        public object GfxUIScalingOptions
        {
            // This write-only setter stores the value and then invokes the delegate directly. With
            // no subscriber, the delegate is null and the call throws NullReferenceException after
            // the value is stored, so subscribe to StatesChanged before setting it.
            set { _GfxUIScalingOptions = value; _StatesChanged(_GfxUIScalingOptions); }
        }
        public CRotationScalingData() 
        { 
            for (int i = 0; i < 4; i++)
                RotationScaling[i] = new CRotationScaling();
        }
    }
}
