/*
 * Builds an enhanced preview of one image. The input bitmap's pixels are copied into per-stage YUV
 * buffers, and the enabled stages run in a fixed order: spatial luma denoising, Sobel-guided
 * sharpening, skin-tone detection with chroma correction, and automatic luma contrast enhancement.
 * Each stage seeds its buffer from the previous one, and the last buffer is turned back into RGB
 * and written to a new output bitmap. ModifyBitmap drives the whole sequence and frees the buffers
 * at the end, so they exist only during a call. The skin detector writes a per-pixel skin weight
 * into the lR channel of a static m_STE_dec array owned by MediaSettingsTab or
 * WizardMediaImageEnhancement, and the contrast stage reads it back from there when skin treatment
 * is on.
 */
using System;
using System.Drawing;

using GfxUI.Resources.UserControls;

#region Media Define Library
namespace GfxUI
{
    /// <summary>
    /// Tuning parameters, lookup tables and image buffers all live in instance fields. video_width
    /// and video_height must equal the input bitmap's size: buffers are sized and filled from them,
    /// while the skin and contrast loops run over Inbitmap.Width and Inbitmap.Height.
    /// </summary>
    public class MediaQuality
    {
        /// <summary>
        /// Full scale of the denoise slider: DENOISE_FACTOR_CONVERSION maps x in 0..64 linearly
        /// onto low..high, e.g. x = 32 with 0..32 gives 16.
        /// </summary>
        public const uint NoiseFactorMax = 64u;
        public const uint INPUT_IMAGE_PREC_BITS = 16u;
        /// <summary>
        /// Length of the four saturation and hue remapping tables; CalcSingleTable never fills past
        /// this index, and at 8-bit precision only the first 63 (saturation) or 29 (hue) entries
        /// are filled and read.
        /// </summary>
        public const int STE_TABLE_SIZE = 65536;
        /// <summary>
        /// Number of luma histogram bins, each covering two 8-bit levels; the value 128 also serves
        /// as the rounding half of a &gt;&gt; 8 shift in several fixed-point formulas and as the
        /// upper ACE blend weight.
        /// </summary>
        public const int HIST_SIZE = 128;
        /// <summary>
        /// Per-bin count limit while building the histogram: a bin stops growing at 2^18 - 1 =
        /// 262143.
        /// </summary>
        public const int MAX_BIN_SIZE_BITS = 18;
        /// <summary>
        /// Size of m_OutLut; the tone curve is indexed directly by the luma value, so only the
        /// first 256 entries are used at 8-bit precision.
        /// </summary>
        public const int YLUT_SIZE = 65536;
        /// <summary>
        /// Capacity of each BRIGHT_LUT array; entry 0 holds the fixed black point and entries 1..11
        /// the configured breakpoints, of which only the first three are non-zero in AceInit.
        /// </summary>
        public const int BRIGHT_YLUT_POINTS_MAX = 12;

        /// <summary>
        /// Source image; ModifyBitmap returns false without doing anything while this is null.
        /// </summary>
        public System.Drawing.Bitmap Inbitmap;
        /// <summary>
        /// Result image, replaced by a new bitmap of video_width by video_height on every
        /// ModifyBitmap call and the only output left once the buffers are freed.
        /// </summary>
        public System.Drawing.Bitmap Outbitmap;
        /// <summary>
        /// True selects the full preview chain. False makes CalculateQualityPreview run only the
        /// skin step, with chroma left unchanged because StdeInit copies this flag into
        /// m_Enable_STE, and then set the flag back to true.
        /// </summary>
        public bool m_stde_mode;
        /// <summary>
        /// Skin tone strength; StdeInit overwrites it from the skin tone slider, where 0 turns
        /// chroma correction off, 1..3 and 4..9 select two curve families, and any other value
        /// keeps the default curves.
        /// </summary>
        public int m_CUI_Score;
        /// <summary>
        /// Sobel edge strength per pixel in lY, written by CalculateSobelValues and read by
        /// CalculateSharpnessYUV to choose a sharpening gain.
        /// </summary>
        public BitmapColor[,] m_DetailSobelValues;
        /// <summary>
        /// Stage buffers indexed [x, y], holding Y, U, V in lY, lU, lV after LoadBitmap: denoise
        /// output seeds detail (sharpen), detail seeds STDE, STDE seeds ACE, and only the ACE
        /// buffer is converted back to RGB.
        /// </summary>
        public BitmapColor[,] m_DetailYUVOut;
        public BitmapColor[,] m_DenoiseYUVOut;
        public BitmapColor[,] m_StdeYUVOut;
        public BitmapColor[,] m_AceYUVOut;
        /// <summary>
        /// Bit depth of the working YUV samples; StdeInit and CalculateACE both set it to 8, which
        /// makes every bitShift derived from it zero and every 10-bit value four times the 8-bit
        /// one.
        /// </summary>
        public int m_SrcBitPrec;
        /// <summary>
        /// Image size taken from Inbitmap by StdeInit and CalculateACE and used as the loop bounds
        /// of the skin and contrast stages.
        /// </summary>
        public int m_Width;
        public int m_Height;
        /// <summary>
        /// Stage enables and slider values; stages read bEnabled flags and fValue, fDefault, fMin,
        /// fMax from its members, and the constructor creates a fresh instance.
        /// </summary>
        public ServiceLibrary.SrvMediaData.videoQuality m_videoQuality;
        /// <summary>
        /// Working size used for buffer allocation, pixel transfer and the denoise, Sobel and
        /// sharpening loops.
        /// </summary>
        public int video_width;
        public int video_height;

        private bool m_DebugMode;
        private bool m_Enable_STD;
        private bool m_Enable_STE;
        private bool m_debugErrMessages;
        private bool m_MarkSkinPixels;
        /// <summary>
        /// Centre of the skin-tone region in the U/V plane (110, 154); pixel chroma is measured
        /// relative to this point before rotation.
        /// </summary>
        private int m_U_RectangleMid;
        private int m_V_RectangleMid;
        /// <summary>
        /// Rotation of the U/V plane as sine and cosine scaled by 128 (101 and 79, about 0.79 and
        /// 0.62), applied with +64 &gt;&gt; 7 rounding so the skin region becomes an axis-aligned
        /// box.
        /// </summary>
        private int m_Angle_Sin;
        private int m_Angle_Cos;
        /// <summary>
        /// Half-widths of that box in rotated coordinates: 31 along the saturation axis and 14
        /// along the hue axis; pixels outside either get no skin weight.
        /// </summary>
        private int m_Sat_max;
        private int m_Hue_max;
        /// <summary>
        /// Luma ramp for the skin weight: it rises with slope 31/8 from Pnt1 to Pnt2, stays 31 up
        /// to Pnt3 and falls to Pnt4; with 46, 47, 254 and 255 both ramps are one level wide.
        /// </summary>
        private int m_Y_Slope1;
        private int m_Y_Slope2;
        private int m_Y_Pnt1;
        private int m_Y_Pnt2;
        private int m_Y_Pnt3;
        private int m_Y_Pnt4;
        /// <summary>
        /// Width control of the soft box edge; 3 means the edge weight is the distance inside the
        /// box shifted left by 2.
        /// </summary>
        private int m_Margin;
        /// <summary>
        /// Diamond test: a weighted distance from the diamond centre (offset DSat, DHue from the
        /// box centre) is compared with DiamondTH, DiamondDVAlpha / 64 weighting the hue term and
        /// DiamondMargin setting the fade width.
        /// </summary>
        private int m_DiamondTH;
        private int m_DiamondDSat;
        private int m_DiamondDHue;
        private int m_DiamondDVAlpha;
        private int m_DiamondMargin;
        /// <summary>
        /// Enables the extra limit from the luma-dependent V lines built in CalcStdeTables;
        /// m_noVY_points is the number of segments per line.
        /// </summary>
        private bool m_Use_VY_STD;
        private int m_noVY_points;
        private int m_lowerLineMargin_VY;
        private int m_upperLineMargin_VY;
        /// <summary>
        /// Rounded 2^16 divided by the line margin (6554 for 10, 3277 for 20); a V distance times
        /// this, shifted right by 8, reaches 256 at the margin.
        /// </summary>
        private int m_lowerLineMargin_VY_Divider;
        private int m_upperLineMargin_VY_Divider;
        /// <summary>
        /// When 1, light and dark skin chroma tables are blended by luma around m_skinTypes_thresh
        /// +/- m_skinTypes_margin; the divider is 2^16 / (2 * margin) = 1638.
        /// </summary>
        private int m_treatDarkSkin;
        private int m_skinTypes_thresh;
        private int m_skinTypes_margin;
        private int m_skinTypes_marginDivider;
        private int m_HistNumPixels;
        /// <summary>
        /// Contrast curves: m_AceLut is built for the current frame, m_AceForWork is what
        /// CalcOutLut reads, m_AceLutSTD is scratch for the skin correction; each holds three inner
        /// points and four segment slopes and biases.
        /// </summary>
        private ACE_LUT m_AceLut;
        private ACE_LUT m_AceForWork;
        /// <summary>
        /// Previous frame's curve for temporal smoothing; blending happens only while its Valid
        /// flag is set and five points are in use.
        /// </summary>
        private ACE_LUT m_PrevAceLut;
        private ACE_LUT m_AceLutSTD;
        private bool m_Enable_ACE;
        private bool m_BrightYLutEnable;
        /// <summary>
        /// Fixed brightness curve in 10-bit units, applied on top of the ACE curve or alone; its
        /// points come from AceInit.
        /// </summary>
        private BRIGHT_LUT m_BrightYLut;
        /// <summary>
        /// Minimum skin weight (out of 31) for a pixel to count as skin in the histogram pass.
        /// </summary>
        private int m_StdThresh;
        /// <summary>
        /// When true the whole image is measured; otherwise the window at the X/Y offsets with the
        /// given lengths, clipped to the image.
        /// </summary>
        private bool m_FullImage;
        private int m_X_Offset;
        private int m_X_Length;
        private int m_Y_Offset;
        private int m_Y_Length;
        /// <summary>
        /// Histogram sampling: every m_RowSample-th row and every m_PixSample-th pixel; with the
        /// pattern on, the start column shifts by one per sampled row, cycling through m_PixSample.
        /// </summary>
        private bool m_UseHistSamplePattern;
        private int m_RowSample;
        private int m_PixSample;
        /// <summary>
        /// Luma range (16..235) that the contrast curve remaps; samples at or outside it pass
        /// through unchanged.
        /// </summary>
        private int m_Y_min;
        private int m_Y_max;
        private int m_NoOfAcePoints;
        /// <summary>
        /// Bounds for the weight given to the target points: m_Alpha_low (200) for dark images down
        /// to m_Alpha_high (128) for bright ones.
        /// </summary>
        private int m_Alpha_low;
        private int m_Alpha_high;
        /// <summary>
        /// Gain limit for the histogram mapping: each input segment is widened to at least 175/256
        /// of its output width, so no segment's slope exceeds about 1.46.
        /// </summary>
        private int m_MaxInverseSlope;
        /// <summary>
        /// Weight out of 256 for blending the curve points with the previous frame's curve.
        /// </summary>
        private int m_HistoryAlpha;
        /// <summary>
        /// Cap applied to each bin after rescaling in AnalyzeHist_andSkinInfo, so a single bin
        /// counts as at most 25000 pixels in the percentile search.
        /// </summary>
        private int m_MaxPixels_In_Bin_SW;
        /// <summary>
        /// Histogram average below 35 gives a bright factor of 0; above it the factor grows by
        /// 255/64 per level up to 255.
        /// </summary>
        private int m_BlendDarkFactorThresh;
        private int m_BlendDarkFactorSlope;
        private int m_HistAverage;
        /// <summary>
        /// Enables skin-based curve correction and skin counting; AceInit sets it false, in which
        /// case CalcHistogram_andSkinInfo counts no skin pixels.
        /// </summary>
        private bool m_StdEnable;
        private int m_skinTreatmentStrength;
        /// <summary>
        /// Skin statistics from the histogram pass: sampled skin pixel count, skin share scaled to
        /// 256, and skin luma extremes in 10-bit units.
        /// </summary>
        private int m_skinPixels;
        private int m_skinRelativeArea;
        private int m_YminSkin;
        private int m_YmaxSkin;
        /// <summary>
        /// 0..255 measure of image brightness from CalcBrightFactor, used as the blend weight
        /// between dark and normal parameter sets.
        /// </summary>
        private int m_brightImageFactor;
        /// <summary>
        /// Skin share range for the skin correction: a share at Thresh1 gives no effect, rising
        /// linearly to full effect at Thresh2.
        /// </summary>
        private int m_skinRelativeAreaThresh1;
        private int m_skinRelativeAreaThresh2;
        /// <summary>
        /// Snapshot of the skin statistics taken at the end of AnalyzeHist_andSkinInfo and read
        /// back by CorectBySTD.
        /// </summary>
        private STD_INFO m_ImageStdInfo;
        private STD_INFO m_PrevImageStdInfo;
        private int m_usePrevImageInfo;
        private bool m_useBrightYLut_Only;
        /// <summary>
        /// Non-zero selects the brightness-only path and skips recomputing brightness slopes;
        /// AceInit sets it to 0.
        /// </summary>
        private int m_HW_ValidationMode;

        /// <summary>
        /// Remapping tables for rotated chroma: index k holds the new coordinate for input k -
        /// Sat_max (or k - Hue_max), in normal and dark-skin versions.
        /// </summary>
        private int[] m_SatTable = new int[STE_TABLE_SIZE];
        private int[] m_HueTable = new int[STE_TABLE_SIZE];
        private int[] m_SatDarkTable = new int[STE_TABLE_SIZE];
        private int[] m_HueDarkTable = new int[STE_TABLE_SIZE];
        /// <summary>
        /// V value of the lower and upper bounding line for each 8-bit luma, built by
        /// CalcStdeTables and read by UpORDownToLineWithDivider.
        /// </summary>
        private int[] m_yLineLowerTable = new int[256];
        private int[] m_yLineUpperTable = new int[256];
        /// <summary>
        /// Breakpoints, V values and slopes (in 1/256 units) of the four segments of the lower and
        /// upper V lines, copied from StdeInit's constant tables.
        /// </summary>
        private int[] m_VY_lowelLinePoints = new int[4];
        private int[] m_VY_lowelLineBiases = new int[4];
        private int[] m_VY_lowelLineSlopes = new int[4];
        private int[] m_VY_upperLinePoints = new int[4];
        private int[] m_VY_upperLineBiases = new int[4];
        private int[] m_VY_upperLineSlopes = new int[4];
        /// <summary>
        /// Piecewise linear curves for the rotated saturation and hue coordinates: segment r starts
        /// at pnt[r] with value bias[r] / 4 and slope slp[r] / 256; the _Dark arrays hold the dark
        /// skin variant.
        /// </summary>
        private int[] m_Sat_pnt = new int[4];
        private int[] m_Sat_bias = new int[4];
        private int[] m_Sat_slp = new int[4];
        private int[] m_Hue_pnt = new int[4];
        private int[] m_Hue_bias = new int[4];
        private int[] m_Hue_slp = new int[4];
        private int[] m_Sat_pnt_Dark = new int[4];
        private int[] m_Sat_bias_Dark = new int[4];
        private int[] m_Sat_slp_Dark = new int[4];
        private int[] m_Hue_pnt_Dark = new int[4];
        private int[] m_Hue_bias_Dark = new int[4];
        private int[] m_Hue_slp_Dark = new int[4];
        /// <summary>
        /// 128-bin luma histogram; after the counting pass each bin is divided by 4, and
        /// AnalyzeHist_andSkinInfo works on a copy that it multiplies back by 4 and caps.
        /// </summary>
        private int[] m_Histogram = new int[HIST_SIZE];
        private int[] m_HistForAnalysis = new int[HIST_SIZE];
        /// <summary>
        /// Five input (Hist) and output (Dest) luma points of the contrast curve in 8-bit units,
        /// for dark and normal parameter sets; indices 0 and 4 are m_Y_min and m_Y_max.
        /// </summary>
        private int[] m_HistDarkPnt = new int[5];
        private int[] m_DestDarkPnt = new int[5];
        private int[] m_HistPnt = new int[5];
        private int[] m_DestPnt = new int[5];
        /// <summary>
        /// Luma-to-luma lookup built from the final curve; per frame only the entries between the
        /// curve endpoints are rewritten.
        /// </summary>
        private int[] m_OutLut = new int[YLUT_SIZE];
        /// <summary>
        /// Percentile positions (out of 256) at which the three inner histogram points are taken,
        /// and their target output lumas, for normal and dark images.
        /// </summary>
        private int[] m_HistX = new int[3];
        private int[] m_HistY = new int[3];
        private int[] m_HistDarkX = new int[3];
        private int[] m_HistDarkY = new int[3];

