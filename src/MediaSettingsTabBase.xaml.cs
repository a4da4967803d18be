using ServiceLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;
using GfxUI.MediaLivePreview;


namespace GfxUI
{
    public partial class MediaSettingsTab : GfxTabControl
    {
        #region Update MediaLivePreview Window
        /// <summary>
        /// update the live preview window size based on the tabs
        /// </summary>
        private void UpdateLivePreviewWindowSize()
        {
            // livePreviewWindow must be non-null here, because it is dereferenced without a check;
            // both callers reach this only after a null check or after creating the window. The
            // resolution flags must already be set, which CalculateLPWindowAndImageSize ensures by
            // computing them first.
            switch(iSelectedTab)
            {
                // The colour and enhancement pages share one layout, so they fall through to the
                // same sizes.
                case 0:
                case 1:                
                    if (bLoad180x180Image)
                    {
                        // Window height is the image height set in UpdateImageSizeBasedOnPage plus
                        // 135 in every case: 315 = 180 + 135 and 495 = 360 + 135 here, and on tab
                        // 2, 223 = 88 + 135 and 311 = 176 + 135. Changing an image size therefore
                        // needs the matching window size changed here too.
                        livePreviewWindow.Width = 180;
                        livePreviewWindow.Height = 315;
                    }
                    else if (bLoad360x360Image)
                    {
                        livePreviewWindow.Width = 360;
                        livePreviewWindow.Height = 495;
                    }
                    // If neither resolution flag is set, the window keeps its previous size.
                    break;
                case 2:
                    if (bLoad180x180Image)
                    {
                        // The scaling page uses a shorter, narrower window. Its width matches the
                        // driver-settings image width (150 or 304). The unscaled image (116 or
                        // 232) is narrower than the window.
                        livePreviewWindow.Width = 150;
                        livePreviewWindow.Height = 223;
                    }
                    else if (bLoad360x360Image)
                    {
                        livePreviewWindow.Width = 304;
                        livePreviewWindow.Height = 311;
                    }
                    break;
                // Any tab index outside 0 to 2 leaves the window size untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// Calculate the Live Preview Window size and Image size according to different tabs
        /// </summary>
        private void CalculateLPWindowAndImageSize()
        {
            // The order matters: this call sets the 180/360 flags that both of the sizing steps
            // below read, so moving it later would size the window from the previous resolution.
            UpdateLivePreviewImageSizeBasedOnResolution();
            SetWidthAndHeightForCModelAlgorithms();

            // The window size is set last, after the image and algorithm dimensions have been
            // updated.
            UpdateLivePreviewWindowSize();
        }

        /// <summary>
        /// Marks the parent's shared profile list as the media category and sets its service
        /// request field. It does nothing when there is no parent or no list yet.
        /// </summary>
        public void UpdateMediaProfileList()
        {

            // Both the parent window and its profile list must exist; otherwise the call is a
            // silent no-op.
            if (wndParent != null && wndParent.m_gfxFunc.m_builder.profilesList != null)
            {
                wndParent.m_gfxFunc.m_builder.profilesList.ProfileCategory = Utils.CUI_PROFILE_CATEGORY.PROFILE_CATEGORY_MEDIA;
                wndParent.m_gfxFunc.m_builder.profilesList.IsServiceReq = 1;
                // The list is assigned to its own ProfilesListInstance property.
                wndParent.m_gfxFunc.m_builder.profilesList.ProfilesListInstance = wndParent.m_gfxFunc.m_builder.profilesList;
            }
        }

        /// <summary>
        /// When Resolution change hppens, Live Preview has to be changed according to new resolution
        /// This function is called to handle scenarios like Rotation, Set Default and Extended Mode settings
        /// </summary>
        public void UpdateLivePreviewWindowOnResolutionChange()
        {
            //when resolution changes, preview window size needs to be adjusted.

            if (livePreviewWindow != null)
            {
                // Sizes are recalculated whenever a window exists, even if the preview is
                // currently switched off, so the window has the right size when it is next shown.
                CalculateLPWindowAndImageSize();
            }
               

            // The bitmap reload and redraw only happen while the preview is enabled and a window
            // exists.
            if (bShowLivePreviewWindow == true && livePreviewWindow != null)//preview window is enabled
            {
                // The combo box index tells which sample image the user picked; it selects which
                // bitmap to reload for the new size.
                int index = livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex;

                // An index of -1 means no sample has been chosen yet, so the first sample becomes
                // the default.
                if(index == -1)
                {
                    // The bitmap is loaded only when the MediaSample1 resource string is
                    // non-empty, but the combo box selection below is set in either case.
                    if (!Utils.LoadResource("MediaSample1").Equals(""))
                   {
                        LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                    }
                    // Changing SelectedIndex raises SelectionChanged. When
                    // LivePreviewComboBoxSelectionChanged is attached, it loads the bitmap again
                    // and calls UpdateLivePreviewWindow.
                    livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                }
                else if (index == (int)LIVE_PREVIEW_IMAGES.IMAGE_1 && !Utils.LoadResource("MediaSample1").Equals(""))
                {
                    // The current pick is kept, but its file is reloaded because the 180 or 360
                    // variant may have changed with the resolution.
                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                }
                else if (!Utils.LoadResource("MediaSample2").Equals(""))
                {
                    // Every other index reaches this branch, including the IMAGE_1 index when the
                    // MediaSample1 string is empty, and loads the second sample.
                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                }
                // The new source bitmap is pushed through the current page's algorithm, so the
                // preview reflects the new size immediately.
                UpdateMediaBitmap();
            }

        }

        /// <summary>
        /// when Resolution changes, image size needs to update corrospondingly
        /// </summary>
        private void UpdateLivePreviewImageSizeBasedOnResolution()
        {
            //get the resolution,so that to set proper size for the image
            ServiceLibrary.CDisplayConfig.CSystemConfig sysconfig = new ServiceLibrary.CDisplayConfig.CSystemConfig();
            // A fresh display configuration is read on every call; nothing is cached between
            // resolution changes.
            ServiceLibrary.CDisplayConfig dispconfig = new ServiceLibrary.CDisplayConfig();
            // GetConfiguration fills sysconfig through the ref parameter. Only the first entry of
            // DispCfg is used below.
            dispconfig.GetConfiguration(ref sysconfig);

            // The small images are used only when both dimensions are under the limits. For
            // example, 1366x768 passes both tests and gives 180x180, 1920x1080 fails both and
            // gives 360x360, and 1280x1200 fails the vertical test and also gives 360x360.
            if (1400 > sysconfig.DispCfg[0].Resolution.U16HzRes  && 1050 > sysconfig.DispCfg[0].Resolution.U16VtRes)
            {
                // Exactly one of the two flags is true after this method, and the sizing and
                // loading code branches on them.
                bLoad180x180Image = true;
                bLoad360x360Image = false;



            }
            else
            {
                bLoad180x180Image = false;
                bLoad360x360Image = true;

            }
        }

        /// <summary>
        /// when pages changes ,the Live Preview image size changes accordingly
        /// </summary>
        private void UpdateImageSizeBasedOnPage()
        {
            // No default case: a tab index outside 0 to 2 leaves the image size as it was.
            switch (iSelectedTab)
            {
                case 0:
                case 1:
                    // On the colour and enhancement pages, the image shows the full square sample
                    // at 180 or 360.
                    if (bLoad180x180Image)
                    {
                        // Like UpdateLivePreviewWindowSize, this writes to livePreviewWindow
                        // without a null check, so the window must already exist.
                        livePreviewWindow.imgMediaLivePreview.Width = 180;
                        livePreviewWindow.imgMediaLivePreview.Height = 180;

                    }
                    else if (bLoad360x360Image)
                    {

                        livePreviewWindow.imgMediaLivePreview.Width = 360;
                        livePreviewWindow.imgMediaLivePreview.Height = 360;

                    }
                    break;
                case 2:
                    // The cast to object makes this a reference comparison against the string
                    // returned by LoadResource. comboMediaISOptions_SelectionChanged compares string
                    // values instead.
                    if (cbMediaISOptions.SelectedItem == (object)Utils.LoadResource("MediaDriverSettings"))
                    {
                        if (bLoad180x180Image)
                        {											
                            // With the driver scaling option, the image area uses the wider scaled
                            // size: 150x88 for small screens and 304x176 for large ones.
                            livePreviewWindow.imgMediaLivePreview.Width = 150;
                            livePreviewWindow.imgMediaLivePreview.Height = 88;
                        }
                        else if (bLoad360x360Image)
                        {											
                            livePreviewWindow.imgMediaLivePreview.Width = 304;
                            livePreviewWindow.imgMediaLivePreview.Height = 176;
                        }

                    }
                    else
                    {
                        if (bLoad180x180Image)
                        {
                            // Any other scaling option shows the unscaled source size, which
                            // matches the 116x88 and 232x176 files LoadLivePreviewBitmaps picks
                            // for tab 2.
                            livePreviewWindow.imgMediaLivePreview.Width = 116;
                            livePreviewWindow.imgMediaLivePreview.Height = 88;
                        }
                        else if (bLoad360x360Image)
                        {
                            livePreviewWindow.imgMediaLivePreview.Width = 232;
                            livePreviewWindow.imgMediaLivePreview.Height = 176;
                        }
                    }
                    break;
            }

        }


        #endregion//end of Update method

        #region check box and combo box events

        /// <summary>
        /// Live preview status:
        /// when it's checked, the display preview window shows on the top-left corner of desktop
        /// when it's unchecked, the preview window hides
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_MediaLivePreview_checked(object sender, RoutedEventArgs e)
        {
            // Checking the box only records the choice. The window itself appears the next time
            // UpdateLivePreviewWindow runs with this flag set.
            bShowLivePreviewWindow = true;
            // Convert.ToInt32 turns true into 1, so the registry value becomes DWord 1.
            // UpdateLivePreviewCheckBoxState later reads it back to sync the checkbox on each
            // page.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Media", "EnableLivePreview", Convert.ToInt32(bShowLivePreviewWindow), RegistryValueKind.DWord);
            
        }

        private void checkBox_MediaLivePreview_Unchecked(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before hiding, so UpdateLivePreviewWindow stops reopening the
            // window.
            bShowLivePreviewWindow = false;
            // Stores DWord 0, which UpdateLivePreviewCheckBoxState turns back into an unchecked
            // box.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Media", "EnableLivePreview", Convert.ToInt32(bShowLivePreviewWindow), RegistryValueKind.DWord);
            if (livePreviewWindow != null)
            {
                // The window is hidden rather than closed, so the same instance, with its combo
                // box selection, is reused when the preview is turned back on.
                livePreviewWindow.Hide();
            }
        }
        /// <summary>
        /// Stops the background redraw loop together with dTimer. Both happen only when the thread
        /// exists and is still alive; otherwise dTimer is left as it is.
        /// </summary>
        public void AbortMediaLivePreviewThread()
        {
            if (livePreviewThread != null && (livePreviewThread.IsAlive == true))
            {
                livePreviewThread.Abort();
                dTimer.Stop();
            }
        }
        /// <summary>
        /// Load the selected sample image into the preview window 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LivePreviewComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes that arrive before a window exists are ignored.
            if (livePreviewWindow != null)
            {
                int index = livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex;
                // -1 occurs while the combo box has no selection, and nothing is reloaded then.
                if (-1 != index)
                {
                    // The first sample is used only when it is selected and its resource string is
                    // non-empty. Every other case falls to the second sample, if that string is
                    // non-empty.
                    if (livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex == (int)LIVE_PREVIEW_IMAGES.IMAGE_1 && !Utils.LoadResource("MediaSample1").Equals(""))//sample Image 1
                    {
                        LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                    }
                    else if (!Utils.LoadResource("MediaSample2").Equals(""))//sample image 2
                    {
                        LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                    }
                    // UpdateLivePreviewWindow re-sizes and shows the window with the new source
                    // bitmap, provided the preview is enabled and the reset event exists.
                    UpdateLivePreviewWindow();
                }
            }
        }
        
        #endregion //end of Event handler area
        /// <summary>
        /// if window is visible, hide it
        /// </summary>
        public void HideLivePreviewWindow()
        {
            // Hides the window only if it exists and is visible; calling this when the window is
            // already hidden or absent is harmless.
            if((livePreviewWindow != null) && (livePreviewWindow.Visibility == Visibility.Visible))
                {
                    livePreviewWindow.Hide();
                }
        }
        /// <summary>
        /// this function will update the source image and destination image for each tab.
        /// </summary>
        public  void LoadLivePreviewBitmaps(uint pImage)
        {
            //before loading the bitmaps 
            UpdateLivePreviewImageSizeBasedOnResolution();
            // The stream is not disposed here. A System.Drawing.Bitmap created from a stream
            // relies on that stream for the bitmap's lifetime, and InColorbmp keeps the bitmap.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The packed resource is decoded by WPF, re-encoded as BMP into the memory stream, and
            // then read by System.Drawing, so the algorithms receive a GDI+ bitmap.
            System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            // The file is picked by three keys: page, resolution flag and sample number. On the
            // enhancement page the selected radio button also counts.
            if (iSelectedTab == 0)//Color tab
            {
                if (bLoad180x180Image)
                {
                    switch (pImage)
                    {
                        // Each case adds one frame and saves it. If pImage matches no case,
                        // nothing is saved and InColorbmp keeps its previous bitmap.
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:              
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_balloons.bmp"),
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None,
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:										
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_girl.bmp"),
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None,
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        default:
                            break;
                    }

                }
                else if (bLoad360x360Image)
                {
                    switch (pImage)
                    {
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:
                            
									// The large-screen variants use the 360x360 files, matching
									// the 360 sizes set in UpdateImageSizeBasedOnPage.
									encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/360x360_balloons.bmp"),
																										System.Windows.Media.Imaging.BitmapCreateOptions.None,
																										System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:
										encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/360x360_girl.bmp"),
																										System.Windows.Media.Imaging.BitmapCreateOptions.None,
																										System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        default:
                            break;
                    }                   
                }
            }
            else if (1 == iSelectedTab)//Enhancement tab
            {
                if (bLoad180x180Image)
                {
                    // On the enhancement page a radio button must be checked. With neither
                    // checked, nothing is loaded and InColorbmp is unchanged.
                    if (true == radioLuma.IsChecked)
                    {
                        switch (pImage)
                        {
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                   
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_balloons.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_girl.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (true == radioLumaChroma.IsChecked)
                    {
                        switch (pImage)
                        {
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                    
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/180x180_balloons.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:
                                    // With luma and chroma selected, the second sample is a
                                    // different picture from the luma case; the first sample is
                                    // the same in both modes.
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/unicycle_balloons_180x180.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (bLoad360x360Image)
                {
                    if (true == radioLuma.IsChecked)
                    {
                        switch (pImage)
                        {
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                   
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/360x360_balloons.bmp"),
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:                                    
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/360x360_girl.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (true == radioLumaChroma.IsChecked)
                    {
                        switch (pImage)
                        {
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                    
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/360x360_balloons.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:
                                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/unicycle_balloons_360x360.bmp"), 
                                                                                                        System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                        System.Windows.Media.Imaging.BitmapCacheOption.None));
                                    encoder.Save(ms);
                                    InColorbmp = new System.Drawing.Bitmap(ms);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else if (2 == iSelectedTab)//image scaling
            {
                // The scaling page loads smaller rectangular sources (116x88 or 232x176). In
                // driver mode the scaling algorithm enlarges them to the 150x88 or 304x176 display
                // area.
                if (bLoad180x180Image)
                {
                    switch (pImage)
                    {
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/116x88_balloons.bmp"), 
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:											
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/116x88_girl.bmp"), 
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        default:
                            break;
                    }
                }
                else if (bLoad360x360Image)
                {
                    switch (pImage)
                    {
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_1:                                
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/232x176_balloons.bmp"),
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        case (uint)LIVE_PREVIEW_IMAGES.IMAGE_2:											
                                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Resources/Images/232x176_girl.bmp"), 
                                                                                                    System.Windows.Media.Imaging.BitmapCreateOptions.None, 
                                                                                                    System.Windows.Media.Imaging.BitmapCacheOption.None));
                                encoder.Save(ms);
                                InColorbmp = new System.Drawing.Bitmap(ms);
                            break;
                        default:
                            break;
                    }
                }
            }

            // The unprocessed source is shown straight away. UpdateMediaBitmap later replaces it
            // with the algorithm output.
            if (livePreviewWindow != null)
            {
                // If no case above matched, this shows whatever InColorbmp already held. If
                // InColorbmp is null, GetWPFBitmapImageSource returns null and the image is
                // cleared.
                livePreviewWindow.imgMediaLivePreview.Source = GetWPFBitmapImageSource(InColorbmp);
            }
        }
        #region [Utilities]

        /// <summary>
        /// this function is to set checkboxs of all tabs to reflect current live preview status as last fail safe 
        /// and can be triggered by tab changes
        /// </summary>
        private void UpdateLivePreviewCheckBoxState()
        {
            // Registry.GetValue returns the default 1 when the value name is missing, so a first
            // run counts as enabled. It returns null when the key itself is missing.
            object tempRigVal = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\Media", "EnableLivePreview", 1);
            // Any non-zero DWord becomes true. A null from a missing key becomes false through
            // Convert.ToBoolean.
            bool enableOrNot = Convert.ToBoolean(tempRigVal);
            // Only the checkbox on the current page is updated; the other pages are synced when
            // they are selected.
            switch (iSelectedTab)
            {
                case 0:
                    cbMediaColorEnhancementLivePreview.IsChecked = enableOrNot;
                    break;
                case 1:
                    cbMediaImageEnhancementLivePreview.IsChecked = enableOrNot;
                    break;
                case 2:
                    cbMediaImageScalingLivePreview.IsChecked = enableOrNot;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Reload Live Preview Window,when window can not update picture source
        /// </summary>
        private void ReloadLivePreviewWindow()
        {
            // Closing the old window and forcing a collection releases its image sources before
            // the replacement is built.
            if (livePreviewWindow != null)
            {
                livePreviewWindow.Close();
                GC.Collect();
            }
            // The new window is not shown here; it is only created and loaded. The caller's later
            // Show or next update makes it visible.
            livePreviewWindow = new MediaLivePreviewWindow();
            // The selection handler must be attached before SelectedIndex is set below, so that
            // setting it runs LivePreviewComboBoxSelectionChanged.
            livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectionChanged += LivePreviewComboBoxSelectionChanged;
            // The enhancement page defaults to the second sample; every other page defaults to the
            // first.
            if (1 == iSelectedTab)//image enhancement
            {
                if (!Utils.LoadResource("MediaSample2").Equals(""))
                {
                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                }
                // The selection is set even when the resource string was empty and no bitmap was
                // loaded.
                livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_2;
            }
            else
            {
                if (!Utils.LoadResource("MediaSample1").Equals(""))
                {
                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                }
                livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
            }

        }

        #region retrieve CModel current settings &initialization

        /// <summary>
        /// this function is to update the LP window each time setdata is invoked.
        /// </summary>
        private void UpdateLivePreviewWindow()
        {
            // Nothing happens unless the redraw event exists and the preview is enabled, so
            // settings changes with the preview off do not create a window.
            if (livePreviewResetEvent != null && bShowLivePreviewWindow == true)
            {
                // First use: the window is created, the selection handler attached and the page's
                // default sample loaded.
                if (livePreviewWindow == null)//when null, create&update
                {
                    livePreviewWindow = new MediaLivePreviewWindow();
                    livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectionChanged += LivePreviewComboBoxSelectionChanged;
                    if (1 == iSelectedTab)//image enhancement
                    {
                        if (!Utils.LoadResource("MediaSample2").Equals(""))
                        {
                            LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                        }
                        // Setting SelectedIndex raises SelectionChanged, which can re-enter this
                        // method through LivePreviewComboBoxSelectionChanged with
                        // livePreviewWindow already assigned.
                        livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_2;
                    }
                    else
                    {
                        if (!Utils.LoadResource("MediaSample1").Equals(""))
                        {
                            LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                        }
                        livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                    }
                    // dTimer is started only when the window is first created; later calls leave
                    // it running.
                    dTimer.Start();

                }
                else//when not null,check if visible,if not, update&show;else,just update 
                {
                    // A hidden window is reset to the page's default sample before it is shown
                    // again.
                    if (livePreviewWindow.IsVisible == false)
                    {
                        //load images according to different tabs
                        if (1 == iSelectedTab)//image enhancement
                        {
                            if (!Utils.LoadResource("MediaSample2").Equals(""))
                            {
                                LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                            }
                            livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_2;
                        }
                        else
                        {
                            if (!Utils.LoadResource("MediaSample1").Equals(""))
                            {
                                LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                            }
                            livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                        }
                    }
                    else//visible
                    {
                        //load images according to different tabs
                        if (-1 == livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex)//live preview window is open for the first time
                        {
                            // When the window is visible but has no selection yet, the enhancement
                            // page tries the second sample and falls back to the first if the
                            // second resource string is empty.
                            if (1 == iSelectedTab)//image enhancement
                            {
                                if (!Utils.LoadResource("MediaSample2").Equals(""))
                                {
                                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                                    livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_2;
                                }
                                else if (!Utils.LoadResource("MediaSample1").Equals(""))
                                {
                                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                                    livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                                }
                            }                            
                            else
                            {
                                // Other pages try only the first sample. If its resource string is
                                // empty, both the bitmap and the selection stay unset.
                                if (!Utils.LoadResource("MediaSample1").Equals(""))
                                {
                                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                                    livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex = (int)LIVE_PREVIEW_IMAGES.IMAGE_1;
                                }
                            }
                        }
                        else//live preview window is not open for the first time    
                        {
                            // When a sample is already selected, only the enhancement page reloads
                            // it, because its file also depends on the luma radio buttons. The
                            // other pages reuse the current InColorbmp.
                            if (1 == iSelectedTab)//image enhancement
                            {
                                if (livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex == (int)LIVE_PREVIEW_IMAGES.IMAGE_1 && !Utils.LoadResource("MediaSample1").Equals(""))
                                {
                                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_1);
                                }
                                else if (livePreviewWindow.cmbBoxLivePreviewSampleImages.SelectedIndex == (int)LIVE_PREVIEW_IMAGES.IMAGE_2 && !Utils.LoadResource("MediaSample2").Equals(""))
                                {
                                    LoadLivePreviewBitmaps((uint)LIVE_PREVIEW_IMAGES.IMAGE_2);
                                }
                            }
                        }
                    }
                }
                //adjust its size & origin
                CalculateLPWindowAndImageSize();

                //show it

                try
                {
                    // While a tab switch is in progress, the window is updated but not shown, so a
                    // saved checkbox state does not pop it up during the switch.
                    if (false == bInTabSwitchProcess)//checkbox state is selected and refresh from save,it should not show on the screen
                        livePreviewWindow.Show();
                }
                catch (InvalidOperationException)
                {
                    // Show throws InvalidOperationException on a window that can no longer be
                    // shown. A new window is then built and loaded, but it is not shown by this
                    // call.
                    ReloadLivePreviewWindow();
                }
            }
        }
        /// <summary>
        /// this function will hold the thread until the required ManualResetEvents are called by respective algorithms
        /// </summary>
        public void UpdateLivePreviewThread()
        {
            // Runs on the background preview thread. Without a reset event the method returns at
            // once and no redraws are queued.
            if (null != livePreviewResetEvent)
            {
                // WaitOne without a timeout blocks until the event is set and then returns true,
                // so the loop continues until the thread is aborted.
                bool waitStatus = livePreviewResetEvent.WaitOne();
                while (waitStatus)
                {
                    // Calling Dispatcher in BeginInvoke will not block until InvokeUpdateMediaBitmap returns and will not deadlock
                    //   because it will just queue InvokeUpdateMediaBitmap to be called sometime send in the future
                    // The window belongs to the UI thread, so whether it is active is asked there too.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new MediaLivePreviewDelegate(delegate
                    {
                        // if live preview window is active
                        if (livePreviewWindow != null && (livePreviewWindow.Visibility == Visibility.Visible))
                        {
                            //redraw the image
                            UpdateMediaBitmap();
                        }
                    }));

                    //then reset the event, also while the window is hidden
                    livePreviewResetEvent.Reset();
                    // The event is reset before waiting again, so one signal gives one queued
                    // redraw. Signals that arrive before the reset are merged into that redraw.
                    waitStatus = livePreviewResetEvent.WaitOne();
                }
            }
        }

        #endregion

        #endregion //end of utility methods

        #region Apply CModel

        /// <summary>
        /// this function is called once the preview bitmap is gotton from cmodel.
        /// </summary>
        private void UpdateMediaBitmap()
        {
            // Runs on the UI thread, either from the dispatcher callback or directly. It needs
            // InColorbmp to hold a loaded source bitmap for the current page.
            switch (iSelectedTab)
            {
                case 0:
                    try
                    {
                        // The settings are cloned, so the algorithm works on a snapshot and later
                        // edits to m_MediaData do not change a pass that is already running.
                        m_Color.m_videoColor = (SrvMediaData.videoColor)m_MediaData.cColor.Clone();
                        // Total colour correction needs the skin map, so the STDE pass runs first.
                        if (m_Color.m_videoColor.cbTotalColorCorrection.bEnabled == true)
                        {
                            // With total color correction enabled, the stde state is set up,
                            // fed a copy of the source, and the skin-map pass runs before the
                            // color algorithm. The quality settings are then cleared again.
                            initStde();
                            m_Quality.m_videoQuality = (SrvMediaData.videoQuality)m_MediaData.cQuality.Clone();
                            m_Quality.Inbitmap = new System.Drawing.Bitmap(InColorbmp);
                            m_Quality.m_stde_mode = false;
                            m_Quality.ModifyBitmap();
                            m_Quality.m_videoQuality = null;
                        }

                        // The colour pass receives its own copy of the source, so InColorbmp stays
                        // untouched for the next redraw.
                        m_Color.Inbitmap = new System.Drawing.Bitmap(InColorbmp);//get the image to be processed

                        m_Color.ModifyBitmap();

                        // freeStde runs after the colour pass on both paths. When total colour
                        // correction is on, that is after the skin-map pass too.
                        freeStde();

                        // The scaled grid hosts imgMediaLivePreview. The two unscaled grids are
                        // used only by the scaling page without the driver option, so they are
                        // collapsed here.
                        if (livePreviewWindow != null)
                        {
                            livePreviewWindow.gridMediaLivePreviewImageUnScaled180.Visibility = Visibility.Collapsed;
                            livePreviewWindow.gridMediaLivePreviewImageUnScaled360.Visibility = Visibility.Collapsed;
                            livePreviewWindow.gridMediaLivePreviewImageScaled.Visibility = Visibility.Visible;

                            // The image size is reapplied before the new source is set, because a
                            // switch from tab 2 may have left the smaller scaling sizes in place.
                            UpdateImageSizeBasedOnPage();
                            //display the changed image
                            livePreviewWindow.imgMediaLivePreview.Source = GetWPFBitmapImageSource(m_Color.Outbitmap);
                        }


                    }
                    catch (Exception)
                    {
                    }
                    // Any exception from the pass is swallowed. If it happens before the source is
                    // set, the preview keeps the image it last showed.
                    break;
                case 1:
                    try
                    {
                        // The enhancement pass follows the same pattern: snapshot the settings,
                        // copy the source, run the algorithm.
                        m_Quality.m_videoQuality = (SrvMediaData.videoQuality)m_MediaData.cQuality.Clone();

                        m_Quality.Inbitmap = new System.Drawing.Bitmap(InColorbmp);//get the image to be processed

                        // The stde state exists only around ModifyBitmap: it is set up just before
                        // the pass and freed right after it.
                        initStde();
                        m_Quality.ModifyBitmap();
                        freeStde();

                        // The snapshot is cleared once the pass is done, so m_Quality holds no
                        // settings until the next redraw.
                        m_Quality.m_videoQuality = null;


                        if (livePreviewWindow != null)
                        {
                            livePreviewWindow.gridMediaLivePreviewImageUnScaled180.Visibility = Visibility.Collapsed;
                            livePreviewWindow.gridMediaLivePreviewImageUnScaled360.Visibility = Visibility.Collapsed;
                            livePreviewWindow.gridMediaLivePreviewImageScaled.Visibility = Visibility.Visible;

                            UpdateImageSizeBasedOnPage();

                            //display the changed image
                            livePreviewWindow.imgMediaLivePreview.Source = GetWPFBitmapImageSource(m_Quality.Outbitmap);
                        }


                    }
                    catch (Exception)
                    {
                    }
                    break;
                case 2:
                    try
                    {
                        #region scaling
              
                            // This uses the same reference comparison against the LoadResource
                            // result as UpdateImageSizeBasedOnPage, so both methods agree on
                            // whether driver scaling is active.
                            if (cbMediaISOptions.SelectedItem == (object)Utils.LoadResource("MediaDriverSettings"))
                            {
                                #region scaled
                                m_Scaling.m_videoScaling = (SrvMediaData.videoScaling)m_MediaData.cScaling.Clone();
                                m_Scaling.InputBitmap = new System.Drawing.Bitmap(InColorbmp);
                                // The scaling algorithm reads InputBitmap and writes OutputBitmap,
                                // which is shown in the scaled grid.
                                m_Scaling.ModifyBitmap();

                                if (livePreviewWindow != null)
                                {
                                    livePreviewWindow.gridMediaLivePreviewImageUnScaled180.Visibility = Visibility.Collapsed;
                                    livePreviewWindow.gridMediaLivePreviewImageUnScaled360.Visibility = Visibility.Collapsed;
                                    livePreviewWindow.gridMediaLivePreviewImageScaled.Visibility = Visibility.Visible;
                                    UpdateImageSizeBasedOnPage();

                                    //display the changed image
                                    livePreviewWindow.imgMediaLivePreview.Source = GetWPFBitmapImageSource(m_Scaling.OutputBitmap);
                                }

                                #endregion
                            }
                            else
                            {
                                #region without scaling algorithm

                            // Without driver scaling, the output is a plain copy of the source and
                            // is shown at its native size in the unscaled grid that matches the
                            // resolution flag.
                            m_Scaling.OutputBitmap = new System.Drawing.Bitmap(InColorbmp);
                                if (livePreviewWindow != null)
                                {
                                    // Only the grid for the current resolution is made visible;
                                    // the other unscaled grid and the scaled grid are collapsed.
                                    if (bLoad180x180Image)
                                    {
                                        livePreviewWindow.gridMediaLivePreviewImageUnScaled360.Visibility = Visibility.Collapsed;
                                        livePreviewWindow.gridMediaLivePreviewImageUnScaled180.Visibility = Visibility.Visible;
                                        livePreviewWindow.imgMediaLivePreviewUnscaled180.Source = GetWPFBitmapImageSource(m_Scaling.OutputBitmap);
                                    }
                                    else if(bLoad360x360Image)
                                    {
                                        livePreviewWindow.gridMediaLivePreviewImageUnScaled180.Visibility = Visibility.Collapsed;
                                        livePreviewWindow.gridMediaLivePreviewImageUnScaled360.Visibility = Visibility.Visible;
                                        livePreviewWindow.imgMediaLivePreviewUnscaled360.Source = GetWPFBitmapImageSource(m_Scaling.OutputBitmap);
                                    }

                                    livePreviewWindow.gridMediaLivePreviewImageScaled.Visibility = Visibility.Collapsed;
                                }

                                #endregion
                            }

					        // The scaling settings snapshot is cleared on both paths. On the
					        // unscaled path it was never set in this call.
					        m_Scaling.m_videoScaling = null;
                        
                        #endregion
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Get BitmapSource from Bitmap
        /// <summary>
        /// Converts a GDI+ bitmap into a WPF BitmapSource that the preview image controls can
        /// display. It returns null for a null input or when the conversion throws.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource GetWPFBitmapImageSource(System.Drawing.Bitmap source)
        {
            // Stays null unless CreateBitmapSourceFromHBitmap succeeds, and that decides both the
            // return value and whether the handle is deleted.
            BitmapSource localbmp = null;
            if (source != null)
            {
                //set image to the new one
                IntPtr hBitmap = source.GetHbitmap();
                // GetHbitmap creates a GDI bitmap owned by the caller; DeleteObject below releases
                // it after the WPF source has been built from it.
                try
                {
                    // IntPtr.Zero means no palette, Int32Rect.Empty takes the whole bitmap, and
                    // empty size options keep the source dimensions.
                    localbmp = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                                                                                                BitmapSizeOptions.FromEmptyOptions());
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Release GDI resources for memory management
                    if (localbmp != null)
                    { HelperClasses.RemoteDesktopPreview.DeleteObject(hBitmap); }
                    // A forced generation-0 collection runs after every conversion. Redraws happen
                    // on every settings change, so this keeps short-lived bitmaps from piling up.
                    GC.Collect(0, GCCollectionMode.Forced);
                }
            }
            // Callers assign this straight to an Image.Source, so a null result clears the image.
            return localbmp;
        }
        #endregion
        #region Media quality event handler

        #region Filmmode detection

        /// <summary>
        /// Every quality handler first marks the enhancement page as current before touching the
        /// media data.
        /// </summary>
        private void checkBoxMediaQualityFMD_Checked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            // When the application launched, we read the registry and update the UI
            // We should not apply the main algorithm in LivePreview dll now.
            if (false == bQualityInit)
            {
                // While bQualityInit is set the checkbox only mirrors loaded data, so nothing is
                // written. Outside init, writing happens only when the stored state differs, so
                // re-checking an already enabled option does not mark profiles dirty.
                if (m_MediaData.cQuality.cbFilmModeDetection.bEnabled == false)
                {
                    m_MediaData.cQuality.cbFilmModeDetection.bEnabled = true;
                    SetMediaData();
                    // Passing true flags the media profiles as changed after SetMediaData has
                    // written the new state.
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }
            // Runs on every check, including during init, so the defaults control always matches
            // the current checkbox.
            UpdateQualityDefaultControl();
        }
        private void checkBoxMediaQualityFMD_Unchecked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            // When the application launched, we read the registry and update the UI
            if (false == bQualityInit)
            {
                // Mirrors the checked handler: the write and dirty flag happen only outside init
                // and only when detection was enabled.
                if (m_MediaData.cQuality.cbFilmModeDetection.bEnabled == true)
                {
                    m_MediaData.cQuality.cbFilmModeDetection.bEnabled = false;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                }
            }
            UpdateQualityDefaultControl();
        }
        #endregion

        #region Sharpness

        /// <summary>
        /// The three combo entries map to two flags. Application settings clears both sharpness and
        /// optimal sharpness, driver auto sets both, and custom sets sharpness only, leaving the
        /// slider editable.
        /// </summary>
        private void comboMediaSharpness_SelectionChanged(object sender, RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;

            // The selected item is cast to string, so == compares string values here, unlike the
            // object reference comparisons used for the scaling combo.
            if (Utils.LoadResource("MediaApplicationSettings") == (string)cbMediaSharpness.SelectedItem)
            {
                SharpnessGrayOut(true);

                // When the application launched, we read the registry and update the UI
                if (false == bQualityInit)
                {
                    // Switching to application settings writes only when sharpness was enabled; if
                    // it was already off, no data is written and the preview is not refreshed.
                    if (m_MediaData.cQuality.cbSharpness.bEnabled == true)
                    {
                        m_MediaData.cQuality.cbSharpness.bEnabled = false;
                        m_MediaData.cQuality.cbOptimalSharpness.bEnabled = false;
                        SetMediaData();
                        UpdateDirtyBitForMediaProfiles(true);
                        if (bShowLivePreviewWindow == true)
                        {
                            UpdateLivePreviewWindow();
                        }
                    }
                }
            }
            else if (Utils.LoadResource("MediaDriverAutoSettings") == (string)cbMediaSharpness.SelectedItem)
            {
                SharpnessGrayOut(true);
                // Auto mode resets the slider to 44 before the data is written. Unlike the other
                // modes, it writes and refreshes every time it is selected outside init.
                sliderMediaQualitySharpness.Value = 44;
                // When the application launched, we read the registry and update the UI
                if (false == bQualityInit)
                {
                    // Auto mode enables both flags together, which distinguishes it from custom
                    // mode, where optimal sharpness is off.
                    m_MediaData.cQuality.cbSharpness.bEnabled = true;
                    m_MediaData.cQuality.cbOptimalSharpness.bEnabled = true;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                    if (bShowLivePreviewWindow == true)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            else if (Utils.LoadResource("MediaDriverCustomSettings") == (string)cbMediaSharpness.SelectedItem)
            {
                // Custom settings mode, the slider should be active and gray out when the use input the value
                // the value in the registry is changed based on users requirements.
                SharpnessGrayOut(false);
                // When setdefault is clicked we also update the checkbox and thus this event gets called. However
                // we should not apply the main algorithm in LivePreview dll now.
                if (false == bQualityInit)
                {
                    // In custom mode only sharpness is enabled; the sharpness level itself comes
                    // from the slider, which SharpnessGrayOut(false) has made editable.
                    m_MediaData.cQuality.cbSharpness.bEnabled = true;
                    m_MediaData.cQuality.cbOptimalSharpness.bEnabled = false;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                    if (bShowLivePreviewWindow == true)
                    {
                        UpdateLivePreviewWindow();
                    }
                }
            }
            // The defaults control is refreshed for every selection, including during init and for
            // items that match none of the three strings.
            UpdateQualityDefaultControl();
        }

        /// <summary>
        /// Checking override resets the slider to 44 and locks it. The data is written only outside
        /// init and only when sharpness was off.
        /// </summary>
        private void checkBoxMediaQualitySharpnessOverride_Checked(object sender, RoutedEventArgs e)
        {
            iCurrentTab = (uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE;
            // When Sharpness Override is checked, we grey out the combobox and the slider. And
            // set the slider value to default
            sliderMediaQualitySharpness.Value = 44;
            SharpnessGrayOut(true);
            // When the application launched, we read the registry and update the UI
            if (false == bQualityInit)
            {
                // The check and write touch only the sharpness flag; optimal sharpness keeps
                // whatever value it had.
                if (m_MediaData.cQuality.cbSharpness.bEnabled == false)
                {
                    m_MediaData.cQuality.cbSharpness.bEnabled = true;
                    SetMediaData();
                    UpdateDirtyBitForMediaProfiles(true);
                    if (bShowLivePreviewWindow == true)
                    {
                        // The preview is redrawn only when the data actually changed and the
                        // preview is enabled.
                        UpdateLivePreviewWindow();
                    }
                }
            }
            // As in the other handlers, the defaults control is refreshed whether or not any data
            // was written.
            UpdateQualityDefaultControl();
        }

        #endregion
        #endregion
    }
}
