/*
 * Lists the numeric values the service stores for the 3D settings; each enum counts up from zero
 * in declaration order, so reordering members changes the stored numbers.
 */
namespace GfxUI
{
    /// <summary>
    /// Values of the 3D settings as the service stores them.
    /// </summary>
    public class GfxTabInterface
    {
        // The preset slider position is written straight into I32BasicVal.
        public enum CTL_3D_BASIC
        {
            CTL_3D_BASIC_PERFORMANCE = 0,
            CTL_3D_BASIC_BALANCED = 1,
            CTL_3D_BASIC_QUALITY = 2,
            /// <summary>
            /// Custom, 3, comes after the three preset positions 0 to 2.
            /// </summary>
            CTL_3D_BASIC_CUSTOM = 3
        }

        public enum CTL_3D_TEXTURE_QUALITY
        {
            CTL_3D_TEXTURE_PERFORMANCE,
            CTL_3D_TEXTURE_BALANCED,
            CTL_3D_TEXTURE_QUALITY
        }

        /// <summary>
        /// Application is 0 and the multiples follow as 1 to 4, so CTL_ANISOTROPIC_8X is stored as
        /// 3.
        /// </summary>
        public enum CTL_ANISOTROPIC_FILTERING
        {
            CTL_ANISOTROPIC_APPLICATION,
            CTL_ANISOTROPIC_2X,
            CTL_ANISOTROPIC_4X,
            CTL_ANISOTROPIC_8X,
            CTL_ANISOTROPIC_16X
        }

        public enum CTL_VERTEX_PROCESSING
        {
            CTL_VERTEX_APPLICATION,
            CTL_VERTEX_DRIVERCHOICE,
            CTL_VERTEX_FORCESOFTWARE
        }

        public enum CTL_VERTICAL_SYNC
        {
            CTL_VERTICAL_SYNC_APPLICATION,
            CTL_VERTICAL_SYNC_ALWAYS,
            CTL_VERTICAL_SYNC_NEVER
        }
    }
}
