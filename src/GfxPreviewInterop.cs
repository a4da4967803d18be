using System;
using System.Runtime.InteropServices;


namespace GfxUI
{
    public class GfxPreviewInterop
    {
        /// <summary>
        /// The numeric values cross to native code, so they must stay as they are.
        /// </summary>
        public enum GP_PREVIEW_MODE
        {
            GP_PREVIEW_SPLIT_WINDOW = 0,
            GP_PREVIEW_INSPECTION_WINDOW = 1
        };

        public enum GP_BORDER_THICKNESS
        {
            GP_BORDER_NONE = 0,
            GP_BORDER_THICK_1 = 1,
            GP_BORDER_THICK_2 = 2,
            GP_BORDER_THICK_3 = 3,
            GP_BORDER_THICK_4 = 4,
            GP_BORDER_THICK_5 = 5,
            /// <summary>
            /// Implicitly 6, one past the largest thickness value.
            /// </summary>
            GP_BORDER_MAX
        };

        // Structure used to configure to create the 3DPreview HWND
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct GP_CONFIGURATION
        {
            /// <summary>
            /// Fields are marshalled in declaration order, so their order and types must match the
            /// native structure exactly.
            /// </summary>
            public IntPtr hWnd;                                // Main HWND where the GfxPreview will draw the content
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL rather than a 1-byte value.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.Bool)]
            public Boolean enableStatistics;                   // Enable / Disable statistics collection
            public uint borderColor; // Color of the border
            /// <summary>
            /// Enum fields marshal as 4-byte integers.
            /// </summary>
            public GP_BORDER_THICKNESS borderThickness;    // Thickness of the border
            public Int32 borderTransparency; // Transparency level of the border
            public uint message;
            public GP_PREVIEW_MODE previewMode;
        };

        /// <summary>
        /// Wrapper structure to include a dummy member
        /// to make the structure non-empty
        /// </summary>
        public struct HWND__
        {
            public int unused;
        }

        /// <summary>
        /// Wrapper structure to include a dummy member
        /// to make the structure non-empty
        /// </summary>
        public struct HINSTANCE__
        {
            public int unused;
        }

        /// <summary>
        /// SetLastError keeps the native error code, so Marshal.GetLastWin32Error can read it after
        /// the call.
        /// </summary>
        [DllImport("GfxPreview.dll", EntryPoint = "GpInit3dWindow", SetLastError = true)]
        public static extern IntPtr GpInit3dWindow(ref GP_CONFIGURATION config);

        [DllImport("GfxPreview.dll", EntryPoint = "GpStartRendering", SetLastError = true)]
        public static extern IntPtr GpStartRendering(IntPtr handle);

        [DllImport("GfxPreview.dll", EntryPoint = "GpStopRendering", SetLastError = true)]
        public static extern IntPtr GpStopRendering(IntPtr handle);

        [DllImport("GfxPreview.dll", EntryPoint = "GpSuspendRendering", SetLastError = true)]
        public static extern IntPtr GpSuspendRendering(IntPtr handle);
    }
}
