/*
 * Holds display device state: a raw available-devices value, the current and available
 * configurations, and four WPF Rect position slots, one per display.
 */
using ServiceLibrary;
using System.Windows;

namespace GfxUI
{
    public class CDeviceData : FuncBaseClass
    {
        public uint AvailableDevices;
        public CDisplayConfig.CConfig CurConfig = new CDisplayConfig.CConfig();

        public Rect[] PositionData = new Rect[4];

        public CDisplayConfig.CAvailableConfigs AvailableConfigs = new CDisplayConfig.CAvailableConfigs();

        /// <summary>
        /// Sets each of the four slots to an empty-sized Rect at the origin.
        /// CFuncRectangle.CopyToRect can fill such a Rect from a CRectangle.
        /// </summary>
        public CDeviceData()
        {
            int i = 0;
            for (i = 0; i < 4; i++)
                PositionData[i] = new Rect();
        }
    }
    
}
