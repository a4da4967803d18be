namespace GfxUI
{
    // Sample picture shown by the media live preview.
    public enum LIVE_PREVIEW_IMAGES
    {
        IMAGE_1 = 0,
        IMAGE_2 = 1
    }

    // Media sub-pages; the numbers are the page index and CMediaSettings.Service.
    public enum MEDIA_PAGE
    {
        MEDIA_COLOR_CONTROL_PAGE = 0,
        MEDIA_IMAGE_ENHANCEMENT_PAGE = 1
    }
}
