using System.Threading;

namespace GfxUI
{
    public static class WPFFontSizeBinding
    {
        /// <summary>
        /// The UI thread, whose CurrentCulture the custom-mode fields are parsed with.
        /// </summary>
        public static Thread GetCultureInfo
        {
            get { return Thread.CurrentThread; }
        }
    }
}
