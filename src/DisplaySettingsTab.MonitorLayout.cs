/*
 * Shows the active displays as draggable rectangles on a canvas, keeps their arrangement gapless
 * and non-overlapping, and records each display's offset from the primary in
 * DeviceData.PositionData. Each MonitorControl holds its real desktop rectangle in RealRect and
 * its canvas placement in pixels, and UpdateMonitorPosition converts canvas positions back through
 * origin and ScaleFactor. Either InitMonitors overload builds the controls, then Recalculate
 * settles the layout. After a drag, Recalculate removes overlaps, pulls loose monitors into the
 * primary's group, rescales and centres the group, and then monitor_PositionChanged writes the
 * offsets. The rest of the file drives the hover and selection images and the basic custom-mode
 * panel.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

using System.Windows.Media.Animation;
using GfxUI.MonitorLayout;


namespace GfxUI
{
    /// <summary>
    /// Interaction logic for DisplaySettingsTab.xaml
    /// </summary>
    public partial class DisplaySettingsTab : GfxTabControl
    {
        #region Monitor Layout

        private void InitMonitors()
        {
            // The count of controls to build comes from the selected topology, and PositionData
            // and PathInfo are read at indices 0 to count-1.
            int NoOfActiveDisplays = (int)ResolutionData.selTopology.OpMode.U16NActiveDevices;

            try
            {
                canvasMonitorLayout.Children.Clear();
                // OrderIndex is set equal to the array slot below, and SetPositionWindowState
                // relies on that to find a control by its index.
                adap1Monitors = new MonitorControl[NoOfActiveDisplays];
                
                MonitorControl.ScaleFactor = ScaleFactor;

                for (int j = 0; j < NoOfActiveDisplays; j++)
                {
                    
                    DeviceData.PositionData[j].Width = ResolutionData.selTopology.PathInfo[j].currentMode.U16HzRes;
                    DeviceData.PositionData[j].Height = ResolutionData.selTopology.PathInfo[j].currentMode.U16VtRes;

                    // A zero width or height means the current mode gives no resolution, so the
                    // optimal mode is fetched into selTopology and used as the size instead.
                    if (DeviceData.PositionData[j].Width == 0 || DeviceData.PositionData[j].Height == 0)
                    {
                        ServiceLibrary.CDisplayConfig cDisplayConfig = new ServiceLibrary.CDisplayConfig();
                        cDisplayConfig.GetOptimalMode(ref ResolutionData.selTopology, j);
                        DeviceData.PositionData[j].Width = ResolutionData.selTopology.PathInfo[j].optimalMode.U16OptimalHzRes;
                        DeviceData.PositionData[j].Height = ResolutionData.selTopology.PathInfo[j].optimalMode.U16OptimalVtRes;
                    }
                }

                // Monitors that sit at the same X and Y as monitor 0 are laid out in a row to its
                // right; leftX2 is the running sum of widths, and it grows for every monitor,
                // stacked or not. For example, three 1920-wide monitors all at (0,0) end up at X
                // 1920 and 3840, each with Y 0.
                double leftX2 = DeviceData.PositionData[0].Width;

                for (uint i = 1; i < NoOfActiveDisplays; i++)
                {
                    if ((DeviceData.PositionData[i].X == DeviceData.PositionData[0].X) && (DeviceData.PositionData[i].Y == DeviceData.PositionData[0].Y))
                    {
                        DeviceData.PositionData[i].X = leftX2;
                        DeviceData.PositionData[i].Y = 0;
                    }
                    leftX2 += DeviceData.PositionData[i].Width;
                }


                for (uint j = 0; j < NoOfActiveDisplays; j++)
                {
                    adap1Monitors[j] = new MonitorControl();
                    Rect positionRect = DeviceData.PositionData[j];
                    adap1Monitors[j].RealRect = new Rect(positionRect.X, positionRect.Y, positionRect.Width, positionRect.Height);
                    adap1Monitors[j].Draggable = true;
                    adap1Monitors[j].OrderIndex = j;
                    adap1Monitors[j].Identity = (j + 1).ToString(CultureInfo.InvariantCulture);
                    adap1Monitors[j].SnapTolerance = 3;
                    adap1Monitors[j].ToolTip = Utils.GetDeviceDisplayStrings(DeviceData.CurConfig.ConfigElements.Devices[j].U32DeviceID);

                    // The canvas size is the real size divided by ScaleFactor, so with ScaleFactor
                    // 8 a 1920x1080 display is drawn 240x135.
                    adap1Monitors[j].Width = (adap1Monitors[j].RealRect.Width / ScaleFactor);
                    adap1Monitors[j].Height = (adap1Monitors[j].RealRect.Height / ScaleFactor);

                    Canvas.SetLeft(adap1Monitors[j], adap1Monitors[j].RealRect.Left / ScaleFactor);
                    Canvas.SetTop(adap1Monitors[j], adap1Monitors[j].RealRect.Top / ScaleFactor);
                    adap1Monitors[j].PositionChanged += monitor_PositionChanged;
                    adap1Monitors[j].DragCompleted += monitor_DragCompleted;
                    adap1Monitors[j].MouseEnter += monitor_mouseEnter;
                    adap1Monitors[j].MouseLeave += monitor_mouseLeave;

                    if (j == 0)
                    {
                        // Monitor 0 becomes the static Primary, which is the reference for
                        // attachment, for the offsets in PositionData and for centring.
                        MonitorControl.Primary = adap1Monitors[j];
                    }

                    SetPositionWindowState(adap1Monitors[j], MonitorState.STANDARD);
                    canvasMonitorLayout.Children.Add(adap1Monitors[j]);
                }


                if (null != MonitorControl.Primary)
                {
                    // bIsInit stops monitor_PositionChanged from showing the pressed image while
                    // the first layout pass runs.
                    bIsInit = true;
                    Recalculate(MonitorControl.Primary);
                    bIsInit = false;
                }
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when the live configuration's left, top, right and bottom match the
        /// profile's for each of the profile's active displays, and it stops at the first mismatch.
        /// With zero active displays the loop does not run, so it returns false.
        /// </summary>
        private bool ComparePositionData(CProfilesData profilesData)
        {
            int NoOfActiveDisplays = (int)profilesData.displaySettings.sysConfig.OpMode.U16NActiveDevices;

            bool isEqual = false;
            ServiceLibrary.CDisplayConfig displayConfig = new ServiceLibrary.CDisplayConfig();
            ServiceLibrary.CDisplayConfig.CSystemConfig sysConfig = new ServiceLibrary.CDisplayConfig.CSystemConfig();

            displayConfig.GetConfiguration(ref sysConfig);

            for (uint i = 0; i < NoOfActiveDisplays; i++)
            {
                if ((sysConfig.DispCfg[i].Position.ILeft == profilesData.displaySettings.sysConfig.DispCfg[i].Position.ILeft ) && (sysConfig.DispCfg[i].Position.ITop == profilesData.displaySettings.sysConfig.DispCfg[i].Position.ITop) &&
                    (sysConfig.DispCfg[i].Position.IBottom == profilesData.displaySettings.sysConfig.DispCfg[i].Position.IBottom) && (sysConfig.DispCfg[i].Position.IRight == profilesData.displaySettings.sysConfig.DispCfg[i].Position.IRight))
                {
                    isEqual = true;
                }
                else
                {
                    isEqual = false;
                    break;
                }

            }

            return isEqual;
            
        }
        
        /// <summary>
        /// Works like the parameterless overload, but it takes sizes from the profile's stored
        /// resolutions and real positions from the profile's stored left and top. It has no
        /// zero-size fallback.
        /// </summary>
        private void InitMonitors(CProfilesData profilesData)
        {
            int NoOfActiveDisplays = (int)profilesData.displaySettings.sysConfig.OpMode.U16NActiveDevices;

            try
            {
                canvasMonitorLayout.Children.Clear();
                adap1Monitors = new MonitorControl[NoOfActiveDisplays];

                MonitorControl.ScaleFactor = ScaleFactor;

                // Only Width and Height are copied here; X and Y in PositionData stay as they were
                // before the stacking loop below.
                for (uint j = 0; j < NoOfActiveDisplays; j++)
                {

                    DeviceData.PositionData[j].Width = profilesData.displaySettings.sysConfig.DispCfg[j].Resolution.U16HzRes;
                    DeviceData.PositionData[j].Height = profilesData.displaySettings.sysConfig.DispCfg[j].Resolution.U16VtRes;

                }

                double leftX2 = DeviceData.PositionData[0].Width;

                for (uint i = 1; i < NoOfActiveDisplays; i++)
                {
                    if ((DeviceData.PositionData[i].X == DeviceData.PositionData[0].X) && (DeviceData.PositionData[i].Y == DeviceData.PositionData[0].Y))
                    {
                        DeviceData.PositionData[i].X = leftX2;
                        DeviceData.PositionData[i].Y = 0;
                    }
                    leftX2 += DeviceData.PositionData[i].Width;
                }

                for (uint j = 0; j < NoOfActiveDisplays; j++)
                {
                    adap1Monitors[j] = new MonitorControl();


                    // The real rectangle uses the profile's left and top with the resolution just
                    // stored in PositionData. The Recalculate call at the end then rewrites
                    // PositionData's X and Y from these rectangles.
                    adap1Monitors[j].RealRect = new Rect(profilesData.displaySettings.sysConfig.DispCfg[j].Position.ILeft, profilesData.displaySettings.sysConfig.DispCfg[j].Position.ITop, DeviceData.PositionData[j].Width, DeviceData.PositionData[j].Height);
                    adap1Monitors[j].Draggable = true;
                    adap1Monitors[j].OrderIndex = j;
                    adap1Monitors[j].Identity = (j + 1).ToString(CultureInfo.InvariantCulture);
                    adap1Monitors[j].SnapTolerance = 3;
                    adap1Monitors[j].ToolTip = Utils.GetDeviceDisplayStrings(DeviceData.CurConfig.ConfigElements.Devices[j].U32DeviceID);

                    adap1Monitors[j].Width = (adap1Monitors[j].RealRect.Width / ScaleFactor);
                    adap1Monitors[j].Height = (adap1Monitors[j].RealRect.Height / ScaleFactor);

                    Canvas.SetLeft(adap1Monitors[j], adap1Monitors[j].RealRect.Left / ScaleFactor);
                    Canvas.SetTop(adap1Monitors[j], adap1Monitors[j].RealRect.Top / ScaleFactor);
                    adap1Monitors[j].PositionChanged += monitor_PositionChanged;
                    adap1Monitors[j].DragCompleted += monitor_DragCompleted;
                    adap1Monitors[j].MouseEnter += monitor_mouseEnter;
                    adap1Monitors[j].MouseLeave += monitor_mouseLeave;

                    if (j == 0)
                    {
                        MonitorControl.Primary = adap1Monitors[j];
                    }

                    SetPositionWindowState(adap1Monitors[j], MonitorState.STANDARD);
                    canvasMonitorLayout.Children.Add(adap1Monitors[j]);
                }


                if (null != MonitorControl.Primary)
                {
                    bIsInit = true;
                    // Recalculate finishes by calling monitor_PositionChanged, which rebuilds
                    // every PositionData offset from the settled RealRects.
                    Recalculate(MonitorControl.Primary);
                    bIsInit = false;
                }

            }
            catch (Exception)
            {
            }
        }
        

        /// <summary>
        /// Picks the identity image for the state, using the primary variant when OrderIndex is 0.
        /// It sets it on the control found in adap1Monitors at that index. A state not listed in
        /// the switch leaves the current image unchanged.
        /// </summary>
        private void SetPositionWindowState(MonitorControl movedMonitor, MonitorState State)
        {
            uint monitorIndex = movedMonitor.OrderIndex;

            BitmapImage bmImg;

            switch(State)
            {
                case MonitorState.STANDARD:
                    // Index 0 is the primary here because InitMonitors makes the control in slot 0
                    // the Primary.
                    if (0 == monitorIndex)
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_STANDARD_PRIMARY.png", UriKind.Relative));
                    }
                    else
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_STANDARD.png", UriKind.Relative));
                    }
                    adap1Monitors[monitorIndex].imgIdentity.Source = bmImg;
                    break;
                case MonitorState.HOVER:
                    if (0 == monitorIndex)
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_HOVER_PRIMARY.png", UriKind.Relative));
                    }
                    else
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_HOVER.png", UriKind.Relative));
                    }
                    adap1Monitors[monitorIndex].imgIdentity.Source = bmImg;
                    break;
                case MonitorState.SELECTED_FOCUS:
                    if (0 == monitorIndex)
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_SELECTED_FOCUS_PRIMARY.png", UriKind.Relative));
                    }
                    else
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_SELECTED_FOCUS.png", UriKind.Relative));
                    }
                    adap1Monitors[monitorIndex].imgIdentity.Source = bmImg;
                    break;
                case MonitorState.SELECTED_IDLE:
                    if (0 == monitorIndex)
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_SELECTED_IDLE_PRIMARY.png", UriKind.Relative));
                    }
                    else
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_SELECTED_IDLE.png", UriKind.Relative));
                    }
                    adap1Monitors[monitorIndex].imgIdentity.Source = bmImg;
                    break;
                case MonitorState.PRESSED:
                    if (0 == monitorIndex)
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_PRESSED_PRIMARY.png", UriKind.Relative));
                    }
                    else
                    {
                        bmImg = new BitmapImage(new Uri("../Resources/Styles/PositionWindow/Images/CMD_CMD2_PRX_PRESSED.png", UriKind.Relative));
                    }
                    adap1Monitors[monitorIndex].imgIdentity.Source = bmImg;
                    break;
            }
        }

        /// <summary>
        /// Mouse enter and leave swap between the hover and standard images; leaving also replaces
        /// the focus image that a drag leaves behind.
        /// </summary>
        private void monitor_mouseEnter(object sender, MouseEventArgs e)
        {
            MonitorControl movedMonitor = sender as MonitorControl;
            SetPositionWindowState(movedMonitor, MonitorState.HOVER);

        }

        private void monitor_mouseLeave(object sender, MouseEventArgs e)
        {
            MonitorControl movedMonitor = sender as MonitorControl;
            SetPositionWindowState(movedMonitor, MonitorState.STANDARD);

        }

        /// <summary>
        /// After a drop, the layout is settled, the mode state is marked for an update request, and
        /// the dropped monitor shows the focused image.
        /// </summary>
        private void monitor_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MonitorControl movedMonitor = sender as MonitorControl;
            Recalculate(movedMonitor);
            DeviceData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;

            SetPositionWindowState(movedMonitor, MonitorState.SELECTED_FOCUS);
        }

        /// <summary>
        /// The order matters. First the moved monitor is pushed out of any overlap, then detached
        /// monitors are pulled into the primary's group. Because those pulls can create new
        /// overlaps, every monitor gets another overlap pass. AlignMonitors then rescales and
        /// centres the group, and the closing position-changed call writes the final offsets into
        /// PositionData. A null monitor returns without changing anything.
        /// </summary>
        private void Recalculate(MonitorControl MovedMonitor)
        {
            if (null == MovedMonitor)
            {
                return;
            }

            RemoveIntersection(MovedMonitor);

            try
            {
                CheckAttachments();
            }
            catch (Exception)
            {

            }

            // Once more intersection removal operations are carried out to remove
            // any possible monitor overlapping.

            foreach (MonitorControl monitor in adap1Monitors)
            {
                // Each pass moves only the monitor passed in, pushing it away from every other
                // monitor it overlaps.
                RemoveIntersection(monitor);
            }

            // Align all monitors
            AlignMonitors();

            // Trigger position changed event
            MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();
            args.NewPosition = new Point(
                Canvas.GetLeft(MovedMonitor),
                Canvas.GetTop(MovedMonitor));
            monitor_PositionChanged(MovedMonitor, args);
            
        }

        // Removes intersection.
        private void RemoveIntersection(MonitorControl MovedMonitor)
        {

            // For each other monitor whose real rectangle touches or overlaps the moved one, it
            // finds the shortest move on each axis that would clear the overlap. Only one axis is
            // used, and the move is applied in canvas units before RealRect is recomputed from the
            // canvas.
            MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();

            foreach (MonitorControl monitor in adap1Monitors)
            {
                if (monitor != MovedMonitor)
                {
                    Rect intersection = Rect.Intersect(monitor.RealRect, MovedMonitor.RealRect);
                    // Rect.Intersect returns Rect.Empty only when the rectangles are apart.
                    // Edge-touching monitors give a zero-width intersection, which yields a zero
                    // shift on that axis, so they do not move.
                    if (Rect.Empty != intersection)
                    {
                        // Negative shifts move the monitor left or up so that its far edge meets
                        // the other's near edge; positive shifts move it right or down so that its
                        // near edge meets the other's far edge.
                        double shiftX1 = monitor.RealRect.Left - MovedMonitor.RealRect.Right;
                        double shiftX2 = monitor.RealRect.Right - MovedMonitor.RealRect.Left;
                        double shiftY1 = monitor.RealRect.Top - MovedMonitor.RealRect.Bottom;
                        double shiftY2 = monitor.RealRect.Bottom - MovedMonitor.RealRect.Top;
                        double shiftX, shiftY;

                        // Example: the other monitor is at (0,0,1920,1080) and the moved one at
                        // (1800,100,1920,1080). Then shiftX1 is -3720 and shiftX2 is 120, so
                        // shiftX is 120. ShiftY1 is -1180 and shiftY2 is 980, so shiftY is 980.
                        if (Math.Abs(shiftX1) < Math.Abs(shiftX2))
                        {
                            shiftX = shiftX1;
                        }
                        else
                        {
                            shiftX = shiftX2;
                        }
                        if (Math.Abs(shiftY1) < Math.Abs(shiftY2))
                        {
                            shiftY = shiftY1;
                        }
                        else
                        {
                            shiftY = shiftY2;
                        }

                        // A vertical shift at least as large as either height means the monitors
                        // barely overlap vertically, so any non-zero horizontal shift is chosen.
                        // If shiftX is zero, the smaller shift wins.
                        if (Math.Abs(shiftY) >= (MovedMonitor.RealRect.Height) || (Math.Abs(shiftY) >= (monitor.RealRect.Height)))
                        {
                            if (0 != shiftX)
                            {
                                shiftY = 0;
                            }
                            else
                            {
                                if (Math.Abs(shiftX) < Math.Abs(shiftY))
                                {
                                    shiftY = 0;
                                }
                                else
                                {
                                    shiftX = 0;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the smaller shift wins. In the example, 120 beats 980, so
                            // the moved monitor goes right by 120 real units to X 1920 and sits
                            // edge to edge.
                            if (Math.Abs(shiftX) < Math.Abs(shiftY))
                            {
                                shiftY = 0;
                            }
                            else
                            {
                                shiftX = 0;
                            }
                        }

                        // Resets the position
                        Canvas.SetLeft(MovedMonitor, Canvas.GetLeft(MovedMonitor) + shiftX / ScaleFactor);
                        Canvas.SetTop(MovedMonitor, Canvas.GetTop(MovedMonitor) + shiftY / ScaleFactor);

                        args.NewPosition = new Point(
                            Canvas.GetLeft(MovedMonitor),
                            Canvas.GetTop(MovedMonitor));
                        // RealRect is recomputed from the new canvas position and rounded to whole
                        // units, so later pairs in this loop test against the updated rectangle.
                        UpdateMonitorPosition(MovedMonitor, args);
                    }
                }
            }
        }

        // Moves monitors that are not attached to the primary monitor's group until they attach.
        private void CheckAttachments()
        {
            // The loop runs once for each monitor that is detached at the start. Each pass moves
            // the detached monitor with the shortest attachment move, then rebuilds the attached
            // set, so the loop ends even if some monitor never attaches.
            GetAttachments();

            int count = adap1Monitors.Length - AttachedMonitorList.Count;
            while (count > 0)
            {
                // UInt32.MaxValue is a sentinel larger than any real distance. If no detached
                // monitor beats it, selected stays null and nothing moves in this pass.
                double shortest = UInt32.MaxValue;
                MonitorControl selected = null;

                Point direction = new Point();

                foreach (MonitorControl monitor in adap1Monitors)
                {
                    if (!AttachedMonitorList.Contains(monitor))
                    {
                        Point current;
                        double dist = GetAttachmentMove(monitor, out current);
                        if (dist < shortest)
                        {
                            selected = monitor;
                            shortest = dist;
                            direction.X = current.X;
                            direction.Y = current.Y;
                        }
                    }
                }

                if (null != selected)
                {
                    MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();

                    // The move is subtracted, as GetAttachmentDistance expects, and it is divided
                    // by ScaleFactor to turn real units into canvas pixels.
                    Canvas.SetLeft(selected, Canvas.GetLeft(selected) - direction.X / ScaleFactor);
                    Canvas.SetTop(selected, Canvas.GetTop(selected) - direction.Y / ScaleFactor);

                    args.NewPosition = new Point(
                        Canvas.GetLeft(selected),
                        Canvas.GetTop(selected));

                    UpdateMonitorPosition(selected, args);

                    GetAttachments();
                }

                count--;
            }
        }

        /// <summary>
        /// Rebuilds AttachedMonitorList as every monitor that is connected, directly or through
        /// others, to the primary. The primary itself is included because it intersects its own
        /// rectangle.
        /// </summary>
        private void GetAttachments()
        {
            AttachedMonitorList.Clear();

            GetAttachments(MonitorControl.Primary);
        }

        private void GetAttachments(MonitorControl ReferenceMonitor)
        {
            // The reference is grown by one unit on every side, so monitors that share an edge or
            // a corner, or are within one unit of it, give a non-zero overlap and count as
            // attached.
            Rect referenceRect = new Rect(
                (new Point(ReferenceMonitor.RealRect.Left - 1, ReferenceMonitor.RealRect.Top - 1)),
                (new Size(ReferenceMonitor.RealRect.Width + 2, ReferenceMonitor.RealRect.Height + 2)));

            foreach (MonitorControl monitor in adap1Monitors)
            {
                Rect edgeIntersection = Rect.Intersect(referenceRect, monitor.RealRect);
                if (Rect.Empty != edgeIntersection
                    && 0 != edgeIntersection.Width
                    && 0 != edgeIntersection.Height)
                {
                    // The Contains check stops the depth-first recursion from visiting a monitor
                    // twice, which also prevents endless recursion between neighbours.
                    if (!AttachedMonitorList.Contains(monitor))
                    {
                        AttachedMonitorList.Add(monitor);
                        GetAttachments(monitor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the smallest attachment distance from the given detached monitor to any attached
        /// monitor, and the move that achieves it. With an empty attached list it returns
        /// UInt32.MaxValue and a zero move.
        /// </summary>
        private double GetAttachmentMove(MonitorControl ReferenceMonitor, out Point MoveDirection)
        {
            double shortest = UInt32.MaxValue;
            MoveDirection = new Point();
            foreach (MonitorControl monitor in AttachedMonitorList)
            {
                Point move;
                double dist = GetAttachmentDistance(ReferenceMonitor.RealRect, monitor.RealRect, out move);
                if (dist < shortest)
                {
                    shortest = dist;
                    MoveDirection.X = move.X;
                    MoveDirection.Y = move.Y;
                }
            }
            return shortest;
        }

        /// <summary>
        /// Works out how far ReferenceRect must shift, by subtracting Move, to touch TargetRect. It
        /// tries a purely horizontal move first, then a purely vertical one, and otherwise keeps
        /// both components so the rectangles meet at a corner. The result is the sum of the
        /// absolute components.
        /// </summary>
        private double GetAttachmentDistance(Rect ReferenceRect, Rect TargetRect, out Point Move)
        {
            Move = new Point();

            // Gets the length necessary to move along X-axis.
            if (Math.Abs(TargetRect.Left - ReferenceRect.Right) < Math.Abs(ReferenceRect.Left - TargetRect.Right))
            {
                Move.X = ReferenceRect.Right - TargetRect.Left;
            }
            else
            {
                Move.X = ReferenceRect.Left - TargetRect.Right;
            }

            // Gets the length necessary to move along Y-axis.
            if (Math.Abs(TargetRect.Top - ReferenceRect.Bottom) < Math.Abs(ReferenceRect.Top - TargetRect.Bottom))
            {
                Move.Y = ReferenceRect.Bottom - TargetRect.Top;
            }
            else
            {
                Move.Y = ReferenceRect.Top - TargetRect.Bottom;
            }

            // Checks if the monitors can be attached along X-axis.
            Rect referenceRect = new Rect(
                (new Point(ReferenceRect.Location.X - Move.X, ReferenceRect.Location.Y)),
                ReferenceRect.Size);
            
            // In the example the horizontal move alone makes the rectangles touch, so Move.Y is
            // cleared and the distance returned is 2080.
            if (IsAttached(referenceRect, TargetRect))
            {
                Move.Y = 0;
            }
            else
            {
                // Checks if they can be attached along Y-axis.
                referenceRect = new Rect(
                    (new Point(ReferenceRect.Location.X, ReferenceRect.Location.Y - Move.Y)),
                    ReferenceRect.Size);
                if (IsAttached(referenceRect, TargetRect))
                {
                    Move.X = 0;
                }
                else
                {
                    // Checks if they can be attached along X- and Y-axes.
                    referenceRect = new Rect(
                        (new Point(ReferenceRect.Location.X - Move.X, ReferenceRect.Location.Y - Move.Y)),
                        ReferenceRect.Size);
                    // In this last case Move keeps both components whatever this check returns.
                    IsAttached(referenceRect, TargetRect);
                }
            }

            return (Math.Abs(Move.X) + Math.Abs(Move.Y));
        }

        // Returns true if rectangles are attached otherwise false.
        private bool IsAttached(Rect rect1, Rect rect2)
        {
            // Grows rect1 by one unit on each side, so rectangles that share an edge or are up to
            // one unit apart count as attached.
            bool result = true;

            Rect realRect1 = new Rect(
                (new Point(rect1.Left - 1, rect1.Top - 1)),
                (new Size(rect1.Width + 2, rect1.Height + 2)));
            if (Rect.Empty == Rect.Intersect(realRect1, rect2))
            {
                result = false;
            }
            return result;
        }

        // Scales monitors.
        // Calculate scale factor to fit all monitors on canvas.
        private void ResizeMonitors()
        {
            // The new ScaleFactor is the larger of the two ratios, so the bounding box of all
            // monitors fits in 80% of the canvas on both axes. Example: a 3840x1080 group on a
            // 600x400 canvas gives 3840/480 = 8 and 1080/320 = 3.375, so ScaleFactor becomes 8.
            Rect combinedRect;

            Rect primaryRect = MonitorControl.Primary.RealRect;
            combinedRect = new Rect(primaryRect.X, primaryRect.Y, primaryRect.Width, primaryRect.Height);
            MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();
            double percentOfCanvas = 0.8d;

            foreach (MonitorControl monitor in adap1Monitors)
            {
                // The union starts from the primary's rectangle and covers every monitor, giving
                // the group's bounding box in real units.
                combinedRect = Rect.Union(combinedRect, monitor.RealRect);
            }

            double monitorScaleWidth = combinedRect.Width / (canvasMonitorLayout.ActualWidth * percentOfCanvas);
            double monitorScaleHeight = combinedRect.Height / (canvasMonitorLayout.ActualHeight * percentOfCanvas);
            double oldScaleFactor = ScaleFactor;
            if (monitorScaleWidth > monitorScaleHeight)
            {
                ScaleFactor = monitorScaleWidth;
            }
            else
            {
                ScaleFactor = monitorScaleHeight;
            }
            // When the factor changes, each control's size and canvas position are rescaled by
            // old/new. Its real rectangle is then recomputed from the rescaled position.
            if (oldScaleFactor != ScaleFactor)
            {
                foreach (MonitorControl monitor in adap1Monitors)
                {
                    monitor.Width = (monitor.RealRect.Width / ScaleFactor);
                    monitor.Height = (monitor.RealRect.Height / ScaleFactor);

                    Canvas.SetLeft(monitor, (Canvas.GetLeft(monitor) * oldScaleFactor) / ScaleFactor);
                    Canvas.SetTop(monitor, (Canvas.GetTop(monitor) * oldScaleFactor) / ScaleFactor);

                    args.NewPosition = new Point(
                        Canvas.GetLeft(monitor),
                        Canvas.GetTop(monitor));
                    UpdateMonitorPosition(monitor, args);
                }
               
            }
        }

        // Aligns all monitors in the center of canvas.
        private void AlignMonitors()
        {
            // A canvas that has not been laid out reports zero size, and ResizeMonitors would
            // divide by it, so alignment waits until the canvas has a size.
            if (0 == canvasMonitorLayout.ActualWidth || 0 == canvasMonitorLayout.ActualHeight)
            {
                return;
            }

            ResizeMonitors();

            Rect combinedRect;

            Rect primaryRect = MonitorControl.Primary.RealRect;
            combinedRect = new Rect(primaryRect.X, primaryRect.Y, primaryRect.Width, primaryRect.Height);
            MonitorPositionChangedEventArgs args = new MonitorPositionChangedEventArgs();

            foreach (MonitorControl monitor in adap1Monitors)
            {
                combinedRect = Rect.Union(combinedRect, monitor.RealRect);
            }

            // Each axis shift is half the difference between the canvas size and the sum of the
            // group's two edges divided by ScaleFactor. Example: canvas width 600, group left 0
            // and right 3840, factor 8 gives (600 - 480) / 2 = 60 pixels.
            double shiftX = (canvasMonitorLayout.ActualWidth - (combinedRect.Right + combinedRect.Left) / ScaleFactor) / 2;
            double shiftY = (canvasMonitorLayout.ActualHeight - (combinedRect.Bottom + combinedRect.Top) / ScaleFactor) / 2;

            if (0 != shiftX || 0 != shiftY)
            {
                foreach (MonitorControl monitor in adap1Monitors)
                {
                    // Every monitor moves by the same canvas amount, and RealRect follows from the
                    // canvas position. As a result, offsets from the primary stay the same apart
                    // from rounding.
                    Canvas.SetLeft(monitor, Canvas.GetLeft(monitor) + shiftX);
                    Canvas.SetTop(monitor, Canvas.GetTop(monitor) + shiftY);

                    args.NewPosition = new Point(
                        Canvas.GetLeft(monitor),
                        Canvas.GetTop(monitor));
                    UpdateMonitorPosition(monitor, args);
                }
            }
        }
        
        // Called when a position changed event occurs.
        private void monitor_PositionChanged(object sender, MonitorPositionChangedEventArgs e)
        {
            MonitorControl monitor = sender as MonitorControl;
            // During initial layout the pressed image is skipped; otherwise a moving monitor shows
            // the pressed state.
            if (!bIsInit)
            {
                SetPositionWindowState(monitor, MonitorState.PRESSED);
            }

            Point newLocation = UpdateMonitorPosition(monitor, e);
            uint index = monitor.OrderIndex;

            DeviceData.PositionData[index].X = newLocation.X - MonitorControl.Primary.RealRect.X;
            DeviceData.PositionData[index].Y = newLocation.Y - MonitorControl.Primary.RealRect.Y;

            // Every entry, including the moved one, is rebuilt from RealRect as an offset from the
            // primary's top-left, so the primary is always (0,0). Example: primary X 480 and
            // another monitor X 2400 store 1920.
            foreach (MonitorControl m in adap1Monitors)
            {
                index = m.OrderIndex;
                DeviceData.PositionData[index].X = m.RealRect.X - MonitorControl.Primary.RealRect.X;
                DeviceData.PositionData[index].Y = m.RealRect.Y - MonitorControl.Primary.RealRect.Y;
            }
            
        }
        
        // Updates x,y coordinates of the monitor.
        private Point UpdateMonitorPosition(MonitorControl monitor, MonitorPositionChangedEventArgs e)
        {
            Point result = new Point();
            try
            {
                // The real coordinate is the canvas position minus origin, times ScaleFactor,
                // rounded by Convert.ToInt32. If a conversion throws, the steps after it are
                // skipped, and the returned point keeps zero for any coordinate not yet set.
                result.X = Convert.ToInt32((e.NewPosition.X - origin.X) * ScaleFactor);
                result.Y = Convert.ToInt32((e.NewPosition.Y - origin.Y) * ScaleFactor);
                monitor.RealRect.X = result.X;
                monitor.RealRect.Y = result.Y;
            }
            catch (Exception)
            {
                // Catches exception if any during casting.
            }
            return result;
        }

        #endregion


        #region Events
        private void PositionWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resizing the canvas refits and recentres the layout, but only after InitMonitors has set
        /// a primary.
        /// </summary>
        private void PositionWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (null != MonitorControl.Primary)
            {
                AlignMonitors();
            }
        }

        /// <summary>
        /// Keeps a clone of colorData in backupColorData.
        /// </summary>
        public void BackupCurrentSettings()
        {
            backupColorData = colorData.Clone();
        }

        #endregion

        /// <summary>
        /// Switches to the basic custom-mode panel. The basic panel is shown only when the
        /// CustomModeBasic resource lookup returns a non-empty string. It then fills the timing
        /// controls for the device selected in comboCustomMode, if there is one.
        /// </summary>
        private void radioCustomModeBasic_Checked(object sender, RoutedEventArgs e)
        {
            stackPanelCustomModeAdvanced.Visibility = Visibility.Collapsed;

            if (!Utils.LoadResource("CustomModeBasic").Equals(""))
            {
                stackPanelCustomModeBasic.Visibility = Visibility.Visible;
            }

            // Updates timing standard combo-box.
            CCustomModeDevice Device = (CCustomModeDevice)comboCustomMode.SelectedItem;
            if (null != Device)
            {
                InitBasicCustomMode(Device);
            }
        }

        /// <summary>
        /// Sets the visibility of the basic-mode controls from the device's capabilities, refills
        /// the timing-standard list, and then calls ShowBasicModes.
        /// </summary>
        private void InitBasicCustomMode(CCustomModeDevice Device)
        {
            // Enables or disables scan mode radio-buttons.
            if (Device.IsInterlacedSupported)
            {
                stplBasicScanMode.Visibility = Visibility.Visible;
            }
            else
            {
                stplBasicScanMode.Visibility = Visibility.Collapsed;
            }

            // Devices for which IsLFP returns true get no timing selector, so the timing list is
            // left as it is for them.
            if (Device.IsLFP())
            {
                stplTimingSelector.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (!Utils.LoadResource("CustomModeTimingStd").Equals(""))
                {
                    stplTimingSelector.Visibility = Visibility.Visible;
                }

                // The earlier selection is read before the list is cleared, so the same position
                // can be restored in the new list.
                int previousTimingIndex = comboTimingStandard.SelectedIndex;
                comboTimingStandard.Items.Clear();

                foreach (string timingStandard in Device.SupportedStandards)
                {
                    comboTimingStandard.Items.Add(timingStandard);
                }

                // An earlier index that is missing or out of range falls back to a default: index
                // 1 when there are exactly two standards, otherwise index 0. Example: earlier
                // index 3 with two new standards selects index 1.
                if (-1 == previousTimingIndex || previousTimingIndex >= comboTimingStandard.Items.Count)
                {
                    if (comboTimingStandard.Items.Count == 2)
                    {
                        comboTimingStandard.SelectedIndex = 1;
                    }
                    else
                    {
                        comboTimingStandard.SelectedIndex = 0;
                    }
                }
                else
                {
                    comboTimingStandard.SelectedIndex = previousTimingIndex;
                }
            }

            ShowBasicModes();
        }
    }
}
