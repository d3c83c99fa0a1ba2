/*
 * Draws a vertical time waterfall of recorded sweeps with a draggable playback data window over
 * it, and turns mouse drags and double clicks into calls on DataPlayer and DataWindow. Time runs
 * down the graph: the incoming sweep collection's head time is at the top and its tail time is at
 * the bottom, and CalculateYPixelFromTime and PixelToTime map between the two. Each paint
 * recomputes the pixel rows of the window's head line and tail line, including any drag offset,
 * and stores them in fields that the hit tests and OnMouseUp read. OnMouseDown sets drag flags,
 * OnMouseMove repaints so the lines follow the pointer, and OnMouseUp converts the last painted
 * rows back to times and applies them. Hovering shows a density popup for the time under the
 * pointer, and an optional power bar beside the graph shades each popup by its average RSSI.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Controller;
using RalnoVan.WiSpy;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.View
{
    /// <summary>
    ///   A WaterfallView for picking playback datawindows
    /// </summary>
    public sealed partial class PlaybackWaterfallView : SpectrumAnalyzerView
    {
        /// <summary>
        /// Pixel inset used for the popup rectangle's left and right margins, and for the length
        /// and vertical offset of the arrow lines joining a popup to its time range.
        /// </summary>
        private const int GRIP_WIDTH = 18;

        /// <summary>
        /// Lower bound on the window length OnMouseUp applies after dragging a single edge, so a
        /// drag cannot shrink the window below ten seconds.
        /// </summary>
        private const int MIN_TIMESPAN_SECONDS = 10;

        /// <summary>
        /// Set by OnMouseDown when the tail line or the window body is grabbed. On its own it means
        /// only the tail line follows the mouse; together with _isMovingDataWindow it means the
        /// whole window moves.
        /// </summary>
        private bool _isDataWindowTimeSpanChange;

        /// <summary>
        /// Set by OnMouseDown when the head line or the window body is grabbed. Both drag flags are
        /// cleared by OnMouseUp and ResetMouseVars.
        /// </summary>
        private bool _isMovingDataWindow;

        /// <summary>
        /// Pixel row of the data window's head line, which sits above the tail line because newer
        /// times are drawn higher. Recomputed on every overlay paint with the current drag offset,
        /// then read by the hit tests and by OnMouseUp.
        /// </summary>
        private float _originalDataWindowBottomYPixel;

        /// <summary>
        /// Pixel row of the data window's tail, computed as the window head time minus its
        /// timespan. It has the larger row value of the two window fields.
        /// </summary>
        private float _originalDataWindowTopYPixel;

        /// <summary>
        /// Where the popup bitmap is drawn. Its X, width and height are reset before each popup
        /// draw, and its Y is set to place the popup above or below its time range.
        /// </summary>
        private Rectangle _popupRectangle;

        /// <summary>
        /// Pixel row where the current drag began. Paint adds the difference between the current
        /// mouse row and this row to the line positions being dragged.
        /// </summary>
        private float _topPixel;

        /// <summary>
        /// Last pointer position recorded by OnMouseMove, read during paint to work out the drag
        /// offset.
        /// </summary>
        private Point _currentMouseLocation = Point.Empty;

        private Color mMyDataWindowOutlineColor;

        private bool _displayPowerBar;
        /// <summary>
        /// Popups shown on hover and drawn as strips in the power bar. Created in the constructor,
        /// so it is non-null unless replaced through the private setter.
        /// </summary>
        private DensityPopupCollection _myDensityPopupCollection;

        #region Constructors

        public PlaybackWaterfallView()
            : base(false)
        {
            // Initial popup placement: inset by a tenth of the graph width on each side and 75
            // pixels high. DrawPopup replaces it with a grip-inset, 50-pixel-high rectangle before
            // drawing any popup.
            _popupRectangle = new Rectangle(
                MyGraphRect.Left + (int)(MyGraphRect.Width * .1),
                MyGraphRect.Top,
                (int)(MyGraphRect.Width * .8f),
                75);

            InitializeMyVars();
        }

        #endregion

        #region Public properties

        /// <summary>
        ///   Color of lines marking top and bottom of DataWindow
        /// </summary>
        [Description("Color of lines marking top and bottom of DataWindow")]
        [Category("Appearance")]
        public Color DataWindowOutlineColor
        {
            // Not read by any drawing code here. The window lines use the color scheme's PlayColor
            // instead.
            get { return mMyDataWindowOutlineColor; }
            set { mMyDataWindowOutlineColor = value; }
        }

        /// <summary>
        /// When true, CalculateGraphRect reserves room on the right and DrawConfigOverlays draws
        /// the power bar legend there.
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool DisplayPowerBar
        {
            get { return _displayPowerBar; }
            set { _displayPowerBar = value; }
        }

        private bool IsInDesignMode
        {
            // Overlay drawing and the data window calculations skip their work when this is true,
            // so the designer never touches the DataWindow or sweep collection singletons.
            get { return IsControlDesignerHosted(this); }
        }

        /// <summary>
        /// The setter is private; callers fill or read the collection but cannot replace it.
        /// </summary>
        public DensityPopupCollection MyDensityPopupCollection
        {
            get { return _myDensityPopupCollection; }
            private set { _myDensityPopupCollection = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// tests whether a control is part of a Designer.
        /// Use with care, since this tells the "truth",
        /// even in a case like this...
        /// if (someObject.IsInDesignMode)
        /// {
        ///   //this part of the if block will never be hit when debugging, 
        ///   //since the control is being hosted by Visual Studio, 
        ///   //which indeed is itself in design mode.
        /// }
        /// else
        /// {
        ///   //this block will be executed, 
        ///   //since the control is NOT being hosted in a Designer, 
        ///   //at the time the call is made.
        /// }
        /// </summary>
        public bool IsControlDesignerHosted(Control ctrl)
        {
            //this should only be false if the underlying host had no designer interface
            while (ctrl != null)
            {
                // Returns true as soon as this control's site, or the site of any parent up the
                // tree, reports design mode. A null control, which is reached past the top of the
                // tree, gives false.
                if (ctrl.Site != null && ctrl.Site.DesignMode)
                    return true;

                //search the parents.
                if (IsControlDesignerHosted(ctrl.Parent))
                    return true;
                else
                    return false;
                //check the control's parent (up the tree).
            }
            return false; //we're not being hosted in a desginer
        }

        #endregion

        protected override Rectangle CalculateGraphRect(Graphics g, int width, int height, bool onScreen)
        {
            // Leaves room on the left for a time label by measuring the short time string of
            // DateTime.MinValue, plus four pixels of spacing.
            float left = Padding.Left + g.MeasureString(TimeToReallyShortTimeString(DateTime.MinValue), Font).Width + 4;
            float bottom = Padding.Bottom;
            float right = Padding.Right;
            // The power bar is 10 pixels wide and is drawn at graph Right plus Padding.Right, so
            // the right margin grows by 10 plus another Padding.Right to hold it.
            if (DisplayPowerBar)
                right += 10 + Padding.Right;
            // Width and height subtract both margins from the control size. The result becomes
            // MyGraphRect, which all the hit tests and pixel/time conversions use.
            Rectangle result = new Rectangle((int)left, Padding.Top, width - (int)left - (int)right, (int)(height - Padding.Top - bottom));

            return result;
        }

        protected override void Draw(ViewContext context)
        {
            base.Draw(context);
            // The overlays must be drawn before the popup, because drawing them refreshes the
            // window pixel fields that the popup code compares against.
            DrawConfigOverlays(context);
            // The popup is suppressed while any drag is in progress so it does not hide the lines
            // being moved.
            if (IsMouseInPopup(PointToClient(MousePosition)) && !_isDataWindowTimeSpanChange && !_isMovingDataWindow)
                DrawPopup(context);
        }

        protected override void DrawConfigOverlays(ViewContext context)
        {
            // Returning here also leaves the window pixel fields unchanged, so the hit tests keep
            // their last values while in design mode.
            if (IsInDesignMode)
                return;
            DrawWaterfallOverlay(context);
            if (DisplayPowerBar)
                DrawPowerBarLegend(context);
        }

        /// <summary>
        /// Left empty so the base class's data inspector is not drawn on this view.
        /// </summary>
        protected override void DrawDataInspector(ViewContext context)
        {
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The click must fall inside the graph's vertical range, right of its left edge and
            // within 4 pixels of the control's right edge.
            if (!CursorIsNearGraphRightBorder(e.Location))
                return;

            // The clicked row is turned into a time using the same top-is-head mapping as the rest
            // of the view, and playback jumps there.
            DataPlayer.Instance.MoveHead(PixelToTime(e.Y, MyGraphRect));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The head-line band is tested first, so if it overlaps the tail-line band or the
            // window body, grabbing there moves the head line.
            if (CursorIsNearDataWindow(e.Location))
            {
                _isMovingDataWindow = true;
                // Records the starting row. Only the flags and this row change here; the times are
                // applied in OnMouseUp.
                _topPixel = e.Location.Y;

                Invalidate();
            }
            else if (CursorIsNearDataWindowTop(e.Location))
            {
                // Only the tail edge is dragged here. The tail line then follows the mouse row
                // directly instead of an offset.
                _isDataWindowTimeSpanChange = true;
                _topPixel = e.Location.Y;

                Invalidate();
            }
            else if (CursorIsInDataWindow(e.Location))
            {
                // Both flags together mean the whole window moves by the drag offset while its
                // timespan stays the same.
                _isDataWindowTimeSpanChange = true;
                _isMovingDataWindow = true;
                _topPixel = e.Location.Y;

                Invalidate();
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Repaints so Draw can show the popup for the time under the pointer.
            if (IsMouseInPopup(PointToClient(MousePosition)))
                Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control cancels a drag. The flags are cleared without applying anything,
            // and the repaint puts the lines back at the stored window times.
            ResetMouseVars();
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Cursor desiredCursor = Cursors.Default;
            // Stored for the next paint, which works out the dragged line positions from this
            // point.
            _currentMouseLocation = e.Location;

            // HSplit over either line grip band, Hand inside the window body. The three hit tests
            // use the pixel fields from the last paint.
            if (CursorIsNearDataWindow(e.Location) || CursorIsNearDataWindowTop(e.Location))
                desiredCursor = Cursors.HSplit;
            else if (CursorIsInDataWindow(e.Location))
                desiredCursor = Cursors.Hand;

            // Repainting during a drag is what recomputes the window pixel fields. OnMouseUp reads
            // those fields, so without this the release would apply stale positions.
            if (_isDataWindowTimeSpanChange || _isMovingDataWindow)
                Invalidate();

            // The cursor is held unchanged while dragging, even if the pointer leaves the band it
            // started in.
            if (!_isDataWindowTimeSpanChange && !_isMovingDataWindow)
                Cursor = desiredCursor;

            // Re-arms the control's mouse tracking so hover and leave notifications can be raised
            // again after this move.
            ResetMouseEventArgs();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            TimeSpan MIN_TIMESPAN = new TimeSpan(0, 0, MIN_TIMESPAN_SECONDS);
            // Starts from the current window. Edges that were not dragged keep their stored times.
            DateTime start = DataWindow.Instance.MyTailTime;
            DateTime end = DataWindow.Instance.MyHeadTime;
            TimeSpan timespan = DataWindow.Instance.MyTimeSpan;

            // An unset window head leaves the method before anything is applied, including
            // clearing the drag flags.
            if (end == DateTime.MinValue)
                return;

            //need to figure out which edge of the dataWindow the user is holding and calculate the head and timespan accordingly
            if (_isDataWindowTimeSpanChange)
                start = PixelToTime(_originalDataWindowTopYPixel);

            // The pixel fields already include the drag offset from the last paint, so converting
            // them back gives the new edge times.
            if (_isMovingDataWindow)
                end = PixelToTime(_originalDataWindowBottomYPixel);

            // A head dragged past the present is clamped to now and playback switches to following
            // live data.
            if (end > DateTime.Now)
            {
                end = DateTime.Now;
                DataPlayer.Instance.PlayToCurrent();
            }
            // The tail cannot go earlier than the oldest sweep held in the collection.
            if (start < IncomingSweepCollection.Instance.MyTailTime)
                start = IncomingSweepCollection.Instance.MyTailTime;

            // With exactly one edge dragged, the other stays fixed and the length is recomputed,
            // with a ten-second minimum. For example, start 12:00:00 and end 12:00:04 give 4 s,
            // which becomes 10 s. When the whole window moves, the old timespan is kept.
            if (_isDataWindowTimeSpanChange != _isMovingDataWindow)
            {
                timespan = end - start;
                if (timespan < MIN_TIMESPAN)
                    timespan = MIN_TIMESPAN;
            }

            if (_isMovingDataWindow)
            {
                // The player and the window get the same head so playback and the displayed window
                // agree.
                DataPlayer.Instance.MoveHead(end);
                DataWindow.Instance.MoveHead(end);
            }

            // Timespan updates are sent only when the length actually changed.
            if (timespan != DataWindow.Instance.MyTimeSpan)
            {
                DataPlayer.Instance.SetTimeSpan(timespan);
                DataWindow.Instance.SetTimeSpan(timespan);
            }

            // Clearing the flags last makes the repaint draw the lines from the newly stored times
            // instead of the drag offset.
            _isDataWindowTimeSpanChange = false;
            _isMovingDataWindow = false;
            Invalidate();
        }

        /// <summary>
        /// Gives the pixel row of the window's head line (the upper line). It falls back to the
        /// graph bottom in design mode, when neither collection is initialized, or when the window
        /// holds no data.
        /// </summary>
        private float CalculateDataWindowBottomYPixel(Rectangle clientRect)
        {
            //calculate values
            float yPixel = clientRect.Bottom;
            // Either collection being initialized is enough to enter, but the mapping below always
            // uses IncomingSweepCollection times.
            if (
                !IsInDesignMode &&
                (IncomingSweepCollection.Instance.IsInitialized ||
                 Model.Wifi.IncomingWifiCollection.Instance.IsInitialized)
                && DataWindow.Instance.MyDataCount > 0)
            {
                //calculate the dataWindow coordinates
                if (IncomingSweepCollection.Instance.MyHeadTime - DataWindow.Instance.MyHeadTime > TimeSpan.FromSeconds(2))
                {
                    // Measures the head's distance up from the tail. For example, with 100 s of
                    // sweeps, a 200-pixel-high graph with bottom row 210, and the window head 75 s
                    // after the tail, the row is 210 − 0.75 × 200 = 60.
                    float timeSinceHead = DataWindow.Instance.MyHeadTime.Ticks -
                                          IncomingSweepCollection.Instance.MyTailTime.Ticks;
                    float scanLength = IncomingSweepCollection.Instance.MyHeadTime.Ticks -
                                       IncomingSweepCollection.Instance.MyTailTime.Ticks;
                    if (timeSinceHead > 0 && scanLength > 0)
                        yPixel = clientRect.Bottom - timeSinceHead / scanLength * clientRect.Height;
                }
                else
                {
                    // When the window head is within two seconds of the newest sweep, the line is
                    // pinned to row 0; the clamp below then raises it to the graph top.
                    yPixel = 0; //don't try to track it if we're playing to the head
                }

                // Moving the head line or the whole window shifts the line by the mouse's vertical
                // travel since the drag began.
                if (_isMovingDataWindow)
                    //check the mouse position
                    yPixel += _currentMouseLocation.Y - _topPixel;

                //enforce min and max ypixel values
                if (yPixel > clientRect.Bottom)
                    yPixel = clientRect.Bottom;
                // Keeps the line inside the graph so the stored row always converts back to a time
                // within the sweep range.
                if (yPixel < clientRect.Top)
                    yPixel = clientRect.Top;
            }

            //return the value
            return yPixel;
        }

        /// <summary>
        /// Resets the popup rectangle to the graph width less one GRIP_WIDTH on each side, 50
        /// pixels high. DrawPopupArrowTop and DrawPopupArrowBottom then set its Y.
        /// </summary>
        private void InitializeDataWindowRectangle()
        {
            _popupRectangle = new Rectangle(
                MyGraphRect.Left + GRIP_WIDTH,
                MyGraphRect.Top,
                MyGraphRect.Width - 2 * GRIP_WIDTH,
                50);
        }

        /// <summary>
        /// Gives the pixel row of the window's tail (head minus timespan), the lower line. It uses
        /// the same defaults and guard as the head-line calculation.
        /// </summary>
        private float CalculateDataWindowTopYPixel(Rectangle clientRect)
        {
            //calculate values
            float yPixel = clientRect.Bottom;
            if (
                !IsInDesignMode &&
                (IncomingSweepCollection.Instance.IsInitialized ||
                 Model.Wifi.IncomingWifiCollection.Instance.IsInitialized)
                && DataWindow.Instance.MyDataCount > 0)
            {
                // The tail time can be before the sweep tail, giving a negative distance and a row
                // below the graph, which the clamp later pulls back to the bottom edge.
                float timeSinceHead = (DataWindow.Instance.MyHeadTime - DataWindow.Instance.MyTimeSpan).Ticks -
                                      IncomingSweepCollection.Instance.MyTailTime.Ticks;
                float scanLength = IncomingSweepCollection.Instance.MyHeadTime.Ticks -
                                   IncomingSweepCollection.Instance.MyTailTime.Ticks;
                if (scanLength > 0)
                    yPixel = clientRect.Bottom - timeSinceHead / scanLength * clientRect.Height;

                // Dragging only the tail edge puts the line at the mouse row. Dragging the whole
                // window shifts it by the same offset as the head line.
                if (_isDataWindowTimeSpanChange)
                {
                    if (_isMovingDataWindow)
                        yPixel += _currentMouseLocation.Y - _topPixel;
                    else
                        yPixel = _currentMouseLocation.Y;
                }

                //enforce min and max values
                if (yPixel < clientRect.Top)
                    yPixel = clientRect.Top;
                // Clamping to the bottom also makes the hit tests' own bottom clamp redundant for
                // painted values.
                if (yPixel > clientRect.Bottom)
                    yPixel = clientRect.Bottom;
            }

            //return value
            return yPixel;
        }

        /// <summary>
        /// Shades everything below the tail line with translucent gray and draws the tail line with
        /// a centred grip image. The window itself is the unshaded band between the two lines.
        /// </summary>
        private void DrawDataWindow(ViewContext g)
        {
            Pen whitePen = new Pen(g.MyColorScheme.PlayColor, 2);
            SolidBrush blackBrush = new SolidBrush(Color.FromArgb(150, 100, 100, 100));
            Image grip = Properties.Resources.longGripOn;

            // The fill runs from the tail row down to the graph bottom, so it covers the older,
            // unselected sweeps.
            g.MyGraphics.FillRectangle(blackBrush, g.MyGraphRectangle.Left, _originalDataWindowTopYPixel, g.MyGraphRectangle.Width,
                                       g.MyGraphRectangle.Bottom - _originalDataWindowTopYPixel);
            g.MyGraphics.DrawLine(whitePen, g.MyGraphRectangle.Left, _originalDataWindowTopYPixel, g.MyGraphRectangle.Right,
                                  _originalDataWindowTopYPixel);
            //draw grip
            g.MyGraphics.DrawImageUnscaled(grip, g.MyGraphRectangle.Left + (g.MyGraphRectangle.Width - grip.Width) / 2,
                                           (int)_originalDataWindowTopYPixel - grip.Height / 2);
        }

        private void DrawPopup(ViewContext context)
        {
            // Draws nothing if the collection was never set or has been cleared to null.
            if (_myDensityPopupCollection == null) return;
            // Finds the popup whose time range contains the time under the pointer's row.
            DensityPopup popup =
                _myDensityPopupCollection.GetPopupAt(PixelToTime(PointToClient(MousePosition).Y, context.MyGraphRectangle));

            if (popup != null)
            {
                InitializeDataWindowRectangle();
                // The red range markers are drawn before the popup bitmap so the bitmap sits on
                // top where they overlap.
                DrawPopupDataWindowTimeSpan(context, popup);
                DrawPopup(context, popup);
            }
        }

        /// <summary>
        /// Places the popup just below its time range, used when there is no room above. The two
        /// diagonal lines run from the graph corners down and inward toward the box.
        /// </summary>
        private void DrawPopupArrowBottom(ViewContext context, DensityPopup popup)
        {
            int popupYPixelBottom = (int)CalculateYPixelFromTime(popup.MyTailTime, context.MyGraphRectangle);

            SolidBrush fillBrush = new SolidBrush(Color.Black);
            Pen pen = new Pen(Color.DarkGray);
            pen.DashStyle = DashStyle.Solid;

            // The box starts GRIP_WIDTH plus 2 pixels below the row of the popup's tail time,
            // leaving room for the arrow lines.
            _popupRectangle.Y = popupYPixelBottom + GRIP_WIDTH + 2;
            context.MyGraphics.FillRectangle(fillBrush, _popupRectangle.Left, _popupRectangle.Top, _popupRectangle.Width,
                                             _popupRectangle.Height);
            context.MyGraphics.DrawImage(popup.Bitmap, _popupRectangle);
            context.MyGraphics.DrawRectangle(pen, _popupRectangle.Left - 1, _popupRectangle.Top, _popupRectangle.Width + 1,
                                             _popupRectangle.Height);

            //draw bottom arrows
            pen.Width = 1;
            int y = popupYPixelBottom + 2;
            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Left, y, context.MyGraphRectangle.Left + GRIP_WIDTH, y + GRIP_WIDTH);
            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Right - 1, y, context.MyGraphRectangle.Right - 1 - GRIP_WIDTH,
                                        y + GRIP_WIDTH);
        }

        /// <summary>
        /// Places the popup just above its time range. The diagonal lines run from the graph
        /// corners up and inward toward the box.
        /// </summary>
        private void DrawPopupArrowTop(ViewContext context, DensityPopup popup)
        {
            int yPixelTop = (int)CalculateYPixelFromTime(popup.MyHeadTime, context.MyGraphRectangle);
            SolidBrush fillBrush = new SolidBrush(Color.Black);
            Pen pen = new Pen(Color.DarkGray);
            pen.DashStyle = DashStyle.Solid;

            // The box bottom sits GRIP_WIDTH plus 1 pixel above the row of the popup's head time.
            _popupRectangle.Y = yPixelTop - _popupRectangle.Height - GRIP_WIDTH - 1;
            context.MyGraphics.FillRectangle(fillBrush, _popupRectangle.Left, _popupRectangle.Top, _popupRectangle.Width,
                                             _popupRectangle.Height);
            context.MyGraphics.DrawImage(popup.Bitmap, _popupRectangle);
            context.MyGraphics.DrawRectangle(pen, _popupRectangle.Left - 1, _popupRectangle.Top, _popupRectangle.Width + 1,
                                             _popupRectangle.Height);

            //draw arrow bottom
            pen.Width = 1;
            int y = yPixelTop - 2;
            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Left, y, context.MyGraphRectangle.Left + GRIP_WIDTH,
                                        y - GRIP_WIDTH);
            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Right - 1, y, context.MyGraphRectangle.Right - 1 - GRIP_WIDTH,
                                        y - GRIP_WIDTH);
        }

        /// <summary>
        /// Marks a popup's time range with red vertical lines at the graph edges and dashed lines
        /// at its head and tail rows, but only when neither end lies between the window's head and
        /// tail rows.
        /// </summary>
        private void DrawPopupDataWindowTimeSpan(ViewContext context, DensityPopup popup)
        {
            int topPixelY = (int)CalculateYPixelFromTime(popup.MyHeadTime, context.MyGraphRectangle);
            int bottomPixelY = (int)CalculateYPixelFromTime(popup.MyTailTime, context.MyGraphRectangle);

            //test if the top of the popup is inside the datawindow
            if ((topPixelY <= _originalDataWindowTopYPixel && topPixelY >= _originalDataWindowBottomYPixel)
                ||
                //test if the bottom of the popup is inside the datawindow
                (bottomPixelY <= _originalDataWindowTopYPixel && bottomPixelY >= _originalDataWindowBottomYPixel))
                return;

            Pen borderPen = new Pen(Color.Red);
            context.MyGraphics.DrawLine(borderPen, context.MyGraphRectangle.Left - 1, bottomPixelY, context.MyGraphRectangle.Left - 1,
                                        topPixelY);
            context.MyGraphics.DrawLine(borderPen, context.MyGraphRectangle.Right, bottomPixelY, context.MyGraphRectangle.Right, topPixelY);

            borderPen.Width = 2;
            borderPen.DashStyle = DashStyle.Dash;
            context.MyGraphics.DrawLine(borderPen, context.MyGraphRectangle.Left - 1, bottomPixelY, context.MyGraphRectangle.Right + 1,
                                        bottomPixelY);
            context.MyGraphics.DrawLine(borderPen, context.MyGraphRectangle.Left - 1, topPixelY + 1, context.MyGraphRectangle.Right + 1,
                                        topPixelY + 1);
        }

        /// <summary>
        /// Draws a 10-pixel-wide column right of the graph with one gray strip per popup, shaded by
        /// average RSSI from the expected noise floor up to 50 above it, then outlines the whole
        /// column.
        /// </summary>
        private void DrawPowerBarLegend(ViewContext context)
        {
            SolidBrush fillBrush = new SolidBrush(Color.White);
            Pen borderPen = new Pen(context.MyColorScheme.GraphBorderColor);
            int x = context.MyGraphRectangle.Right + Padding.Right;

            if (MyDensityPopupCollection != null && MyDensityPopupCollection.Count > 0)
            {
                // Also updates the view's shared MyNoiseFloor as a side effect of drawing the
                // legend.
                MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;

                // The strips share the height from the graph top down to the row of the last
                // popup's head time. For example, 200 pixels over 4 popups gives 50-pixel strips,
                // stacked from the top in collection order rather than placed at their own times.
                float yDistance = CalculateYPixelFromTime(MyDensityPopupCollection[MyDensityPopupCollection.Count - 1].MyHeadTime,
                                                          context.MyGraphRectangle) -
                                  context.MyGraphRectangle.Top;
                float heightAverage = yDistance / MyDensityPopupCollection.Count;
                float yAddendum = context.MyGraphRectangle.Top;

                foreach (DensityPopup popup in MyDensityPopupCollection)
                {
                    fillBrush.Color = ColorCalculator.GetGrayUsingAlgorithm(popup.MyAverageRssi, MyNoiseFloor, MyNoiseFloor + 50,
                                                                            true);
                    context.MyGraphics.FillRectangle(fillBrush, x, (int)yAddendum, 10, (int)heightAverage);
                    yAddendum += heightAverage;
                    // A border line at the bottom of each strip separates it from the next.
                    context.MyGraphics.DrawLine(borderPen, x, (int)yAddendum - 1, x + 10, (int)yAddendum - 1);
                }
            }
            // The outline is drawn even when there are no popups.
            context.MyGraphics.DrawRectangle(borderPen, x, context.MyGraphRectangle.Top - 1, 10, context.MyGraphRectangle.Height + 1);
        }

        /// <summary>
        /// Recomputes both window line rows from the current window times and drag state, then
        /// draws the shading and lines. Nothing is updated when the sweep collection is not
        /// initialized.
        /// </summary>
        private void DrawWaterfallOverlay(ViewContext context)
        {
            if (IncomingSweepCollection.Instance.IsInitialized)
            {
                //update the datawindow
                _originalDataWindowTopYPixel = CalculateDataWindowTopYPixel(context.MyGraphRectangle);
                _originalDataWindowBottomYPixel = CalculateDataWindowBottomYPixel(context.MyGraphRectangle);

                DrawDataWindowRectTop(context);
                DrawDataWindow(context);
            }
        }

        /// <summary>
        /// Shades the area above the window's head line, draws that line in the play color, and
        /// centres a grip on it.
        /// </summary>
        private void DrawDataWindowRectTop(ViewContext context)
        {
            Pen whitePen = new Pen(context.MyColorScheme.PlayColor, 2);
            SolidBrush blackBrush = new SolidBrush(Color.FromArgb(150, 100, 100, 100));
            Image grip = Properties.Resources.longGripOn;

            // The fill starts at the graph top and its height is the head row less 4 pixels.
            context.MyGraphics.FillRectangle(blackBrush, context.MyGraphRectangle.Left, context.MyGraphRectangle.Top,
                                             context.MyGraphRectangle.Width, _originalDataWindowBottomYPixel - 4);
            context.MyGraphics.DrawLine(whitePen, context.MyGraphRectangle.Left, _originalDataWindowBottomYPixel, context.MyGraphRectangle.Right,
                                        _originalDataWindowBottomYPixel);
            //draw grip
            context.MyGraphics.DrawImageUnscaled(grip, context.MyGraphRectangle.Left + (context.MyGraphRectangle.Width - grip.Width) / 2,
                                                 (int)_originalDataWindowBottomYPixel - grip.Height / 2);
        }

        #region Private methods

        /// <summary>
        /// Cancels any drag without changing the window.
        /// </summary>
        private void ResetMouseVars()
        {
            _isDataWindowTimeSpanChange = false;
            _isMovingDataWindow = false;
        }

        // Usage: use to calculate max or min y value over time.
        private float CalculateYPixelFromTime(DateTime time, Rectangle clientRect)
        {
            // Converts a time to a row with the sweep head at the top. For example, head 12:00:00,
            // tail 11:58:20 (100 s), top row 10, height 200: the time 11:59:10 is 50 s before the
            // head, so the row is 10 + 200 × 50 / 100 = 110.
            long scanLength = IncomingSweepCollection.Instance.MyHeadTime.Ticks - IncomingSweepCollection.Instance.MyTailTime.Ticks;
            // An empty or single-instant sweep range maps every time to the top row, which avoids
            // dividing by zero.
            if (scanLength == 0)
                return clientRect.Top;
            float yPixel = clientRect.Top + clientRect.Height *
                           (IncomingSweepCollection.Instance.MyHeadTime.Ticks - time.Ticks) /
                           scanLength;
            return yPixel;
        }

        /// <summary>
        /// Uses the current MyGraphRect, which is the rectangle the window pixel fields were
        /// computed against.
        /// </summary>
        private DateTime PixelToTime(float yPixel)
        {
            return PixelToTime(yPixel, MyGraphRect);
        }

        private DateTime PixelToTime(float yPixel, Rectangle clientRect)
        {
            //calculates the value of the head, based on exactly the opposite logic of CalculateYPixelFromTime
            TimeSpan timeFromHead = TimeSpan.FromTicks((long)((yPixel - clientRect.Top) * (IncomingSweepCollection.Instance.MyHeadTime.Ticks - IncomingSweepCollection.Instance.MyTailTime.Ticks) / clientRect.Height));
            // A row far enough below the top to reach before DateTime.MinValue returns MinValue
            // rather than subtracting past it, which would throw.
            if (IncomingSweepCollection.Instance.MyHeadTime.Subtract(DateTime.MinValue) < timeFromHead)
            {
                return DateTime.MinValue;
            }

            // Reverses CalculateYPixelFromTime. With the earlier numbers, row 110 gives 50 s
            // before the 12:00:00 head, which is 11:59:10.
            return IncomingSweepCollection.Instance.MyHeadTime - timeFromHead;
        }

        /// <summary>
        /// Called from the constructor so MyDensityPopupCollection starts as an empty collection.
        /// </summary>
        private void InitializeMyVars()
        {
            MyDensityPopupCollection = new DensityPopupCollection();
        }

        private bool CursorIsInDataWindow(Point clientLocation)
        {
            // The tail row is clamped to the graph bottom before it is used as the lower limit.
            float bottomAddendum = _originalDataWindowTopYPixel > MyGraphRect.Bottom
                                       ? MyGraphRect.Bottom
                                       : _originalDataWindowTopYPixel;
            // The body excludes 3 pixels above the tail line and 10 pixels below the head line so
            // it does not overlap the line grip bands. It is never hit while the window is in auto
            // mode.
            if (clientLocation.Y < bottomAddendum - 3 &&
                clientLocation.Y > _originalDataWindowBottomYPixel + 10 &&
                clientLocation.X > MyGraphRect.Left && clientLocation.X < MyGraphRect.Right
                && !DataWindow.Instance.AutoMode)
                return true;

            return false;
        }

        private bool CursorIsNearDataWindow(Point clientLocation)
        {
            // Grip band for the head line: from 3 pixels above to 10 pixels below it, across the
            // graph width. Unlike the other two tests, it does not check auto mode.
            if (clientLocation.Y >= _originalDataWindowBottomYPixel - 3 &&
                clientLocation.Y <= _originalDataWindowBottomYPixel + 10 &&
                clientLocation.X > MyGraphRect.Left && clientLocation.X < MyGraphRect.Right)
                return true;

            return false;
        }

        private bool CursorIsNearDataWindowTop(Point clientLocation)
        {
            float bottomAddendum = _originalDataWindowTopYPixel > MyGraphRect.Bottom
                                       ? MyGraphRect.Bottom
                                       : _originalDataWindowTopYPixel;
            // Grip band for the tail line, the same size as the head band, and disabled in auto
            // mode.
            if (clientLocation.Y >= bottomAddendum - 3 &&
                clientLocation.Y <= bottomAddendum + 10 &&
                clientLocation.X > MyGraphRect.Left && clientLocation.X < MyGraphRect.Right
                && !DataWindow.Instance.AutoMode)
                return true;
            return false;
        }

        private bool CursorIsNearGraphRightBorder(Point clientLocation)
        {
            // True anywhere inside the graph's vertical range, horizontally from the graph's left
            // edge to 4 pixels short of the control's right edge.
            if (clientLocation.X > MyGraphRect.Left && clientLocation.X < Width - 4 &&
                clientLocation.Y > MyGraphRect.Top && clientLocation.Y < MyGraphRect.Bottom)
                return true;
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Draws the popup bitmap only when both ends of the popup's range lie outside the window
        /// band, which is the reverse of the condition under which the red range markers are
        /// skipped.
        /// </summary>
        private void DrawPopup(ViewContext context, DensityPopup popup)
        {
            int popupYPixelTop = (int)CalculateYPixelFromTime(popup.MyHeadTime, context.MyGraphRectangle);
            int popupYPixelBottom = (int)CalculateYPixelFromTime(popup.MyTailTime, context.MyGraphRectangle);

            //Use arrow and bitmap to draw popup information
            if ((popupYPixelTop > _originalDataWindowTopYPixel || popupYPixelTop < _originalDataWindowBottomYPixel) &&
                (popupYPixelBottom > _originalDataWindowTopYPixel || popupYPixelBottom < _originalDataWindowBottomYPixel))
            {
                // The popup goes above its range when the box, its height plus GRIP_WIDTH, still
                // ends below row 0; otherwise it goes below.
                if (popupYPixelTop - _popupRectangle.Height - GRIP_WIDTH > 0)
                    DrawPopupArrowTop(context, popup);
                else
                    DrawPopupArrowBottom(context, popup);
            }
        }

        private bool IsMouseInPopup(Point clientLocation)
        {
            // True over the graph area, with 3 pixels of slack above and below it.
            if (clientLocation.X > MyGraphRect.Left && clientLocation.X < MyGraphRect.Right &&
                clientLocation.Y > MyGraphRect.Top - 3 &&
                clientLocation.Y < MyGraphRect.Bottom + 3)
                return true;
            return false;
        }

        #endregion
    }
}
