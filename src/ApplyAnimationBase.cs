using System.Windows;

namespace GfxUI
{
    /// <summary>
    /// Carries the request to show the Apply button. The main window subscribes to AnimateApply.
    /// </summary>
    public class ApplyAnimationBase
    {
        public delegate void ApplyAnimationDelegate(Visibility visibility);
        public static event ApplyAnimationDelegate AnimateApply;

        protected static void OnApplyRequested()
        {
            if (null != AnimateApply)
                ShowApply();
        }

        // Kept apart from OnApplyRequested, so Visibility is only loaded when a window listens.
        private static void ShowApply()
        {
            AnimateApply(Visibility.Visible);
        }
    }
}
