/*
 * Adds no members to Settings and only gives it a GfxUI name.
 */
namespace GfxUI
{
    public class CSettings: ServiceLibrary.Settings
    {
    }
}
