namespace GfxUI
{
    /// <summary>
    /// Host of the 3D preview, named by an unused field of the 3D tab; the tab shows no preview.
    /// </summary>
    public class ThreeDControlHost
    {
    }
}
