/*
 * Per-device resolution state: the device, its current and native modes, a sorted list of graphics
 * modes, HDTV and xvYCC switches, and checkbox features for MBM and colorimetry settings. Every
 * object member is created up front.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CResolution : FuncBaseClass
    {
        public bool IsHDTV;
        public bool IsXvycc;
        public CDevice DisplayDev = new CDevice();
        public CDisplayConfig.CMode Mode = new CDisplayConfig.CMode();
        public CDisplayConfig.CSortedModeList GraphicsModes = new CDisplayConfig.CSortedModeList();
        public CheckBoxFeature MBMSettings = new CheckBoxFeature();
        public CheckBoxFeature COLORIMETRYSettings = new CheckBoxFeature();
        public CDisplayConfig.CMode NativeMode = new CDisplayConfig.CMode();
    }
}
