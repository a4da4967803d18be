// Stand-in for the graphics driver's service library: the enumerations it shares with the
// control panel (display rotation and scaling bits, view types, TV flags and formats).
namespace ServiceLibrary
{
    /// <summary>
    /// Rotation bits, as a device lists them in SupportedRotation and as U16Rotation holds one.
    /// No rotation is 0, so every device supports it (CIntStringPair.IsSupported).
    /// </summary>
    public enum ADL_DISPLAY_ROTATION : uint
    {
        ROTATION_000 = 0x0,
        ROTATION_090 = 0x1,
        ROTATION_180 = 0x2,
        ROTATION_270 = 0x4
    }

    /// <summary>
    /// Scaling (compensation) bits, as a device lists them in SupportedCompensation.
    /// </summary>
    public enum ADL_DISPLAY_SCALING : uint
    {
        NO_SCALING = 0x1,
        CENTER_IMAGE = 0x2,
        ASPEXT_RATIO = 0x4,
        CUSTOM_SCALING = 0x8,
        MAINTAIN_ASPECT_RATION = 0x10,
        PANNING = 0x20
    }

    public enum eTVParamFlags : uint
    {
        TVPARAM_FLAGS_SD_STANDARD = 0x2
    }

    public enum eTvFormat : uint
    {
        CUSTOM_TV_FORMAT = 1
    }

    /// <summary>
    /// Operating modes of the displays (same numbers as the wizard's operating modes).
    /// </summary>
    public enum eViewType : uint
    {
        eSingleView = 1,
        eCloneView = 2,
        eExtendedView = 3
    }

    /// <summary>
    /// The family of the graphics device, as the driver reports it.
    /// </summary>
    public class GRAPHICS_FAMILY_NAME
    {
        public uint eFamilyName;
    }
}
