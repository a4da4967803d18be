/*
 * Declares the Win32 GDI and cursor calls, and the structures they fill, used to copy a display
 * into a bitmap and draw the cursor over it. No state is kept here; callers own every handle
 * returned and free DCs with DeleteDC, bitmaps with DeleteObject and copied icons with
 * DestroyIcon.
 */
using System;
using System.Runtime.InteropServices;

namespace GfxUI.HelperClasses
{
    /// <summary>
    /// GDI and cursor calls the remote desktop preview captures the second display with.
    /// </summary>
    public static class RemoteDesktopPreview
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            /// <summary>
            /// Must be set to the structure's size, for example Marshal.SizeOf(typeof(CURSORINFO)),
            /// before GetCursorInfo, or the call fails.
            /// </summary>
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ICONINFO
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            /// <summary>
            /// GetIconInfo creates both bitmaps, which the caller deletes with DeleteObject;
            /// hbmColor is zero for a monochrome cursor.
            /// </summary>
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, byte[] lpInitData);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool GetCursorInfo(out CURSORINFO pci);

        [DllImport("user32.dll")]
        public static extern IntPtr CopyIcon(IntPtr hIcon);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

        /// <summary>
        /// Takes System.Drawing.Point, whose two int fields match the native POINT layout.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref System.Drawing.Point lpPoint);
    }
}

namespace GfxUI
{
    public enum TernaryRasterOperations
    {
        /// <summary>
        /// The raster operation passed as BitBlt's dwRop to copy the source unchanged.
        /// </summary>
        SRCCOPY = 0x00CC0020
    }
}
