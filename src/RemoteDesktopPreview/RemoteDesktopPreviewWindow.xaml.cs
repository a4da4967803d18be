using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using ServiceLibrary;
using GfxUI.HelperClasses;

namespace GfxUI.RemoteDesktopPreview
{
    using RemoteDesktopPreview = global::GfxUI.HelperClasses.RemoteDesktopPreview;

    /// <summary>
    /// Interaction logic for RemoteDesktopPreviewWindow.xaml
    /// </summary>
    public partial class RemoteDesktopPreviewWindow : CustomControls.GfxDialogWindow.GfxDialogWindow
    {
    
        int cursorX, cursorY;
        bool bIsCursorOnSecondary;
        
        #region CTORs
        public RemoteDesktopPreviewWindow()
        {
            
            InitializeComponent();
            // Arabic and Hebrew UI cultures get right-to-left layout.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {                
                  this.FlowDirection = System.Windows.FlowDirection.RightToLeft;            
            }
            else
            {
                this.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
            Title = Utils.LoadResource("TitleRemoteDesktopView");
            btnRDPClose.Content = Utils.LoadResource("RDPCloseButton");
            // An empty resource string hides the close button.
            if (btnRDPClose.Content.Equals(""))
            {
                btnRDPClose.Visibility = Visibility.Hidden;
            }
            // When the user closes the form, close the application
            Closing += new System.ComponentModel.CancelEventHandler(this.RDPWin_Closing);  
           
        }
        #endregion


        #region Events

        /// <summary>
        /// Event handler for when the close button is clicked.
        /// </summary>

        private void RDPWin_Closed(object sender, EventArgs e)
        {

            // Exit the program

            Application.Current.Shutdown();
        }

        // Call back routinue for timer call back.
        // This is where the remote desktop image is captured with 
        // out the Alpha channel and merged with the cusor image.
        //
        private void TimerCallBackRoutinue(object sender, EventArgs e)
        {
           
            CaptureRemoteDesktopContent();
        }
        #endregion
        
        #region methods

        /// <summary>
        /// Captures the remote desktop content and cursor data
        /// </summary>
        /// <returns>True  - if successfull else False</returns>
        private bool CaptureRemoteDesktopContent()
        {
            bool bBitMapCapture = true;
            try
            {
                // Any failure in capture or display is caught and shown as a false return.
                System.Drawing.Bitmap desktopCaptureBmp = CaptureDesktopWithCursor();
                //Show the captured desktop bitmap
                CombineMouseCursorAndDesktopBitmaps(desktopCaptureBmp);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                bBitMapCapture = false;
            }
            return bBitMapCapture;

        }

