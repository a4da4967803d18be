/*
 * Applies a two-stage color adjustment to a bitmap and writes the result into a new bitmap of size
 * video_width by video_height. ModifyBitmap allocates two per-pixel BitmapColor buffers, fills
 * both from Inbitmap, and calls MediaUtils.PerformCSC on each; the adjustment stages after that
 * read and write only the lY, lU and lV fields. When cbTotalColorCorrection is enabled, the first
 * stage rescales each pixel's chroma in the Tcc buffer. The factor comes from the pixel's hue
 * angle and six per-color saturation settings. When cbVideoColor is enabled, the second stage
 * applies hue, brightness, contrast and saturation to the Tcc buffer and writes the result to the
 * ProcAmp buffer, which is then written to Outbitmap. The caller must set video_width,
 * video_height and the m_videoColor values before calling ModifyBitmap.
 */
using System;
using System.Drawing;
using ServiceLibrary;

namespace GfxUI
{
    public class MediaColor
    {
        /// <summary>
        ///External input buffers. These will be binded at top level. 
        ///Except those listed, other variables are mostly for FW use only. 
        /// </summary>
        public Bitmap Inbitmap, Outbitmap;
        /// <summary>
        /// Supplies every control value: the two enable flags, the four ProcAmp sliders and the six
        /// per-color TCC saturations. It is read again on each ModifyBitmap call, so changes take
        /// effect on the next call.
        /// </summary>
        public SrvMediaData.videoColor m_videoColor;

        /// <summary>
        /// Internal buffer variables
        /// </summary>
        private BitmapColor[,] m_ProcAmpYUVOut, m_TccYUVOut;
        /// <summary>
        /// They size Outbitmap and both buffers, and every pixel loop runs x over the width and y
        /// over the height.
        /// </summary>
        public int video_width, video_height;
        /// <summary>
        /// The order matches m_BasicColors, which is ascending hue angle on the 0..1023 circle.
        /// ctColorCount doubles as the length of the per-color tables.
        /// </summary>
        public enum eTCT { ctMagenta, ctRed, ctYellow, ctGreen, ctCyan, ctBlue, ctColorCount }
        /// <summary>
        /// This is 128. A factor equal to it leaves chroma unchanged, because ChangePixelSaturation
        /// multiplies by the factor and shifts right by SAT_FACTOR_BITS.
        /// </summary>
        public uint SAT_FACTOR_UNIT = 1 << (int)SAT_FACTOR_BITS;
        public const uint ALPHA_BITS = 8;
        public const uint SAT_FACTOR_BITS = 7;                   /* number of fractional bits representing saturation factor              */
        public const uint COLOR_TRANS_SLOPE_BITS = 16;           /* number of fractional bits representing slope                          */
        public const uint DIV_TABLE_SIZE_BITS = 8;               /* number of bits to represent each entry in dividing lookup table       */
        public const uint DIV_TABLE_PREC_BITS = 9;               /* number of buts to represent denominator with fraction                 */
        private double dHue, dBrightness, dContrast, dSaturation;
        /// <summary>
        /// The table has 256 reciprocal factors. The constructor fills it once, and Division uses
        /// it.
        /// </summary>
        private int[] m_DivTable = new int[1 << (int)DIV_TABLE_SIZE_BITS];

        /// <summary>
        /// Internal control variables
        /// </summary>
        private bool m_UseSTE;
        /// <summary>
        /// Weights indexed by the per-pixel STE score. CalcSteLut rebuilds them on each TCC pass,
        /// so scores outside 0..31 would index out of range.
        /// </summary>
        private int[] m_STE_LUT = new int[32];
        private int m_srcBitPrec;
        private int m_X, m_Y;
        private int[] m_ColorSaturation = new int[(int)eTCT.ctColorCount];
        private bool m_Enable, m_debugErrMessages;
        private int[] m_BasicColors = new int[(int)eTCT.ctColorCount];
        private int[] m_ColorTransitSlopes = new int[(int)eTCT.ctColorCount];
        private int[] m_ColorBiases = new int[(int)eTCT.ctColorCount];
        private int m_MaxColor, m_InvMaxColor;
        private int m_UVThr;
        private int m_UVThrBits;
        private int m_SteTh, m_SteSlopeBits;

        //Constructor
        public MediaColor()
        {
            m_videoColor = new SrvMediaData.videoColor();
            Inbitmap = null;
            Outbitmap = null;
            // The division table depends only on constants, so it is built once here and reused by
            // every CalcColorAngle call.
            InitDivTable();
        }

