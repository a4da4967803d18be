/*
 * Drives a wizard page that previews the effect of noise reduction, sharpness and skin-tone
 * enhancement on a sample picture. On load it reads the current media settings, shows the sample
 * as both the original and the preview, and hides the strength sliders. Each checkbox sets a fixed
 * strength in the shared quality settings, copies those settings into the MediaQuality filter and
 * re-renders the preview from a copy of the sample. Settings are written back only when
 * ApplyChangesForMediaWizardImageEnhancement is called.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Interaction logic for WizardMediaImageEnhancement.xaml
    /// </summary>
    public partial class WizardMediaImageEnhancement : UserControl
    {
        /// <summary>
        /// Holds the media settings read by GetAllMediaInfo and written by SetAllMediaInfo; the
        /// checkbox handlers change its cQuality values.
        /// </summary>
        private SrvMediaData mediaWizardInfo;
        MediaColor m_Color;
        MediaQuality m_Quality;
        /// <summary>
        /// Static, so every instance of this control shares a single buffer; it exists only while
        /// UpdateMediaBitmap is running.
        /// </summary>
        public static BitmapColor[,] m_STE_dec;

        int video_width;
        int video_height;
        System.Drawing.Bitmap InColorbmp;
        /// <summary>
        /// These flags start false and are pushed back into the checkboxes by
        /// InitializeMediaWizardIEControls.
        /// </summary>
        bool bIsDeNoiseChecked;
        bool bIsSharpnessChecked;
        bool bIsSTEChecked;

        public WizardMediaImageEnhancement()
        {
            InitializeComponent();
           
            mediaWizardInfo = new SrvMediaData();
            m_Color = new MediaColor();
            m_Quality = new MediaQuality();
        }       

        public void WizardMediaImageEnhancement_Loaded(object sender, RoutedEventArgs e)
        {
            txtMediaWizardIETitle.Text = Utils.LoadResource("MediaWizardIEMainOption");
            lbMediaWizardIEOriginal.Content = Utils.LoadResource("WizardMediaOriginal");
            lbMediaWizardIEPreview.Content = Utils.LoadResource("WizardMediaPreview");
            txtMediaWizardIEMessage.Text = Utils.LoadResource("MediaWizardIENextOption");
            textboxMediaWizardDeNoise.Text = Utils.LoadResource("MediaWizardIEDeNoiseOption");
            textboxMediaWizardSharpness.Text = Utils.LoadResource("MediaWizardIESharpnessOption");
            textboxMediaWizardSTE.Text = Utils.LoadResource("MediaWizardIESTEOption");
            
            string fontStyle = Utils.LoadResource("WizardFontStyle");

            // Normal weight is used only when a style other than "Bold" is specified; an empty or
            // "Bold" style keeps the XAML weight.
            if ("" != fontStyle && "Bold" != fontStyle)
            {
                this.txtMediaWizardIETitle.FontWeight = FontWeights.Normal;
                this.txtMediaWizardIEMessage.FontWeight = FontWeights.Normal;
            }

            InitializeMediaWizardIEControls();
        }
        private void cbDeNoise_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            // Noise reduction stays enabled after unchecking; unchecking only returns the strength
            // to its default.
            mediaWizardInfo.cQuality.cbNoiseReduction.bEnabled = true;

            if (cbMediaWizardDeNoise.IsChecked == true)
            {
                bIsDeNoiseChecked = true;
                // The strength is set to the maximum minus half the default. For example, a
                // maximum of 100 and a default of 40 gives 80.
                mediaWizardInfo.cQuality.sdDenoiseLuma.fValue = mediaWizardInfo.cQuality.sdDenoiseLuma.fMax - (mediaWizardInfo.cQuality.sdDenoiseLuma.fDefault/2);
            }
            else
            {
                bIsDeNoiseChecked = false;
                mediaWizardInfo.cQuality.sdDenoiseLuma.fValue = mediaWizardInfo.cQuality.sdDenoiseLuma.fDefault;
            }

            // The quality settings must be copied into the filter before UpdateMediaBitmap, or the
            // preview shows the previous settings.
            m_Quality.m_videoQuality = mediaWizardInfo.cQuality;
            UpdateMediaBitmap();            
        }

        private void cbSharpness_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            mediaWizardInfo.cQuality.cbSharpness.bEnabled = true;

            if (cbMediaWizardSharpness.IsChecked == true)
            {
                bIsSharpnessChecked = true;
                mediaWizardInfo.cQuality.sdSharpness.fValue = mediaWizardInfo.cQuality.sdSharpness.fMax - (mediaWizardInfo.cQuality.sdSharpness.fDefault/2);
            }
            else
            {
                bIsSharpnessChecked = false;
                mediaWizardInfo.cQuality.sdSharpness.fValue = mediaWizardInfo.cQuality.sdSharpness.fDefault;
            }
            
            m_Quality.m_videoQuality = mediaWizardInfo.cQuality;
            UpdateMediaBitmap();
        }

        private void cbSTE_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            mediaWizardInfo.cQuality.cbSkinToneEnhancement.bEnabled = true;

            if (cbMediaWizardSTE.IsChecked == true)
            {
                bIsSTEChecked = true;
                mediaWizardInfo.cQuality.sdSkinTone.fValue = mediaWizardInfo.cQuality.sdSkinTone.fMax - (mediaWizardInfo.cQuality.sdSkinTone.fDefault/2);
            }
            else
            {
                bIsSTEChecked = false;
                mediaWizardInfo.cQuality.sdSkinTone.fValue = mediaWizardInfo.cQuality.sdSkinTone.fDefault;
            }
            
            m_Quality.m_videoQuality = mediaWizardInfo.cQuality;
            UpdateMediaBitmap();
        }

        /// <summary>
        /// The slider handlers do nothing; the sliders are hidden during initialization.
        /// </summary>
        private void sliderMediaWizardDeNoise_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void sliderMediaWizardSharpness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void sliderMediaWizardSTE_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }
    
        private void InitializeMediaWizardIEControls()
        {
            // Current settings must be loaded first, because the checkbox handlers and the preview
            // read from cQuality.
            mediaWizardInfo.GetAllMediaInfo();

            // Picks sample 1; both image controls must show it before any preview is rendered.
            SetInsetImageBitmap(1);
            
            cbMediaWizardDeNoise.IsChecked = bIsDeNoiseChecked;
            cbMediaWizardSharpness.IsChecked = bIsSharpnessChecked;
            cbMediaWizardSTE.IsChecked = bIsSTEChecked;

            if (bIsDeNoiseChecked || bIsSharpnessChecked || bIsSTEChecked)
            {
                mediaWizardInfo.cQuality.cbNoiseReduction.bEnabled = true;
                m_Quality.m_videoQuality = mediaWizardInfo.cQuality;
                UpdateMediaBitmap();
            }

            sdMediaWizardDeNoise.Visibility = Visibility.Hidden;
            sdMediaWizardSharpness.Visibility = Visibility.Hidden;
            sdMediaWizardSTE.Visibility = Visibility.Hidden;
        }
        
        /// <summary>
        /// Pack resources are encoded as BMP into a memory stream so System.Drawing can build a
        /// Bitmap. The stream is not closed because GDI+ needs it for as long as the Bitmap lives.
        /// For an argument other than 0 or 1, InColorbmp keeps its earlier value, which is null on
        /// the first call.
        /// </summary>
        private void SetInsetImageBitmap(int pImage)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();

            switch (pImage)
            {
                case 0:
                    {
                        encoder.Frames.Add(BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_balloons.bmp"), BitmapCreateOptions.None, BitmapCacheOption.None));
                        encoder.Save(stream);
                        InColorbmp = new System.Drawing.Bitmap(stream);
                        break;
                    }
                case 1:
                    {
                        encoder.Frames.Add(BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_girl.bmp"), BitmapCreateOptions.None, BitmapCacheOption.None));
                        encoder.Save(stream);
                        InColorbmp = new System.Drawing.Bitmap(stream);
                        break;
                    }
                default: break;
            }

            imgMediaWizardIEBeforeChange.Source = GetWPFBitmapImageSource(InColorbmp);
            imgMediaWizardIEAfterChange.Source = GetWPFBitmapImageSource(InColorbmp);            
        }
        
        /// <summary>
        /// Nothing in this control calls this method, so checkbox changes are not saved until a
        /// caller invokes it.
        /// </summary>
        public void ApplyChangesForMediaWizardImageEnhancement()
        {
            mediaWizardInfo.SetAllMediaInfo();
        }
        private void SetWidthAndHeightForCModelAlgorithms()
        {
            // 180 matches the size of the two sample images, so the filters, MediaUtils and this
            // control all work on a 180×180 frame.
            this.m_Color.video_width = 180;
            this.m_Color.video_height = 180;

            this.m_Quality.video_width = 180;
            this.m_Quality.video_height = 180;

            MediaUtils.SetWidthAndHeight(180, 180);

            this.video_width = 180;
            this.video_height = 180;
        }
        private void UpdateMediaBitmap()
        {            
            try
            {
                SetWidthAndHeightForCModelAlgorithms();

                //do noise/sharpness
                m_Quality.Inbitmap = new Bitmap(InColorbmp);
                // The shared buffer is allocated just before ModifyBitmap and released right after
                // it.
                initStde();
                m_Quality.ModifyBitmap();
                freeStde();

                imgMediaWizardIEAfterChange.Source = GetWPFBitmapImageSource(m_Quality.Outbitmap);
            }
            catch (Exception ex)
            {
                // On failure the error goes only to the debug output, and the preview keeps
                // whatever it showed before.
                System.Diagnostics.Debug.Print(ex.ToString());
            }                       
        }

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF BitmapSource through a GDI handle. Returns null when the
        /// source is null or the conversion throws.
        /// </summary>
        public static BitmapSource GetWPFBitmapImageSource(Bitmap source)
        {
            BitmapSource bitmapImage = null;

            if (source != null)
            {
                IntPtr hBitmap = source.GetHbitmap();            

                try
                {
                    bitmapImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (bitmapImage != null)
                    {
                        // The GDI handle is deleted only when a BitmapSource was created.
                        HelperClasses.RemoteDesktopPreview.DeleteObject(hBitmap);
                    }
                   
                    GC.Collect(0, GCCollectionMode.Forced);
                }
            }
            return bitmapImage;
        }
		
        private void initStde()
        {
            // Makes one entry per pixel (width × height, 180×180 here), indexed by column and then
            // row.
            WizardMediaImageEnhancement.m_STE_dec = new BitmapColor[this.video_width, this.video_height];
            for (int i = 0; i < this.video_width; i++)
            {				
                for (int j = 0; j < this.video_height; j++)
                {
                    WizardMediaImageEnhancement.m_STE_dec[i, j] = new BitmapColor();					
                }
            }
        }

        private void freeStde()
        {
            if (WizardMediaImageEnhancement.m_STE_dec != null)
            {
                for (int i = 0; i < this.video_width; i++)
                {
                    for (int j = 0; j < this.video_height; j++)
                    {
                        // Every entry is overwritten with a fresh BitmapColor before the array
                        // reference is dropped.
                        WizardMediaImageEnhancement.m_STE_dec[i, j] = new BitmapColor();
                    }
                }
                WizardMediaImageEnhancement.m_STE_dec = null;
            }
        }
    }
}
