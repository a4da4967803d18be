// Stand-in for the graphics driver's service library: its Utils class (the value/text pair the
// screens list options with, the colour reference and the profile categories).
namespace ServiceLibrary
{
    public class Utils
    {
        /// <summary>
        /// A driver value (a bit, a standard, a rotation) with the text shown for it.
        /// </summary>
        public class CIntStringPair
        {
            public uint u32Value;
            private string text;

            public CIntStringPair(uint value, string str)
            {
                u32Value = value;
                text = str;
            }

            /// <summary>
            /// True when every bit of the value is in the mask; a value of 0 is always supported.
            /// </summary>
            public bool IsSupported(uint mask)
            {
                return (mask & u32Value) == u32Value;
            }

            public override string ToString()
            {
                return text;
            }
        }

        /// <summary>
        /// A colour reference (named by the screens, no member used).
        /// </summary>
        public class COLORREF
        {
        }

        public enum CUI_PROFILE_CATEGORY : uint
        {
            PROFILE_CATEGORY_DISPLAY = 0,
            PROFILE_CATEGORY_MEDIA = 1
        }
    }
}