        /// <summary>
        /// Main external API for FW
        /// </summary>
        /// <returns></returns>
        public bool ModifyBitmap()
        {
            bool retVal = false;
            // When Inbitmap is null this returns false and leaves Outbitmap untouched. The four
            // steps must run in this order, because the buffers exist only between AllocMem and
            // freeMem.
            if (Inbitmap != null)
            {
                AllocMem();
                LoadBitmap();
                UpdateBitmap();
                freeMem();
                retVal = true;
            }
            return retVal;
        }




        /// <summary>
        /// HAL functions 
        /// </summary>
        #region HAL Functions
        private void AllocMem()
        {
            // A new Outbitmap is created on every call, replacing the earlier reference.
            Outbitmap = new Bitmap(video_width, video_height);
            m_ProcAmpYUVOut = new BitmapColor[video_width, video_height];
            m_TccYUVOut = new BitmapColor[video_width, video_height];

            // Each cell gets its own BitmapColor because LoadBitmap and both stages write fields
            // in place, and a null cell would fail there.
            for (int x = 0; x < video_width; x++)
            {
                for (int y = 0; y < video_height; y++)
                {
                    m_ProcAmpYUVOut[x, y] = new BitmapColor();
                    m_TccYUVOut[x, y] = new BitmapColor();
                }
            }
        }

        /// <summary>
        /// After this runs, both buffers are null until the next AllocMem, so no state is kept
        /// between calls.
        /// </summary>
        private void freeMem()
        {
            for (int x = 0; x < video_width; x++)
            {
                for (int y = 0; y < video_height; y++)
                {
                    m_ProcAmpYUVOut[x, y] = null;
                    m_TccYUVOut[x, y] = null;

                }
            }
            m_ProcAmpYUVOut = null;
            m_TccYUVOut = null;
        }
        #endregion

        /// <summary>
        /// End of HAL functions
        /// </summary>
        #region Color Primitive Functions

        /// <summary>
        /// Loads src bitmap input file, converts RGB values to YUV, and stores it in both Video Out and Tcc Out buffers. 
        /// </summary>
        private void LoadBitmap()
        {
            int x = 0, y = 0;

            for (x = 0; x < video_width; x++)
            {
                for (y = 0; y < video_height; y++)
                {
                    // GetPixel is called for every cell of the video_width by video_height area,
                    // so Inbitmap must be at least that large.
                    Color col = Inbitmap.GetPixel(x, y);
                    // Both buffers start from the same pixel. The later stages read from the Tcc
                    // buffer and write to the ProcAmp buffer.
                    m_ProcAmpYUVOut[x, y].lR = col.R;
                    m_ProcAmpYUVOut[x, y].lG = col.G;
                    m_ProcAmpYUVOut[x, y].lB = col.B;
                    m_TccYUVOut[x, y].lR = col.R;
                    m_TccYUVOut[x, y].lG = col.G;
                    m_TccYUVOut[x, y].lB = col.B;
                }
            }


            // This is called with true once both buffers hold RGB; everything up to the call with
            // false works only on lY, lU and lV.
            MediaUtils.PerformCSC(m_ProcAmpYUVOut, true);
            MediaUtils.PerformCSC(m_TccYUVOut, true);

        }

        /// <summary>
        /// Updates the Outbitmap buffer that is used by Display
        /// </summary>
        private void UpdateBitmap()
        {
            // The TCC and ProcAmp stages run first, so the ProcAmp buffer holds its final YUV
            // before the call with false and before lR, lG and lB are read.
            CalculateColorPreview();
            MediaUtils.PerformCSC(m_ProcAmpYUVOut, false);
            int x, y;

            for (x = 0; x < video_width; x++)
            {
                for (y = 0; y < video_height; y++)
                {
                    // Color.FromArgb throws ArgumentException for any component outside 0..255, so
                    // the values read here must already lie in that range.
                    Outbitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((int)m_ProcAmpYUVOut[x, y].lR, (int)m_ProcAmpYUVOut[x, y].lG, (int)m_ProcAmpYUVOut[x, y].lB));
                }
            }
        }
        #endregion





        #region  Color Algorithm Functions

        private void CalculateColorPreview()
        {

            // TCC runs first and updates the Tcc buffer in place, because the ProcAmp stage takes
            // its input from that buffer.
            if (m_videoColor.cbTotalColorCorrection.bEnabled)
                CalculateTcc();

            if (!m_videoColor.cbVideoColor.bEnabled) //If ProcAmp is disabled, copy data from Tcc to ProcAmp buffer
                MediaUtils.CopyImage(ref m_ProcAmpYUVOut, ref m_TccYUVOut, video_width, video_height);
            else
            {
                LoadModifiedYUVValues(); //Scale and load ProcAmp values
                CalculateProcAmp();
            }
        }

