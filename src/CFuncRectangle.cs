/*
 * Converts between CRectangle, which stores integer edges, and WPF's Rect, which stores an origin
 * plus a width and height.
 */
using System;
using ServiceLibrary;

namespace GfxUI
{
    public class CFuncRectangle: CDisplayConfig.CRectangle
    {
        /// <summary>
        /// The width and height are edge differences. For example, left 100, top 0, right 1380 and
        /// bottom 720 give X 100, Y 0, Width 1280 and Height 720. If right is less than left, or
        /// bottom less than top, the Rect Width or Height setter throws ArgumentException.
        /// </summary>
        public static void CopyToRect(CDisplayConfig.CRectangle intPosition, ref  System.Windows.Rect PositionRect)
        {
            PositionRect.X = Convert.ToDouble(intPosition.ILeft);
            PositionRect.Y = Convert.ToDouble(intPosition.ITop);
            PositionRect.Width = Convert.ToDouble(intPosition.IRight - intPosition.ILeft);
            PositionRect.Height = Convert.ToDouble(intPosition.IBottom - intPosition.ITop);
        }
        /// <summary>
        /// Right and Bottom are X+Width and Y+Height. Convert.ToInt32 rounds half to even, so 10.5
        /// becomes 10 and 11.5 becomes 12. An empty Rect has infinite edges, which makes the
        /// conversion throw OverflowException.
        /// </summary>
        public static void CopyFromRect(ref CDisplayConfig.CRectangle intPosition, System.Windows.Rect PositionRect)
        {
            intPosition.ILeft = Convert.ToInt32(PositionRect.Left);
            intPosition.ITop = Convert.ToInt32(PositionRect.Top);
            intPosition.IRight = Convert.ToInt32(PositionRect.Right);
            intPosition.IBottom = Convert.ToInt32(PositionRect.Bottom);
        }

    }
}