        //Show the captured desktop bitmap in the preview image
        private void CombineMouseCursorAndDesktopBitmaps(System.Drawing.Bitmap tempBmp)
        {
                              
            BitmapSource myBitmap = null;
            
            // Throws on a null bitmap, before the try block.
            IntPtr pObj = tempBmp.GetHbitmap();
            
            try
            {
                //Create bitmap source from System.Drawing.Bitmap
                myBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(pObj,
                  IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                //Show the remote request image
                imgRDPPreview.Source = myBitmap;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            
            finally
            {
                // The GDI handle and the GDI+ bitmap are both freed even when conversion fails, so
                // no handle is kept per capture.
                if (tempBmp != null)
                {
                    RemoteDesktopPreview.DeleteObject(pObj);
                    tempBmp.Dispose();
                }
                GC.Collect(0, GCCollectionMode.Forced);
            }

        }


        /// <summary>
        /// Capture the desktop image that belongs to the remote request
        /// </summary>
        /// <param name="SysConfig">System Configuration details</param>
        /// <returns>Return desktop bitmap when successful, else null</returns>
        private System.Drawing.Bitmap CaptureDesktop(CDisplayConfig.CSystemConfig SysConfig)
        {
            SIZE size;
            IntPtr ptrBitmap;
            // Instead of full screen, capture only the secondary display portion.
            IntPtr pDC = RemoteDesktopPreview.CreateDC("\\\\.\\DISPLAY2", null, null, null);
            IntPtr pMemDC = RemoteDesktopPreview.CreateCompatibleDC(pDC);
            // DispCfg needs at least two entries; with one display this throws.
            size.cx = SysConfig.DispCfg[1].Resolution.U16HzRes;
            size.cy = SysConfig.DispCfg[1].Resolution.U16VtRes;
            ptrBitmap = RemoteDesktopPreview.CreateCompatibleBitmap(pDC, size.cx, size.cy);
            if (ptrBitmap != IntPtr.Zero)
            {
                IntPtr pOldBmp = RemoteDesktopPreview.SelectObject(pMemDC, ptrBitmap);
                RemoteDesktopPreview.BitBlt(pMemDC, 0, 0, size.cx, size.cy, pDC,  0,  0, (int)TernaryRasterOperations.SRCCOPY);
                // The old bitmap must be selected back in before the DC is deleted and the bitmap
                // copied out.
                RemoteDesktopPreview.SelectObject(pMemDC, pOldBmp);
                RemoteDesktopPreview.DeleteDC(pMemDC);
                RemoteDesktopPreview.DeleteDC(pDC);
                // FromHbitmap makes its own copy, so the GDI bitmap can be deleted right after.
                System.Drawing.Bitmap bmp = System.Drawing.Image.FromHbitmap(ptrBitmap);
                RemoteDesktopPreview.DeleteObject(ptrBitmap);
                GC.Collect();
                return bmp;
            }
            RemoteDesktopPreview.DeleteDC(pMemDC);
            RemoteDesktopPreview.DeleteDC(pDC);
            return null; 
        }



        /// <summary>
        /// Capture the Cursor as bitmap 
        /// </summary>
        /// <param name="x">Casrsor's x coordinate</param>
        /// <param name="y">Casrsor's y coordinate</param>
        /// <returns>Cursor Bitmap when successful, null on failure</returns>
        public System.Drawing.Bitmap CaptureCursor(ref int x, ref int y)
        {
            
            System.Drawing.Bitmap bitmap;
            IntPtr hicon;
            RemoteDesktopPreview.CURSORINFO ci = new RemoteDesktopPreview.CURSORINFO();
            // GetCursorInfo needs cbSize set, but the out parameter gives the call a fresh struct.
            ci.cbSize = Marshal.SizeOf(ci);
            if (RemoteDesktopPreview.GetCursorInfo(out ci))
            {
                // A flag of 1 means the cursor is showing; a hidden cursor gives null.
                if (ci.flags == 1)
                {
                    hicon = RemoteDesktopPreview.CopyIcon(ci.hCursor);
                    RemoteDesktopPreview.ICONINFO icInfo;
                    if (RemoteDesktopPreview.GetIconInfo(hicon, out icInfo))
                    {
                        // The hotspot is subtracted so the image is drawn where the pointer
                        // points.
                        x = ci.ptScreenPos.x - icInfo.xHotspot;
                        y = ci.ptScreenPos.y - icInfo.yHotspot;
                        System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(hicon);
                        bitmap = icon.ToBitmap();
                        RemoteDesktopPreview.DeleteObject(icInfo.hbmMask);
                        RemoteDesktopPreview.DeleteObject(icInfo.hbmColor);
                        RemoteDesktopPreview.DestroyIcon(hicon);
                        return bitmap;

                    }
                    RemoteDesktopPreview.DestroyIcon(hicon);
                }
            }
            return null;
        }

        /// <summary>
        /// Capture Desktop with the cursor
        /// </summary>
        /// <returns>Desktop with curor texture bitmap when successful, null on failure</returns>
        public System.Drawing.Bitmap CaptureDesktopWithCursor()
        {
            System.Drawing.Bitmap tempbitmap;
            System.Drawing.Bitmap cursor;
            System.Drawing.Graphics g;
            System.Drawing.Rectangle rect;
            CDisplayConfig.CSystemConfig SysConfig = new CDisplayConfig.CSystemConfig();
            
            CDisplayConfig displayConfig = new CDisplayConfig();
            //Read curret system configuration
            displayConfig.GetConfiguration(ref SysConfig);
            tempbitmap = CaptureDesktop(SysConfig);
            // Sets cursorX and cursorY to screen coordinates; GetMouseCursorPosition then replaces
            // them with coordinates relative to the second display.
            cursor = CaptureCursor(ref cursorX, ref cursorY);
            //Get cursor coordinates relative to Secondary display
            GetMouseCursorPosition(SysConfig);
            if (tempbitmap != null)
            {
                if (cursor != null)
                {
                    // The cursor is drawn only when it lies on the second display.
                    if (bIsCursorOnSecondary)
                    {
                        rect = new System.Drawing.Rectangle(cursorX, cursorY, cursor.Width, cursor.Height);
                        g = System.Drawing.Graphics.FromImage(tempbitmap);
                        g.DrawImage(cursor, rect);
                        g.Flush();
                        return tempbitmap;
                    }
                    else
                    {
                        return tempbitmap;
                    }

                }
                else
                {
                    return tempbitmap;
                }
            }

            return null; 

           
        }

        /// <summary>
        /// Get cursor coordinates 
        /// </summary>
        /// <param name="SysConfig">System configuration data</param>
        void GetMouseCursorPosition(CDisplayConfig.CSystemConfig SysConfig)
        {
            System.Drawing.Point pos;
            pos = new System.Drawing.Point();
            RemoteDesktopPreview.GetCursorPos(ref pos);

            int p2Top = SysConfig.DispCfg[1].Position.ITop;
            int p2Bottom = SysConfig.DispCfg[1].Position.IBottom;
            int p2Left = SysConfig.DispCfg[1].Position.ILeft;
            int p2Right = SysConfig.DispCfg[1].Position.IRight;

            // Both edges count as inside, so a point on the right or bottom edge counts as on the
            // display.
            if ((pos.X >= p2Left && pos.X <= p2Right) && (pos.Y >= p2Top && pos.Y <= p2Bottom))
            {
                bIsCursorOnSecondary = true;
                //Cursor adjustmensts for secondary display being primary or extended.
               
                if (0 < p2Left)
                    cursorX = pos.X - SysConfig.DispCfg[0].Resolution.U16HzRes;
                else
                    cursorX = pos.X - p2Left;

                // Vertically the position is taken relative to the second display's top edge.
                cursorY = pos.Y - p2Top;
            }
            else
                bIsCursorOnSecondary = false;
               
        }

        /// <summary>
        /// Event handler for when the window is closing.
        /// </summary>
        private void RDPWin_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Exit the program
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion



        public struct SIZE
        {
            public int cx;
            public int cy;
        }

     
    }
}