        //=====================================================================================
        public MediaQuality()
        {
            // Only the settings object and defaults are created here; image buffers are allocated
            // per call by AllocMem.
            m_videoQuality = new ServiceLibrary.SrvMediaData.videoQuality();
            Inbitmap = null;
            Outbitmap = null;
            m_DetailSobelValues = null;
            m_DenoiseYUVOut = null;
            m_DetailYUVOut = null;
            m_StdeYUVOut = null;
            m_AceYUVOut = null;
            m_stde_mode = true;

            // Default skin strength; StdeInit replaces it from the skin tone slider before it is
            // used.
            m_CUI_Score = 3;
        }
        //=====================================================================================
        public bool ModifyBitmap()
        {
            // True once the output bitmap has been produced; false only when no input bitmap is
            // set.
            bool bDone = false;
            if (null != Inbitmap)
            {
                // Order matters: buffers must exist before LoadBitmap fills them, UpdateBitmap
                // runs every stage and writes Outbitmap, and freeMem then drops all intermediate
                // buffers.
                AllocMem();
                LoadBitmap();
                UpdateBitmap();
                freeMem();
                bDone = true;
            }
            return bDone;
        }
        //=====================================================================================
        private void AllocMem()
        {
            int i, j;
            // GetPixel and SetPixel later run over video_width by video_height, so these
            // dimensions must not exceed the input bitmap's.
            Outbitmap = new Bitmap(video_width, video_height);

            m_DetailSobelValues = new BitmapColor[video_width, video_height];
            m_DenoiseYUVOut = new BitmapColor[video_width, video_height];
            m_DetailYUVOut = new BitmapColor[video_width, video_height];
            m_StdeYUVOut = new BitmapColor[video_width, video_height];
            m_AceYUVOut = new BitmapColor[video_width, video_height];

            // Each element is created here so later stages can assign its fields; the five buffers
            // hold distinct objects per pixel.
            for (i = 0; i < video_width; i++)
            {
                for (j = 0; j < video_height; j++)
                {
                    m_DetailSobelValues[i, j] = new BitmapColor();
                    m_DenoiseYUVOut[i, j] = new BitmapColor();
                    m_DetailYUVOut[i, j] = new BitmapColor();
                    m_StdeYUVOut[i, j] = new BitmapColor();
                    m_AceYUVOut[i, j] = new BitmapColor();
                }
            }
        }
        //=====================================================================================
        private void freeMem()
        {
            int i, j;
            // Releases the per-pixel objects and then the buffers; the public buffer fields are
            // null after ModifyBitmap returns.
            for (i = 0; i < video_width; i++)
            {
                for (j = 0; j < video_height; j++)
                {
                    m_DetailSobelValues[i, j] = null;
                    m_DenoiseYUVOut[i, j] = null;
                    m_DetailYUVOut[i, j] = null;
                    m_AceYUVOut[i, j] = null;
                    m_StdeYUVOut[i, j] = null;
                }
            }

            m_DetailSobelValues = null;
            m_DenoiseYUVOut = null;
            m_DetailYUVOut = null;
            m_AceYUVOut = null;
            m_StdeYUVOut = null;
        }
        //=====================================================================================
        private void LoadBitmap()
        {
            // load bitmap color
            int i, j;
            System.Drawing.Color tempColor;
            for (i = 0; i < video_width; i++)
            {
                for (j = 0; j < video_height; j++)
                {
                    // Reads each input pixel with Bitmap.GetPixel; all four stage buffers start as
                    // the same RGB copy.
                    tempColor = Inbitmap.GetPixel(i, j);

                    m_DenoiseYUVOut[i, j].lR = (long)tempColor.R;
                    m_DenoiseYUVOut[i, j].lG = (long)tempColor.G;
                    m_DenoiseYUVOut[i, j].lB = (long)tempColor.B;

                    m_DetailYUVOut[i, j].lR = (long)tempColor.R;
                    m_DetailYUVOut[i, j].lG = (long)tempColor.G;
                    m_DetailYUVOut[i, j].lB = (long)tempColor.B;

                    m_StdeYUVOut[i, j].lR = (long)tempColor.R;
                    m_StdeYUVOut[i, j].lG = (long)tempColor.G;
                    m_StdeYUVOut[i, j].lB = (long)tempColor.B;

                    m_AceYUVOut[i, j].lR = (long)tempColor.R;
                    m_AceYUVOut[i, j].lG = (long)tempColor.G;
                    m_AceYUVOut[i, j].lB = (long)tempColor.B;
                }
            }

            // convert bitmap color to YUV
            MediaUtils.PerformCSC(m_DenoiseYUVOut, true);
            // After these calls each buffer holds Y, U, V in lY, lU, lV, which is what every stage
            // reads.
            MediaUtils.PerformCSC(m_DetailYUVOut, true);
            MediaUtils.PerformCSC(m_StdeYUVOut, true);
            MediaUtils.PerformCSC(m_AceYUVOut, true);
        }
        //=====================================================================================
        private void UpdateBitmap()
        {
            //set pixels
            System.Drawing.Color tempColor;
            int i, j;

            // Runs the enabled stages; whatever they produce ends up in m_AceYUVOut, the only
            // buffer converted back.
            CalculateQualityPreview();

            // convert bitmap back to RGB
            MediaUtils.PerformCSC(m_AceYUVOut, false);

            for (i = 0; i < video_width; i++)
            {
                for (j = 0; j < video_height; j++)
                {
                    // Color.FromArgb throws unless each component is in 0..255, so the inverse
                    // conversion must leave values in that range.
                    tempColor = System.Drawing.Color.FromArgb((int)m_AceYUVOut[i, j].lR, (int)m_AceYUVOut[i, j].lG, (int)m_AceYUVOut[i, j].lB);
                    Outbitmap.SetPixel(i, j, tempColor);
                }
            }
        }
        //=====================================================================================
        private void CalculateQualityPreview()
        {
            // Full chain when true; the other branch only refreshes the skin map.
            if (m_stde_mode)
            {
                CalculateDenoiseYUV();
                // Seeds the detail buffer from the denoised image, so with sharpening off the STDE
                // step still starts from the denoised picture.
                MediaUtils.CopyImage(ref m_DetailYUVOut, ref m_DenoiseYUVOut, video_width, video_height);

                /// Step 2: Sharpen
                if (m_videoQuality.cbSharpness.bEnabled == true)
                {
                    // Sobel values must be computed before sharpening because they select the
                    // per-pixel gain.
                    CalculateSobelValues();
                    CalculateSharpnessYUV();

                }

                // Step 3: STDE
                CalculateSTDE();

                /// Step 4: ACE
                MediaUtils.CopyImage(ref m_AceYUVOut, ref m_StdeYUVOut, video_width, video_height);
                // With ACE off, the ACE buffer keeps the STDE result copied just above, and that
                // is what gets output.
                if (m_videoQuality.cbAutoContrastEnhancement.bEnabled == true)
                {
                    CalculateACE();
                }
            }
            else
            {
                CalculateSTDE();
                // Resets the mode so the next call runs the full chain unless the flag is cleared
                // again.
                m_stde_mode = true; //set STD mode for true default state
            }
        }
        //=====================================================================================
        public void CalculateSTDE()
        {
            // Starts from the detail image; when skin processing is skipped this copy is the STDE
            // output unchanged.
            MediaUtils.CopyImage(ref m_StdeYUVOut, ref m_DetailYUVOut, video_width, video_height);
            // Skin detection also runs in skin-map-only mode (m_stde_mode false) even if the skin
            // tone option is off.
            if ((m_videoQuality.cbSkinToneEnhancement.bEnabled == true) || (m_stde_mode == false))
            {
                // Order required: StdeInit sets parameters, CalcStdeTables turns them into lookup
                // tables, and Compute_2D_STD_UV uses both.
                StdeInit();
                CalcStdeTables();
                Compute_2D_STD_UV();
                // Runs the same PerformCSC call used on the input buffers on the skin map array,
                // MediaSettingsTab's taking precedence over WizardMediaImageEnhancement's as in
                // Compute_2D_STD_UV.
                if (null != MediaSettingsTab.m_STE_dec)
                    MediaUtils.PerformCSC(MediaSettingsTab.m_STE_dec, true);
                else if (null != WizardMediaImageEnhancement.m_STE_dec)
                    MediaUtils.PerformCSC(WizardMediaImageEnhancement.m_STE_dec, true);
            }
        }
        //=====================================================================================

