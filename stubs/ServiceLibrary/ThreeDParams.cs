// Stand-in for the graphics driver's service library: the driver's 3D settings (preset, vertex
// processing, texture quality, anisotropic filtering, vertical sync) with their defaults.
namespace ServiceLibrary
{
    public class ThreeDParams
    {
        /// <summary>
        /// Number of choices of each setting (0..count-1) and its default.
        /// </summary>
        private const uint BASIC_COUNT = 4, VERTEX_COUNT = 3, TEXTURE_COUNT = 3, ANISOTROPIC_COUNT = 5, VSYNC_COUNT = 3;

        public uint Basic;
        public uint VertexProcessing;
        public uint TextureQuality;
        public uint Anisotropic;
        public uint VSync;
        public uint BasicDef = 1;
        public uint VertexProcessingDef = 1;
        public uint TextureQualityDef = 1;
        public uint AnisotropicDef;
        public uint VSyncDef;

        private static ThreeDParams driver = Defaults();

        private static ThreeDParams Defaults()
        {
            ThreeDParams defaults = new ThreeDParams();
            defaults.Basic = defaults.BasicDef;
            defaults.VertexProcessing = defaults.VertexProcessingDef;
            defaults.TextureQuality = defaults.TextureQualityDef;
            defaults.Anisotropic = defaults.AnisotropicDef;
            defaults.VSync = defaults.VSyncDef;
            return defaults;
        }

        /// <summary>
        /// Reads the driver's 3D settings and their defaults.
        /// </summary>
        public static bool Get3D(ref ThreeDParams settings)
        {
            settings = (ThreeDParams)driver.MemberwiseClone();
            return true;
        }

        /// <summary>
        /// Sets the 3D settings; false (nothing set) when a value is not one of its choices.
        /// </summary>
        public static bool Set3D(ThreeDParams settings)
        {
            if (settings.Basic >= BASIC_COUNT || settings.VertexProcessing >= VERTEX_COUNT || settings.TextureQuality >= TEXTURE_COUNT ||
                settings.Anisotropic >= ANISOTROPIC_COUNT || settings.VSync >= VSYNC_COUNT)
            {
                return false;
            }
            driver.Basic = settings.Basic;
            driver.VertexProcessing = settings.VertexProcessing;
            driver.TextureQuality = settings.TextureQuality;
            driver.Anisotropic = settings.Anisotropic;
            driver.VSync = settings.VSync;
            return true;
        }
    }
}
