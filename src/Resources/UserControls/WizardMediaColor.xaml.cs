/*
 * Previews brightness and contrast presets on a 180x180 sample picture and commits the resulting
 * color settings through SrvMediaData. On load the control fills in localized text, reads the
 * current media settings, loads the sample into InColorbmp and shows it in both the before and
 * after images. Each checkbox toggle writes a fixed preset or the stored default into
 * mediaWizardInfo.cColor, hands those settings to m_Color and re-renders the after image from a
 * copy of InColorbmp. ApplyChangesForMediaWizardColor saves whatever cColor then holds.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    using RemoteDesktopPreview = global::GfxUI.HelperClasses.RemoteDesktopPreview;

    /// <summary>
    /// Interaction logic for WizardMediaColor.xaml
    /// </summary>
    public partial class WizardMediaColor
    {

        /// <summary>
        /// Holds the media settings read by GetAllMediaInfo; the checkbox handlers change its
        /// cColor and ApplyChangesForMediaWizardColor writes it back.
        /// </summary>
        private SrvMediaData mediaWizardInfo;
        MediaColor m_Color;

        public static BitmapColor[,] m_STE_dec;
        /// <summary>
        /// The unmodified sample picture loaded by SetInsetImageBitmap; each preview render starts
        /// from a copy of it.
        /// </summary>
        System.Drawing.Bitmap InColorbmp;
        /// <summary>
        /// The checkbox states are kept in this instance so a later load of the control can restore
        /// the boxes and reapply the presets after the settings are re-read.
        /// </summary>
        bool bIsBrightnessChecked;
        bool bIsContrastChecked;
        /// <summary>
        /// The fixed values a checked box sets in place of the hidden sliders.
        /// </summary>
        const double BrightnessPreset = 25;
        const double ContrastPreset = 1.2;

        #region CTORs

        public WizardMediaColor()
        {
            
            InitializeComponent();
            mediaWizardInfo = new SrvMediaData();            
            m_Color = new MediaColor();
            
        }

        #endregion
        
        #region Events


        /// <summary>
        /// Window load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        public void WizardMediaColor_Loaded(object sender, RoutedEventArgs e)
        {
  
            txtMediaWizardCETitle.Text = Utils.LoadResource("MediaWizardColorMainOption");
            lbMediaWizardCEOriginal.Content = Utils.LoadResource("WizardMediaOriginal");
            lbMediaWizardCEPreview.Content = Utils.LoadResource("WizardMediaPreview");
            textboxMediaWizardBrightness.Text = Utils.LoadResource("MediaWizardColorBrightnessOption");
            textboxMediaWizardContrast.Text = Utils.LoadResource("MediaWizardColorContrastOption");
            txtMediaWizardCEMessage.Text = Utils.LoadResource("MediaWizardColorNextOption");
            string wizardFontWeight = Utils.LoadResource("WizardFontStyle");
            // An empty resource or "Bold" keeps the weight set in the markup; any other value
            // switches the title and message to normal weight.
            if (wizardFontWeight != "" && wizardFontWeight != "Bold")
            {                
                txtMediaWizardCETitle.FontWeight = FontWeights.Normal;
                txtMediaWizardCEMessage.FontWeight = FontWeights.Normal;
            }
           
            InitializeMediaWizardCEControls();
       }

        /// <summary>
        /// Event triggered when a checkbox is checked or unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbBrightness_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            // Color adjustment is switched on for both checking and unchecking, so unchecking
            // restores the default value without turning the feature off.
            mediaWizardInfo.cColor.cbVideoColor.bEnabled = true;

            if (cbMediaWizardBrightness.IsChecked == true)
            {
                bIsBrightnessChecked = true;
                // For example, checking the box sets brightness to 25; unchecking puts back the
                // stored fDefault.
                mediaWizardInfo.cColor.sdBrightness.fValue = BrightnessPreset;
            }
            else
            {
                bIsBrightnessChecked = false;
                mediaWizardInfo.cColor.sdBrightness.fValue = mediaWizardInfo.cColor.sdBrightness.fDefault;
            }
            // m_Color is given the changed settings before UpdateMediaBitmap asks it to modify the
            // picture.
            m_Color.m_videoColor = mediaWizardInfo.cColor;
            UpdateMediaBitmap();            
        }

        /// <summary>
        /// Event triggered when a checkbox is checked or unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbContrast_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            mediaWizardInfo.cColor.cbVideoColor.bEnabled = true;

            if (cbMediaWizardContrast.IsChecked == true)
            {
                bIsContrastChecked = true;
                // The contrast preset is 1.2, the same value the load path reapplies while
                // bIsContrastChecked stays true.
                mediaWizardInfo.cColor.sdContrast.fValue = ContrastPreset;
            }
            else
            {
                bIsContrastChecked = false;
                mediaWizardInfo.cColor.sdContrast.fValue = mediaWizardInfo.cColor.sdContrast.fDefault;
            }
            m_Color.m_videoColor = mediaWizardInfo.cColor;
            UpdateMediaBitmap();                        
        }
        
        /// <summary>
        /// Event triggered when the brightness slider value is changed
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderMediaWizardBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Event triggered when the contrast slider value is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderMediaWizardContrast_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        #endregion

        #region Methods

        private void InitializeMediaWizardCEControls()
        {
            // Re-reading the settings comes first, so the presets applied below override the
            // freshly read values instead of being overwritten by them.
            mediaWizardInfo.GetAllMediaInfo();

            // Must run before any UpdateMediaBitmap call, since rendering copies InColorbmp; index
            // 0 selects the balloons picture.
            SetInsetImageBitmap(0);

            cbMediaWizardBrightness.IsChecked = bIsBrightnessChecked;
            cbMediaWizardContrast.IsChecked = bIsContrastChecked;
            
            // Only re-renders when a box was left checked; with both unchecked the after image
            // keeps the plain sample set just above.
            if (bIsBrightnessChecked == true || bIsContrastChecked == true)
            {
                mediaWizardInfo.cColor.cbVideoColor.bEnabled = true;
                if (bIsBrightnessChecked == true) mediaWizardInfo.cColor.sdBrightness.fValue = BrightnessPreset;
                if (bIsContrastChecked == true) mediaWizardInfo.cColor.sdContrast.fValue = ContrastPreset;
                m_Color.m_videoColor = mediaWizardInfo.cColor;
                //Update the bitmap
                UpdateMediaBitmap();
            }
            
            // The sliders are hidden on each load, so the checkbox presets are what the preview
            // and the saved settings carry.
            sdMediaWizardBrightness.Visibility = Visibility.Hidden;
            sdMediaWizardContrast.Visibility = Visibility.Hidden;
        }
        
        private void SetInsetImageBitmap(int pImage)
        {
            // The pack resource is loaded as a WPF frame, encoded as BMP into memory and decoded
            // again as a System.Drawing.Bitmap, the type that MediaColor and
            // GetWPFBitmapImageSource take.
            MemoryStream stream = new MemoryStream();
            BmpBitmapEncoder encoder  = new BmpBitmapEncoder();

            // Index 1 selects the girl picture; any other index leaves InColorbmp as it was, which
            // on a first call is null and gives both images a null source.
            switch (pImage)
            {
                case 0:
                    encoder.Frames.Add(BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_balloons.bmp"), BitmapCreateOptions.None, BitmapCacheOption.None));
                    encoder.Save(stream);
                    InColorbmp = new System.Drawing.Bitmap(stream);
                    break;

                case 1:
                    encoder.Frames.Add(BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_girl.bmp"), BitmapCreateOptions.None, BitmapCacheOption.None));
                    encoder.Save(stream);
                    InColorbmp = new System.Drawing.Bitmap(stream);
                    break;
                
            }

            imgMediaWizardCEBeforeChange.Source = GetWPFBitmapImageSource(InColorbmp);
            imgMediaWizardCEAfterChange.Source = GetWPFBitmapImageSource(InColorbmp);
        }
       
        /// <summary>
        /// Saves changes made in Wizard colour
        /// </summary>
        public void ApplyChangesForMediaWizardColor()
        {
            // Commits all of mediaWizardInfo, including the brightness and contrast values left by
            // the checkboxes.
            mediaWizardInfo.SetAllMediaInfo();
        }        

        private void SetWidthAndHeightForCModelAlgorithms()
        {
            // 180 matches the 180x180 sample pictures; m_Color and MediaUtils are both given the
            // same size before ModifyBitmap runs.
            m_Color.video_width = 180;
            m_Color.video_height = 180;
            MediaUtils.SetWidthAndHeight(180, 180);
        }

        /// <summary>
        /// Updates the media bitmap based on color values
        /// </summary>
        private void UpdateMediaBitmap()
        {
            try
            {
                // The render works on a copy, leaving InColorbmp for the before image and the next
                // render. If InColorbmp is unset or any step fails, the empty catch leaves the
                // after image showing its previous picture.
                m_Color.Inbitmap = new System.Drawing.Bitmap(InColorbmp);

                SetWidthAndHeightForCModelAlgorithms();
                //Modify the bitmap based on user input like brightness and contrast
                m_Color.ModifyBitmap();
                //Update the ouput bitmap
                imgMediaWizardCEAfterChange.Source = GetWPFBitmapImageSource(m_Color.Outbitmap);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This converts a System.Drawing.Bitmap class into a BitmapSrouce class.
        /// </summary>
        /// <returns>Converted BitmapSource</returns>
        public static BitmapSource GetWPFBitmapImageSource(System.Drawing.Bitmap source)
        {
            BitmapSource bitmapSource = null;
            // A null bitmap yields a null source, which clears any Image it is assigned to.
            if (source != null)
            {
                // GetHbitmap creates a separate GDI bitmap; CreateBitmapSourceFromHBitmap copies
                // its pixels, so after a successful conversion the handle is released with
                // DeleteObject.
                IntPtr hBitmap = source.GetHbitmap();
                try
                {
                    bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                        IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (bitmapSource != null)
                    {
                        RemoteDesktopPreview.DeleteObject(hBitmap);
                    }
                    // A forced generation-0 collection runs on every call with a non-null source,
                    // whether or not the conversion succeeded.
                    GC.Collect(0, GCCollectionMode.Forced);
                }
            }
            return bitmapSource;
        }
        
        #endregion

      
    }
}
