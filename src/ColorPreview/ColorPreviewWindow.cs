using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ServiceLibrary;

namespace GfxUI.ColorPreview
{
    /// <summary>
    /// The colour page's preview: a sample picture to judge the live colour settings by, and the
    /// red, green and blue curves of the selected display's gamma ramp.
    /// </summary>
    public class ColorPreviewWindow : Window
    {
        private const int SampleWidth = 256;
        private const int SampleHeight = 96;

        private ComboBox comboSampleImage;
        private Image imgSample;
        private Canvas canvasGammaRamp;
        private bool bCloseRequested;

        public ColorPreviewWindow()
        {
            Title = Utils.LoadResource("ColorImagePreview");
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            comboSampleImage = new ComboBox();
            comboSampleImage.Items.Add("1");
            comboSampleImage.Items.Add("2");
            comboSampleImage.SelectionChanged += comboSampleImage_SelectionChanged;
            imgSample = new Image { Stretch = Stretch.Fill };
            canvasGammaRamp = new Canvas { Width = 256, Height = 256, Background = Brushes.Black, ClipToBounds = true };

            var panel = new DockPanel();
            DockPanel.SetDock(comboSampleImage, Dock.Top);
            DockPanel.SetDock(canvasGammaRamp, Dock.Right);
            panel.Children.Add(comboSampleImage);
            panel.Children.Add(canvasGammaRamp);
            panel.Children.Add(imgSample);
            Content = panel;

            comboSampleImage.SelectedIndex = 0;
        }

        /// <summary>
        /// Limits the window to the given size and opens it at a third of it.
        /// </summary>
        public void UpdateSize(double maxWidth, double maxHeight)
        {
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
            Width = maxWidth / 3;
            Height = maxHeight / 3;
        }

        /// <summary>
        /// Draws the three channel curves, input 0..255 across, output 0..65535 up.
        /// </summary>
        public void PopulateGammaRamp(GammaRamp gammaRamp)
        {
            canvasGammaRamp.Children.Clear();
            if (gammaRamp == null)
            {
                return;
            }
            canvasGammaRamp.Children.Add(CreateCurve(gammaRamp.Red, Brushes.Red));
            canvasGammaRamp.Children.Add(CreateCurve(gammaRamp.Green, Brushes.Lime));
            canvasGammaRamp.Children.Add(CreateCurve(gammaRamp.Blue, Brushes.Blue));
        }

        /// <summary>
        /// Closed from its frame the preview only hides, so the colour page can still show or hide
        /// it; the colour page itself closes it through Close.
        /// </summary>
        public new void Close()
        {
            bCloseRequested = true;
            base.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!bCloseRequested)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }

        public int GetSelectedImage()
        {
            return comboSampleImage.SelectedIndex;
        }

        public void SetSelectedImage(int index)
        {
            comboSampleImage.SelectedIndex = index;
        }

        private Polyline CreateCurve(ushort[] ramp, Brush brush)
        {
            var curve = new Polyline { Stroke = brush, StrokeThickness = 1 };
            for (int i = 0; ramp != null && i < ramp.Length; i++)
            {
                curve.Points.Add(new Point(i * 255.0 / Math.Max(1, ramp.Length - 1), 255 - ramp[i] / 257.0));
            }
            return curve;
        }

        /// <summary>
        /// Sample 0 is colour bars over a grey step wedge, sample 1 a grey and colour gradient.
        /// </summary>
        private void comboSampleImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            byte[] pixels = new byte[SampleWidth * SampleHeight * 3];
            Color[] bars = { Colors.White, Colors.Yellow, Colors.Cyan, Colors.Lime, Colors.Magenta, Colors.Red, Colors.Blue, Colors.Black };
            for (int y = 0; y < SampleHeight; y++)
            {
                for (int x = 0; x < SampleWidth; x++)
                {
                    Color c;
                    if (comboSampleImage.SelectedIndex == 1)
                    {
                        byte v = (byte)x;
                        c = (y < SampleHeight / 2) ? Color.FromRgb(v, v, v) : Color.FromRgb(v, (byte)(255 - v), (byte)(y * 255 / SampleHeight));
                    }
                    else
                    {
                        byte step = (byte)(x / 32 * 255 / 7);
                        c = (y < SampleHeight * 2 / 3) ? bars[x * bars.Length / SampleWidth] : Color.FromRgb(step, step, step);
                    }
                    int i = (y * SampleWidth + x) * 3;
                    pixels[i] = c.R;
                    pixels[i + 1] = c.G;
                    pixels[i + 2] = c.B;
                }
            }
            imgSample.Source = BitmapSource.Create(SampleWidth, SampleHeight, 96, 96, PixelFormats.Rgb24, null, pixels, SampleWidth * 3);
        }
    }
}
