/*
 * Draws slider tick marks as images spaced evenly across the control's width, with larger images
 * at both ends.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GfxUI.Resources.Styles.Slider {
	public class LrbTickBar : TickBar {
		protected override void OnRender(DrawingContext dc) {
			var size = new System.Windows.Size(ActualWidth, ActualHeight);

			// Truncated count of intervals, e.g. Maximum 10 and TickFrequency 3 give 3, so four
			// marks are drawn.
			int steps = (int)(this.Maximum / this.TickFrequency);
			BitmapImage sml = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Styles/Slider/Images/SYVOLIA_SLI_TKM_SML.png"));
			BitmapImage big = new BitmapImage(new System.Uri("pack://application:,,,/Resources/Styles/Slider/Images/SYVOLIA_SLI_TKM_LRG.png"));

			for (int i = 0; i <= steps; ++i) {
				// First and last marks use the taller image.
				if (i == 0 || i == steps) {
					// Subtracting 3 centres the 6-pixel-wide image on the tick position.
					dc.DrawImage(big, new Rect(new Point(i * (size.Width / steps) - 3, 0), new Size(6, 8)));
				} else {
					dc.DrawImage(sml, new Rect(new Point(i * (size.Width / steps) - 3, 0), new Size(6, 6)));
				}
			}
		}
	}
}