        private void StdeInit()
        {
            // Image size comes from the bitmap, not from video_width and video_height.
            m_Height = Inbitmap.Height;
            m_Width = Inbitmap.Width;
            m_SrcBitPrec = 8;

            // general
            m_Enable_STD = true;
            // Chroma correction follows the mode flag; skin-map-only mode still computes the
            // weights.
            m_Enable_STE = m_stde_mode;

            // The slider value is truncated to an integer; the CUI checks near the end select
            // curve families from it.
            m_CUI_Score = (int)m_videoQuality.sdSkinTone.fValue;


            //Skin Parameters
            int bitShift = m_SrcBitPrec - 8;
            // These four limits are reused as the luma ramp points Pnt1..Pnt4 below.
            int csp_U_RectangleLeftLimit = 46;        //!< horizontal coordinate of rectangle's left side      [16*2^(N-8); 64]    REC601: [46  (47 1080p)]
            int csp_U_RectangleRightLimit = 47;       //!< horizontal coordinate of rectangle's right side     [64; 240*2^(N-8)]   REC601: [216 (217 1080p)]
            int csp_V_RectangleBottomLimit = 254;     //!< vertical coordinate of rectangle's bottom side      [16*2^(N-8); 128]   REC601: [130 (131 1080p)]
            int csp_V_RectangleUpperLimit = 255;      //!< vertical coordinate of rectangle's top side         [128; 240*2^(N-8)]  REC601: [236 (240 1080p)]
            int csp_Y_Slope1 = 31;
            int csp_Y_Slope2 = 31;


            //Diamond Parameters

            int[,] csp_linesPointsBiasesSlopes = {
                                                     {46, 133, -5},
													
													{216, 130, 0},
													
													{236, 130, 0},
													
													{236, 130, 0}
                                                };

            // Rows are {start luma, V at start, slope in 1/256 units}, for the lower line above
            // and the upper line here; the upper line is continuous: 143 rising one level per luma
            // reaches 163 at 66, then 200 at 150, then falls to 140 at 236.
            int[,] csp_linesPointsBiasesSlopesUpper ={
                                                         {46, 143, 256},
														
														{66, 163, 113},
														
														{150, 200, -179},
														
														{236, 140, 0}
                                                    };

            int csp_lowerLineMargin_VY = 10;
            int csp_upperLineMargin_VY = 20;

            int shiftDivider = 16;
            int csp_lowerLineMargin_VY_absVal = Math.Abs(csp_lowerLineMargin_VY);
            // Rounded 2^16 / margin: (65536 + 5) / 10 = 6554 for the lower margin 10, and (65536 +
            // 10) / 20 = 3277 for the upper margin 20; >> binds after +, so the added term is half
            // the margin rounded up.
            int csp_lowerLineMargin_VY_loc = ((1 << shiftDivider) + (csp_lowerLineMargin_VY_absVal + 1 >> 1)) / csp_lowerLineMargin_VY_absVal;
            int csp_upperLineMargin_VY_absVal = Math.Abs(csp_upperLineMargin_VY);
            int csp_upperLineMargin_VY_loc = ((1 << shiftDivider) + (csp_upperLineMargin_VY_absVal + 1 >> 1)) / csp_upperLineMargin_VY_absVal;

            //Debug        
            m_debugErrMessages = false;
            m_MarkSkinPixels = false;

            int csp_U_RectangleMid = 110;
            // bitShift is 0 at 8-bit precision, so these shifts leave the constants unchanged.
            m_U_RectangleMid = csp_U_RectangleMid << bitShift;                  //horizontal coordinate of rectangle's left side  [64; 176]    REC601: [110 (118 1080p)]
            int csp_V_RectangleMid = 154;
            m_V_RectangleMid = csp_V_RectangleMid << bitShift;                  //vertical coordinate of rectangle's left side    [124; 208]   REC601: [154 (189 1080p)]
            // Sine and cosine of the rotation scaled by 128; values of 128 or more would be read
            // as negative by the sign step further down.
            m_Angle_Sin = 101;
            m_Angle_Cos = 79;
            int csp_Sat_max = 31;
            m_Sat_max = csp_Sat_max << bitShift;                      //[0; 128]                                        REC601: [31 (37 1080p)]
            int csp_Hue_max = 14;
            m_Hue_max = csp_Hue_max << bitShift;                      //[0; 128]                                        REC601: [14 ( 9 1080p)]



            m_Y_Slope1 = csp_Y_Slope1;
            m_Y_Slope2 = csp_Y_Slope2;
            m_Y_Pnt1 = csp_U_RectangleLeftLimit;
            m_Y_Pnt2 = csp_U_RectangleRightLimit;
            m_Y_Pnt3 = csp_V_RectangleBottomLimit;
            m_Y_Pnt4 = csp_V_RectangleUpperLimit;
            // m_Margin 3 makes the soft box edge 8 levels wide: the weight is (max - distance) <<
            // 2 and reaches 31 about 8 levels inside.
            m_Margin = 3 + bitShift; // has to be >=0;         //!< margin around the rectangle        [0; u2i, val/255]      REC601: [3 (4 1080p)]
            int csp_DiamondDSat = 0;
            m_DiamondDSat = csp_DiamondDSat << bitShift;                        //offset between diamond center and rectangle center            REC601: [0]
            int csp_DiamondDHue = 0;
            m_DiamondDHue = csp_DiamondDHue << bitShift;                        //offset between diamond center and rectangle center            REC601: [0]
            m_DiamondDVAlpha = 100;                                           // [0, 128]
            int csp_DiamondTH = 35;
            m_DiamondTH = csp_DiamondTH << bitShift;                            //threshold defining diamond's margin           [0; 64]         REC601: [35]

            int csp_DiamondMargin = 4;
            // DiamondMargin 4 gives a fade band where the weight is (TH - distance) << 1.
            m_DiamondMargin = csp_DiamondMargin + bitShift;     //margin around the diamond, values used: {2, 3, 7}

            m_Use_VY_STD = true;
            m_noVY_points = 4;
            m_lowerLineMargin_VY = csp_lowerLineMargin_VY;
            m_upperLineMargin_VY = csp_lowerLineMargin_VY;
            m_lowerLineMargin_VY_Divider = csp_lowerLineMargin_VY_loc;
            m_upperLineMargin_VY_Divider = csp_upperLineMargin_VY_loc;

            //copying lines parameters to tables
            for (int i = 0; i < m_noVY_points; i++)
            {
                // Columns 0..2 become the start luma, V value and slope of each segment.
                m_VY_lowelLinePoints[i] = csp_linesPointsBiasesSlopes[i, 0]; //2^8
                m_VY_lowelLineBiases[i] = csp_linesPointsBiasesSlopes[i, 1]; //2^9
                m_VY_lowelLineSlopes[i] = csp_linesPointsBiasesSlopes[i, 2]; //2^13

                m_VY_upperLinePoints[i] = csp_linesPointsBiasesSlopesUpper[i, 0]; //2^8
                m_VY_upperLineBiases[i] = csp_linesPointsBiasesSlopesUpper[i, 1]; //2^9
                m_VY_upperLineSlopes[i] = csp_linesPointsBiasesSlopesUpper[i, 2]; //2^13
            }

            // Enables blending with the dark-skin tables; thresh 120 and margin 20 make luma below
            // 100 use dark tables only and above 140 normal tables only.
            m_treatDarkSkin = 1;
            int csp_skinTypes_thresh = 120;
            m_skinTypes_thresh = csp_skinTypes_thresh;
            int csp_skinTypes_margin = 20;
            m_skinTypes_margin = csp_skinTypes_margin;
            // 2^16 / 40 = 1638, so (maxBorder - Y) * divider spans 0..65520 across the 40-level
            // band.
            m_skinTypes_marginDivider = (1 << 16) / (csp_skinTypes_margin * 2);

            //R2 parameters
            //Sat Row 0 (Segment 0)
            m_Sat_pnt[0] = -csp_Sat_max << bitShift;
            // Default saturation curve: -31 -> -31, -11 -> 0, 31 -> 31, with slopes 397 (31/20 *
            // 256) and 189 (31/42 * 256) so the segments meet; segment 3 starts at 31 and only
            // covers the end point.
            m_Sat_bias[0] = -csp_Sat_max << (bitShift + 2);
            m_Sat_slp[0] = 397;


            // Sat Row 1 (Segment 1)
            int csp_Sat_1_pnt = -11;
            m_Sat_pnt[1] = csp_Sat_1_pnt << bitShift;
            int csp_Sat_1_bias = 0;
            m_Sat_bias[1] = csp_Sat_1_bias << bitShift;
            m_Sat_slp[1] = 189;

            // Sat Row 2 (Segment 2)
            int csp_Sat_2_pnt = 31;
            m_Sat_pnt[2] = csp_Sat_2_pnt << bitShift;
            int csp_Sat_2_bias = 124;
            m_Sat_bias[2] = csp_Sat_2_bias << bitShift;
            m_Sat_slp[2] = 256;

            // Sat Row 3 (Segment 3)
            int csp_Sat_3_pnt = 31;
            m_Sat_pnt[3] = csp_Sat_3_pnt << bitShift;
            int csp_Sat_3_bias = 124;
            m_Sat_bias[3] = csp_Sat_3_bias << bitShift;
            m_Sat_slp[3] = 256;

            // Hue Row 0 (Segment 0)
            m_Hue_pnt[0] = -csp_Hue_max << bitShift;
            // Default hue curve is the identity: every segment has slope 256 and a bias four times
            // its start point, e.g. 14 -> 56.
            m_Hue_bias[0] = -csp_Hue_max << (bitShift + 2);
            m_Hue_slp[0] = 256;


            // Hue Row 1 (Segment 1)
            int csp_Hue_1_pnt = 14;
            m_Hue_pnt[1] = csp_Hue_1_pnt << bitShift;
            int csp_Hue_1_bias = 56;
            m_Hue_bias[1] = csp_Hue_1_bias << bitShift;
            m_Hue_slp[1] = 256;

            // Hue Row 2 (Segment 2)
            int csp_Hue_2_pnt = 14;
            m_Hue_pnt[2] = csp_Hue_2_pnt << bitShift;
            int csp_Hue_2_bias = 56;
            m_Hue_bias[2] = csp_Hue_2_bias << bitShift;
            m_Hue_slp[2] = 256;

            //Hue Row 3 (Segment 3)
            int csp_Hue_3_pnt = 14;
            m_Hue_pnt[3] = csp_Hue_3_pnt << bitShift;
            int csp_Hue_3_bias = 56;
            m_Hue_bias[3] = csp_Hue_3_bias << bitShift;
            m_Hue_slp[3] = 256;



            // Sat Row 0 (Segment 0)
            m_Sat_pnt_Dark[0] = -csp_Sat_max << bitShift;
            // Dark-skin saturation curve: -31 -> -31, -5 -> 0, 31 -> 31, slopes 305 (31/26 * 256)
            // and 220 (31/36 * 256); the dark hue curve below is again the identity.
            m_Sat_bias_Dark[0] = -csp_Sat_max << (bitShift + 2);
            m_Sat_slp_Dark[0] = 305;


            // Sat Row 1 (Segment 1)
            int csp_Sat_1_pnt_Dark = -5;
            m_Sat_pnt_Dark[1] = csp_Sat_1_pnt_Dark << bitShift;
            int csp_Sat_1_bias_Dark = 0;
            m_Sat_bias_Dark[1] = csp_Sat_1_bias_Dark << bitShift;
            m_Sat_slp_Dark[1] = 220;


            // Sat Row 2 (Segment 2)
            int csp_Sat_2_pnt_Dark = 31;
            m_Sat_pnt_Dark[2] = csp_Sat_2_pnt_Dark << bitShift;
            int csp_Sat_2_bias_Dark = 124;
            m_Sat_bias_Dark[2] = csp_Sat_2_bias_Dark << bitShift;
            m_Sat_slp_Dark[2] = 256;


            // Sat Row 3 (Segment 3)
            int csp_Sat_3_pnt_Dark = 31;
            m_Sat_pnt_Dark[3] = csp_Sat_3_pnt_Dark << bitShift;
            int csp_Sat_3_bias_Dark = 124;
            m_Sat_bias_Dark[3] = csp_Sat_3_bias_Dark << bitShift;
            m_Sat_slp_Dark[3] = 256;

            // Hue Row 0 (Segment 0)
            m_Hue_pnt_Dark[0] = -csp_Hue_max << bitShift;
            m_Hue_bias_Dark[0] = -csp_Hue_max << (bitShift + 2);
            m_Hue_slp_Dark[0] = 256;


            // Hue Row 1 (Segment 1)
            int csp_Hue_1_pnt_Dark = 14;
            m_Hue_pnt_Dark[1] = csp_Hue_1_pnt_Dark << bitShift;
            int csp_Hue_1_bias_Dark = 56;
            m_Hue_bias_Dark[1] = csp_Hue_1_bias_Dark << bitShift;
            m_Hue_slp_Dark[1] = 256;


            // Hue Row 2 (Segment 2)
            int csp_Hue_2_pnt_Dark = 14;
            m_Hue_pnt_Dark[2] = csp_Hue_2_pnt_Dark << bitShift;
            int csp_Hue_2_bias_Dark = 56;
            m_Hue_bias_Dark[2] = csp_Hue_2_bias_Dark << bitShift;
            m_Hue_slp_Dark[2] = 256;


            // Hue Row 3 (Segment 3)
            int csp_Hue_3_pnt_Dark = 14;
            m_Hue_pnt_Dark[3] = csp_Hue_3_pnt_Dark << bitShift;
            int csp_Hue_3_bias_Dark = 56;
            m_Hue_bias_Dark[3] = csp_Hue_3_bias_Dark << bitShift;
            m_Hue_slp_Dark[3] = 256;



            //sin and cos
            int logNorm_SinCos = 7;
            int pointerPlusOne = logNorm_SinCos + 1;

            // 'If v >= 2^n then v -= 2^(n+1)' reads v as an (n+1)-bit two's complement number,
            // e.g. with n = 7 a stored 200 becomes -56; 101 and 79 stay positive.
            if (m_Angle_Sin >= (1 << logNorm_SinCos))
                m_Angle_Sin = m_Angle_Sin - (1 << pointerPlusOne);
            if (m_Angle_Cos >= (1 << logNorm_SinCos))
                m_Angle_Cos = m_Angle_Cos - (1 << pointerPlusOne);

            // step 2 - normalizing diamond parameters
            logNorm_SinCos = 6 + bitShift;
            pointerPlusOne = logNorm_SinCos + 1;

            // Diamond offsets are read as 7-bit signed values the same way.
            if (m_DiamondDSat >= (1 << logNorm_SinCos))
                m_DiamondDSat = m_DiamondDSat - (1 << pointerPlusOne);
            if (m_DiamondDHue >= (1 << logNorm_SinCos))
                m_DiamondDHue = m_DiamondDHue - (1 << pointerPlusOne);


            //lowerLineParams
            for (int i = 0; i < 4; i++)
            {
                // V line slopes are read as 11-bit signed values, so -5, 256 and -179 stay as they
                // are.
                logNorm_SinCos = 10;
                pointerPlusOne = logNorm_SinCos + 1;
                if (m_VY_lowelLineSlopes[i] >= (1 << logNorm_SinCos))
                    m_VY_lowelLineSlopes[i] = m_VY_lowelLineSlopes[i] - (1 << pointerPlusOne);

                if (m_VY_upperLineSlopes[i] >= (1 << logNorm_SinCos))
                    m_VY_upperLineSlopes[i] = m_VY_upperLineSlopes[i] - (1 << pointerPlusOne);
            }

            //Check CUI
            if (m_CUI_Score == 0)
            {
                // Score 0 keeps skin detection, so the map still gets weights, but turns chroma
                // correction off.
                m_Enable_STE = false;
            }
            else if (0 < m_CUI_Score && 4 > m_CUI_Score)
            {
                // Scores 1..3 squeeze the centre of the saturation axis: score 3 (sat1 = -6) maps
                // -31 -> -31, -6 -> -2, 6 -> 2, 31 -> 31; score 1 starts the squeeze at -2 (-2 ->
                // -2). Hue gets the fixed core -6 -> -2, 6 -> 2 with slopes 384, 85, 384.
                int sat1 = -6 + (3 - m_CUI_Score) * 2;

                //Sat Row 0 (Segment 0)
                //No changes

                // Sat Row 1 (Segment 1)
                m_Sat_pnt[1] = (-6 + (3 - m_CUI_Score) * 2) << bitShift;
                m_Sat_bias[1] = (-8) << bitShift;

                // Slopes are rise over run times 256 with +0.5 rounding, so the segments meet at
                // the breakpoints, e.g. score 3: 29/25 * 256 + 0.5 = 297.46 -> 297 and 4/12 * 256
                // + 0.5 = 85.83 -> 85.
                m_Sat_slp[0] = (int)(29.0f / (sat1 + 31) * 256f + 0.5);
                m_Sat_slp[1] = (int)(4.0f / (6 - sat1) * 256f + 0.5);
                m_Sat_slp[2] = 297;

                // Sat Row 2 (Segment 2)
                m_Sat_pnt[2] = 6 << bitShift;
                m_Sat_bias[2] = 8 << bitShift;
                m_Sat_slp[3] = 256;

                // Sat Row 3 (Segment 3)
                m_Sat_pnt[3] = 31 << bitShift;
                m_Sat_bias[3] = 124 << bitShift;

                //Hue Row 0 (Segment 0)
                //No changes

                //Hue Row 1 (Segment 1)
                m_Hue_pnt[1] = -6 << bitShift;
                m_Hue_bias[1] = (-8) << bitShift;
                m_Hue_slp[0] = 384;
                m_Hue_slp[1] = 85;
                m_Hue_slp[2] = 384;

                // Hue Row 2 (Segment 2)
                m_Hue_pnt[2] = 6 << bitShift;
                m_Hue_bias[2] = 8 << bitShift;
                m_Hue_slp[3] = 256;

                // Hue Row 3 (Segment 3)
                m_Hue_pnt[3] = 14 << bitShift;
                m_Hue_bias[3] = 56 << bitShift;

            }
            else if (3 < m_CUI_Score && 10 > m_CUI_Score)
            {

                // Scores 4..9 only move where the saturation axis maps to 0, at sat2 = -20 + (9 -
                // score) * 2: score 9 gives slopes 721 (31/11 * 256) and 156 (31/51 * 256), score
                // 4 gives -10 -> 0 with 378 and 194. Hue is reset to the identity.
                int sat2 = -20 + (9 - m_CUI_Score) * 2;

                //Sat Row 0 (Segment 0)
                //No changes
                // Sat Row 1 (Segment 1)
                m_Sat_pnt[1] = (-20 + (9 - m_CUI_Score) * 2) << bitShift;

                m_Sat_slp[0] = (int)(31.0f / (sat2 + 31) * 256f + 0.5);
                m_Sat_slp[1] = (int)(31.0f / (31 - sat2) * 256f + 0.5);
                m_Sat_slp[2] = 256;

                // Sat Row 2 (Segment 2)
                m_Sat_pnt[2] = 31 << bitShift;
                m_Sat_bias[2] = 124 << bitShift;

                // Sat Row 3 (Segment 3)
                m_Sat_pnt[3] = 31 << bitShift;
                m_Sat_bias[1] = 0;
                m_Sat_bias[2] = 124 << bitShift;
                m_Sat_bias[3] = 124 << bitShift;
                m_Sat_slp[3] = 256;

                // Hue Row 0 (Segment 0)
                // No changes
                // Hue Row 1 (Segment 1)
                m_Hue_pnt[1] = 14 << bitShift;
                m_Hue_bias[1] = 56 << bitShift;
                m_Hue_slp[0] = 256;
                m_Hue_slp[1] = 256;
                m_Hue_slp[2] = 256;

                // Hue Row 2 (Segment 2)
                m_Hue_pnt[2] = 14 << bitShift;
                m_Hue_bias[2] = 56 << bitShift;

                //Hue Row 3 (Segment 3)
                m_Hue_pnt[3] = 14 << bitShift;
                m_Hue_bias[3] = 56 << bitShift;
                m_Hue_slp[3] = 256;
            }

            // Re-reads breakpoints as 7-bit and biases as 10-bit signed values after the score
            // changes; segment 0 keeps its values.
            for (int i = 1; i <= 3; i++)
            {
                // step 2 - normalizing linear functions parameters
                logNorm_SinCos = 6 + bitShift;
                pointerPlusOne = logNorm_SinCos + 1;
                if (m_Sat_pnt[i] >= (1 << logNorm_SinCos))
                    m_Sat_pnt[i] = m_Sat_pnt[i] - (1 << pointerPlusOne);
                if (m_Hue_pnt[i] >= (1 << logNorm_SinCos))
                    m_Hue_pnt[i] = m_Hue_pnt[i] - (1 << pointerPlusOne);

                //Dark_skin
                if (m_Sat_pnt_Dark[i] >= (1 << logNorm_SinCos))
                    m_Sat_pnt_Dark[i] = m_Sat_pnt_Dark[i] - (1 << pointerPlusOne);

                if (m_Hue_pnt_Dark[i] >= (1 << logNorm_SinCos))
                    m_Hue_pnt_Dark[i] = m_Hue_pnt_Dark[i] - (1 << pointerPlusOne);

                logNorm_SinCos = 9 + bitShift;
                pointerPlusOne = logNorm_SinCos + 1;
                if (m_Sat_bias[i] >= (1 << logNorm_SinCos))
                    m_Sat_bias[i] = m_Sat_bias[i] - (1 << pointerPlusOne);
                if (m_Hue_bias[i] >= (1 << logNorm_SinCos))
                    m_Hue_bias[i] = m_Hue_bias[i] - (1 << pointerPlusOne);

                //Dark_skin
                if (m_Sat_bias_Dark[i] >= (1 << logNorm_SinCos))
                    m_Sat_bias_Dark[i] = m_Sat_bias_Dark[i] - (1 << pointerPlusOne);
                if (m_Hue_bias_Dark[i] >= (1 << logNorm_SinCos))
                    m_Hue_bias_Dark[i] = m_Hue_bias_Dark[i] - (1 << pointerPlusOne);
            }


        }

