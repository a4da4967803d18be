// Stand-in for the graphics driver's service library: the global constants of its profile
// protocol (GfxUIUtils.CGfxGlobals), with the numbers the profile store uses (CGDIBuilder).
namespace GfxUIUtils
{
    public class CGfxGlobals
    {
        public enum GFX_UI_PROFILE_CATEGORY : uint
        {
            GFX_UI_PROFILE_CATEGORY_WD_DISPLAY = 0
        }

        public enum GFX_UI_PROFILE_OPS : uint
        {
            GFX_UI_PROFILE_OPS_CREATE = 2,
            GFX_UI_PROFILE_OPS_ADD = 2,
            GFX_UI_PROFILE_OPS_RENAME = 3
        }

        public enum GFX_UI_DISPLAY_PROFILE_PREFERENCE : uint
        {
            GFX_UI_DISPLAY_PROFILE_PREFERENCE_COLOR = 1
        }

        /// <summary>
        /// Version of the display profile structure.
        /// </summary>
        public enum GFX_UI_DISPLAY_Structure : uint
        {
            GFX_UI_DISPLAY = 1
        }

        public enum GFX_UI_PROFILE_SERVICE_REQ : uint
        {
            GFX_UI_PROFILE_SERVICE_REQ_WD_FOR_ALL_PROFILES = 2
        }
    }
}