        /// <summary>
        /// Scales ProcAmp values between Min and Max to -180 to 180 for Hue, -100 to 100 for Brightness, 0 to 10 for Contrast, 0 to 10 for Saturation.
        /// </summary>
        private void LoadModifiedYUVValues()
        {

            // Each control is mapped piecewise-linearly with fDefault as the neutral point. If
            // none of the three comparisons holds for a control, its field keeps the value from
            // the previous call.
            double num, den, val;
            double hueNom = 180, hueDen, hueVal;


            //Hue
            if (m_videoColor.sdHue.fValue > m_videoColor.sdHue.fDefault)
            {
                hueDen = m_videoColor.sdHue.fMax - m_videoColor.sdHue.fDefault;
                hueNom = 180;
                hueVal = m_videoColor.sdHue.fValue - m_videoColor.sdHue.fDefault;
                // Example: with fMin 0, fDefault 50, fMax 100 and fValue 75, this gives 25 * 180 /
                // 50 = 90 degrees.
                dHue = 0 + hueVal * (hueNom / hueDen);
            }
            else if (m_videoColor.sdHue.fValue == m_videoColor.sdHue.fDefault)
            {
                dHue = 0;
            }
            else if (m_videoColor.sdHue.fValue < m_videoColor.sdHue.fDefault)
            {
                hueDen = m_videoColor.sdHue.fDefault - m_videoColor.sdHue.fMin;
                hueNom = 180;
                hueVal = m_videoColor.sdHue.fValue - m_videoColor.sdHue.fMin;
                // Here the offset is measured from fMin and then shifted by -180. With the same
                // range, fValue 25 gives -180 + 25 * 180 / 50 = -90, and fMin itself gives -180.
                dHue = -180 + hueVal * (hueNom / hueDen);
            }

            //Brightness
            if (m_videoColor.sdBrightness.fValue > m_videoColor.sdBrightness.fDefault)
            {
                den = m_videoColor.sdBrightness.fMax - m_videoColor.sdBrightness.fDefault;
                num = 100;
                val = m_videoColor.sdBrightness.fValue - m_videoColor.sdBrightness.fDefault;
                dBrightness = 0 + val * (num / den);
            }
            else if (m_videoColor.sdBrightness.fValue == m_videoColor.sdBrightness.fDefault)
            {
                dBrightness = 0;
            }
            else if (m_videoColor.sdBrightness.fValue < m_videoColor.sdBrightness.fDefault)
            {
                den = m_videoColor.sdBrightness.fDefault - m_videoColor.sdBrightness.fMin;
                num = 100;
                val = m_videoColor.sdBrightness.fValue - m_videoColor.sdBrightness.fMin;
                dBrightness = -100 + val * (num / den);
            }

            //Contrast
            if (m_videoColor.sdContrast.fValue > m_videoColor.sdContrast.fDefault)
            {
                den = m_videoColor.sdContrast.fMax - m_videoColor.sdContrast.fDefault;
                num = 9;
                val = m_videoColor.sdContrast.fValue - m_videoColor.sdContrast.fDefault;
                // Above the default the factor rises from 1 to 10 at fMax; a value halfway to fMax
                // gives 1 + 0.5 * 9 = 5.5.
                dContrast = 1 + val * (num / den);
            }
            else if (m_videoColor.sdContrast.fValue == m_videoColor.sdContrast.fDefault)
            {
                dContrast = 1;
            }
            else if (m_videoColor.sdContrast.fValue < m_videoColor.sdContrast.fDefault)
            {
                den = m_videoColor.sdContrast.fDefault - m_videoColor.sdContrast.fMin;
                num = 1;
                val = m_videoColor.sdContrast.fValue - m_videoColor.sdContrast.fMin;
                // Below the default the factor is (fValue - fMin) / (fDefault - fMin), so it runs
                // from 0 at fMin up toward 1.
                dContrast = 0 + val * (num / den);

            }

            //Saturation
            if (m_videoColor.sdSaturation.fValue > m_videoColor.sdSaturation.fDefault)
            {
                den = m_videoColor.sdSaturation.fMax - m_videoColor.sdSaturation.fDefault;
                num = 9;
                val = m_videoColor.sdSaturation.fValue - m_videoColor.sdSaturation.fDefault;
                // This uses the same mapping as contrast. CalculateProcAmp multiplies the two
                // factors together when scaling chroma.
                dSaturation = 1 + val * num / den;
            }
            else if (m_videoColor.sdSaturation.fValue == m_videoColor.sdSaturation.fDefault)
            {
                dSaturation = 1;
            }
            else if (m_videoColor.sdSaturation.fValue < m_videoColor.sdSaturation.fDefault)
            {
                den = m_videoColor.sdSaturation.fDefault - m_videoColor.sdSaturation.fMin;
                num = 1;
                val = m_videoColor.sdSaturation.fValue - m_videoColor.sdSaturation.fMin;
                dSaturation = 0 + val * num / den;
            }
        }

