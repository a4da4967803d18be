/*
 * Hosts tab pages whose headers are collapsed to zero height once loaded, so pages change only
 * through code. The navigation methods all work through CurrentTabPageIndex, which wraps
 * out-of-range values around the ends before writing SelectedIndex, while NavigateToPage rejects
 * them instead. A resource keyed TabControlStyle, when found, replaces the default style.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI
{
    public class GfxTabControl : TabControl
    {
        public GfxTabControl() : base()
        {
            // Header heights are set on Loaded rather than here, once the declared items are in
            // place.
            Loaded += new RoutedEventHandler(GfxTabControl_Loaded);

            Style controlStyle = (Style)TryFindResource("TabControlStyle");
            if (controlStyle != null)
            {
                Style = controlStyle;
            }
        }

        private void GfxTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (TabItem tab in Items)
            {
                // Every item must be a TabItem, since the loop casts each one.
                tab.Height = 0;
            }
        }

        public void NavigateNext()
        {
            if (CurrentTabPageIndex < (NumTabPages - 1))
            {
                ++CurrentTabPageIndex;
            }
            else
            {
                CurrentTabPageIndex = 0;
            }
        }

        public void NavigatePrevious()
        {
            if (CurrentTabPageIndex > 0)
            {
                --CurrentTabPageIndex;
            }
            else if (CurrentTabPageIndex == 0)
            {
                // With SelectedIndex at -1, neither branch matches and the selection stays
                // unchanged.
                CurrentTabPageIndex = NumTabPages - 1;
            }
        }

        public void NavigateToPage(Int32 pageIndex)
        {
            if (pageIndex >= 0 && pageIndex <= NumTabPages - 1)
            {
                CurrentTabPageIndex = pageIndex;
            }
            else
            {
                throw new IndexOutOfRangeException("IGfxSettingsTabControl::NavigateToPage() was called with an invalid tab page");
            }
        }

        public Int32 NumTabPages
        {
            get
            {
                return Items.Count;
            }
        }
        public Int32 CurrentTabPageIndex
        {
            get
            {
                return SelectedIndex;
            }
            set
            {
                // With three pages, 3 becomes 0 and -1 becomes 2, so stepping past either end
                // wraps around.
                if (value >= 0 && value <= NumTabPages - 1)
                {
                    SelectedIndex = value;
                }
                else if (value > NumTabPages - 1)
                {
                    SelectedIndex = 0;
                }
                else if (value < 0)
                {
                    SelectedIndex = Items.Count - 1;
                }
            }
        }
    }
}
