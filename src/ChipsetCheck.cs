/*
 * Reads the graphics family from the display driver once, when the class is first used, and
 * exposes it as a number; 0 means the driver query failed.
 */
using System;

namespace GfxUI
{
    public static class ChipSetCheck
    {
        public static ulong UlChipsetID
        {
            get { return _UlChipsetID; }
        }

        private static ulong _UlChipsetID = GetChipsetID();


       
        private static UInt64 GetChipsetID()
        {
            UInt64 retVal = 0;
            ServiceLibrary.GRAPHICS_FAMILY_NAME familyName = new ServiceLibrary.GRAPHICS_FAMILY_NAME();
            bool bRet = ServiceLibrary.Settings.GetDisplayDriverInformation(ref familyName);
            if (!bRet)
            {
                retVal = 0;
            }
            else
            {
                // The family enum's numeric value is stored, not the enum itself.
                retVal = (UInt64)(familyName.eFamilyName);
            } 

            return retVal;
        }
    }
}
