
namespace GfxUI
{
    /// <summary>
    /// Interaction logic for MediaSettingsTab.xaml
    /// </summary>
    public partial class MediaSettingsTab : GfxTabControl
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so callers pass no state.
        /// </summary>
        public delegate void MediaLivePreviewDelegate();
    }
}
