namespace GfxUI
{
    /// <summary>
    /// Holds one pixel in both RGB and YUV, in studio-range integer arithmetic.
    /// </summary>
    public class BitmapColor
    {
        // YUV values
        public long lY { get; set; }
        public long lU { get; set; }
        public long lV { get; set; }

        // RGB Values
        public long lR { get; set; }
        public long lG { get; set; }
        public long lB { get; set; }
        
        // A Value
        public long lA { get; set; }

        // Initialize all values to 0.
        public void Init()
        {
            lY = 0;
            lU = 0;
            lV = 0;

            lR = 0;
            lG = 0;
            lB = 0;
            lA = 0;
        }

        // Clip all output RGB values between 0 and 255.
        public void ClampRGB()
        {
            if (lR > 255) lR = 255;
            if (lG > 255) lG = 255;
            if (lB > 255) lB = 255;
            if (lR < 0) lR = 0;
            if (lG < 0) lG = 0;
            if (lB < 0) lB = 0;
        }

        // This function converts RGB values to YUV values.
        public void ConvertRGBtoYUV()
        {
            // BT.601 studio-range conversion in 8-bit fixed point: Y falls in 16..235 and U/V are
            // centred on 128. The >>8 applies to the whole sum because + binds tighter than >>.
            lY = ((66*lR) + (129*lG) + (25*lB)>>8)+16;
            lU = ((-38*lR) + (-74*lG) + (112*lB)>>8)+128;
            lV = ((112*lR) + (-94*lG) + (-18*lB)>>8) + 128;
            
        }

        // This function converts YUV values to RGB Values.
        public void ConvertYUVtoRGB()
        {          
            // The inverse of the conversion above, in 8-bit fixed point with rounding by +128;
            // out-of-range results are clipped to 0..255.
            lR = (298*(lY-16) + 409*(lV - 128) + 128) >>8;
            lG = (298*(lY - 16)+ -100*(lU - 128) +-208*(lV - 128) + 128) >>8;
            lB = (298 * (lY - 16) + 516 * (lU - 128) + 128) >> 8;
            ClampRGB();
        }
    }
}
