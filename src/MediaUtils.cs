using System;

namespace GfxUI
{
    /// <summary>
    /// Colour-space and fixed-point helpers shared by MediaColor and MediaQuality.
    /// </summary>
    public static class MediaUtils
    {
        private static int width;
        private static int height;

        // Size of the preview buffers that PerformCSC converts.
        public static void SetWidthAndHeight(int w, int h)
        {
            width = w;
            height = h;
        }

        // RGB to YUV when toYuv is true, else YUV to RGB, for every pixel of the buffer.
        public static void PerformCSC(BitmapColor[,] buffer, bool toYuv)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (toYuv)
                        buffer[x, y].ConvertRGBtoYUV();
                    else
                        buffer[x, y].ConvertYUVtoRGB();
                }
            }
        }

        public static void CopyImage(ref BitmapColor[,] dst, ref BitmapColor[,] src, int w, int h)
        {
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    dst[x, y].lY = src[x, y].lY;
                    dst[x, y].lU = src[x, y].lU;
                    dst[x, y].lV = src[x, y].lV;
                    dst[x, y].lR = src[x, y].lR;
                    dst[x, y].lG = src[x, y].lG;
                    dst[x, y].lB = src[x, y].lB;
                    dst[x, y].lA = src[x, y].lA;
                }
            }
        }

        public static int CLIP_VAL(int val, int min, int max)
        {
            return (val < min) ? min : ((val > max) ? max : val);
        }

        // (a * alpha + b * (2^bits - alpha)), rounded, divided by 2^bits.
        public static int IP_AlphaBlendRound(int a, int b, int alpha, uint bits)
        {
            return (a * alpha + b * ((1 << (int)bits) - alpha) + (1 << ((int)bits - 1))) >> (int)bits;
        }

        // 1-based index of the highest set bit; 0 for 0.
        public static int IP_FindMsbIndex(int val)
        {
            int index = 0;
            while (val > 0)
            {
                val >>= 1;
                index++;
            }
            return index;
        }

        // num / denom with 'bits' fraction bits.
        public static int IP_Division10bit(int num, int denom, int bits)
        {
            return (int)(((long)num << bits) / denom);
        }

        // Largest value that fits in 'bits' bits.
        public static int MAX_BITS_VALUE(int bits)
        {
            return (1 << bits) - 1;
        }

        public static double round(double val)
        {
            return Math.Round(val, MidpointRounding.AwayFromZero);
        }
    }
}
