/*
 * Holds one display's aspect-ratio scaling state: custom scaling objects for X and Y, a TV
 * full-screen switch, and the current and supported aspect options as raw UInt32 values.
 */
using System;
using ServiceLibrary;

namespace GfxUI
{
    public class CAspectScaling: FuncBaseClass
    {
        public CDisplayConfig.CCustomScaling customScalingX = new CDisplayConfig.CCustomScaling();
        public CDisplayConfig.CCustomScaling customScalingY = new CDisplayConfig.CCustomScaling();
        public bool bisTVFullScreenEnabled;
        public UInt32 u32CurrentAspectOption;
        public UInt32 u32SupportedAspectOption;
        /// <summary>
        /// Sets the three scalars to false or zero and calls Clear on the existing X and Y scaling
        /// objects, so those objects are reused rather than replaced.
        /// </summary>
        public void Clear()
        {
            this.bisTVFullScreenEnabled = false;
            this.u32CurrentAspectOption = 0;
            this.u32SupportedAspectOption = 0;
            customScalingX.Clear();
            customScalingY.Clear();
        }
    }
}
