/*
 * Holds four CColor entries, created in the constructor so that none is null. The set is cloned
 * entry by entry, and IsServiceReq is copied along with it.
 */
using System;

namespace GfxUI
{
    public class CColorData : FuncBaseClass, ICloneable
    {
        public CColor[] colors = new CColor[4];
        public CColorData()
        {
            for (int i = 0; i < 4; i++)
                colors[i] = new CColor();
        }
        public object Clone()
        {
            // The new object's constructor first fills four fresh entries, then each is
            // overwritten by a clone of the matching source entry. Both loops assume the array
            // length of 4.
            CColorData clone = new CColorData();
            clone.IsServiceReq = IsServiceReq;
            for (int i = 0; i < 4; i++)
                clone.colors[i] = (CColor)colors[i].Clone();
            return clone;
        }
    }
}