        /// <summary>
        /// Calculates YUV values for ProcAmp and stores the values in m_ProcAmpYUVOut buffer.
        /// </summary>
        private void CalculateProcAmp()
        {
            int x, y;
            double tempY, tempU, tempV;
            double hueCalc;

            // Converts degrees to radians with 3.142 used for pi; dHue 90 gives 1.571.
            hueCalc = (dHue * 3.142 / 180); //cos and sin trig functions are in Radians

            for (x = 0; x < video_width; x++)
            {
                for (y = 0; y < video_height; y++)
                {
                

                    // Y channel calculation
                    double Cy1 = dContrast;
                    // Together with Cy1 this computes (Y - 16) * contrast + 16 + brightness, so
                    // contrast pivots around 16. For example, Y 116 with contrast 2 and brightness
                    // 10 gives 226, and no clamping is done.
                    double Cy2 = 16 - 16 * dContrast + dBrightness;
                    tempY = m_TccYUVOut[x, y].lY * Cy1 + Cy2;
                    m_ProcAmpYUVOut[x, y].lY = (long)tempY;

                    //UpdatePreview Calculation
                    double cuv1 = Math.Cos(hueCalc) * dContrast * dSaturation;
                    double duv1 = Math.Sin(hueCalc) * dContrast * dSaturation;
                    // Expanded, U' = (U - 128) * cuv1 + (V - 128) * duv1 + 128 and V' = (V - 128)
                    // * cuv1 - (U - 128) * duv1 + 128. This rotates chroma by the hue angle about
                    // the center 128 and scales it by contrast times saturation. With hue 0 and
                    // both factors at 1, U and V pass through unchanged.
                    double cuv2 = 128 * (1 - cuv1 - duv1);
                    // U Channel calculation
                    tempU = m_TccYUVOut[x, y].lU * cuv1 + m_TccYUVOut[x, y].lV * duv1 + cuv2;
                    // The cast truncates toward zero, and the result is not clamped to 0..255
                    // here.
                    m_ProcAmpYUVOut[x, y].lU = (long)tempU;

                    double duv2 = 128 * (1 - cuv1 + duv1);
                    // V Channel calculation
                    tempV = m_TccYUVOut[x, y].lV * cuv1 - m_TccYUVOut[x, y].lU * duv1 + duv2; ;
                    m_ProcAmpYUVOut[x, y].lV = (long)tempV;

                }
            }
        }