        //=====================================================================================
        private void Compute_2D_STD_UV()
        {
            // For each pixel inside the rotated skin box, finds a weight yEval in 0..31 as the
            // minimum of box edge, diamond, luma ramp and V line weights and stores it in the skin
            // map; with m_Enable_STE set, it also moves U and V toward the remapped chroma by
            // yEval / 32.
            int Y, U, V, u, v, temp1, yd, ud, vd;
            int Yc = 0;
            int Uc = 0;
            int Vc = 0;
            int newU, newV;
            int i, j;
            int bitShift = m_SrcBitPrec - 8;
            // With bitShift 0 no rounding offset is needed, and Yc, Uc, Vc equal Y, U, V limited
            // to 255 from above.
            int roundOffset = 0;
            if (bitShift > 0)
                roundOffset = 1 << (bitShift - 1);

            int satSamples, hueSamples, alpha_diamond, alpha_diamond_dark, yEval;
            int newU_diamond, newV_diamond, newU_diamond_dark, newV_diamond_dark, VY_DiamondAlpha;

            int logNorm_diamond = MediaUtils.MAX_BITS_VALUE(m_DiamondMargin);

            for (i = 0; i < m_Width; i++)
            {
                for (j = 0; j < m_Height; j++)
                {
                    Y = (int)m_DetailYUVOut[i, j].lY;
                    U = (int)m_DetailYUVOut[i, j].lU;
                    V = (int)m_DetailYUVOut[i, j].lV;

                    /*clipping in 8bit*/
                    if (bitShift >= 0)
                    {
                        Yc = (Y + roundOffset) >> bitShift;
                        Uc = (U + roundOffset) >> bitShift;
                        Vc = (V + roundOffset) >> bitShift;
                    }

                    if (Yc > 255)
                        Yc = 255;

                    if (Uc > 255)
                        Uc = 255;

                    if (Vc > 255)
                        Vc = 255;


                    /*u and v*/
                    u = U - m_U_RectangleMid;
                    // Chroma relative to the skin centre: a pixel with U = 110, V = 154 gives u =
                    // v = 0.
                    v = V - m_V_RectangleMid;

                    /*new U and new V (after rotate)*/
                    int newU_temp = u * m_Angle_Cos - v * m_Angle_Sin + 64 >> 7;
                    // Rotates (u, v) by the configured angle with sine and cosine in 1/128 units;
                    // +64 before >> 7 rounds to nearest.
                    int newV_temp = u * m_Angle_Sin + v * m_Angle_Cos + 64 >> 7;
                    int shiftTemp = m_SrcBitPrec - 1;
                    // Limited to a signed range of m_SrcBitPrec bits, -128..127 at 8 bits.
                    newU = MediaUtils.CLIP_VAL(newU_temp, -(1 << shiftTemp), (1 << shiftTemp) - 1);
                    newV = MediaUtils.CLIP_VAL(newV_temp, -(1 << shiftTemp), (1 << shiftTemp) - 1);

                    // Both axes are negated; the reverse step below negates again before rotating
                    // back.
                    newU = -newU;
                    newV = -newV;

                    // Distances from the centre along the saturation and hue axes, used for the
                    // box test.
                    satSamples = Math.Abs(newU);
                    hueSamples = Math.Abs(newV);

                    // Every pixel's map entry is first cleared, so pixels outside the box end with
                    // weight 0.
                    if (MediaSettingsTab.m_STE_dec != null)
                    {
                        MediaSettingsTab.m_STE_dec[i, j].lR = 0;
                    }
                    else if (WizardMediaImageEnhancement.m_STE_dec != null)
                    {
                        WizardMediaImageEnhancement.m_STE_dec[i, j].lR = 0;
                    }


                    alpha_diamond = 0;
                    alpha_diamond_dark = 0;
                    yEval = 0;

                    // Box test: only pixels within 31 levels along the saturation axis and 14
                    // along the hue axis are processed further; all others keep their chroma.
                    if ((satSamples <= m_Sat_max) && (hueSamples <= m_Hue_max))
                    {
                        // Edge weights grow with the distance inside the box, the second one using
                        // the hue distance; for m_Margin 3 the else branch applies, so a pixel 5
                        // levels inside on the saturation axis gets (31 - 26) << 2 = 20.
                        if (m_Margin >= 5)
                        {
                            int temp = 0;
                            if (m_Margin - 5 > 0)
                                temp = 1 << m_Margin - 5 - 1;
                            alpha_diamond = m_Sat_max - satSamples + temp >> m_Margin - 5;
                            alpha_diamond_dark = m_Hue_max - hueSamples + temp >> m_Margin - 5;

                        }
                        else
                        {  // m_Margin<5
                            int logNorm = 5 - m_Margin;
                            alpha_diamond = m_Sat_max - satSamples << logNorm;
                            alpha_diamond_dark = m_Hue_max - hueSamples << logNorm;
                        }
                        // Both edge weights are limited to 0..31, the common scale of all skin
                        // weights.
                        alpha_diamond = MediaUtils.CLIP_VAL(alpha_diamond, 0, 31);
                        alpha_diamond_dark = MediaUtils.CLIP_VAL(alpha_diamond_dark, 0, 31);

                        // ALpha VY value calculating is common for all skin colours
                        VY_DiamondAlpha = 31;
                        // Weighted L1 distance from the diamond centre, the hue term scaled by
                        // 100/64 with rounding; e.g. newU = 10, newV = 8 gives 10 + ((800 + 32) >>
                        // 6) = 23, below the threshold 35.
                        int difLoc = Math.Abs(newU - m_DiamondDSat) + ((((m_DiamondDVAlpha * Math.Abs(newV - m_DiamondDHue)) + (1 << 6 - 1)) >> 6));
                        // Outside the diamond the weight is 0, deep inside 31, and in between it
                        // fades with the distance to the threshold.
                        if (difLoc >= m_DiamondTH)
                            VY_DiamondAlpha = 0; // if outside Diamond: margin=0	
                        else if (difLoc < (m_DiamondTH - logNorm_diamond))
                            VY_DiamondAlpha = 31;   // if deeply inside Diamond: margin=1
                        else
                        {
                            if (m_DiamondMargin >= 5)
                            {
                                int temp = 0;
                                if (m_DiamondMargin - 5 > 0)
                                    temp = 1 << m_DiamondMargin - 5 - 1;
                                VY_DiamondAlpha = m_DiamondTH - difLoc + temp >> m_DiamondMargin - 5;

                            }
                            else
                            {
                                int logNorm = 5 - m_DiamondMargin;
                                // With DiamondMargin 4 the fade is (35 - distance) << 1, e.g.
                                // distance 30 gives 10.
                                VY_DiamondAlpha = m_DiamondTH - difLoc << logNorm;
                            }
                        }

                        VY_DiamondAlpha = MediaUtils.CLIP_VAL(VY_DiamondAlpha, 0, 31);

                        // Luma ramp: with points 46, 47, 254, 255, luma 47..253 gives 31, luma 254
                        // gives (255 - 254) * 31 >> 3 = 3, and luma up to 46 or at 255 gives 0.
                        if (Yc >= m_Y_Pnt1 && Yc < m_Y_Pnt2)
                        {
                            yd = (Yc - m_Y_Pnt1) * m_Y_Slope1 >> 3;            // >>3 

                        }
                        else if (Yc >= m_Y_Pnt2 && Yc < m_Y_Pnt3)
                        {
                            yd = 31;              // as we have maximum 31 points in sat and hue and 31 points for alpha VY - STD alpha is never above alpha suppression.
                        }
                        else if (Yc >= m_Y_Pnt3 && Yc < m_Y_Pnt4)
                        {
                            yd = (m_Y_Pnt4 - Yc) * m_Y_Slope2 >> 3;            // >>3 

                        }
                        else
                        {
                            yd = 0;
                        }

                        yd = MediaUtils.CLIP_VAL(yd, 0, 31);

                        // The final weight is the smallest of the four partial weights, so any one
                        // test can bring a pixel to 0.
                        int alpha_diamond_minimal = Math.Min(alpha_diamond, alpha_diamond_dark);
                        int VY_DiamondAlpha_minimal = Math.Min(VY_DiamondAlpha, yd);
                        yEval = Math.Min(alpha_diamond_minimal, VY_DiamondAlpha_minimal);

                        if (yEval > 31)
                            yEval = 31;
                        else if (yEval < 0)
                            yEval = 0;


                        // The lower and upper VY lines calculations**************//
                        if (m_Use_VY_STD)
                        {
                            // The V line weight is on a 0..255 scale; (w + 4) >> 3 brings it to
                            // 0..32, so a fully inside 255 becomes 32 and never lowers yEval.
                            temp1 = Compute_VY_STD_for_1pixel(Yc, Vc);
                            int temp11 = temp1 + (1 << 3 - 1) >> 3;
                            yEval = Math.Min(yEval, temp11);
                        }
                        //***************************************************//

                        if (MediaSettingsTab.m_STE_dec != null)
                        {
                            // The map gets the weight even when chroma correction is off, which is
                            // what skin-map-only mode uses.
                            MediaSettingsTab.m_STE_dec[i, j].lR = yEval;
                        }
                        else if (WizardMediaImageEnhancement.m_STE_dec != null)
                        {
                            WizardMediaImageEnhancement.m_STE_dec[i, j].lR = yEval;
                        }

                        if (m_Enable_STE == true)
                        {
                            alpha_diamond = 0;
                            // Adding the box half-widths turns newU in -31..31 and newV in -14..14
                            // into table indices 0..62 and 0..28, exactly the ranges
                            // CalcSingleTable fills.
                            int sat_max_loc = m_Sat_max;
                            int hue_max_loc = m_Hue_max;

                            /// This expansion algorithm takes the original coordinates,
                            /// displaces them to the center and expands them around the center.
                            int satSamples_modified = newU + sat_max_loc;
                            int hueSamples_modified = newV + hue_max_loc;

                            newU_diamond = m_SatTable[Math.Abs(satSamples_modified)];
                            newV_diamond = m_HueTable[Math.Abs(hueSamples_modified)];

                            if (m_treatDarkSkin == 1)
                            {
                                newU_diamond_dark = m_SatDarkTable[Math.Abs(satSamples_modified)];
                                newV_diamond_dark = m_HueDarkTable[Math.Abs(hueSamples_modified)];

                                // With thresh 120 and margin 20 the band is 100..140: darker
                                // pixels use only the dark-skin tables, brighter ones only the
                                // normal tables.
                                int minBorder = m_skinTypes_thresh - m_skinTypes_margin;
                                int maxBorder = m_skinTypes_thresh + m_skinTypes_margin;

                                if (Yc < minBorder)
                                {
                                    alpha_diamond = 255;
                                }
                                else if (Yc > maxBorder)
                                {
                                    alpha_diamond = 0;
                                }


                                if (minBorder <= Yc && Yc <= maxBorder)
                                {
                                    int logNorm_alphaDiamond = 16;
                                    // Linear fade across the band in 8 bits: luma 120 gives ((20 *
                                    // 1638) << 8 + 32768) >> 16 = 128, about half; luma 100 gives
                                    // 256, limited to 255.
                                    alpha_diamond = (maxBorder - Yc) * m_skinTypes_marginDivider << 8;
                                    alpha_diamond = (alpha_diamond + (1 << logNorm_alphaDiamond - 1)) >> logNorm_alphaDiamond;
                                    alpha_diamond = Math.Min(alpha_diamond, 255);
                                }


                                newU_diamond = MediaUtils.IP_AlphaBlendRound(newU_diamond_dark, newU_diamond, alpha_diamond, 8);// newU_dark * alpha + newU *(1-alpha)
                                newV_diamond = MediaUtils.IP_AlphaBlendRound(newV_diamond_dark, newV_diamond, alpha_diamond, 8);
                            }

                            int du = newU_diamond - newU;
                            int dv = newV_diamond - newV;

                            newU_diamond = newU + du;
                            newV_diamond = newV + dv;

                            ///Rotation to the original color format************////
                            newU_diamond = -newU_diamond;       //2^m_SrcBitPrec
                            newV_diamond = -newV_diamond;


                            // Inverse rotation (the transpose of the forward one) with rounding,
                            // then re-centring on the skin centre, gives the target U and V.
                            int rotatedU = newU_diamond * m_Angle_Cos + newV_diamond * m_Angle_Sin + 64 >> 7;
                            int rotatedV = -(newU_diamond * m_Angle_Sin) + newV_diamond * m_Angle_Cos + 64 >> 7;
                            u = rotatedU + m_U_RectangleMid;
                            v = rotatedV + m_V_RectangleMid;

                            int Z_U = (1 << m_SrcBitPrec) - 1;		//255
                            // Targets are limited to 0..255.
                            u = MediaUtils.CLIP_VAL(u, 0, Z_U);
                            v = MediaUtils.CLIP_VAL(v, 0, Z_U);

                            ud = u - U;
                            vd = v - V;

                            // Moves only part of the way to the target: the difference is scaled
                            // by yEval / 32 with rounding, e.g. a difference of 10 at weight 16
                            // gives (160 + 16) >> 5 = 5.
                            ud = ud * yEval + 16 >> 5;
                            vd = vd * yEval + 16 >> 5;

                            // The correction is added to the STDE buffer's chroma; only the upper
                            // limit is applied here.
                            m_StdeYUVOut[i, j].lU = Math.Min(m_StdeYUVOut[i, j].lU + ud, (long)Z_U);
                            m_StdeYUVOut[i, j].lV = Math.Min(m_StdeYUVOut[i, j].lV + vd, (long)Z_U);
                        }
                    }
                }
            }
        }
        //=====================================================================================
        private int Compute_VY_STD_for_1pixel(int Y, int V)
        {
            // Combines two one-sided tests, distance above the lower V line and distance below the
            // upper V line at this luma, each on a 0..255 scale; the smaller is the pixel's V line
            // weight.
            int yLoc = Y;								//on proc - 8bit
            // Brings V to the line tables' precision; with 8-bit samples the shift is 0.
            int vLoc = V << m_SrcBitPrec - 8;			//convert to right precision
            char upOrDown = 'u';
            int res_u, res_d;

            int retVal = 0;

            upOrDown = 'u'; //up
            UpORDownToLineWithDivider(m_yLineLowerTable, yLoc, vLoc, m_lowerLineMargin_VY_Divider, upOrDown, ref retVal);
            res_u = retVal;

            int retVal2 = 0;
            upOrDown = 'd'; //down
            UpORDownToLineWithDivider(m_yLineUpperTable, yLoc, vLoc, m_upperLineMargin_VY_Divider, upOrDown, ref retVal2);
            res_d = retVal2;

            return Math.Min(res_u, res_d);
        }

        //=====================================================================================
        private void UpORDownToLineWithDivider(int[] yLineTable, int xVal, int yVal, int marginDevider, char up_down, ref int res)
        {
            int maxPixelValue = MediaUtils.MAX_BITS_VALUE(8);
            if (xVal > maxPixelValue + 1)
                xVal = maxPixelValue; //maximum Y is 255


            res = 0;
            // Signed V distance to the line at this luma; lumas whose entry still holds the
            // +/-9999999 fill from CalcStdeTables give weight 0 in both directions.
            int temp = yVal - yLineTable[xVal];
            if (up_down == 'u')
            {

                if (temp > 0)
                {
                    // Distance times the rounded 2^16 / margin, shifted by 8, reaches 256 at the
                    // margin; with the lower divider 6554 a distance of 5 gives 32770 >> 8 = 128.
                    res = (temp * marginDevider) >> 8;
                }
            }
            else
            {
                if (temp < 0)
                {
                    res = (-temp * marginDevider) >> 8;
                }

            }
            // Capped at 255, the full-weight value.
            if (res > 255)
                res = 255;
        }
        //=====================================================================================
        /**************************************************************************************
        *  Description:Calculate table - P_STDE::t_Sat_table, P_STDE::t_Hue_table
        *  @param - pnt, uses parameters R1,R2,slp, bias - R2
        *  @return void, access to class members by ref
        **************************************************************************************/
        private void CalcSingleTable(int[] pnt, int[] slp, int[] bias, int[] table)
        {
            // Fills table[i] for i = 0 .. -2 * pnt[0] with the curve evaluated at i + pnt[0];
            // pnt[0] must be negative (the box edge) for anything beyond index 0 to be filled.
            int rowNum;
            // For pnt[0] = -31 this is 62, so inputs -31..31 map to indices 0..62.
            int lastIndex = 2 * (-pnt[0]);

            if (lastIndex >= MediaQuality.STE_TABLE_SIZE)
                lastIndex = MediaQuality.STE_TABLE_SIZE - 1;

            for (int i = 0; i <= lastIndex; i++)
            {
                int tempVal = i + pnt[0];

                // Segment choice needs pnt[1] <= pnt[2] <= pnt[3]; equal points just skip a
                // segment, as with pnt[2] = pnt[3] = 31.
                if (tempVal < pnt[1])
                    rowNum = 0;
                else if (tempVal < pnt[2])
                    rowNum = 1;
                else if (tempVal < pnt[3])
                    rowNum = 2;
                else
                    rowNum = 3;

                // Bias in quarter units << 6 becomes 1/256 units, the slope is per 256, and 128
                // rounds before >> 8; e.g. tempVal = -31 in segment 0 with bias -124 gives (-7936
                // + 128) >> 8 = -31.
                int temp = (bias[rowNum] << 6) + slp[rowNum] * (tempVal - pnt[rowNum]) +
     MediaQuality.HIST_SIZE;
                table[i] = temp >> 8;
            }
        }

