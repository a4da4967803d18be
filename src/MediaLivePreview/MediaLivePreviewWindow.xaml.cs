using System.Windows;

namespace GfxUI.MediaLivePreview
{
    /// <summary>
    /// Small window showing the media settings applied to a sample picture.
    /// </summary>
    public partial class MediaLivePreviewWindow : Window
    {
        public MediaLivePreviewWindow()
        {
            InitializeComponent();
            // Item order follows LIVE_PREVIEW_IMAGES.
            cmbBoxLivePreviewSampleImages.Items.Add(Utils.LoadResource("MediaSample1"));
            cmbBoxLivePreviewSampleImages.Items.Add(Utils.LoadResource("MediaSample2"));
        }
    }
}
