using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GfxUI
{
    /// <summary>
    /// Fades out the bottom edge of the scroll area it lies over. It takes no mouse input, so the
    /// controls under it stay usable.
    /// </summary>
    public class FadeScrollPanel : Border
    {
        public FadeScrollPanel()
        {
            IsHitTestVisible = false;
            Height = 20;
            VerticalAlignment = VerticalAlignment.Bottom;
            Background = new LinearGradientBrush(Color.FromArgb(0, 255, 255, 255), Colors.White, 90);
        }
    }
}