        /// <summary>
        /// Calculates YUV values for TCC and stores the values in m_TccYUVOut buffer.
        /// </summary>
        private void CalculateTcc()
        {
            // TccInit reloads the per-color saturations and resets the fixed tuning values on
            // every pass. CalcSteLut depends on the STE threshold that TccInit sets, so it must
            // come after.
            TccInit();

            if (m_UseSTE)
                CalcSteLut();

            // TccInit fixes m_srcBitPrec at 8, so offsetCorrection is 128, uvMax is 255, shift is
            // -2 and roundFactor is 0.
            int offsetCorrection = 128 << (m_srcBitPrec - 8);
            // An upper clip of 255 for 8-bit data (2*128 - 1).
            int uvMax = 2 * offsetCorrection - 1;
            int shift = m_srcBitPrec - 10;

            int roundFactor = 0;
            if (shift > 0)
            {
                roundFactor = (1 << (shift - 1));
            }
            BitmapColor PixelVal_10bit = new BitmapColor();
            BitmapColor tempUV = new BitmapColor();
            int width = video_width, height = video_height;
            for (int col = 0; col < width; col++)
            {
                m_Y = col;
                for (int row = 0; row < height; row++)
                {
                    m_X = row;
                    PixelVal_10bit.lU = m_TccYUVOut[col, row].lU;
                    PixelVal_10bit.lV = m_TccYUVOut[col, row].lV;


                    PixelVal_10bit.lU -= offsetCorrection;
                    PixelVal_10bit.lV -= offsetCorrection;

                    // A negative shift scales the value up. U 200 becomes (200 - 128) << 2 = 288
                    // on the 10-bit scale used for the angle and threshold tests, while
                    // PixelVal_10bit keeps the centered 8-bit value 72, which is the value
                    // actually rescaled.
                    if (shift >= 0)
                    {
                        tempUV.lU = ((PixelVal_10bit.lU + roundFactor) >> shift);
                        tempUV.lV = ((PixelVal_10bit.lV + roundFactor) >> shift);
                    }
                    else
                    {
                        tempUV.lU = (PixelVal_10bit.lU << -(shift));
                        tempUV.lV = (PixelVal_10bit.lV << -(shift));
                    }

                    // The score comes from the same cell of MediaSettingsTab.m_STE_dec and indexes
                    // the 32-entry m_STE_LUT, so it must lie in 0..31.
                    int steScore = m_UseSTE ? (int)MediaSettingsTab.m_STE_dec[col, row].lY : 0;

                    // The argument order matters: the centered 8-bit value is what gets scaled,
                    // while tempUV on the 10-bit scale decides the angle and thresholds. The
                    // returned object replaces PixelVal_10bit for this pixel.
                    PixelVal_10bit = ChangePixelSaturation(ref PixelVal_10bit, ref tempUV, steScore);
                    PixelVal_10bit.lU = ((PixelVal_10bit.lU + offsetCorrection));
                    PixelVal_10bit.lV = ((PixelVal_10bit.lV + offsetCorrection));

                    // Only U and V are re-centered and clipped to 0..uvMax, so luma passes through
                    // TCC untouched.
                    m_TccYUVOut[col, row].lU = MediaUtils.CLIP_VAL((int)PixelVal_10bit.lU, 0, uvMax);
                    m_TccYUVOut[col, row].lV = MediaUtils.CLIP_VAL((int)PixelVal_10bit.lV, 0, uvMax);
                }
            }
            return;
        }

        /// <summary>
        /// Initializes the variables used for TCC algorithm.
        /// </summary>
        private void TccInit()
        {
            m_Enable = true;
            m_debugErrMessages = true;
            m_srcBitPrec = 8;

            // Slider values are truncated to int and used directly as factors with SAT_FACTOR_BITS
            // fractional bits. A value of 128 keeps a color unchanged, 64 halves its chroma and
            // 256 doubles it, within the limits applied in ChangePixelSaturation.
            m_ColorSaturation[0] = (int)m_videoColor.sdMagenta.fValue;
            m_ColorSaturation[1] = (int)m_videoColor.sdRed.fValue;
            m_ColorSaturation[2] = (int)m_videoColor.sdYellow.fValue;
            m_ColorSaturation[3] = (int)m_videoColor.sdGreen.fValue;
            m_ColorSaturation[4] = (int)m_videoColor.sdCyan.fValue;
            m_ColorSaturation[5] = (int)m_videoColor.sdBlue.fValue;

            m_UVThr = 3;    // Low chroma threshold. Colors below threshold are not modified.
            // The ramp above m_UVThr spans 1 << m_UVThrBits = 8 units, so boosts fade in as
            // max(|U|, |V|) goes from 4 to 11.
            m_UVThrBits = 3;
            m_SteTh = 0; // STE threshold
            m_SteSlopeBits = 0; // STE gain in bits

            // Anchor angles on the 0..1023 hue circle, one per eTCT entry; CalculateSatFactor
            // needs them in ascending order.
            m_BasicColors[0] = 145;
            m_BasicColors[1] = 307;
            m_BasicColors[2] = 483;
            m_BasicColors[3] = 657;
            m_BasicColors[4] = 819;
            m_BasicColors[5] = 995;
            // Per-color slopes with 8 fractional bits. The distance past the anchor times the
            // slope, divided by 256, gives the blend weight toward the next color.
            m_ColorTransitSlopes[0] = 405;
            m_ColorTransitSlopes[1] = 744;
            m_ColorTransitSlopes[2] = 1131;
            m_ColorTransitSlopes[3] = 407;
            m_ColorTransitSlopes[4] = 372;
            m_ColorTransitSlopes[5] = 377;
            // These are subtracted from the blend weight, so only red holds its own saturation for
            // a stretch past its anchor before blending starts.
            m_ColorBiases[0] = 0;
            m_ColorBiases[1] = 150;
            m_ColorBiases[2] = 0;
            m_ColorBiases[3] = 0;
            m_ColorBiases[4] = 0;
            m_ColorBiases[5] = 0;

            m_MaxColor = 448;
            m_InvMaxColor = 146;
            // Because this is set true on every pass, CalculateTcc always builds the STE table and
            // reads STE scores.
            m_UseSTE = true;
        }

