/*
 * Gives dialogs a custom-templated window frame whose drag area, minimize/maximize/close bar,
 * glare image and reflection grid are looked up by name in the applied template. OnApplyTemplate
 * hooks dragging and subscribes the Loaded handler. Loaded then sets flow direction, locks
 * resizing, sizes the glare and reflection overlay to the main grid, applies ShowMinMaxCloseBar
 * and ShowMin, and wires the bar's clicks. Both flags must be set before the window loads, because
 * they are read only at that point.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GfxUI.CustomControls.GfxDialogWindow
{
    public class GfxDialogWindow : Window
    {
        /// <summary>
        /// Points the default style key at this type so WPF takes the window template from the
        /// generic resource dictionary instead of the plain Window style.
        /// </summary>
        static GfxDialogWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GfxDialogWindow), new FrameworkPropertyMetadata(typeof(GfxDialogWindow)));
        }

        //used to show the minimize button
        public bool ShowMin
        {
            get;
            set;
        }

        //used to show the min/max/close bar
        public bool ShowMinMaxCloseBar
        {
            get;
            set;
        }

        public bool UseWizardTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// FindName searches the applied template, so this and ApplyMinMaxCloseBarProperty must run
        /// only after the template exists, as they do from Loaded.
        /// </summary>
        private void ApplyMinProperty()
        {
            GfxUI.Resources.UserControls.MinMaxClose minMaxCloseCtrl = (GfxUI.Resources.UserControls.MinMaxClose)Template.FindName("ucMinMaxClose_PART", this);
            minMaxCloseCtrl.ShowMinimizeButton = ShowMin;
        }

        private void ApplyMinMaxCloseBarProperty()
        {
            GfxUI.Resources.UserControls.MinMaxClose minMaxCloseCtrl = (GfxUI.Resources.UserControls.MinMaxClose)Template.FindName("ucMinMaxClose_PART", this);
            minMaxCloseCtrl.Visibility = ShowMinMaxCloseBar ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The drag handler is attached only when the template has a StackPanel named
        /// stackpanelDragArea; Loaded is subscribed here so it runs once template parts can be
        /// found.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Loaded += new RoutedEventHandler(GfxDialogWindow_Loaded);
            var dragArea = Template.FindName("stackpanelDragArea", this) as System.Windows.Controls.StackPanel;
            if (dragArea != null)
                dragArea.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(DragMoveHelper);
        }

        /// <summary>
        /// Toggles between Maximized and Normal; a Minimized window is left unchanged.
        /// </summary>
        void GfxDialogWindow_Click_Restore(object sender, RoutedEventArgs e)
        {
            //restore down
            if (this.WindowState == System.Windows.WindowState.Maximized)
                this.WindowState = System.Windows.WindowState.Normal;
            //maximize
            else if (this.WindowState == System.Windows.WindowState.Normal)
                this.WindowState = System.Windows.WindowState.Maximized;
            return;
        }

        void GfxDialogWindow_Click_Min(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        void GfxDialogWindow_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DragMoveHelper(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        public void SetLeftAlignedTitle()
        {
        }

        void GfxDialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Arabic (Saudi Arabia) and Hebrew (Israel) UI cultures get a right-to-left layout;
            // every other culture, including other Arabic or Hebrew locales, is left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                this.FlowDirection = FlowDirection.RightToLeft;
            else
                this.FlowDirection = FlowDirection.LeftToRight;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            Grid mainGrid = this.Template.FindName("myGrid", this) as Grid;
            mainGrid.Margin = new Thickness(0);

            //the actual width & height are rounded down to the next integer, making the dialogs too small.
            //we'll fix the width and height of the refletcion overlay this way.
            double actualWIdth = Math.Round(mainGrid.ActualWidth + 0.5);
            // Adding 0.5 before rounding, here and for the width just above, pushes fractional
            // sizes up, e.g. an ActualHeight of 200.2 becomes 200.7 and rounds to 201.
            double actualHeight = Math.Round(mainGrid.ActualHeight + 0.5);

            System.Windows.Controls.Image glareImage = this.Template.FindName("imgGlare", this) as System.Windows.Controls.Image;
            glareImage.Width = actualWIdth;
            glareImage.Height = actualHeight;

            // The overlay is built in code from a pack URI into this assembly's theme images,
            // stretched to the full rounded height and 75 percent of the rounded width, e.g. 75 *
            // 301 / 100 = 225.75.
            System.Windows.Controls.Image reflectionOverlay = new System.Windows.Controls.Image();
            reflectionOverlay.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/GfxUI;component/Themes/GfxDialogWindow/Images/SAMPLE_WARNING_OVR_REF.png"));
            reflectionOverlay.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            reflectionOverlay.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            reflectionOverlay.Stretch = System.Windows.Media.Stretch.Fill;
            reflectionOverlay.Height = actualHeight;
            reflectionOverlay.Width = 75 * actualWIdth / 100;

            // Starting at the top-left cell, spanning three rows and three columns, with ZIndex -1
            // places the overlay behind the other children of gridReflection.
            reflectionOverlay.SetValue(System.Windows.Controls.Grid.RowProperty, 0);
            reflectionOverlay.SetValue(System.Windows.Controls.Grid.RowSpanProperty, 3);
            reflectionOverlay.SetValue(System.Windows.Controls.Grid.ColumnProperty, 0);
            reflectionOverlay.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 3);
            reflectionOverlay.SetValue(System.Windows.Controls.Grid.ZIndexProperty, -1);

            Grid gridReflection = this.Template.FindName("gridReflection", this) as System.Windows.Controls.Grid;
            gridReflection.Children.Add(reflectionOverlay);

            // Visibility must be applied before the check below, because the click handlers are
            // wired only when the bar ends up visible; a hidden bar gets no handlers.
            ApplyMinMaxCloseBarProperty();
            ApplyMinProperty();
            GfxUI.Resources.UserControls.MinMaxClose minMaxCloseCtrl = (GfxUI.Resources.UserControls.MinMaxClose)Template.FindName("ucMinMaxClose_PART", this);
            if (minMaxCloseCtrl != null && minMaxCloseCtrl.Visibility == Visibility.Visible)
            {
                (Template.FindName("ucMinMaxClose_PART", this) as GfxUI.Resources.UserControls.MinMaxClose).Click_Close += new RoutedEventHandler(GfxDialogWindow_Close_Click);
                (Template.FindName("ucMinMaxClose_PART", this) as GfxUI.Resources.UserControls.MinMaxClose).Click_Min += new RoutedEventHandler(GfxDialogWindow_Click_Min);
                (Template.FindName("ucMinMaxClose_PART", this) as GfxUI.Resources.UserControls.MinMaxClose).Click_Restore += new RoutedEventHandler(GfxDialogWindow_Click_Restore);
            }
        }
    }
}
