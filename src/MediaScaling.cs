using System;
using System.Drawing;
using ServiceLibrary;

namespace GfxUI
{
    /// <summary>
    /// Letterbox-to-widescreen preview: crops the picture vertically and stretches it to the wider
    /// output, linearly in the centre region and progressively more towards the sides.
    /// </summary>
    public class MediaScaling
    {
        public int video_width;
        public int video_height;
        public int input_video_width;
        public SrvMediaData.videoScaling m_videoScaling;
        public Bitmap InputBitmap;
        public Bitmap OutputBitmap;

        public bool ModifyBitmap()
        {
            if (InputBitmap == null || m_videoScaling == null)
                return false;

            double crop = m_videoScaling.sdVerticalCrop.fValue;      // 0..1 of the letterbox band
            double linear = m_videoScaling.sdHLinearRegion.fValue;   // centre share scaled linearly
            double distortion = m_videoScaling.sdNonLinearCrop.fValue;

            // The centre keeps less stretch, the sides take more, and the edges still meet.
            double a = 1 + distortion * (1 - linear) / 2;
            double b = (1 - a) / ((1 - linear) * (1 - linear));

            int inHeight = InputBitmap.Height;
            double srcHeight = inHeight * (1 - crop / 4);
            double srcTop = (inHeight - srcHeight) / 2;

            OutputBitmap = new Bitmap(video_width, video_height);
            for (int x = 0; x < video_width; x++)
            {
                double u = (2.0 * x + 1) / video_width - 1;
                double d = Math.Abs(u) - linear;
                double t = a * u + ((d > 0) ? Math.Sign(u) * b * d * d : 0);
                int srcX = Math.Min(input_video_width - 1, Math.Max(0, (int)((t + 1) * input_video_width / 2)));
                for (int y = 0; y < video_height; y++)
                {
                    int srcY = Math.Min(inHeight - 1, (int)(srcTop + (y + 0.5) * srcHeight / video_height));
                    OutputBitmap.SetPixel(x, y, InputBitmap.GetPixel(srcX, srcY));
                }
            }
            return true;
        }
    }
}