        //=====================================================================================
        private void CalcStdeTables()
        {
            // The four chroma tables come first; the rest of the method builds the V line tables
            // from the segment lists.
            CalcSingleTable(m_Sat_pnt, m_Sat_slp, m_Sat_bias, m_SatTable);
            CalcSingleTable(m_Hue_pnt, m_Hue_slp, m_Hue_bias, m_HueTable);

            CalcSingleTable(m_Sat_pnt_Dark, m_Sat_slp_Dark, m_Sat_bias_Dark, m_SatDarkTable);
            CalcSingleTable(m_Hue_pnt_Dark, m_Hue_slp_Dark, m_Hue_bias_Dark, m_HueDarkTable);

            int logDivision_temp = 8;
            int logInternal = 8;
            int logDenum = 8;

            // 8 + 8 - 8 = 8, so line values are bias + ((Y - start) * slope + 128 >> 8), slopes
            // being in 1/256 units.
            int logrOfDiv = logInternal + logDenum - logDivision_temp;
            int roundOffset_Comput = 0;
            if (logrOfDiv > 0)
                roundOffset_Comput = 1 << (logrOfDiv - 1);

            int pix;

            for (pix = 0; pix < MediaQuality.HIST_SIZE * 2; pix++)
            {
                // Fill for lumas below the first breakpoint: a huge lower line and a hugely
                // negative upper line make both one-sided tests give 0, so luma below 46 gets
                // weight 0.
                m_yLineLowerTable[pix] = 9999999;
                m_yLineUpperTable[pix] = -9999999;
            }

            int[] VY_linePoints = new int[4];
            int[] VY_lineBias = new int[4];
            int[] VY_LineSlopes = new int[4];


            // These refer to the member arrays themselves; nothing is copied.
            VY_linePoints = m_VY_lowelLinePoints;
            VY_lineBias = m_VY_lowelLineBiases;
            VY_LineSlopes = m_VY_lowelLineSlopes;


            int Y, i;

            for (Y = 0; Y < MediaQuality.HIST_SIZE * 2; Y++)
            {
                for (i = 0; i < m_noVY_points; i++)
                {
                    // Picks the segment whose range holds Y; the i == last check stops the test
                    // from reading a fifth breakpoint.
                    if (Y >= VY_linePoints[i])
                    {
                        if ((i == m_noVY_points - 1) || ((Y >= VY_linePoints[i]) && (Y < VY_linePoints[i + 1])))
                        {
                            int bias = VY_lineBias[i];
                            // E.g. lower line segment 0 (start 46, V 133, slope -5) at Y = 100:
                            // (54 * -5 + 128) >> 8 = -1, giving 132.
                            int tempDiff = (Y - VY_linePoints[i]) * VY_LineSlopes[i];
                            int temp = tempDiff + roundOffset_Comput >> logrOfDiv;
                            int t0 = bias + temp;
                            t0 = MediaUtils.CLIP_VAL(t0, 0, 255);
                            m_yLineLowerTable[Y] = t0;

                            break;
                        }
                    }
                }
            }

            // Same construction for the upper line; its segments join at 163 (luma 66), 200 (luma
            // 150) and 140 (luma 236).
            VY_linePoints = m_VY_upperLinePoints;
            VY_lineBias = m_VY_upperLineBiases;
            VY_LineSlopes = m_VY_upperLineSlopes;

            for (Y = 0; Y < MediaQuality.HIST_SIZE * 2; Y++)
            {
                for (i = 0; i < m_noVY_points; i++)
                {
                    if (Y >= VY_linePoints[i])
                    {
                        if ((i == m_noVY_points - 1) || ((Y >= VY_linePoints[i]) && (Y < VY_linePoints[i + 1])))
                        {
                            int bias = VY_lineBias[i];
                            int tempDiff = (Y - VY_linePoints[i]) * VY_LineSlopes[i];
                            int temp = tempDiff + roundOffset_Comput >> logrOfDiv;

                            int t0 = bias + temp;
                            t0 = MediaUtils.CLIP_VAL(t0, 0, 255);
                            m_yLineUpperTable[Y] = t0;

                            break;
                        }
                    }
                }
            }

        }
        //=====================================================================================
        private void CalculateACE()
        {
            // Uses the bitmap size and 8-bit precision, like StdeInit; AceInit then resets every
            // curve and parameter.
            m_Height = Inbitmap.Height;
            m_Width = Inbitmap.Width;
            m_SrcBitPrec = 8;
            AceInit();
            // Five curve points: the fixed ends m_Y_min and m_Y_max plus three points from the
            // histogram.
            m_NoOfAcePoints = 5;

            // The brightness-only path builds the output curve from m_BrightYLut alone; the other
            // path measures the STDE image and builds the full curve.
            if ((1 == m_HW_ValidationMode) || (true == m_useBrightYLut_Only))
            {
                ApplyBrightnessYLut_Only();
            }
            else
            {
                CalcHistogram_andSkinInfo();
                Ace_SW_part();
                // ACE_LUT is a struct whose members are arrays, so this copy shares the x, y, slp
                // and bias arrays with m_AceLut; only Valid is separate.
                m_AceForWork = m_AceLut;
                ApplyAce();

                // Marks the frame's curve valid after it has been applied.
                m_AceLut.Valid = true;
            }
        }
        //=====================================================================================
        private void AceInit()
        {
            // Init allocates fresh arrays in each struct field and clears Valid, including for
            // m_PrevAceLut.
            m_AceLut.Init();
            m_AceForWork.Init();
            m_PrevAceLut.Init();
            m_AceLutSTD.Init();
            m_BrightYLut.Init();

            m_Enable_ACE = true;
            m_debugErrMessages = false;
            m_usePrevImageInfo = 0;			// No need in history usage (normal processing, no STD).

            m_useBrightYLut_Only = false;
            m_HW_ValidationMode = 0;

            m_FullImage = true;
            m_UseHistSamplePattern = false;
            // The histogram uses every second row and every pixel in it.
            m_RowSample = 2;
            m_PixSample = 1;

            m_X_Offset = 30;
            m_X_Length = 1200;
            m_Y_Offset = 30;
            m_Y_Length = 700;

            // Studio-range luma; values outside 16..235 are passed through by the curve.
            m_Y_min = 16;
            m_Y_max = 235;
            m_Alpha_low = 200;
            m_Alpha_high = HIST_SIZE;
            m_MaxPixels_In_Bin_SW = 25000;
            m_MaxInverseSlope = 175;
            m_HistoryAlpha = 64;

            // Percentiles 80, 145, 192 (of 256: about 31%, 57%, 75%) map to output lumas 35, 120,
            // 196; the dark set uses 120, 190, 204 (about 47%, 74%, 80%) mapped to 25, 90, 185.
            m_HistX[0] = 80;
            m_HistX[1] = 145;
            m_HistX[2] = 192;

            m_HistY[0] = 35;
            m_HistY[1] = 120;
            m_HistY[2] = 196;

            m_HistDarkX[0] = 120;
            m_HistDarkX[1] = 190;
            m_HistDarkX[2] = 204;

            m_HistDarkY[0] = 25;
            m_HistDarkY[1] = 90;
            m_HistDarkY[2] = 185;

            // CalcBrightFactor parameters: average 35 as the dark threshold and a gain of 255/64
            // per level above it.
            m_BlendDarkFactorThresh = 35;
            m_BlendDarkFactorSlope = 255;

            m_StdEnable = false;
            m_skinTreatmentStrength = 255;

            // Weight 26 of 31 counts a pixel as skin; a skin share from 0 to 32/256 ramps the skin
            // correction from none to full.
            m_StdThresh = 26;
            m_skinRelativeAreaThresh1 = 0;
            m_skinRelativeAreaThresh2 = 32;

            m_BrightYLutEnable = true;

            // Brightness breakpoints in 8-bit units; the unused trailing entries are zero.
            int[] BrightYLut_x = { 50, 80, 255, 0, 0, 0, 0, 0, 0, 0, 0 };
            int[] BrightYLut_y = { 53, 80, 255, 0, 0, 0, 0, 0, 0, 0, 0 };
            int[] BrightYLut_slp = { 1085, 922, 1024, 0, 0, 0, 0, 0, 0, 0, 0 };

            int m;
            int t_index;
            int shiftVal = 2;
            // Breakpoints are stored in 10 bits (<< 2) at indices 1..11, and index 0 is the black
            // point m_Y_min, giving x = 64, 200, 320, 1020 and y = 64, 212, 320, 1020, then zeros.
            for (m = 1; m < MediaQuality.BRIGHT_YLUT_POINTS_MAX; m++)
            {
                t_index = m - 1;
                m_BrightYLut.x[m] = BrightYLut_x[t_index] << shiftVal;
            }

            m_BrightYLut.x[0] = m_Y_min << shiftVal;
            for (int i = 1; i < MediaQuality.BRIGHT_YLUT_POINTS_MAX; i++)
            {
                t_index = i - 1;
                m_BrightYLut.y[i] = BrightYLut_y[t_index] << shiftVal;
                // bias mirrors y for the segment starts; the last slot is left at 0.
                if (i < (MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1))
                {
                    m_BrightYLut.bias[i] = m_BrightYLut.y[i];
                }
            }
            m_BrightYLut.y[0] = m_Y_min << shiftVal;
            m_BrightYLut.bias[0] = m_Y_min << shiftVal;

            // Slopes are in 1/1024 units; both brightness users recompute them from the points
            // unless m_HW_ValidationMode is non-zero.
            for (int i = 0; i < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1; i++)
            {
                m_BrightYLut.slp[i] = BrightYLut_slp[i];
            }

        }
        //=====================================================================================
        private void ApplyAce()
        {
            // The lookup table must be built from m_AceForWork before it is applied to the pixels.
            CalcOutLut();
            ApplyOutLut();
        }
        //=====================================================================================

        private void CalcHistogram_andSkinInfo()
        {
            // Counts the luma histogram of the STDE output over the sampled area and, when skin
            // treatment is on, the skin pixel count and skin luma range from the skin map.
            int XMin, XMax, YMin, YMax;
            if (m_FullImage)
            {
                XMin = YMin = 0;
                XMax = m_Width - 1;
                YMax = m_Height - 1;
            }
            else
            {
                XMin = m_X_Offset;
                YMin = m_Y_Offset;
                XMax = Math.Min(m_Width - 1, XMin + m_X_Length - 1);
                YMax = Math.Min(m_Height - 1, YMin + m_Y_Length - 1);
            }

            // Bins stop counting at 262143.
            int maxPixelsPerBin = (1 << MAX_BIN_SIZE_BITS) - 1;
            // At 8 bits the bin index is (Y + 1) >> 1, so bin b holds lumas 2b - 1 and 2b; skin
            // extremes use Y << 2, a 10-bit value, to match the curve's 10-bit points.
            int bitShiftInY = m_SrcBitPrec - 7;
            int bitShiftMin = m_SrcBitPrec - 10;

            //reset skin statistics
            m_YminSkin = (1 << m_SrcBitPrec) - 1;
            m_YmaxSkin = 0;
            m_skinPixels = 0;
            int k = 0;
            m_HistNumPixels = 0;
            Array.Clear(m_Histogram, 0, m_Histogram.Length);
            m_HistAverage = 0;

            // i is the column and j the row, matching the [x, y] buffer layout.
            for (int j = YMin; j <= YMax; j += m_RowSample)
            {
                for (int i = XMin + k; i <= XMax; i += m_PixSample)
                {
                    int Y_temp = (int)m_StdeYUVOut[i, j].lY;
                    int Y;

                    if (bitShiftMin > 0)
                    {
                        int temp1 = 1 << bitShiftMin - 1;
                        Y_temp = (int)m_StdeYUVOut[i, j].lY + temp1 >> bitShiftMin;
                    }
                    else if (bitShiftMin < 0)
                    {
                        Y_temp = (int)m_StdeYUVOut[i, j].lY << -bitShiftMin;
                    }

                    int roundOffset = 1 << bitShiftInY - 1;
                    int Ychroma0 = (int)m_StdeYUVOut[i, j].lY + roundOffset >> bitShiftInY;
                    Y = MediaUtils.CLIP_VAL(Ychroma0, 0, 127);

                    if (m_Histogram[Y] < maxPixelsPerBin)
                    {
                        m_Histogram[Y]++;
                    }

                    int val_temp = 0;
                    if (MediaSettingsTab.m_STE_dec != null)
                    {
                        // With m_StdEnable false the weight is taken as 0, so no pixel counts as
                        // skin.
                        val_temp = (m_StdEnable == true) ? (int)MediaSettingsTab.m_STE_dec[i, j].lR : 0;
                    }
                    else if (WizardMediaImageEnhancement.m_STE_dec != null)
                    {
                        val_temp = (m_StdEnable == true) ? (int)WizardMediaImageEnhancement.m_STE_dec[i, j].lR : 0;
                    }

                    if (val_temp >= m_StdThresh)
                    {
                        m_skinPixels++;
                        if (Y_temp < m_YminSkin)
                            m_YminSkin = Y_temp;
                        if (Y_temp > m_YmaxSkin)
                            m_YmaxSkin = Y_temp;
                    }
                }
                if (m_UseHistSamplePattern)
                {
                    k++;
                    if (k >= m_PixSample)
                        k = 0;
                }
            }

            // Divides every bin by 4; AnalyzeHist_andSkinInfo multiplies by 4 again, so the net
            // effect drops each count's two low bits.
            for (int i = 0; i < MediaQuality.HIST_SIZE; i++)
            {
                m_Histogram[i] = m_Histogram[i] >> 2;
            }


        }
        //=====================================================================================
        private void CalcOutLut()
        {
            // Turns the 10-bit curve in m_AceForWork into an 8-bit luma lookup table, filling
            // every luma between two breakpoints from the left point and the segment slope.
            int[] p_Xvals = new int[5];
            int[] p_Yvals = new int[5];
            int[] p_Slopes = new int[4];

            // -2 at 8 bits, so 10-bit points are brought down with (v + 2) >> 2.
            int bitShiftVal = m_SrcBitPrec - 10;
            int max_val = (1 << m_SrcBitPrec) - 1;

            CopyAceLut_to_XYVals(m_AceForWork, p_Xvals, p_Yvals, p_Slopes);

            for (int t_index = 0; t_index < 4; t_index++)
            {
                int left_Xval = 0;
                int right_Xval = 0;
                if (bitShiftVal >= 0)
                {
                    left_Xval = p_Xvals[t_index] << bitShiftVal;
                    right_Xval = p_Xvals[t_index + 1] << bitShiftVal;
                }
                else
                {
                    int bitShiftVal2 = -bitShiftVal;
                    int roundOffsetVal = 1 << bitShiftVal2 - 1;

                    left_Xval = p_Xvals[t_index] + roundOffsetVal >> bitShiftVal2;
                    right_Xval = p_Xvals[t_index + 1] + roundOffsetVal >> bitShiftVal2;
                }

                // Both ends of each segment are filled, so a shared breakpoint is written twice
                // and the later segment's value stands.
                for (int i = left_Xval; i <= right_Xval; i++)
                {
                    int x0 = p_Xvals[t_index];
                    int y0 = p_Yvals[t_index];

                    if (bitShiftVal >= 0)
                    {
                        x0 <<= bitShiftVal;
                        y0 <<= bitShiftVal;
                    }
                    else
                    {
                        int bitShiftVal2 = -bitShiftVal;
                        int roundOffsetVal = 1 << bitShiftVal2 - 1;
                        x0 = x0 + roundOffsetVal >> bitShiftVal2;
                        y0 = y0 + roundOffsetVal >> bitShiftVal2;
                    }

                    // Slope in 1/1024 units with rounding; e.g. left point (16, 16), slope 1536
                    // and luma 30 give (1536 * 14 + 512) >> 10 = 21, so 37.
                    int temp_val = p_Slopes[t_index] * (i - x0) + (1 << (10 - 1)) >> 10;
                    m_OutLut[i] = temp_val;
                    m_OutLut[i] += y0;
                    if (m_OutLut[i] < 0)
                        m_OutLut[i] = 0;
                    else if (m_OutLut[i] > max_val)
                        m_OutLut[i] = max_val;
                }
            }
        }
        //=====================================================================================
        private void ApplyOutLut()
        {
            // Remaps only luma strictly between m_Y_min and m_Y_max; 16, 235 and anything outside
            // pass through, and U, V in the ACE buffer stay as copied from STDE.
            int bitShift = m_SrcBitPrec - 8;
            int minPixVal = m_Y_min << bitShift;
            int maxPixVal = m_Y_max << bitShift;

            for (int i = 0; i < m_Width; i++)
            {
                for (int j = 0; j < m_Height; j++)
                {
                    int t0 = (int)m_StdeYUVOut[i, j].lY;
                    if ((t0 > minPixVal) && (t0 < maxPixVal))
                        m_AceYUVOut[i, j].lY = m_OutLut[t0];
                    else
                        m_AceYUVOut[i, j].lY = t0;
                }
            }

        }

