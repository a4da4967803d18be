namespace GfxUI
{
    /// <summary>
    /// Mode the control panel runs in; stored in the registry as its number.
    /// </summary>
    public enum AppMode
    {
        Basic,
        Advanced,
        Wizard
    }
}
