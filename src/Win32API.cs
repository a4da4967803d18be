/*
 * Declares user32.dll calls for the main window: InvalidateRect asks for a repaint, and
 * NativeMethods finds a window by class or title and posts it a message.
 */
using System;
using System.Runtime.InteropServices;

namespace GfxUI
{
    /// <summary>
    /// Windows calls the main window makes.
    /// </summary>
    public class Win32API
    {
        [DllImport("user32.dll")]
        public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

        public static class NativeMethods
        {
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr FindWindowW(string lpClassName, string lpWindowName);

            [DllImport("user32.dll")]
            public static extern bool PostMessageW(int hWnd, int Msg, int wParam, int lParam);

            /// <summary>
            /// Gives the same message number to every caller that registers the same string, and
            /// zero on failure.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern int RegisterWindowMessageW(string lpString);
        }
    }
}