        //=====================================================================================

        private void ApplyBrightnessYLut_Only()
        {
            // Builds the output lookup table from the brightness curve alone, then applies it to
            // the STDE luma the same way ApplyOutLut does.
            int i;

            if (m_HW_ValidationMode == 0)
            {  //!< for HW validation brightness LUT would not include slope calculation
                for (i = 0; i < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1; i++)
                {
                    // Slope per segment from point differences; segments whose x does not
                    // increase, such as the zero-filled tail, get slope 0.
                    int x0 = m_BrightYLut.x[i + 1] - m_BrightYLut.x[i];    // x - range
                    int y_temp = m_BrightYLut.y[i + 1] - m_BrightYLut.y[i];    // m_AceOut - range

                    int slp_temp = 0;
                    if (x0 > 0)
                    {
                        slp_temp = MediaUtils.IP_Division10bit(y_temp, x0, 10);
                    }

                    m_BrightYLut.slp[i] = slp_temp;
                }
            }

            int bitShiftVal = m_SrcBitPrec - 10;
            int bitShiftVal2 = m_SrcBitPrec - 8;
            int max_val = (1 << m_SrcBitPrec) - 1;

            for (int t_index = 0; t_index < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1; t_index++)
            {
                int left_Xval = m_BrightYLut.x[t_index];
                int left_Yval = m_BrightYLut.y[t_index];
                int right_Xval = m_BrightYLut.x[t_index + 1];
                if (bitShiftVal >= 0)
                {
                    left_Xval <<= bitShiftVal;
                    left_Yval <<= bitShiftVal;
                    right_Xval <<= bitShiftVal;
                }
                else
                {
                    // 10-bit points are reduced to 8 bits with (v + 2) >> 2.
                    int roundOffsetVal = 1 << -bitShiftVal - 1;

                    left_Xval = left_Xval + roundOffsetVal >> -bitShiftVal;
                    left_Yval = left_Yval + roundOffsetVal >> -bitShiftVal;
                    right_Xval = right_Xval + roundOffsetVal >> -bitShiftVal;
                }

                int temp_slp = m_BrightYLut.slp[t_index];

                // The right end is excluded here, unlike CalcOutLut; tail segments whose right
                // point is not past the left fill nothing.
                for (int k = left_Xval; k < right_Xval; k++)
                {
                    /// LUT slopes are not always positive. We operate with unsigned values but should make sure not to
                    /// create a negative output value. 
                    long temp1 = temp_slp * (k - left_Xval);
                    int temp = (int)temp1 + (1 << (10 - 1)) >> 10;
                    m_OutLut[k] = left_Yval + temp;

                    m_OutLut[k] = MediaUtils.CLIP_VAL(m_OutLut[k], 0, max_val);
                }
            }

            int minPixVal = m_Y_min << bitShiftVal2;
            int maxPixVal = m_Y_max << bitShiftVal2;

            for (int j = 0; j < m_Height; j++)
            {
                for (int k = 0; k < m_Width; k++)
                {
                    int t0 = (int)m_StdeYUVOut[j, k].lY;
                    if ((t0 > minPixVal) && (t0 < maxPixVal))
                        m_AceYUVOut[j, k].lY = m_OutLut[t0];
                    else
                    {
                        m_AceYUVOut[j, k].lY = t0;
                    }
                }
            }
        }

        //=====================================================================================
        private void Ace_SW_part()
        {
            // Analysis works on a copy, so m_Histogram keeps the counting pass result.
            try
            {
                m_Histogram.CopyTo(m_HistForAnalysis, 0);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Exception" + e);
            }

            // The analysis sets the pixel total, average and bright factor that the point search
            // and blends below read.
            AnalyzeHist_andSkinInfo(m_HistForAnalysis);

            // Two point sets are found, one with normal and one with dark image parameters, and
            // then blended by brightness.
            FindHistogramPoint(m_HistForAnalysis, m_HistX, m_HistY, m_HistPnt, m_DestPnt);
            FindHistogramPoint(m_HistForAnalysis, m_HistDarkX, m_HistDarkY, m_HistDarkPnt, m_DestDarkPnt);

            BlendDark_WithNonDark_HistPoints();
            // CorrectSlopes works on 8-bit points and must run before CreateAce_PWLF, which turns
            // them into the 10-bit curve the later steps expect.
            CorrectSlopes();
            CreateAce_PWLF();
            if (m_StdEnable)
            {
                CorectBySTD();
            }



            // The brightness curve is applied to the ACE output values, then the result is blended
            // with the previous frame's curve.
            if (m_BrightYLutEnable)
            {
                UseBrightnessYLut_withAce();
            }
            AlphaBlendWithHistory_10bit();
        }
        //=====================================================================================
        private void AnalyzeHist_andSkinInfo(int[] histogram)
        {
            //extract params
            int x_lo = 0;
            // Recomputes the measured area the same way CalcHistogram_andSkinInfo does, for the
            // skin share.
            int x_hi = 0;
            int y_lo = 0;
            int y_hi = 0;

            if (m_FullImage)
            {
                x_lo = y_lo = 0;
                x_hi = m_Width - 1;
                y_hi = m_Height - 1;
            }
            else
            {
                x_lo = m_X_Offset;
                y_lo = m_Y_Offset;
                x_hi = Math.Min(m_Width - 1, x_lo + m_X_Length - 1);
                y_hi = Math.Min(m_Height - 1, y_lo + m_Y_Length - 1);
            }

            for (int i = 0; i < HIST_SIZE; ++i)// multiply by 4, and threshold
            {
                // Undoes the division by 4 and caps each bin at m_MaxPixels_In_Bin_SW.
                histogram[i] <<= 2;
                if (histogram[i] > m_MaxPixels_In_Bin_SW)
                {
                    histogram[i] = m_MaxPixels_In_Bin_SW;
                }
            }
            m_HistNumPixels = 0;
            //
            int temp_low1 = 0;
            int temp_low2 = 0;
            //-------------------------------------------------
            // Calculate histogram average and number of pixels.
            //-------------------------------------------------
            int temp_low3 = 0;
            int i_temp_low = 0;
            // Weights bin i by 2i, its 8-bit luma; e.g. all N pixels in bin 60 give (120N + N/2 +
            // N/2) / N = 121.
            for (i_temp_low = 0; i_temp_low < HIST_SIZE; i_temp_low = i_temp_low + 1)
            {
                temp_low3 = histogram[i_temp_low];
                temp_low1 = temp_low1 + temp_low3;
                temp_low2 = temp_low2 + 2 * i_temp_low * temp_low3;
                m_HistNumPixels = m_HistNumPixels + temp_low3;
            }
            temp_low2 = temp_low2 + (m_HistNumPixels >> 1);
            // An empty histogram leaves m_HistAverage at 0, as set by the counting pass.
            if (temp_low1 != 0)
                m_HistAverage = (temp_low2 + (temp_low1 >> 1)) / temp_low1;


            int temp_low_8 = 0;

            //-------------------------------------------------
            // Calculate Skin relative area.
            //-------------------------------------------------
            temp_low_8 = (x_hi - x_lo + 1) * (y_hi - y_lo + 1);
            // The area is divided by the sampling step product (2 here) to estimate the number of
            // sampled pixels.
            if (m_RowSample * m_PixSample > 1)
            {
                temp_low_8 = temp_low_8 / (m_RowSample * m_PixSample);
            }
            int temp_low_9 = 0;
            if (temp_low_8 > 0)
            {
                // Skin share in 1/256 units with rounding: a 640x480 image samples 153600 pixels,
                // and 15360 skin pixels give 26.
                temp_low_9 = (m_skinPixels * 256 + (temp_low_8 >> 1)) / temp_low_8;
            }
            m_skinRelativeArea = temp_low_9;

            // Calc Bright image factor
            CalcBrightFactor();

            m_ImageStdInfo.YminSkin = m_YminSkin;
            m_ImageStdInfo.YmaxSkin = m_YmaxSkin;
            m_ImageStdInfo.skinRelativeArea = m_skinRelativeArea;
            m_ImageStdInfo.brightImageFactor = m_brightImageFactor;

        }
        //=====================================================================================
        private void FindHistogramPoint(int[] histogram, int[] histX, int[] histY,
                     int[] histPnt, int[] destPnt)
        {
            // For each inner point, finds the bin where the cumulative count first exceeds histX /
            // 256 of all pixels, possibly moving one bin based on half-bin estimates, and turns it
            // into an 8-bit luma.
            int f_target = 0;

            histPnt[0] = m_Y_min;
            histPnt[m_NoOfAcePoints - 1] = m_Y_max;

            for (int i = 1; i < m_NoOfAcePoints - 1; ++i)
            {
                // Threshold with rounding: e.g. 10000 pixels and histX 80 give (800000 + 128) >> 8
                // = 3125.
                int thresh = (m_HistNumPixels * histX[i - 1] + (HIST_SIZE)) >> 8;
                int accum_hist = 0;
                int prev_accum_hist = 0;
                for (int j = 0; j < HIST_SIZE; ++j)
                {
                    int hist_j = histogram[j];
                    accum_hist += hist_j;
                    int temp_val;
                    if (accum_hist > thresh)
                    {
                        int f_target_down, f_target_exact, f_target_up;
                        int diff_down, diff_exact, diff_up;
                        int min_diff;
                        // Sub-bin calculation
                        temp_val = histogram[0] >> 1;
                        f_target_down = 0;
                        f_target_up = 0;
                        // Half-way cumulative counts of the previous, current and next bins are
                        // compared with the threshold to pick among those bins.
                        f_target_exact = prev_accum_hist + (histogram[j] >> 1);  //calculating threshold point at the middle of bin
                        if (j > 0)
                        {
                            temp_val = prev_accum_hist - (histogram[j - 1] >> 1);
                        }
                        if (j < HIST_SIZE - 1)
                        {
                            f_target_up = prev_accum_hist + histogram[j] + (histogram[j + 1] >> 1);
                        }
                        diff_down = thresh - temp_val;
                        diff_exact = Math.Abs(thresh - f_target_exact);
                        diff_up = f_target_up - thresh;
                        min_diff = 0;
                        f_target = j;
                        if ((diff_down >= 0) && (diff_up >= 0))
                        {
                            if (diff_down < diff_exact)
                            {
                                min_diff = diff_down;
                                f_target = j - 1;
                            }
                            if (diff_up < min_diff)
                            {
                                f_target = j + 1;
                            }
                        }

                        break; // we have found desired point 
                    }
                    prev_accum_hist = accum_hist;
                }

                // Bin index to 8-bit luma as 2f + 1 (bin 40 gives 81), then clamped to the end
                // points 16..235.
                histPnt[i] = 2 * f_target + 1;

                if (histPnt[i] < histPnt[0])
                {
                    histPnt[i] = histPnt[0];
                }

                if (histPnt[i] > histPnt[m_NoOfAcePoints - 1])
                {
                    histPnt[i] = histPnt[m_NoOfAcePoints - 1];
                }
            }
            // Forces the points to be non-decreasing, so every curve segment has a non-negative
            // width.
            for (int i = 0; i < m_NoOfAcePoints - 2; ++i)
            {
                if (histPnt[i + 1] < histPnt[i])
                {
                    histPnt[i + 1] = histPnt[i];
                }
            }
            // Outputs are fixed: ends at 16 and 235, inner targets from histY.
            destPnt[0] = m_Y_min;
            destPnt[m_NoOfAcePoints - 1] = m_Y_max;
            destPnt[1] = histY[0];
            destPnt[2] = histY[1];
            destPnt[3] = histY[2];
        }
        //=====================================================================================
        private void CalcBrightFactor()
        {
            int brightImageFactor = 0;

            if (m_HistAverage < m_BlendDarkFactorThresh) //35
                brightImageFactor = 0;
            else
            {
                // E.g. average 45 gives (10 * 255) >> 6 = 39; averages of 99 or more reach 255.
                brightImageFactor = (m_HistAverage - m_BlendDarkFactorThresh) * m_BlendDarkFactorSlope >> 6;		// last shift is shift by 6 
                brightImageFactor = Math.Min(brightImageFactor, 255);
            }

            m_brightImageFactor = brightImageFactor;
        }
        //=====================================================================================
        private void BlendDark_WithNonDark_HistPoints()
        {
            int alpha_temp = m_brightImageFactor; // 8bit - 0 - black image, 255 - bright image

            for (int i = 1; i <= 3; i++)
            {
                // The bright factor weights the normal set, 255 keeping nearly all of it and 0
                // using the dark set; only inner points are blended because the ends are equal in
                // both.
                m_DestPnt[i] = MediaUtils.IP_AlphaBlendRound(m_DestPnt[i], m_DestDarkPnt[i], alpha_temp, 8);
                m_HistPnt[i] = MediaUtils.IP_AlphaBlendRound(m_HistPnt[i], m_HistDarkPnt[i], alpha_temp, 8);
            }
        }
        //=====================================================================================
        private void CorrectSlopes()
        {
            // Adjusts the input widths of the four curve segments so no segment's output-to-input
            // ratio exceeds 256 / m_MaxInverseSlope, taking the needed width from segments with
            // spare width in proportion to their surplus.
            int i;
            int[] DistToFillSlp = new int[5];
            int[] HistSlps = new int[5];
            int[] DistTransform = new int[5];
            int[] SlopeOfAdoption = new int[5];

            int int_maxInverseSlope = m_MaxInverseSlope;

            int distToFill_sum = 0;
            int surplus_sum = 0;

            for (i = 1; i <= 4; i++)
            {
                HistSlps[i] = m_HistPnt[i] - m_HistPnt[i - 1];

                // Needed widening: output width times 175/256 minus input width; e.g. output
                // 16..35 (19 levels) with input width 20 gives 13 - 20 = -7, a surplus of 7.
                DistToFillSlp[i] = ((m_DestPnt[i] - m_DestPnt[i - 1]) * int_maxInverseSlope + HIST_SIZE >> 8) - HistSlps[i];
                //if distance to fill is 0, slope of adoption stays same as hist slope
                SlopeOfAdoption[i] = HistSlps[i];
                DistTransform[i] = 0; // default - 0 means nothing to change

                if (DistToFillSlp[i] > 0)             // to give slope
                {
                    distToFill_sum = distToFill_sum + DistToFillSlp[i];

                    // A widened segment gets exactly the minimum width.
                    SlopeOfAdoption[i] = HistSlps[i] + DistToFillSlp[i];
                }
                else                              // to take from slope
                {
                    surplus_sum = surplus_sum + -DistToFillSlp[i];

                    DistTransform[i] = 1;     //1- TAKE,0-GIVE
                }
            }

            for (i = 1; i <= 3; i++)
            {
                if (DistTransform[i] == 1)
                {
                    // Share of each surplus to give up: total need over total surplus with 10
                    // fractional bits, kept below 1.0.
                    int t_temp = MediaUtils.IP_Division10bit(distToFill_sum, surplus_sum, 10);
                    if (t_temp > (1 << 10) - 1)
                        t_temp = (1 << 10) - 1;
                    // DistToFillSlp is negative here, so the width shrinks by its rounded share.
                    SlopeOfAdoption[i] = HistSlps[i] + ((DistToFillSlp[i] * t_temp + (1 << (10 - 1))) >> 10);
                }
                // Points are rebuilt cumulatively from point 0; the last segment is not rebuilt,
                // so point 4 stays at 235.
                m_HistPnt[i] = m_HistPnt[i - 1] + SlopeOfAdoption[i];
                if (m_HistPnt[i] > 255)
                    m_HistPnt[i] = 255;

            }
        }
        //=====================================================================================

