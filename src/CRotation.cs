using System;

namespace GfxUI
{
    /// <summary>
    /// Holds one display's rotation state: enabled and supported switches, raw capability and
    /// current-rotation words, and two independent-rotation support switches.
    /// </summary>
    public class CRotation
    {
        public bool bRotationEnabled;
        public bool bRotationSupported;
        public UInt32 RotationCaps;
        public UInt32 CurrentRotation;
        public bool bIndependentRotationSupported;
        public bool b90270IndependentRotationSupported;
        /// <summary>
        /// Sets every switch to false and both words to zero.
        /// </summary>
        public void Clear()
        {
            this.bRotationEnabled = false;
            this.bRotationSupported = false;
            this.RotationCaps = 0;
            this.CurrentRotation = 0;
            this.bIndependentRotationSupported = false;
            this.b90270IndependentRotationSupported = false;
        }
    }
}