        /// <summary>
        /// Changes saturation of pixel based on color angle of the pixel.
        /// </summary>
        /// <param name="InPixel">Input value of the pixel</param>
        /// <param name="PixelVal_10bit">10 bit format pixel value. Should be in sync with InPixel</param>
        /// <param name="STDscore">STE score unit.</param>
        /// <returns>Modified value of the pixel</returns>
        private BitmapColor ChangePixelSaturation(ref BitmapColor InPixel, ref BitmapColor PixelVal_10bit, int STDscore)
        {
            BitmapColor res_10bit = new BitmapColor();

            // U and V here are the 10-bit, zero-centered values; InPixel supplies the values that
            // get scaled.
            int U = (int)PixelVal_10bit.lU;
            int V = (int)PixelVal_10bit.lV;
            int colorAngle = CalcColorAngle(U, V);
            int saturation = CalculateSatFactor(colorAngle);

            int normalizedSaturationUnit = (int)SAT_FACTOR_UNIT;
            int maxuv = Math.Max(Math.Abs(U), Math.Abs(V));


            // Boosts are cancelled entirely at or beyond m_MaxColor. Factors at or below the unit
            // skip both this taper and the low-chroma ramp.
            if ((maxuv >= m_MaxColor) && (saturation > normalizedSaturationUnit))
            {
                saturation = normalizedSaturationUnit;
            }
            else if (saturation > normalizedSaturationUnit)
            {
                // Shifts bind more loosely than + and *, so each step is (a * b + 128) >> 8.
                // Excess 128 at maxuv 0 gives tempB 224, tempA 32704 and tempC 128, so a factor of
                // 256 stays. At maxuv 224 tempC is 64, giving 192.
                int tempB = (saturation - normalizedSaturationUnit) * (m_MaxColor - maxuv) + 128 >> 8;
                int tempA = tempB * m_InvMaxColor;
                int tempC = tempA + 128 >> 8;
                saturation = normalizedSaturationUnit + tempC;
            }

            if (saturation > normalizedSaturationUnit)
            {
                int tempD = saturation - normalizedSaturationUnit;
                // Near-gray pixels get no boost, and just above the threshold the boost fades in
                // linearly. With excess 64 and maxuv 7, alpha is 4 and (64 * 4 + 4) >> 3 gives 32.
                if (maxuv <= m_UVThr) tempD = 0;

                if (m_UVThr < maxuv && maxuv <= m_UVThr + (1 << m_UVThrBits))
                {
                    int alpha = maxuv - m_UVThr;
                    if (m_UVThrBits > 0)
                    {
                        int round = 1 << (m_UVThrBits - 1);
                        tempD = ((tempD) * (alpha) + round) >> m_UVThrBits;
                    }
                    else
                    {
                        tempD *= alpha;
                    }
                }
                saturation = normalizedSaturationUnit + tempD;
            }

            if (m_UseSTE)
            {
                int steAlpha;
                // Blends the neutral unit with the computed factor, using an 8-bit weight taken
                // from the STE table.
                steAlpha = m_STE_LUT[STDscore];
                saturation = MediaUtils.IP_AlphaBlendRound(normalizedSaturationUnit, saturation, steAlpha, ALPHA_BITS);
            }


            {
                int SAT_FACTOR_ROUND_OFF = (1 << ((int)SAT_FACTOR_BITS - 1));
                // This is a rounded fixed-point multiply on the centered value: factor 192 and U
                // 40 give (7680 + 64) >> 7 = 60. For negative values, the arithmetic shift rounds
                // toward negative infinity after the offset is added.
                res_10bit.lU = (saturation * (InPixel.lU) + SAT_FACTOR_ROUND_OFF) >> (int)SAT_FACTOR_BITS;
                res_10bit.lV = (saturation * (InPixel.lV) + SAT_FACTOR_ROUND_OFF) >> (int)SAT_FACTOR_BITS;
            }
            return res_10bit;
        }