        private void CreateAce_PWLF()
        {
            // Create Ace LUT
            int alpha = m_brightImageFactor;
            // Strength of the move toward the targets: bright factor 255 gives about m_Alpha_high
            // (128, half way) and 0 gives m_Alpha_low (200, about 78%).
            int alpha_temp = MediaUtils.IP_AlphaBlendRound(m_Alpha_high, m_Alpha_low, alpha, 8);
            int i;
            for (i = 1; i < m_NoOfAcePoints - 1; i++)
            {
                int hist_i = m_HistPnt[i]; // histogram
                m_AceLut.x[i - 1] = m_HistPnt[i];
                // Each output blends the target with the identity value hist_i.
                int temp = MediaUtils.IP_AlphaBlendRound(m_DestPnt[i], hist_i, alpha_temp, 8);
                m_AceLut.y[i - 1] = temp;
            }
            int[] Xvals = new int[5];
            int[] Yvals = new int[5];
            int[] Slopes = new int[4];

            // Only the inner points are used; the ends are then set to 16 and 235 in the same
            // 8-bit units as the inner points.
            CopyAceLut_to_XYVals(m_AceLut, Xvals, Yvals, Slopes);

            Xvals[0] = m_Y_min;
            Yvals[0] = m_Y_min;
            Xvals[m_NoOfAcePoints - 1] = m_Y_max;
            Yvals[m_NoOfAcePoints - 1] = m_Y_max;

            for (i = 0; i < m_NoOfAcePoints - 1; i++)
            {
                int slp_temp = 0;
                int x0 = Xvals[i + 1] - Xvals[i];// difx;
                int y_temp = Yvals[i + 1] - Yvals[i];// dify;

                if (x0 > 0)
                {
                    // Slope in 1/1024 units, capped at 2047, just under 2.0.
                    slp_temp = MediaUtils.IP_Division10bit(y_temp, x0, 10);
                }

                m_AceLut.slp[i] = Math.Min(slp_temp, (1 << 11) - 1);
                // Bias in 10-bit units; the slope has no unit.
                m_AceLut.bias[i] = Yvals[i] << 2;
            }

            // Inner points are promoted to 10 bits last, after the slopes were taken in 8-bit
            // units; later steps treat m_AceLut as 10-bit.
            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                m_AceLut.x[i] = (m_AceLut.x[i] << 2);
                m_AceLut.y[i] = (m_AceLut.y[i] << 2);
            }
        }
        //=====================================================================================

        private void AlphaBlendWithHistory()
        {
            // Blends the three inner points with the previous curve after reducing its 10-bit
            // values to 8 bits with rounding; does nothing unless that curve is valid and five
            // points are used.
            if (!m_PrevAceLut.Valid || m_NoOfAcePoints != 5)
                return;
            for (int i = 0; i < 3; i++)
            {
                int x0 = m_PrevAceLut.x[i] + 2 >> 2; //4
                int y0 = m_PrevAceLut.y[i] + 2 >> 2;

                m_AceLut.x[i] = MediaUtils.IP_AlphaBlendRound(m_AceLut.x[i], x0, m_HistoryAlpha, 8);
                m_AceLut.y[i] = MediaUtils.IP_AlphaBlendRound(m_AceLut.y[i], y0, m_HistoryAlpha, 8);

            }

        }
        //=====================================================================================

        private void AlphaBlendWithHistory_10bit()
        {
            // Both curves are already 10-bit here, so points are blended directly with weight
            // m_HistoryAlpha / 256.
            if (!m_PrevAceLut.Valid || m_NoOfAcePoints != 5)
                return;
            for (int i = 0; i < 3; i++)
            {
                int x0 = m_PrevAceLut.x[i];
                int y0 = m_PrevAceLut.y[i];

                m_AceLut.x[i] = MediaUtils.IP_AlphaBlendRound(m_AceLut.x[i], x0, m_HistoryAlpha, 8);
                m_AceLut.y[i] = MediaUtils.IP_AlphaBlendRound(m_AceLut.y[i], y0, m_HistoryAlpha, 8);
            }

        }
        //=====================================================================================

        private void CopyAceLut_to_XYVals(ACE_LUT AceLut, int[] XVals, int[] YVals, int[] Slopes)
        {
            // Expands a curve into five points and four slopes, the ends fixed at m_Y_min and
            // m_Y_max in 10-bit units (64 and 940).
            int i;
            YVals[0] = XVals[0] = m_Y_min << 2; //promote values to 10 bit
            YVals[m_NoOfAcePoints - 1] = XVals[m_NoOfAcePoints - 1] = m_Y_max << 2; //promote values to 10 bit

            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                XVals[i + 1] = AceLut.x[i];
                YVals[i + 1] = AceLut.y[i];
            }

