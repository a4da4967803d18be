/*
 * Extends CScanRate with a copying constructor and a static test of whether a scan rate matches a
 * mode's refresh rate and interlace flag.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CFuncScanRate : CDisplayConfig.CScanRate
    {
        /// <summary>
        /// If obj is not a CScanRate, null included, nothing is copied and both fields keep their
        /// defaults.
        /// </summary>
        public CFuncScanRate(object obj)
        {
            if (obj is CDisplayConfig.CScanRate)
            {
                this.u16RefreshRate = ((CDisplayConfig.CScanRate)obj).u16RefreshRate;
                this.IsInterlaced = ((CDisplayConfig.CScanRate)obj).IsInterlaced;
            }
        }
        /// <summary>
        /// Both values must match. A 60 Hz progressive rate against a 60 Hz interlaced mode returns
        /// false.
        /// </summary>
        public static bool EqCondition(CDisplayConfig.CScanRate ScanRate, CDisplayConfig.CMode Mode)
        {
            bool retVal = false;
            if (ScanRate.u16RefreshRate == Mode.U16RefreshRate && ScanRate.IsInterlaced == Mode.BInterlaceFlag)
            {
                retVal = true;
            }
            return retVal;
        }

    }
    
}