        /// <summary>
        /// This function calculates the color angle of given Chroma (UV) pair.
        /// </summary>
        /// <param name="U">Chroma U value of the pixel.</param>
        /// <param name="V">Chroma V value of the pixel.</param>
        /// <returns>Color angle of the given UV pair.</returns>
        private int CalcColorAngle(int U, int V)
        {
            // The circle has 1024 units: 0 is the +U axis, 256 is +V, 512 is -U and 768 is -V.
            int angle = -1; // Dummy value not to be used.

            /* Comparing with zero to reduce rounding error and to get more accurate
             * mapping of saturation factor. e.g. U = 100, V = 0 would mapped to 43
             * but with this operation, it is mapped to 0 correctly. */
            if (U == 0)
            {
                if (V == 0)
                {
                    angle = 0;
                }
                else if (V > 0)
                {
                    angle = 256;
                }
                else
                {
                    angle = 768;
                }
                return angle;
            }
            else if (V == 0)
            {
                if (U >= 0)
                {
                    angle = 0;
                }
                else
                {
                    angle = 512;
                }
                return angle;
            }




            // Clamping the negatives keeps Math.Abs from throwing on int.MinValue and bounds both
            // magnitudes to 512.
            if (U < -512) U = -512;
            if (V < -512) V = -512;

            uint uabs = (uint)(Math.Abs(U));
            uint vabs = (uint)(Math.Abs(V));
            uint v0 = Math.Min(uabs, vabs);
            uint v1 = Math.Max(uabs, vabs);

            // x is roughly the smaller magnitude divided by the larger, with 7 fractional bits, so
            // it is about 0..128 for ratios 0..1.
            int x = Division((int)v0, (int)v1, (int)SAT_FACTOR_BITS);
            const int R0 = 256;
            const int R90 = 512;


            int result;
            const int rBits = 16;
            const int a2 = -188;
            const int a1 = 90156;
            const int a0 = -55465;
            const int rR = 1 << (rBits - 1);
            // This is Horner form of ((a2*x + a1)*x + a0 + 2^15) >> 16, which maps the ratio to an
            // angle within one octant. x 128 gives 128, an eighth of the circle, while x 0 gives
            // -1, which the clamp below turns into 0.
            result = a2 * x + a1;
            result = result * x + a0;
            result = (result + rR) >> rBits;

            if (result < 0)
            {
                result = 0;
            }

            // Each quadrant is split at its diagonal. Below the diagonal the octant angle is added
            // to the quadrant's start; above it, the angle is subtracted from the next axis. For
            // example, U 50 and V 100 give 256 minus the octant angle for ratio 0.5.
            if (U > 0 && V > 0)
            {
                if (U >= V)
                {
                    angle = result; //'result' is first octant angle as specified in Figure 61 HDD
                }
                else
                {
                    angle = R0 - result;
                }
            }
            else if (U < 0 && V > 0)
            {
                if (-U < V)
                {
                    angle = R0 + result;
                }
                else
                {
                    angle = R90 - result;
                }
            }
            else if (U < 0 && V < 0)
            {
                if (-U > -V)
                {
                    angle = R90 + result;
                }
                else
                {
                    angle = R90 + R0 - result;
                }
            }
            else
            {
                if (U < -V)
                {
                    angle = R90 + R0 + result;
                }
                else
                {
                    angle = 2 * R90 - result;
                }
            }

            // Angles of 1024 and above wrap back onto the circle.
            if (angle == 1024)
            {
                angle = 0;
            }
            if (angle > 1024)
            {
                angle -= 1024;
            }

            return angle;
        }

        /// <summary>
        /// This function calculates saturation factor based on the input color angle. 
        /// Saturation factor is linearly interpolated between two control colors.
        /// </summary>
        /// <param name="colorAngle">Color angle of the pixel.</param>
        /// <returns>Saturation factor for the pixel.</returns>
        private int CalculateSatFactor(int colorAngle)
        {
            int saturation;
            int c0Sat, c1Sat;
            int colorBias;
            int blendWeight;
            eTCT lowerColor = eTCT.ctBlue;
            eTCT upperColor;
            // Picks the last anchor that is not above the angle. Angles below the first anchor,
            // 145, keep ctBlue, whose span wraps past 1023 back to 0.
            for (int ct = 0; ct < (int)eTCT.ctColorCount; ct++)
            {
                if (m_BasicColors[ct] <= colorAngle)
                {
                    lowerColor = (eTCT)ct;
                }
            }

            // Finds the next color around the circle, so ctBlue is followed by ctMagenta.
            Math.DivRem((int)lowerColor + 1, (int)eTCT.ctColorCount, out int result);
            upperColor = (eTCT)result;

            int diffC0 = -1;
            if ((int)lowerColor <= (int)eTCT.ctCyan)
            {
                diffC0 = colorAngle - m_BasicColors[(int)lowerColor];
            }
            else if (lowerColor == eTCT.ctBlue)
            {
                // For ctBlue below its anchor the angle has wrapped, so a full circle is added:
                // angle 50 gives 50 + 1024 - 995 = 79.
                if (colorAngle < m_BasicColors[(int)lowerColor])
                {
                    const int R0 = 1024;
                    diffC0 = colorAngle + R0 - m_BasicColors[(int)lowerColor];
                }
                else
                {
                    diffC0 = colorAngle - m_BasicColors[(int)lowerColor];
                }
            }

            const int alpha = 8;
            const int round_alpha = 1 << (alpha - 1);
            int out_C0 = m_ColorTransitSlopes[(int)lowerColor];
            // Example: angle 400 picks ctRed (anchor 307), so diffC0 is 93. (93 * 744 + 128) >> 8
            // = 270, and subtracting bias 150 gives weight 120. The clamp keeps the weight within
            // ALPHA_BITS.
            blendWeight = (diffC0 * out_C0 + round_alpha) >> alpha;
            blendWeight -= m_ColorBiases[(int)lowerColor];
            blendWeight = Math.Min(Math.Max(blendWeight, 0), 255); //clamp
            c0Sat = m_ColorSaturation[(int)lowerColor];
            c1Sat = m_ColorSaturation[(int)upperColor];
            // c1Sat is the next color's saturation and c0Sat is this color's; the weight grows
            // with distance from the lower anchor.
            saturation = MediaUtils.IP_AlphaBlendRound(c1Sat, c0Sat, blendWeight, ALPHA_BITS);

            return saturation;
        }

