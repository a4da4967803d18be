/*
 * Shows one monitor as a tile on a parent Canvas that can be dragged by its thumb. OnDragDelta
 * moves the tile through Canvas.Left and Canvas.Top and snaps each axis to a sibling's edge within
 * SnapTolerance. PositionChanged reports the canvas position on mouse down and at drag end, and
 * DragCompleted is passed on after that. The drag handlers are attached once, in the Loaded
 * handler, so Draggable must be set before the control loads. ScaleFactor and Primary are static
 * and shared by every instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GfxUI.MonitorLayout
{
  /// <summary>
  /// Interaction logic for MonitorControl.xaml
  /// </summary>
  public partial class MonitorControl : UserControl
  {
    public static MonitorControl Primary = null;
    private bool _Draggable = false;
    /// <summary>
    /// Snap distance in canvas units. At 0 nothing snaps, because no absolute difference is below
    /// zero.
    /// </summary>
    private double _SnapTolerance = 10; // default
    public event PositionChangedDelegate PositionChanged;
    public event DragCompletedEventHandler DragCompleted;
    public uint OrderIndex = 0;
    private uint _monitorIndex = 0;
    /// <summary>
    /// Static, so a value set through any instance applies to all of them.
    /// </summary>
    private static double _ScaleFactor = 1.0;
    public Rect RealRect; // in real coordinates

    public delegate void PositionChangedDelegate(object sender, MonitorPositionChangedEventArgs e);

    public string Identity
    {
      get
      {
        return labelIdentity.Content as string;
      }
      set
      {
        labelIdentity.Content = value;
      }
    }

    public bool Draggable
    {
      get
      {
        return _Draggable;
      }
      set
      {
        // Handlers are attached only in the Loaded handler, so after load this setter changes only
        // the cursor, and only when switching off.
        if (value == false)
        {
          thumbDragger.Cursor = Cursors.Arrow;
        }
        _Draggable = value;
      }
    }

    public uint MonitorIndex
    {
      get
      {
        return _monitorIndex;
      }
      set
      {
        _monitorIndex = value;
      }
    }

    public bool IsPrimary
    {
      get;
      set;
    }

    public bool SnappingEnabled
    {
      get
      {
        // Snapping is on exactly when the tolerance is nonzero. Setting true resets the tolerance
        // to 10, replacing any custom value.
        if (SnapTolerance != 0)
          return true;
        if (SnapTolerance == 0)
          return false;
        return false;
      }
      set
      {
        if (value == false)
        {
          _SnapTolerance = 0;
        }

        if (value == true)
        {
          _SnapTolerance = 10;
        }
      }
    }

    public double SnapTolerance
    {
      get
      {
        return _SnapTolerance;
      }
      set
      {
        _SnapTolerance = value;
      }
    }

    public static double ScaleFactor
    {
      get
      {
        return _ScaleFactor;
      }
      set
      {
        _ScaleFactor = value;
      }
    }

    /// <summary>
    /// On Screen location of this monitor control. For layout purposes
    /// </summary>
    public Rect OnScreenRect
    {
      get;
      set;
    }

    public MonitorControl()
    {
      this.InitializeComponent();
      this.Loaded += new RoutedEventHandler(MonitorControl_Loaded);
    }

    void MonitorControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Removes itself so the handlers are attached only once, even if the control is loaded
      // again.
      this.Loaded -= new RoutedEventHandler(MonitorControl_Loaded);
      if (Draggable)
      {
        // Attach the Delta event handler.
        thumbDragger.DragDelta += new DragDeltaEventHandler(OnDragDelta);
        thumbDragger.DragCompleted += new DragCompletedEventHandler(thumbDragger_DragCompleted);
        thumbDragger.MouseDown += new MouseButtonEventHandler(OnMouseDown);

      }

      if (!SnappingEnabled)
      {
        SnapTolerance = 0;
      }
    }



    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (PositionChanged != null)
      {
        MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();
        Point newPosition = new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
        args.NewPosition = newPosition;
        PositionChanged(this, args);
      }
    }

    private void thumbDragger_DragCompleted(object sender, DragCompletedEventArgs e)
    {
      if (PositionChanged != null)
      {
        MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();
        Point newPosition = new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
        args.NewPosition = newPosition;
        PositionChanged(this, args);
      }

      if (DragCompleted != null)
      {
        DragCompleted(this, e);
      }
    }

    // Handler for drag stuff.
    private void OnDragDelta(object sender, DragDeltaEventArgs e)
    {
      // The control must be a direct child of a Canvas, because the snap helpers walk that
      // canvas's children.
      Canvas myCanvas = (this.Parent as Canvas);
      double left = Canvas.GetLeft(this);
      double top = Canvas.GetTop(this);

      Point pos = new Point(e.HorizontalChange, e.VerticalChange);

      // An unset Canvas.Left or Canvas.Top reads as NaN. Treating it as 0 keeps the first drag
      // from producing NaN positions.
      left = (double.IsNaN(left)) ? 0 : left;
      top = (double.IsNaN(top)) ? 0 : top;

      double newleft = 0;
      // The axes are snapped separately, so a tile can lock horizontally while moving freely
      // vertically.
      if (TryGetSnappedLeft(myCanvas, this, (left + pos.X), out newleft))
      {
        Canvas.SetLeft(this, newleft);
      }
      else
      {
        Canvas.SetLeft(this, left + pos.X);
      }

      double newtop = 0;
      if (TryGetSnappedTop(myCanvas, this, (top + pos.Y), out newtop))
      {
        Canvas.SetTop(this, newtop);
      }
      else
      {
        Canvas.SetTop(this, top + pos.Y);
      }
    }

    private bool IsOutOfBoundsX(Canvas canvas, MonitorControl item, double left)
    {
      bool result = false;

      // Uses the explicit Width. With a canvas 800 wide and an item 200 wide, left 650 is out of
      // bounds because 850 > 800.
      if ((left < 0) || (left + item.Width > canvas.ActualWidth))
      {
        result = true;
      }

      return result;
    }

    private bool IsOutOfBoundsY(Canvas canvas, MonitorControl item, double top)
    {
      bool result = false;

      if ((top < 0) || (top + item.Height > canvas.ActualHeight))
      {
        result = true;
      }

      return result;
    }

    private bool IsOverlapped(Canvas canvas, MonitorControl item, double left, double top)
    {
      bool result = false;

      Point newPos = new Point(left, top);

      // Every sibling is tested, and any intersection with the proposed rectangle makes the result
      // true.
      Rect itemRect = new Rect(new Point(left, top), new Point(left + item.Width, top + item.Height));

      foreach (Control control in canvas.Children)
      {
        if (control != item)
        {
          double otherLeft = Canvas.GetLeft(control);
          double otherTop = Canvas.GetTop(control);

          double otherRight = otherLeft + control.Width;
          double otherBottom = otherTop + control.Height;

          Rect otherRect = new Rect(new Point(otherLeft, otherTop), new Point(otherRight, otherBottom));

          if (itemRect.IntersectsWith(otherRect))
          {
            result = true;
          }
        }
      }

      return result;
    }

    private bool TryGetSnappedLeft(Canvas canvas, MonitorControl item, double newXPos, out double left)
    {
      // The foreach casts each child to Control, so the canvas may hold only Controls. The first
      // sibling that matches a rule wins, checked as left-to-left, left-to-right, right-to-left.
      // With tolerance 10 and a sibling from 100 to 300, a proposed left of 295 snaps to 300.
      foreach (Control control in canvas.Children)
      {
        if (control != item)
        {
          // A sibling without Canvas.Left gives NaN, and comparisons with NaN are false, so it
          // never matches.
          double otherLeft = Canvas.GetLeft(control);
          double otherRight = otherLeft + control.Width;

          double proposedRight = newXPos + item.Width;

          // Check to see if there is a snap to equals
          if (Math.Abs(newXPos - otherLeft) < SnapTolerance)
          {
            left = otherLeft;
            return true;
          }

          if (Math.Abs(newXPos - otherRight) < SnapTolerance)
          {
            left = otherRight;
            return true;
          }

          if (Math.Abs(proposedRight - otherLeft) < SnapTolerance)
          {
            // Puts this tile's right edge on the sibling's left edge: a tile 200 wide beside a
            // sibling at 500 gets left 300.
            left = otherLeft - item.Width;
            return true;
          }
        }
      }

      // The caller ignores this value when false is returned.
      left = 0;
      return false;
    }

    /// <summary>
    /// Mirrors TryGetSnappedLeft for the vertical axis. This loop casts each child to ContentControl
    /// rather than Control.
    /// </summary>
    private bool TryGetSnappedTop(Canvas canvas, MonitorControl item, double newYPos, out double top)
    {
      foreach (ContentControl control in canvas.Children)
      {
        if (control != item)
        {
          double otherTop = Canvas.GetTop(control);
          double otherBottom = otherTop + control.Height;

          double proposedBottom = newYPos + item.Height;

          if (Math.Abs(newYPos - otherTop) < SnapTolerance)
          {
            top = otherTop;
            return true;
          }

          if (Math.Abs(newYPos - otherBottom) < SnapTolerance)
          {
            top = otherBottom;
            return true;
          }

          if (Math.Abs(proposedBottom - otherTop) < SnapTolerance)
          {
            // Vertical case: a tile 150 high whose bottom lands near a sibling's top at 400 gets
            // top 250.
            top = otherTop - item.Height;
            return true;
          }
        }
      }

      top = 0;
      return false;
    }
  }

  /// <summary>
  /// Carries the tile's Canvas.Left and Canvas.Top at the moment the event is raised.
  /// </summary>
  public class MonitorPositionChangedEventArgs : EventArgs
  {
    public Point NewPosition
    {
      get;
      set;
    }
  }
}