            for (i = 0; i < m_NoOfAcePoints - 1; i++)
            {
                Slopes[i] = AceLut.slp[i];
            }
        }
        //=====================================================================================
        private int Find_Y_MinMax_Indices(int[] XVals, ref int ind_Ymin, ref int ind_Ymax)
        {
            // Find Y_min and Y_max indices
            int Y_min_found;
            // The segment holding a value is the index before the first point whose x exceeds it;
            // the method returns 1 if either skin extreme lies below point 0 or at or beyond point
            // 4.
            Y_min_found = 0;
            int Y_max_found;
            Y_max_found = 0;
            int exceptionDetected = 0;
            int i;
            for (i = 0; i < m_NoOfAcePoints; i++)
            {
                if (m_YminSkin < XVals[i] && Y_min_found == 0)
                {
                    ind_Ymin = i - 1;
                    Y_min_found = 1;
                }

                if (m_YmaxSkin < XVals[i] && Y_max_found == 0)
                {
                    ind_Ymax = i - 1;
                    Y_max_found = 1;
                }
            }
            if (ind_Ymin < 0 || ind_Ymin > m_NoOfAcePoints - 2)
            {
                exceptionDetected = 1;
                return exceptionDetected;
            }

            if ((ind_Ymax < 0) || (ind_Ymax > m_NoOfAcePoints - 2))
            {
                exceptionDetected = 1;
                return exceptionDetected;
            }
            return exceptionDetected;
        }
        //=====================================================================================
        private void CopyAceLut_to_AceLut(ref ACE_LUT AceLutSrc, ref ACE_LUT AceLutDest)
        {
            // Copies element values into the destination's existing arrays, so the two curves stay
            // independent afterwards; Valid is not copied.
            int i;
            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                AceLutDest.x[i] = AceLutSrc.x[i];
                AceLutDest.y[i] = AceLutSrc.y[i];
            }

            for (i = 0; i < m_NoOfAcePoints - 1; i++)
            {
                AceLutDest.slp[i] = AceLutSrc.slp[i];
                AceLutDest.bias[i] = AceLutSrc.bias[i];
            }
        }
        //=====================================================================================

        private void Find_Y_of_Yin(int skinLuma, int Y_ind, int[] XVals, int[] YVals, ref int Y_of_Yin_Skin)
        {
            // Evaluates the curve at skinLuma on segment Y_ind using a slope recomputed from the
            // two points; a zero-width segment returns its left y.
            int Yin_Ind = Y_ind;
            int Yin_Xval = 0;
            int Yin_Yval = 0;
            if (Yin_Ind < m_NoOfAcePoints - 1)
            {
                Yin_Xval = XVals[Yin_Ind + 1] - XVals[Yin_Ind];
                Yin_Yval = YVals[Yin_Ind + 1] - YVals[Yin_Ind];
            }

            Y_of_Yin_Skin = 0;
            if (Yin_Xval > 0)
            {
                int Yin_slp = MediaUtils.IP_Division10bit(Yin_Yval, Yin_Xval, 10);

                // E.g. a segment starting at (200, 220) with slope 1434 gives, for luma 300, 220 +
                // ((1434 * 100 + 512) >> 10) = 360.
                int t_temp = Yin_slp * (skinLuma - XVals[Yin_Ind]) + (1 << 10 - 1) >> 10;

                Y_of_Yin_Skin = YVals[Yin_Ind] + t_temp;
                return;
            }
            else
            {
                Y_of_Yin_Skin = YVals[Yin_Ind];
            }
        }
        //=====================================================================================

        private void Update_XYVals(int[] XVals, int[] YVals, int ind_Ymin, int ind_Ymax, int Ylut_of_YminSkin, int Ylut_of_YmaxSkin)
        {
            // Moves points onto the skin luma extremes: for adjacent segments the point after
            // ind_Ymin takes the low extreme and the next inner point the high one; further apart,
            // the point after ind_Ymin takes the low extreme and the points up to ind_Ymax the
            // high one.
            if (ind_Ymax == ind_Ymin + 1)
            {
                XVals[ind_Ymin + 1] = m_YminSkin;
                YVals[ind_Ymin + 1] = Ylut_of_YminSkin;
                // The guard keeps the written index among the inner points; the ends stay fixed.
                if (ind_Ymax + 1 <= m_NoOfAcePoints - 2 - 1)
                {
                    XVals[ind_Ymax + 1] = m_YmaxSkin;
                    YVals[ind_Ymax + 1] = Ylut_of_YmaxSkin;
                }
            }
            if (ind_Ymax >= ind_Ymin + 2)
            {
                XVals[ind_Ymin + 1] = m_YminSkin;
                YVals[ind_Ymin + 1] = Ylut_of_YminSkin;
                if (ind_Ymax <= m_NoOfAcePoints - 2)
                {
                    XVals[ind_Ymax] = m_YmaxSkin;
                    YVals[ind_Ymax] = Ylut_of_YmaxSkin;
                }

                for (int i = ind_Ymin + 2; i <= ind_Ymax - 1; i++)
                {
                    XVals[i] = m_YmaxSkin;
                    YVals[i] = Ylut_of_YmaxSkin;
                }
            }
        }
        //=====================================================================================

        private void CopyXYVals_to_AceLut(int[] XVals, int[] YVals, int[] Slopes, ref ACE_LUT AceLutDest)
        {
            // Writes inner points back and recomputes every slope from the points; bias here is y
            // itself, in the points' units (10-bit for the callers).
            int i;
            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                AceLutDest.x[i] = XVals[i + 1];
                AceLutDest.y[i] = YVals[i + 1];
            }

            for (i = 0; i < m_NoOfAcePoints - 1; i++)
            {
                int slp_temp = 0;
                int x0 = XVals[i + 1] - XVals[i];
                int y_temp = YVals[i + 1] - YVals[i];

                if (x0 > 0)
                {
                    slp_temp = MediaUtils.IP_Division10bit(y_temp, x0, 10);
                }

                AceLutDest.slp[i] = slp_temp;
                AceLutDest.bias[i] = YVals[i];


                Slopes[i] = slp_temp;
            }
        }
        //=====================================================================================
        private void CorectBySTD()
        {

            // Restores the skin statistics saved by the analysis.
            m_YminSkin = m_ImageStdInfo.YminSkin;
            m_YmaxSkin = m_ImageStdInfo.YmaxSkin;
            m_skinRelativeArea = m_ImageStdInfo.skinRelativeArea;
            m_brightImageFactor = m_ImageStdInfo.brightImageFactor;

            if (m_skinRelativeArea <= 0) //after validate time m_skinRelativeArea can be -1
            {
                return;
            }

            int[] Xvals = new int[5];
            int[] Yvals = new int[5];
            int[] Slopes = new int[4];

            // Works on the curve expanded to five 10-bit points.
            CopyAceLut_to_XYVals(m_AceLut, Xvals, Yvals, Slopes);

            int ind_Ymin = -1;
            int ind_Ymax = -1;


            int exceptionDetected = Find_Y_MinMax_Indices(Xvals, ref ind_Ymin, ref ind_Ymax);

            if (exceptionDetected != 0) return;

            // if BW picture - exit
            if (ind_Ymax == ind_Ymin)   return;

            // save original LUT so that Yin_LUT optimization can be made from the original slopes
            CopyAceLut_to_AceLut(ref m_AceLut, ref m_AceLutSTD);

            // Curve values at the skin extremes; Update_XYVals moves points there and
            // CopyXYVals_to_AceLut stores the result, with new slopes, in m_AceLutSTD.
            int Ylut_of_YminSkin = 0;
            int Ylut_of_YmaxSkin = 0;
            Find_Y_of_Yin(m_YminSkin, ind_Ymin, Xvals, Yvals, ref Ylut_of_YminSkin);
            Find_Y_of_Yin(m_YmaxSkin, ind_Ymax, Xvals, Yvals, ref Ylut_of_YmaxSkin);


            Update_XYVals(Xvals, Yvals, ind_Ymin, ind_Ymax, Ylut_of_YminSkin, Ylut_of_YmaxSkin);
            CopyXYVals_to_AceLut(Xvals, Yvals, Slopes, ref m_AceLutSTD);

            int norm = 0;
            // norm comes from IP_Division10bit(256, range, 8) when the skin share range exceeds 25
            // and is fixed at 2560 otherwise.
            int inv_denom = m_skinRelativeAreaThresh2 - m_skinRelativeAreaThresh1;
            if (inv_denom > 25)
                norm = MediaUtils.IP_Division10bit(256, inv_denom, 8);
            else
                norm = 10 * 256;

            // Effect scaled to 0..255 with rounding; zero skin share gives 0.
            int dynamicEffect = (m_skinRelativeArea - m_skinRelativeAreaThresh1) * norm + (1 << 8 - 1) >> 8;

            dynamicEffect = Math.Min(dynamicEffect, 255);
            dynamicEffect = Math.Max(dynamicEffect, 0);

            int i;
            int XAceLut;
            int ind_lin_pnt;
            int j;
            int Y_ypnt_lin;
            int segStartX;
            int segStartY;

            for (i = 0; i < m_NoOfAcePoints - 2; i++)   // to correct m_AceLut _y_1, _y_2, _y_3
            {
                XAceLut = m_AceLut.x[i];
                ind_lin_pnt = -1;
                // Finds which segment of the modified points holds each original inner x.
                for (j = 0; j < m_NoOfAcePoints - 1; j++)
                {
                    if (Xvals[j] <= XAceLut && XAceLut < Xvals[j + 1])
                        ind_lin_pnt = j;
                }
                Y_ypnt_lin = -1;        // simple init!
                if (0 <= ind_lin_pnt && ind_lin_pnt <= m_NoOfAcePoints - 2)
                {
                    segStartX = m_AceLutSTD.x[ind_lin_pnt - 1];
                    segStartY = m_AceLutSTD.y[ind_lin_pnt - 1];
                    int slp_temp = Slopes[ind_lin_pnt];
                    int temp = slp_temp * (XAceLut - segStartX) + (1 << 10 - 1) >> 10;

                    Y_ypnt_lin = segStartY + temp;
                }
                else
                {
                    return;
                }

                // Correction weight is bright factor times skin effect times treatment strength,
                // each out of 256; e.g. 128, 255 and 255 give 128.
                int Y_STD_temp = m_brightImageFactor * dynamicEffect + (1 << 8 - 1) >> 8;

                Y_STD_temp = Y_STD_temp * m_skinTreatmentStrength + (1 << 8 - 1) >> 8;
                // Blends the STD curve value at this x with the original y by that weight.
                Yvals[i + 1] = MediaUtils.IP_AlphaBlendRound(Y_ypnt_lin, m_AceLut.y[i], Y_STD_temp, 8);
            }

            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                Xvals[i + 1] = m_AceLut.x[i];
            }

            CopyXYVals_to_AceLut(Xvals, Yvals, Slopes, ref m_AceLut);

            int Y_STD_temp_for = m_brightImageFactor * dynamicEffect + (1 << 8 - 1) >> 8;

            Y_STD_temp_for = Y_STD_temp_for * m_skinTreatmentStrength + (1 << 8 - 1) >> 8;

            // A second blend with the same weight pulls each y toward its own x, the identity, so
            // bright images with much skin get a weaker contrast change.
            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                int x0 = Xvals[i + 1];
                int y0 = Yvals[i + 1];
                Yvals[i + 1] = MediaUtils.IP_AlphaBlendRound(x0, y0, Y_STD_temp_for, 8);
            }
            CopyXYVals_to_AceLut(Xvals, Yvals, Slopes, ref m_AceLut);


        }
        //=====================================================================================
        private void UseBrightnessYLut_withAce()
        {
            // Passes each inner output value of the ACE curve through the brightness curve; if any
            // value falls outside the brightness segments the method returns and m_AceLut keeps
            // its previous points.
            int i;

            if (m_HW_ValidationMode == 0)
            { //!< for HW validation brightness LUT would not include slope calculation
                for (i = 0; i < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1; i++)
                {
                    int x0 = m_BrightYLut.x[i + 1] - m_BrightYLut.x[i];    // x - range
                    int y_temp = m_BrightYLut.y[i + 1] - m_BrightYLut.y[i];    // m_AceOut - range

                    int slp_temp = 0;
                    if (x0 > 0)
                    {
                        slp_temp = MediaUtils.IP_Division10bit(y_temp, x0, 10);
                    }

                    m_BrightYLut.slp[i] = slp_temp;
                }
            }

            int[] Xvals = new int[5];
            int[] Yvals = new int[5];
            int[] Slopes = new int[4];

            CopyAceLut_to_XYVals(m_AceLut, Xvals, Yvals, Slopes);

            for (i = 0; i < m_NoOfAcePoints - 2; i++)
            {
                int t_index = -1;
                int yvalue = m_AceLut.y[i];
                int j;
                for (j = 0; j < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1; j++)
                {
                    // With breakpoints 64, 200, 320, 1020 and zeros after them, only values
                    // 64..1019 find a segment.
                    if (m_BrightYLut.x[j] <= yvalue && yvalue < m_BrightYLut.x[j + 1])
                        t_index = j;
                }

                int yvalue2 = -1;

                if ((0 <= t_index) && (t_index < MediaQuality.BRIGHT_YLUT_POINTS_MAX - 1))
                {
                    int xx_l = m_BrightYLut.x[t_index];
                    int yy_l = m_BrightYLut.bias[t_index];
                    int slp1 = m_BrightYLut.slp[t_index];
                    // E.g. y = 200 starts segment 1 and maps to its bias 212; the segment from 320
                    // to 1020 has output equal to input at both ends.
                    int l_val = slp1 * (yvalue - xx_l) + (1 << 10 - 1) >> 10;
                    yvalue2 = yy_l + l_val;

                }
                else
                {
                    return;
                }
                Yvals[i + 1] = yvalue2;
            }

            CopyXYVals_to_AceLut(Xvals, Yvals, Slopes, ref m_AceLut);
        }

        //=====================================================================================
        private void CalculateSharpnessYUV()
        {
            // Adds a high-pass term to the denoised luma, scaled by the slider strength and a
            // Sobel-selected gain and divided by local contrast, writing the detail buffer with U
            // and V copied across.
            int y;
            int x;

            int tempVar;
            int tempVar_1;

            //tuning params for sharpness
            int thr1 = 8; //thr1_s
            int thr2 = 1; //thr2_s
            float tmp1 = 7; //tmp1_s
            float tmp2 = 1; //tmp2_s
            float tmp3 = 2; //tmp3_s

            int absTopSum;
            int min;
            int max1;

            double ctrb = 0.0;
            float scale;

            double rangeNew = 0.0;
            double rangeOld = 0.0;
            double offset = 0.0;

            // rangeOld and rangeNew are equal on both sides, so the ratio is 1. Above default, the
            // strength is fDefault plus the offset; below default, it is fDefault plus a negative
            // offset.
            if (m_videoQuality.sdSharpness.fValue > m_videoQuality.sdSharpness.fDefault)
            {
                rangeNew = m_videoQuality.sdSharpness.fMax - m_videoQuality.sdSharpness.fDefault;
                rangeOld = m_videoQuality.sdSharpness.fMax - m_videoQuality.sdSharpness.fDefault;
                offset = m_videoQuality.sdSharpness.fValue - m_videoQuality.sdSharpness.fDefault;
                ctrb = m_videoQuality.sdSharpness.fDefault + offset * (rangeOld / rangeNew);
            }
            else if (m_videoQuality.sdSharpness.fValue == m_videoQuality.sdSharpness.fDefault)
            {
                ctrb = m_videoQuality.sdSharpness.fDefault;
            }
            else if (m_videoQuality.sdSharpness.fValue < m_videoQuality.sdSharpness.fDefault)
            {
                rangeNew = m_videoQuality.sdSharpness.fDefault - m_videoQuality.sdSharpness.fMin;
                rangeOld = m_videoQuality.sdSharpness.fDefault - m_videoQuality.sdSharpness.fMin;
                offset = m_videoQuality.sdSharpness.fValue - m_videoQuality.sdSharpness.fDefault;
                ctrb = m_videoQuality.sdSharpness.fDefault + offset * (rangeOld / rangeNew);
            }

            // y walks columns and x rows, matching the [x, y] layout through the -1 offsets.
            for (y = 1; y <= video_width; y++)
            {
                for (x = 1; x < video_height; x++)
                {
                    tempVar = (int)m_DetailSobelValues[y - 1, x - 1].lY;
                    scale = tmp2;
                    if (tempVar > thr1)
                    {         /// scale =  select tmp1 else if ts > thr2   then tmp3 else tmp2
                        scale = tmp1;
                    }
                    else if (tempVar > thr2)
                    {
                        scale = tmp3;
                    }

                    tempVar_1 = sharpen5x5(y - 1, x - 1);

                    min = min3x3(y - 1, x - 1);

                    max1 = max3x3(y - 1, x - 1);

                    // Boost = scale * strength * high-pass / (128 * (8 + local max - min)); e.g.
                    // scale 7, strength 50, high-pass 80 and range 20 give 28000 / 3584 = 7, so
                    // strong local contrast damps the boost.
                    absTopSum = (int)((scale * ctrb * tempVar_1) / (HIST_SIZE * (8 + (max1 - min))));
                    tempVar = (int)m_DenoiseYUVOut[y - 1, x - 1].lY + absTopSum;
                    tempVar = Math.Max(tempVar, 0);
                    tempVar = Math.Min(tempVar, 255);

                    tempVar_1 = tempVar;

                    m_DetailYUVOut[y - 1, x - 1].lY = tempVar_1;
                    m_DetailYUVOut[y - 1, x - 1].lU = m_DenoiseYUVOut[y - 1, x - 1].lU;
                    m_DetailYUVOut[y - 1, x - 1].lV = m_DenoiseYUVOut[y - 1, x - 1].lV;

                }
            }
        }
        //=====================================================================================
        private void CalculateSobelValues()
        {
            //this function uses margin processing to calculate the Sobel of the luminance of the input image
            // input: m_DenoiseYUVOut
            // output: m_DetailSobelValues

            int x;
            int y;

            int xt;
            int yt;

            int sobelF;

            int Y_xy0;
            int Y_xy1, Y_xy2;
            int Y_xy3, Y_xy4;
            int Y_xy5, Y_xy6, Y_xy7;

            int TrueX, TrueY;

            // Positions start at 1, so row 0 and column 0 of m_DetailSobelValues keep their
            // initial values; TruePix replicates edge pixels for neighbours past the far edges.
            y = 1;
            for (; y < video_height; y++)
            {
                x = 1;
                for (; x < video_width; x++)
                {
                    TruePix(x - 1, y - 1, out TrueX, out TrueY);
                    Y_xy0 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY; //Y at position x-1,y-1
                    TruePix(x, y - 1, out TrueX, out TrueY);
                    Y_xy1 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;  //Y at position    x,y-1
                    TruePix(x + 1, y - 1, out TrueX, out TrueY);
                    Y_xy2 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY; //Y at position x+1,y-1
                    TruePix(x - 1, y, out TrueX, out TrueY);
                    Y_xy3 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;  //Y at position x-1,  y
                    TruePix(x + 1, y, out TrueX, out TrueY);
                    Y_xy4 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;  //Y at position x+1,  y
                    TruePix(x - 1, y + 1, out TrueX, out TrueY);
                    Y_xy5 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY; //Y at position x-1,y+1
                    TruePix(x, y + 1, out TrueX, out TrueY);
                    Y_xy6 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY; //Y at position   x,y+1
                    TruePix(x + 1, y + 1, out TrueX, out TrueY);
                    Y_xy7 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY; //Y at position x+1,y+1

                    // calculate Sobel value    
                    xt = (Y_xy2 - Y_xy0) + 2 * (Y_xy4 - Y_xy3) - Y_xy5 + Y_xy7;
                    yt = Y_xy0 + 2 * (Y_xy1 - Y_xy6) + Y_xy2 - Y_xy5 - Y_xy7;

                    // The sum of absolute responses divided by 8.
                    sobelF = (System.Math.Abs(xt) + System.Math.Abs(yt)) >> 3;

                    m_DetailSobelValues[x, y].lY = sobelF;
                }
            }
        }
        //=====================================================================================
        private int sharpen5x5(int currentX, int currentY)
        {
            //this function uses the denoised luminance in order to create a sharpened version of the image

            int TrueX = 0;
            // Samples at distance 2 on a 3x3 grid; eight times the centre minus the eight others
            // is 0 on flat areas.
            int TrueY = 0;
            TruePix(currentX - 2, currentY - 2, out TrueX, out TrueY); ;
            int temporarY1 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX, currentY - 2, out TrueX, out TrueY);
            int temporarY2 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX + 2, currentY - 2, out TrueX, out TrueY);
            int temporarY3 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;

            TruePix(currentX - 2, currentY, out TrueX, out TrueY);
            int temporarY4 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX, currentY, out TrueX, out TrueY);
            int temporarY5 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;

            TruePix(currentX + 2, currentY, out TrueX, out TrueY);
            int temporarY6 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX - 2, currentY + 2, out TrueX, out TrueY);
            int temporarY7 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX, currentY + 2, out TrueX, out TrueY);
            int temporarY8 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
            TruePix(currentX + 2, currentY + 2, out TrueX, out TrueY);
            int temporarY9 = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;


            return (-temporarY1) + (-temporarY2) + (-temporarY3) + (-temporarY4) + (8 * temporarY5) + (-temporarY6) +
                    (-temporarY7) + (-temporarY8) + (-temporarY9);
        }

        //=====================================================================================
        private int min3x3(int currentX, int currentY)
        {
            // Smallest denoised luma in the edge-clamped 3x3 neighbourhood; with max3x3 it gives
            // the local range that damps sharpening.
            int minVal = Int32.MaxValue;
            int tempVari = 0;

            int TrueX = 0;
            int TrueY = 0;
            for (int j1 = -1; j1 < 2; j1++)
            {
                for (int k1 = -1; k1 < 2; k1++)
                {
                    TruePix(currentX + j1, currentY + k1, out TrueX, out TrueY);
                    tempVari = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
                    if (tempVari < minVal)
                    {
                        minVal = tempVari;
                    }
                }
            }

            return minVal;
        }
        //=====================================================================================
        private int max3x3(int currentX, int currentY)
        {
            int maxVal = 0;
            int tempVari = 0;

            int TrueX = 0;
            int TrueY = 0;
            for (int j1 = -1; j1 < 2; j1++)
            {
                for (int k1 = -1; k1 < 2; k1++)
                {
                    TruePix(currentX + j1, currentY + k1, out TrueX, out TrueY);
                    tempVari = (int)m_DenoiseYUVOut[TrueX, TrueY].lY;
                    if (tempVari > maxVal)
                    {
                        maxVal = tempVari;
                    }
                }
            }

            return maxVal;
        }
        //=====================================================================================
        //    Creating a pseudo-margin for the purpose of sharpening the edges of the image    //  
        private bool TruePix(int X, int Y, out int TrueX, out int TrueY)
        {
            // Clamps a coordinate to the nearest image pixel (edge replication) and returns true
            // when clamping happened.
            bool Fake = true;
            int width = video_width;
            int high = video_height;

            if (X < 0 && Y < 0)
            { TrueX = 0; TrueY = 0; } //  0.0
            else if (0 <= X && X < width && Y < 0)
            { TrueX = X; TrueY = 0; }//  x.0
            else if (width <= X && Y < 0)
            { TrueX = width - 1; TrueY = 0; } // M.0
            else if (X < 0 && 0 <= Y && Y < high)
            { TrueX = 0; TrueY = Y; } //  0.y
            else if (0 <= X && X < width && 0 <= Y && Y < high)
            { TrueX = X; TrueY = Y; Fake = false; }// x.y
            else if (width <= X && 0 <= Y && Y < high)
            { TrueX = width - 1; TrueY = Y; } //M.y
            else if (X < 0 && high <= Y)
            { TrueX = 0; TrueY = high - 1; } // 0.N
            else if (0 <= X && X < width && high <= Y)
            { TrueX = X; TrueY = high - 1; } //x.N
            else
            { TrueX = width - 1; TrueY = high - 1; } //M.N
            return Fake;
        }
        //=====================================================================================
        private uint DENOISE_FACTOR_CONVERSION(uint x, uint low, uint high)
        {
            // Unsigned arithmetic: low + x * (high - low) / 64.
            return low + ((x * (high - low)) / (NoiseFactorMax));
        }

        private void CalculateDenoiseYUV()
        {
            // Runs only when noise reduction is enabled with a non-zero luma strength; otherwise
            // the denoise buffer keeps the input.
            UInt16 width = (UInt16)video_width;
            UInt16 height = (UInt16)video_height;
            //nr
            if ((true == m_videoQuality.cbNoiseReduction.bEnabled)
                && (0 != m_videoQuality.sdDenoiseLuma.fValue))
            {
                uint factor = (uint)m_videoQuality.sdDenoiseLuma.fValue;
                // Threshold in luma levels (slider 64 gives 32), kept at least 1 so the centre
                // sample always passes the test in SpatialDenoiseFieldBased.
                int noiseFactor = (int)DENOISE_FACTOR_CONVERSION(factor, 0, 32);
                if (noiseFactor < 1)
                {
                    noiseFactor = 1;
                }

                UInt16 i, j;
                Int64 temp;

                for (i = 1; i <= width; i++)
                {
                    for (j = 1; j < height; j++)
                    {
                        // Writes back into the buffer being read, so later pixels see already
                        // filtered values for neighbours visited earlier in the scan.
                        temp = SpatialDenoiseFieldBased(i - 1, j - 1, noiseFactor);
                        m_DenoiseYUVOut[i - 1, j - 1].lY = temp;
                    }
                }
            }
        }

        private Int64 SpatialDenoiseFieldBased(int inX, int inY, int inGaussian_THR)
        {
            // Averages those of nine samples (rows two apart, columns one apart, edge-clamped)
            // whose luma differs from the centre by less than the threshold; the centre always
            // qualifies, so the count is at least 1.
            Int64 sum = 0;
            Int64 tempVal1 = 0;
            Int64 tempVal2 = 0;

            Int64 middleVal = m_DenoiseYUVOut[inX, inY].lY;						// The reference value in the center
            int tempX = 0;
            int tempY = 0;

            for (int j = -2; j <= 2; j = j + 2)
            {
                for (int k = -1; k <= 1; k++)
                {
                    TruePix(inX + k, inY + j, out tempX, out tempY);
                    tempVal2 = m_DenoiseYUVOut[tempX, tempY].lY;
                    if (Math.Abs(tempVal2 - middleVal) < inGaussian_THR)
                    {
                        sum += tempVal2;							// sum+val
                        tempVal1++;							// counter
                    }
                }
            }

            // Adding half the count before dividing rounds: e.g. samples 100, 102, 104 give (306 +
            // 1) / 3 = 102.
            sum += (tempVal1 / 2);						// In-order to round when making the division
            sum /= tempVal1;

            return sum;
        }
        //=====================================================================================
        public struct ACE_LUT
        {
            /// <summary>
            /// Valid marks a curve that has been applied; x and y hold the three inner points and
            /// slp and bias the four segments, and the arrays exist only after Init.
            /// </summary>
            public bool Valid;
            public int[] x;
            public int[] y;
            public int[] slp;
            public int[] bias;

            public void Init()
            {
                Valid = false;
                x = new int[3];
                y = new int[3];
                slp = new int[4];
                bias = new int[4];
            }
        }
        //=====================================================================================
        public struct BRIGHT_LUT
        {
            /// <summary>
            /// Brightness curve with up to 12 points; Init allocates all four arrays at full size.
            /// </summary>
            public int[] x;
            public int[] y;
            public int[] slp;
            public int[] bias;

            public void Init()
            {
                x = new int[BRIGHT_YLUT_POINTS_MAX];
                y = new int[BRIGHT_YLUT_POINTS_MAX];
                slp = new int[BRIGHT_YLUT_POINTS_MAX];
                bias = new int[BRIGHT_YLUT_POINTS_MAX];
            }
        }
        //=====================================================================================
        public struct STD_INFO
        {
            /// <summary>
            /// Skin statistics passed from AnalyzeHist_andSkinInfo to CorectBySTD.
            /// </summary>
            public bool Valid;
            public int skinRelativeArea;
            public int YminSkin;
            public int YmaxSkin;
            public int brightImageFactor;
        }
        //=====================================================================================
    }
    #endregion
}