        /// <summary>
        /// Initializes the LUT to adjust saturation in the flat regions
        /// </summary>
        private void CalcSteLut()
        {
            for (int i = 0; i < 32; i++)
            {
                // With m_SteTh and m_SteSlopeBits both 0 from TccInit, entry i is 8 * i. The table
                // runs 0, 8, ... 248 and never reaches the 255 cap.
                int diff = (i - m_SteTh) << 3;
                int temp = diff << m_SteSlopeBits;
                temp = Math.Max(temp, 0);
                m_STE_LUT[i] = Math.Min(temp, 255);
            }
        }

        /// <summary>
        /// Initializes the LUT for division operation.
        /// </summary>
        private void InitDivTable()
        {
            double A, B; /*  real values of A and B                        */
            const double Scale = (double)(1 << (int)DIV_TABLE_SIZE_BITS); /*  Scaling factor               */
            const double Round = 0.5;

            int i;             /*  sequence index                               */
            for (i = 0; i < (1 << (int)DIV_TABLE_SIZE_BITS); i++)
            {
                A = (double)(1 << (int)DIV_TABLE_PREC_BITS);
                B = (double)((1 << (int)DIV_TABLE_SIZE_BITS) + i);
                // Entry i is round(2^8 * 2^9 / (256 + i)), the reciprocal of 1 + i/256 with 9
                // fractional bits. For example, i 128 gives 341.33, rounded to 341, and i 255
                // gives 257.
                m_DivTable[i] = (int)(Round + Scale * A / B);
                // Only i 0 gives 512, which the cap lowers to 511 so every entry fits in
                // DIV_TABLE_PREC_BITS bits.
                if (m_DivTable[i] > ((1 << (int)DIV_TABLE_PREC_BITS) - 1))
                {
                    m_DivTable[i] = (1 << (int)DIV_TABLE_PREC_BITS) - 1;
                }
            }
            return;
        }

        /// <summary>
        /// Approximates nom / denom with outBitPrec fractional bits using one table lookup and a
        /// multiply; a zero denominator returns 0.
        /// </summary>
        private int Division(int nom, int denom, int outBitPrec)
        {
            int quot;

            if (denom == 0)
            {
                return 0;
            }

            int temp = MediaUtils.IP_FindMsbIndex(denom);
            // temp3 stays inside the 256-entry table only when bit temp - 1 is the highest set bit
            // of denom. temp1 is then the bits below that bit, and temp2 aligns them to the
            // table's 8 index bits, dropping low bits when denom has more than 9 significant bits.
            int temp1 = denom - (1 << (temp - 1));
            int temp2 = (int)DIV_TABLE_SIZE_BITS + 1 - temp;
            int temp3;

            if (temp2 >= 0)
            {
                temp3 = temp1 << temp2;
            }
            else
            {
                temp3 = temp1 >> -temp2;
            }

            int divFactor = m_DivTable[temp3];
            int trailingBits = temp - 1 + ((int)DIV_TABLE_PREC_BITS - outBitPrec);
            int round = (1 << trailingBits) >> 1;
            // If temp is 7 for denom 100, then temp1 is 36, temp3 is 144, divFactor is 328 and
            // trailingBits is 8. So nom 100 gives (32800 + 128) >> 8 = 128, which is 1.0 with 7
            // fractional bits.
            quot = (nom * divFactor + round) >> trailingBits;
            return quot;
        }


        #endregion
    }
}
