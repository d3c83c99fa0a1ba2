namespace RalnoVan.View
{
    using RalnoVan.Diagnostics;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Generic class to show a data vs. time graph.  Usefull for RSSI, WiFi throughput, etc.
    /// </summary>
    public class TimeGraphView : GraphView
    {
        private const int DRAW_LINE_TOP_BOTTOM_BUFFER = 12;
        private const int DRAW_LINE_BG_COLOR_MULTIPLE = 255;
        private TimeGraphLines ItsLineMap;
        private Logger ItsViewLogger;
        private bool ItsShowLabels;
        private bool ItsShowMinutesLines;
        private int ItsTracesMouseHoverIndex;
        private DateTime ItsHeadDateTime = new DateTime();
        private Rectangle[] ItsLegendRectangles;
        private Rectangle ItsLegendRectangle;
        private object ItsSyncObject;
        private float ItsLongestLegend;
        private float ItsMaxEncounteredAmplitude;
        private float ItsMinEncounteredAmplitude;
        private int ItsNumberOfHorzDivs;
        private int ItsNumberOfVertDivs;
        private int ItsSelectedTraceCount;
        private uint ItsSelectedTraceWidth;
        private bool ItsShowLegendFlag;
        private TimeSpan ItsTimeSpanToCover;
        private float ItsXIncrement;
        private float ItsXStep;
        private float ItsYStep;

        /// <summary>
        /// Initializes a new instance of the TimeGraphView class.
        /// </summary>
        public TimeGraphView() : base()
        {
            this.ItsMaxEncounteredAmplitude = float.MinValue;
            // Starting at the extremes means the first point drawn always widens the range to its
            // own value plus or minus the margin of 3.
            this.ItsMinEncounteredAmplitude = float.MaxValue;
            this.Initialize();
            this.ItsViewLogger = new Logger(this);
            this.ItsLockObject = new object();
            // -1 means no legend entry is under the mouse; any value from 0 up indexes the legend
            // rectangles and the visible lines in list order.
            this.ItsMouseHoverIndex = -1;
        }

        /// <summary>
        /// Gets the difference between the max amplitude and the minimum amplitude we have set for this view.
        /// </summary>
        private float Deltax
        {
            // Zero or negative while no point has been drawn yet, because the maximum starts at
            // float.MinValue and the minimum at float.MaxValue.
            get { return this.ItsMaxEncounteredAmplitude - this.ItsMinEncounteredAmplitude; }
        }

        /// <summary>
        /// Gets the buffer that we add to the top of the trace lines when we 
        /// are drawing them.
        /// </summary>
        private int DrawLineTopBottomBuffer
        {
            get { return DRAW_LINE_TOP_BOTTOM_BUFFER; }
        }

        /// <summary>
        /// Gets the number we have to divide the transparency alpha amount by
        /// for drawing line transparency over the top of a graph line.
        /// </summary>
        private int DrawLineTransparencyFactor
        {
            get { return DRAW_LINE_BG_COLOR_MULTIPLE; }
        }

        /// <summary>
        /// Gets the number of line segments we want to draw for transparency
        /// </summary>
        private int DrawLineTransparencyLineCount
        {
            // Five offsets on each side of the line plus the line itself give eleven strokes for a
            // selected trace.
            get { return 5; }
        }

        /// <summary>
        /// Gets or sets the index of the trace that the mouse is hovering over.
        /// </summary>
        private int ItsMouseHoverIndex
        {
            get { return this.ItsTracesMouseHoverIndex; }
            set { this.ItsTracesMouseHoverIndex = value; }
        }

        /// <summary>
        /// Gets or sets the time shown at the right end of the x-axis.
        /// </summary>
        public DateTime ItsHeadTime
        {
            private get { return this.ItsHeadDateTime; }
            set { this.ItsHeadDateTime = value; }
        }

        /// <summary>
        /// Gets or sets an array of the legend rectangles we use to check the mouse hover over.
        /// </summary>
        private Rectangle[] ItsLegendRectangles_
        {
            get { return this.ItsLegendRectangles; }
            set { this.ItsLegendRectangles = value; }
        }

        /// <summary>
        /// Gets the padding between the colored box at the front of the legend and the 
        /// legend text.
        /// </summary>
        private int ItsLegendSpacing
        {
            get { return 8; }
        }

        /// <summary>
        /// Gets or sets the rectangle that contains the legend.
        /// </summary>
        private Rectangle ItsLegendRectangle_
        {
            get { return this.ItsLegendRectangle; }
            set { this.ItsLegendRectangle = value; }
        }

        /// <summary>
        /// Gets or sets the map of graphline lines from the owner of this view.
        /// </summary>
        public TimeGraphLines ItsLineData
        {
            private get
            {
                // A null map is never stored here; an empty list is handed back so callers can
                // enumerate without a null check.
                var retVal = this.ItsLineMap;
                if (null == retVal)
                {
                    retVal = new TimeGraphLines();
                }

                return retVal;
            }

            set
            {
                this.ItsLineMap = value;
                // Both axes are rebuilt as soon as new data arrives, so they follow the data
                // before the next paint.
                this.CalculateXAxis(this.ItsViewContext);
                this.CalculateYAxis(this.ItsViewContext);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets the length of the colored line drawn in front of each legend entry.
        /// </summary>
        private int ItsLegendLineLength
        {
            get { return 10; }
        }

        /// <summary>
        /// Gets or sets a reference to the object we use for locking down
        /// the map of objects we use to store line information for the view.
        /// </summary>
        public object ItsLockObject
        {
            get { return this.ItsSyncObject; }
            private set { this.ItsSyncObject = value; }
        }

        /// <summary>
        /// Gets or sets the length of the longest legend name found so far.
        /// </summary>
        public float ItsLongestLegendNameLength
        {
            private get { return this.ItsLongestLegend; }
            set { this.ItsLongestLegend = value; }
        }

        /// <summary>
        /// Gets or sets the maximum amplitude we want to allow in our drawing.
        /// </summary>
        protected float ItsMaxAmplitude
        {
            private get { return this.ItsMaxEncounteredAmplitude; }
            set { this.ItsMaxEncounteredAmplitude = value; }
        }

        /// <summary>
        /// Gets or sets the minimum amplitude we want to allow in our drawing.
        /// </summary>
        protected float ItsMinAmplitude
        {
            private get { return this.ItsMinEncounteredAmplitude; }
            set { this.ItsMinEncounteredAmplitude = value; }
        }

        /// <summary>
        /// Gets or sets the number of horizontal divisions we want to draw for
        /// the vertical axis.
        /// </summary>
        private int ItsNumberOfHorzDivs_
        {
            get { return this.ItsNumberOfHorzDivs; }
            set { this.ItsNumberOfHorzDivs = value; }
        }

        /// <summary>
        /// Gets or sets the number of vertical divisions we want to draw for
        /// the horizontal axis.
        /// </summary>
        private int ItsNumberOfVertDivs_
        {
            get { return this.ItsNumberOfVertDivs; }
            set { this.ItsNumberOfVertDivs = value; }
        }

        /// <summary>
        /// Gets or sets the number of selected traces shown in the legend.
        /// </summary>
        public int ItsSelectedLineCount
        {
            private get { return this.ItsSelectedTraceCount; }
            set { this.ItsSelectedTraceCount = value; }
        }

        /// <summary>
        /// Gets or sets the back width of the graph lines for the currently selected
        /// (or moused-over) object.
        /// </summary>
        public uint ItsSelectedWidth
        {
            get { return this.ItsSelectedTraceWidth; }
            set { this.ItsSelectedTraceWidth = value; }
        }

        /// <summary>
        /// Gets or sets a flag that we set to show amplitude value labels on the Y Axis.
        /// </summary>
        public bool ItsShowLabelsFlag
        {
            get { return this.ItsShowLabels; }
            set
            {
                if (this.ItsShowLabels != value)
                {
                    this.ItsShowLabels = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag that tells us if we want to show the legend or not.
        /// </summary>
        protected bool ItsShowLegend
        {
            get { return this.ItsShowLegendFlag; }
            set { this.ItsShowLegendFlag = value; }
        }

        /// <summary>
        /// Gets or sets a flat that we use to tell us whether we want to draw gray 
        /// horizontal lines to show minutes passed value or not.
        /// </summary>
        public bool ItsShowMinuteLinesFlag
        {
            get { return this.ItsShowMinutesLines; }
            set
            {
                if (this.ItsShowMinutesLines != value)
                {
                    this.ItsShowMinutesLines = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the time we wanted our full x-axis to cover.  
        /// We do ItsMaxXValue - ItsMinXValue to get this span.
        /// </summary>
        public TimeSpan ItsTimeSpan
        {
            private get { return this.ItsTimeSpanToCover; }
            set { this.ItsTimeSpanToCover = value; }
        }

        /// <summary>
        /// Gets or sets the space allotted to each graph line on a per-pixel basis
        /// for database time-steps.  
        /// </summary>
        private float ItsXIncrement_
        {
            get { return this.ItsXIncrement; }
            set { this.ItsXIncrement = value; }
        }

        /// <summary>
        /// Gets or sets the number of database units per display unit on the 
        /// horizontal axis.
        /// </summary>
        private float ItsXStep_
        {
            get { return this.ItsXStep; }
            set { this.ItsXStep = value; }
        }

        /// <summary>
        /// Gets or sets the space allotted to each graph line on a per-pixel basis
        /// for database amplitudes.  Meaning the number of database units per pixel.
        /// </summary>
        private float ItsYStep_
        {
            get { return this.ItsYStep; }
            set { this.ItsYStep = value; }
        }

        /// <summary>
        /// The units for display with respect the Y Axis.
        /// </summary>
        protected virtual string ItsYAxisUnit
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the value we want to increment our ItsMaxX and ItsMinX for each time we 
        /// get a new datapoint that lies outside of the current min/max values.
        /// </summary>
        private float ItsXIncrement_IncrementForMinMax
        {
            get
            {
                // Margin added above a new maximum or below a new minimum, so a trace does not sit
                // exactly on the edge of the plot.
                return 3f;
            }
        }

        /// <summary>
        /// This is an overridden interface function from the GraphView class interface.  This
        /// function will draw the background, grid, y-axis and x-axis for us.  This is overridden
        /// because for this view, we don't really want to show the main axis.
        /// </summary>
        /// <param name="g">The graphics context on which we will draw the new graphic.</param>
        /// <param name="width">The width given to us by the control invoking this view.</param>
        /// <param name="height">The height given to us by the control invoking this view.</param>
        protected override Rectangle CalculateGraphRectForCustomGraph(Graphics g, int width, int height)
        {
            // This call must come first, because the right pad reads the legend width that it
            // writes.
            this.GetLegendRemainder(width);
            var leftPad = (int)this.GetLeftPad(g);
            // The legend width is taken out of the plot only while the legend is shown.
            var rightPad = (this.ItsShowLegend) ? (int)this.GetRightPad(g) + this.ItsLegendRectangle.Width : (int)this.GetRightPad(g);
            var bottomPad = (int)this.GetBottomPad();

            var y = this.Padding.Top + this.ItsSpacing;
            var bounds = new Rectangle(leftPad, y, width - leftPad - rightPad, height - y - bottomPad);

            return bounds;
        }

        /// <summary>
        /// This is an overridden function from the GraphView class interface.  All we want to do is to
        /// draw the Custom lines on the view.  We show no background, no grid and no axes for this
        /// graph.
        /// </summary>
        /// <param name="context">The context about our view from the parent view.</param>
        protected override void Draw(ViewContext context)
        {
            // The x range is copied from the line data on every draw, before the axes and traces
            // are drawn from it.
            this.ItsMaxXValue = this.ItsLineData.ItsMaxXValue;
            this.ItsMinXValue = this.ItsLineData.ItsMinXValue;

            try
            {
                // The y axis is rebuilt only when asked, because traces widen the amplitude range
                // while they are drawn.
                if (this.ItsRequestYAxisRedraw)
                {
                    this.CalculateYAxis(context);
                }

                this.DrawBackground(context);

                // An empty view draws only its background, with no grid, axes, legend or traces.
                if (!this.ItsViewIsEmpty)
                {
                    this.DrawGrid(context);
                    this.DrawYAxis(context);
                    this.DrawXAxis(context);

                    // draw the legend
                    this.DrawLegend(context);

                    // draw the traces
                    this.DrawTraces(context);
                }
            }
            catch (ArgumentException ae)
            {
                /* in theory, there shouldn't ever be an exception here
                 * there can be though because of a race condition when we try to drawing the map
                 * that we getting from another thread. */
                this.ItsViewLogger.Warn(ae.Message);
            }
        }

        /// <summary>
        /// Detect if the mouse has left the view.
        /// </summary>
        /// <param name="e">Arguments</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears the highlight when the mouse leaves, because no move event would clear it.
            this.ItsMouseHoverIndex = -1;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// If the mouse moves over a legend item, then draw that graph line thicker.
        /// </summary>
        /// <param name="e"> event args </param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (null == this.ItsLegendRectangles)
            {
                return;
            }

            for (int i = 0; i < this.ItsLegendRectangles.Length; i++)
            {
                if (this.ItsLegendRectangles[i].Contains(e.Location))
                {
                    if (this.ItsMouseHoverIndex != i)
                    {
                        // Repaints only when the hovered entry changes, so moving inside one entry
                        // does not redraw the control.
                        this.Invalidate();
                        this.ItsMouseHoverIndex = i;
                    }

                    return;
                }
            }

            // The mouse is over no entry, so any highlight is cleared.
            if (this.ItsMouseHoverIndex != -1)
            {
                this.Invalidate();
                this.ItsMouseHoverIndex = -1;
            }
        }

        /// <summary>
        /// Draws the traces and then everything else here.  We have to override this function
        /// because the base class OnPaint checks if next point has no data, then it will
        /// throw it out.  This is clearly not an option for the selective multi-band view.
        /// </summary>
        /// <param name="e">The event object for the function.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The paint Graphics must be stored before the pads are measured and before Draw uses
            // it.
            this.ItsViewContext.ItsGraphics = e.Graphics;

            // we want to recalculate the pad, because we have to the size of the legend.
            this.CalculateLeftAndRightRegionPad(this.ItsViewContext);
            // we also want to recalculate all the sizes..
            this.Draw(this.ItsViewContext);
            base.OnPaint(e);
        }

        /// <summary>
        /// Calculates and writes the maximum x-axis value that we want to display
        /// </summary>
        /// <param name="context">The viewcontext structure to use for the height, width, gr, etc.</param>
        private void CalculateXAxis(ViewContext context)
        {
            Rectangle rectangle = context.ItsRectangle;
            // A zero width would give an infinite seconds-per-pixel value, so the axis is left as
            // it was until a real size is known.
            if (rectangle.Width == 0)
            {
                return;
            }

            // create and write a descriptor for the maximum x axis to display
            AxisDescriptor descriptor = new AxisDescriptor();
            descriptor.ItsMinValue = 0.0f;
            // The x axis runs from 0 at the left edge to the full span in seconds at the right
            // edge, which is the head time.
            descriptor.ItsMaxValue = (float)this.ItsTimeSpan.TotalSeconds;
            descriptor.ItsDefaultLabelColor = context.ItsColorScheme.XAxisColor;
            this.ItsXAxisDescriptor = descriptor; // write out this descriptor to sit on the x axis...
            this.ItsXAxisDescriptor.ItsUnitString = "s";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;

            this.RecalculateXStep(context);

            this.ItsXIncrement = (float)this.ItsTimeSpan.TotalSeconds / context.ItsRectangle.Width;

            float b = this.ItsXAxisDescriptor.ItsMaxValue;
            // The newest label sits at the start time rounded down to the step, measured back from
            // the head. With a 300 s span, head 12:00:47 and a 10 s step, the start is 12:00:40,
            // so a is 293.
            float a = b - (float)this.ItsHeadTime.Subtract(this.GetStartTime()).TotalSeconds;
            float diff = context.ItsLabelWidth * 8 / 2f * this.ItsXIncrement;
            // When the newest label would be less than half a label width from the right edge, it
            // is dropped and labelling starts one step earlier, so labels do not crowd the end.
            if (this.ItsXAxisDescriptor.ItsMaxValue - a < diff)
            {
                a -= this.ItsXStep;
                this.ItsNumberOfVertDivs -= 1;
            }

            // Labels are added from right to left, one step apart, for the division count plus
            // one.
            for (int i = 0; i <= this.ItsNumberOfVertDivs; i++)
            {
                this.ItsXAxisDescriptor.Add(GetXAxisLabel(a), a, this.ItsXStep);
                a -= this.ItsXStep;
            }
        }

        /// <summary>
        /// Calculates and writes the maximum y-axis values that we want to display
        /// </summary>
        /// <param name="context">The viewcontext structure to use for the height, width, gr, etc.</param>
        private void CalculateYAxis(ViewContext context)
        {
            AxisDescriptor descriptor = new AxisDescriptor();
            descriptor.ItsMaxValue = this.ItsMaxAmplitude;
            descriptor.ItsMinValue = this.ItsMinAmplitude;
            descriptor.ItsDefaultLabelColor = context.ItsColorScheme.YAxisColor;
            descriptor.ItsUnitString = this.ItsYAxisUnit;
            descriptor.ItsTickMarkControl = TickMarkControl.Centered;
            this.ItsYAxisDescriptor = descriptor; // write out this descriptor to sit on the x axis...

            this.RecalculateYStep(context);

            int i = 0;
            // The first label is one step above the minimum, so the axis floor itself is not
            // labelled.
            float amt = this.ItsMinAmplitude + this.ItsYStep;
            for (; i <= this.ItsNumberOfHorzDivs_; i++)
            {
                // Labels are cut to whole numbers, so a step of 2.5 gives labels such as 7 and 9
                // for 7.5 and 10.
                this.ItsYAxisDescriptor.Add(((int)amt).ToString(), amt, this.ItsYStep);
                amt += this.ItsYStep;
            }
        }

        /// <summary>
        /// This function calculates the left and right pad regions given parameters from
        /// the current ViewContext.  We use this function to determine how much space we
        /// have to put around the graph lines on the left and hand side for the Axes and
        /// the legends respectively.  Caller is responsible for making sure everything in
        /// the ViewContext is up to date.
        /// </summary>
        /// <param name="context">The viewcontext structure to use for the height, width, gr, etc.</param>
        private void CalculateLeftAndRightRegionPad(ViewContext context)
        {
            this.ItsLeftPad = (int)this.GetLeftPad(context.ItsGraphics);
            this.ItsRightPad = (int)this.GetRightPad(context.ItsGraphics);
            int bottomPad = (int)this.GetBottomPad();

            // calculate some parameters for the legend.
            if (this.ItsShowLegend && !this.ItsViewIsEmpty)
            {
                // With the legend shown and no selected lines, the drawing rectangle is left as it
                // was.
                if (this.ItsSelectedLineCount > 0)
                {
                    this.GetLegendRemainder(context);

                    // ViewContext's Rectangle variable is the rectangle in which we draw the view
                    context.ItsRectangle = new Rectangle(
                        this.ItsLeftPad,
                        this.Padding.Top,
                        ((this.Width - this.ItsLeftPad) - this.ItsRightPad) - this.ItsLegendRectangle.Width - this.DrawLineTopBottomBuffer,
                        ((this.Height - this.Padding.Top) - bottomPad));
                }
            }
            else
            {
                context.ItsRectangle = new Rectangle(
                    this.ItsLeftPad,
                    this.Padding.Top,
                    (this.Width - this.ItsLeftPad) - this.ItsRightPad,
                    (this.Height - this.Padding.Top) - bottomPad);
            }
        }

        /// <summary>
        /// This function calculates the bounds of the Legend rectangle and writes it to the class
        /// variable ItsLegendRect as well as returning the value to calling function.
        /// </summary>
        /// <param name="context"> the ViewContext of the object containing graphics, labelheight, etc </param>
        private void GetLegendRemainder(ViewContext context)
        {
            // find the lower right side of where we want to draw.
            int spacer = (int)(this.ItsLongestLegendNameLength + this.ItsLegendLineLength + 15f);
            // 1.5 font heights per line plus the buffer; with a 13 px font and 4 lines that is 78
            // + 12 = 90 px.
            int legendHeight = (int)(this.ItsSelectedLineCount * (this.Font.Height * 1.50)) + this.DrawLineTopBottomBuffer;

            int legendTextPosY = this.ItsLegendSpacing + this.DrawLineTopBottomBuffer;

            // calculate the left pad.
            int heightOfString = (int)context.ItsGraphics.MeasureString(Guides.T28_2_CA_2_9Enu, this.Font).Height;

            // this gets the legend rectangle
            int idx = 0;

            // With no selected lines the legend takes no room and the hover array is left as it
            // was.
            if (this.ItsSelectedLineCount == 0)
            {
                this.ItsLegendRectangle = Rectangle.Empty;
                return;
            }

            this.ItsLegendRectangle = new Rectangle(this.Width - spacer, this.ItsLegendSpacing, spacer, legendHeight);

            // allocate the array we will use for the mouse hover area to catch mouse hover
            this.ItsLegendRectangles = new Rectangle[this.ItsSelectedLineCount];

            try
            {
                // The same lock as the drawing code, so the line list is not read while another
                // thread changes it.
                lock (this.ItsLockObject)
                {
                    foreach (var t in this.ItsLineData.ItsTimeGraphLineList)
                    {
                        // if this item is not visible, then we do not want to draw it
                        if (!t.Value.ItsVisibleFlag)
                        {
                            continue;
                        }

                        // Selection is cleared for every visible line; DrawLegend sets it again
                        // for the hovered entry.
                        t.Value.ItsSelectedFlag = false;
                        this.ItsLegendRectangles[idx++] = new Rectangle(this.ItsLegendRectangle.Left + this.ItsLegendSpacing, legendTextPosY, spacer, heightOfString);
                        // Rows advance by the font height plus 5 px, the same pitch DrawLegend
                        // uses, so the hover areas match the drawn names.
                        legendTextPosY += this.Font.Height + 5;
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                this.ItsLogger.Warn(exc.Message, exc);
            }
        }

        /// <summary>
        /// Calculates the remainder rectangle but does not require a ViewContext. (This is used in the Expand
        /// case when we don't have a valid state for creation of a Context)
        /// </summary>
        /// <param name="e"> The width that we're working with.</param>
        private void GetLegendRemainder(int e)
        {
            // find the lower right side of where we want to draw.
            int spacer = (int)(this.ItsLongestLegendNameLength + this.ItsLegendLineLength + 15f);
            int legendHeight = (int)(this.ItsSelectedLineCount * (this.Font.Height * 1.50)) + this.DrawLineTopBottomBuffer;
            // The pad calculation takes the legend width from here, so zero selected lines must
            // give an empty rectangle.
            if (this.ItsSelectedLineCount == 0)
            {
                this.ItsLegendRectangle = Rectangle.Empty;
                return;
            }

            // The legend is placed against the right edge of the given width.
            this.ItsLegendRectangle = new Rectangle(e - spacer, this.ItsLegendSpacing, spacer, legendHeight);
        }

        /// <summary>
        /// Recalculates the length of the timestep we want to run in the X Step variable. We need
        /// this function because we can get to recalculating the step before we are even
        /// sure that we know the height and width of the rectangle that we are given to draw in.
        /// We want to make sure and clear the rectangle before we recalculate because we want
        /// to double check this.  After the invalidate event, this function is safely called
        /// from OnPaint, after the ControlSize has been changed.
        /// </summary>
        /// <param name="e">Gets the view context for the current state of the object.</param>
        private void RecalculateXStep(ViewContext e)
        {
            float size = 8 * e.ItsLabelWidth;
            // Seconds per pixel; a 300 s span over 600 px gives 0.5.
            this.ItsXIncrement = (float)this.ItsTimeSpan.TotalSeconds / e.ItsRectangle.Width; // the amount of time one pixel represents

            // want a minimum resolution of 20% of the size of our biggest text size...
            float timeResolutionMin = size * 1.2f * this.ItsXIncrement;
            int tick = 0;

            // now we want to adjust this so it is on an even time Unit
            this.ItsXStep = 1;
            // Steps grow 1, 2, 5, 10, 20, 50 and so on by alternately doubling and multiplying by
            // 2.5; 50 is replaced by 30 and 3000 by 1800, so the time steps stay on whole seconds
            // and minutes.
            for (; this.ItsXStep < timeResolutionMin; )
            {
                this.ItsXStep = (tick++ % 3 == 1) ? this.ItsXStep * 2.5f : this.ItsXStep * 2;
                if (this.ItsXStep == 50)
                {
                    this.ItsXStep = 30;
                }
                else if (this.ItsXStep == 3000)
                {
                    this.ItsXStep = 1800;
                }
            }

            // One division fewer than the span holds steps; 300 s at a 30 s step gives 9.
            this.ItsNumberOfVertDivs = (int)((this.ItsTimeSpan.TotalSeconds - this.ItsXStep) / this.ItsXStep);
        }

        /// <summary>
        /// Returns the position on the time axis, in seconds from the start of the graph,
        /// for the given time stamp.
        /// </summary>
        /// <param name="timeStamp">The time stamp of the point.</param>
        /// <returns>The number of seconds from the start of the graph.</returns>
        private float PointToTimeCoord(DateTime timeStamp)
        {
            // A timestamp equal to the head maps to the full span, the right edge, and older ones
            // map further left; one older than the span is negative.
            return (float)(this.ItsTimeSpan - this.ItsHeadTime.Subtract(timeStamp)).TotalSeconds;
        }

        /// <summary>
        /// Recalculates the amplitude step we want to run in the Y Step variable. We need
        /// this function because we can get to recalculating the step before we are even
        /// sure that we know the height and width of the rectangle that we are given to draw in.
        /// We want to make sure and clear the rectangle before we recalculate because we want
        /// to double check this.  After the invalidate event, this function is safely called
        /// from OnPaint, after the ControlSize has been changed.
        /// </summary>
        /// <param name="e">Gets the view context for the current state of the object.</param>
        private void RecalculateYStep(ViewContext e)
        {
            // A maximum of exactly zero skips the step calculation and keeps the last step.
            if (this.ItsMaxAmplitude == 0.0f)
            {
                return;
            }

            // Amplitude units per pixel; a range of 60 over 300 px gives 0.2.
            float r = this.Deltax / e.ItsRectangle.Height; // number of amplitude per pixel
            // With a 15 px label height, 15 * 1.2 * 0.2 = 3.6, so the step grows 1, 2, 5 and stops
            // at 5.
            float c = e.ItsLabelHeight * 1.2f * r; // here we adjust so we have a minimum spacing of 20% above the height of the label

            // now we can find an even increment on this that will better fit our ApLabels..
            int tick = 0;
            this.ItsYStep = 1;
            for (; this.ItsYStep < c; )
            {
                // Same 1, 2, 5, 10 series as the time step, without the clock corrections.
                this.ItsYStep = (tick++ % 3 == 1) ? this.ItsYStep * 2.5f : this.ItsYStep * 2;
            }

            // figure out how many ApLabels we actually want to show here
            this.ItsNumberOfHorzDivs = (int)((this.Deltax - this.ItsYStep) / this.ItsYStep);
        }

        /// <summary>
        /// This function returns a string that contains the date, hour, minute and second
        /// strings for a particular X-Axis label, given its location in seconds.
        /// </summary>
        /// <param name="xLoc">
        /// The value we wanted to plot on the X-Axis, expressed in seconds.  We compare this to the start time of our
        /// graph to calculate what string to return for the hour, minute, second, values.
        /// </param>
        /// <returns> Returns the formatted date and time for the X-Axis label. </returns>
        private string GetXAxisLabel(float xLoc)
        {
            // A head time of DateTime.MinValue is shown as it is; any other head is shifted back
            // by whole seconds, so xLoc equal to the span labels the head itself.
            DateTime startTime = (!this.ItsHeadTime.Equals(DateTime.MinValue)) ?
                this.ItsHeadTime.AddSeconds((int)(xLoc - this.ItsTimeSpan.TotalSeconds)) // we want the time that is on the axis
                : // otherwise just use the ItsHeadTime..
                this.ItsHeadTime;

            DateTime Now = startTime;
            string retVal = Now.Hour + Guides.T28_0_CA_6_16Enu + string.Format(Guides.T27_4NumCA_2Enu, Now.Minute);
            // Seconds are shown only when the step is below one minute.
            if (!(this.ItsXStep >= 60))
            {
                retVal += Guides.T28_0_CA_6_16Enu + string.Format(Guides.T27_4NumCA_2Enu, Now.Second);
            }

            return retVal;
        }

        /// <summary>
        /// This function draws transparency for when we see the same job repeated in the history
        /// buffer.  We want the value to start out transparent and then get more and more
        /// opaque as they get closer to the end.
        /// </summary>
        /// <param name="context"> handle to the output graphics device.</param>
        /// <param name="line"> data structure where we want to get the color and other information from. </param>
        private void DrawLineTransparency(ViewContext context, TimeGraphLines.TimeGraphLine line)
        {
            // Alpha falls linearly from 255 at offset 0 to 0 at offsets of ±5, in steps of 51.
            for (int idx = -this.DrawLineTransparencyLineCount; idx <= this.DrawLineTransparencyLineCount; idx++)
            {
                // first calculate the transparency factor
                float alpha = this.DrawLineTransparencyFactor -
                    (Math.Abs((float)idx / this.DrawLineTransparencyLineCount * this.DrawLineTransparencyFactor));

                // based on alpha, and this line's colors, we can calculate a color for this line
                Color transparentColor = Color.FromArgb((int)alpha, line.ItsColor);
                // then we draw line at the offset position, with the line's point data
                this.DrawLine(context, transparentColor, line, idx);
            }
        }

        /// <summary>
        /// This function draws a label at the position the user requests with an alpha
        /// and at the given size.  This is basically the customized DrawString for Timegraphs.
        /// </summary>
        /// <param name="context"> The object that we want to draw to.</param>
        /// <param name="fullString"> the string we want to draw to the legend.</param>
        /// <param name="foreColor"> the foreground color we want for the legend label.</param>
        /// <param name="stringStartX"> the x value for the start of the string</param>
        /// <param name="stringTopY"> the y value for the start of the string</param>
        /// <param name="thickness"> how many pixels to spread the alpha thickness in each direction</param>
        /// <param name="alpha"> the alpha of the brush that we will draw with </param>
        private void DrawTransparentString(ViewContext context, String fullString, Color foreColor, int stringStartX, int stringTopY, int thickness, int alpha)
        {
            // Stroking the text at every offset up to the thickness in both directions draws a
            // thick, faint halo behind the name.
            Brush fillBrush = new SolidBrush(Color.FromArgb(alpha, foreColor));

            // draw the string from the top left to the bottom right of the string rect
            InterpolationMode prevInterp = context.ItsGraphics.InterpolationMode;
            TextRenderingHint prevTextRenderHint = context.ItsGraphics.TextRenderingHint;
            // The smoothing mode is not put back afterwards, unlike the interpolation mode and the
            // text hint.
            context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            context.ItsGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            context.ItsGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            for (int i = stringStartX - thickness; i <= stringStartX + thickness; i++)
            {
                for (int j = stringTopY - thickness; j <= stringTopY + thickness; j++)
                {
                    context.ItsGraphics.DrawString(fullString, this.Font, fillBrush, i, j);
                }
            }

            context.ItsGraphics.InterpolationMode = prevInterp;
            context.ItsGraphics.TextRenderingHint = prevTextRenderHint;
        }

        /// <summary>
        /// This function draws a legend for the view
        /// </summary>
        /// <param name="context"> Dimensions and context for our drawing</param>
        private void DrawLegend(ViewContext context)
        {
            if (!this.ItsShowLegend)
            {
                return;
            }

            // The legend is drawn without antialiasing, and the smoothing mode is left set for the
            // drawing that follows.
            context.ItsGraphics.SmoothingMode = SmoothingMode.Default;

            // make the boundary pen
            Pen boundary = new Pen(ColorSchemes.Instance.ItsDisplayScheme.GraphBorderColor);
            boundary.DashStyle = DashStyle.Solid;

            // make the fill brush
            SolidBrush fillBrush = new SolidBrush(ColorSchemes.Instance.ItsDisplayScheme.ConfigFillColor);

            int heightPos = this.DrawLineTopBottomBuffer + this.ItsLegendSpacing;
            int leftPos = this.ItsLegendRectangle.Left + this.ItsLegendSpacing;
            int i = 0;

            // we need to first draw the rectangle...
            context.ItsGraphics.FillRectangle(fillBrush, this.ItsLegendRectangle);
            context.ItsGraphics.DrawRectangle(boundary, this.ItsLegendRectangle);

            // set the fill brush color so that we can draw static text
            fillBrush.Color = context.ItsColorScheme.LabelForeColor;

            lock (this.ItsLockObject)
            {
                // now go though the lines..
                foreach (var t in this.ItsLineData.ItsTimeGraphLineList)
                {
                    // if this item is not visible, then we do not want to draw it
                    if (!t.Value.ItsVisibleFlag)
                    {
                        continue;
                    }

                    boundary.Color = t.Value.ItsColor;
                    // The visible-line counter must follow the same order and filter as
                    // GetLegendRemainder, so the hover index points at the right line.
                    if (i++ == this.ItsMouseHoverIndex)
                    {
                        // The halo is drawn before the name so the name is painted on top of it.
                        this.DrawTransparentString(context, t.Value.ItsName, fillBrush.Color, leftPos + this.ItsLegendLineLength + 5, heightPos, 3, 5);
                        t.Value.ItsSelectedFlag = true;
                    }
                    else
                    {
                        t.Value.ItsSelectedFlag = false;
                    }

                    // draw the line
                    context.ItsGraphics.DrawLine(boundary, leftPos, heightPos + (int)(this.Font.Height * .5), leftPos + this.ItsLegendLineLength, heightPos + (int)(this.Font.Height * .5));
                    context.ItsGraphics.DrawString(t.Value.ItsName, this.Font, fillBrush, leftPos + this.ItsLegendLineLength + 5, heightPos);
                    heightPos += this.Font.Height + 5;
                }
            }
        }

        /// <summary>
        /// This function draws the actual graph lines on the ViewContext that we provide it.  The ViewContext
        /// is a data structure which has the boundaries, height, width, graphics object, and other things, for
        /// the view we want to draw to. Derived classes decide how to implement this function based on whether
        /// or not they want their specific subset of traces drawn.
        /// </summary>
        /// <param name="context"> object that we want to draw graph lines on... passed in here. </param>
        /// <param name="line"> the data structure where we draw line from</param>
        private void DrawLine(ViewContext context, TimeGraphLines.TimeGraphLine line)
        {
            this.DrawLine(context, line.ItsColor, line, 0);
        }

        /// <summary>
        /// Draws the graph lines for this view.
        /// </summary>
        /// <param name="context">The view to the graph on which we want to draw.</param>
        private void DrawTraces(ViewContext context)
        {
            // first lock down our map object
            lock (this.ItsLockObject)
            {
                // run through our collection and draw all the visible lines...
                foreach (var v in this.ItsLineData.ItsTimeGraphLineList)
                {
                    // if this item is selected...
                    if (v.Value.ItsSelectedFlag)
                    {
                        // we want to draw it as a line and make it transparent..
                        this.DrawLineTransparency(context, v.Value);
                    }
                    else
                    {
                        // or go ahead and just draw a single regular line.
                        this.DrawLine(context, v.Value);
                    }
                }
            }
        }

        /// <summary>
        /// This function draws the actual graph lines on the ViewContext that we provide it.  The ViewContext
        /// is a data structure which has the boundaries, height, width, graphics object, and other things, for
        /// the view we want to draw to. Derived classes decide how to implement this function based on whether
        /// or not they want their specific subset of traces drawn.
        /// </summary>
        /// <param name="context"> handle to the output graphics device</param>
        /// <param name="color"> the color of the graphics device </param>
        /// <param name="line"> the data structure where we draw line from</param>
        /// <param name="height"> the height to offset by. </param>
        private void DrawLine(ViewContext context, Color color, TimeGraphLines.TimeGraphLine line, int height)
        {
            // Lines with no points or not visible draw nothing; the transparency pass ends here
            // too.
            if (line.ItsPointsList.Count == 0 || !line.ItsVisibleFlag)
            {
                return;
            }

            Pen borderPen = new Pen(color);

            // Points are walked from newest to oldest, starting from the right edge at the newest
            // point's height.
            float lastXPos = context.ItsRectangle.Right;
            int lastYPixel = this.PointToYCoord(context.ItsRectangle, line.ItsPointsList[line.ItsPointsList.Count - 1].ItsYValue) + height;

            // set the graphics clipping rect to the size of the rendering rectangle...
            context.ItsGraphics.SetClip(context.ItsRectangle);

            for (int point = line.ItsPointsList.Count - 1; point >= 0; point--)
            {
                float nextTimePos = this.PointToTimeCoord(line.ItsPointsList[point].ItsTimeStamp);
                float nextAmp = line.ItsPointsList[point].ItsYValue;

                int y = this.PointToYCoord(context.ItsRectangle, nextAmp) + height;
                float x = this.PointToXCoord(context.ItsRectangle, nextTimePos);

                // Each scan without the point removes 10% of the alpha; after 10 or more scans it
                // is clamped to 0 and the point is invisible.
                if (line.ItsPointsList[point].ItsScansSinceLastSeen > 0)
                {
                    // the longer the point has not been seen, the more transparent we draw it
                    int alpha = color.A - (int)(color.A * 0.1 * line.ItsPointsList[point].ItsScansSinceLastSeen);
                    if (alpha < 0)
                    {
                        alpha = 0;
                    }

                    borderPen.Color = Color.FromArgb(alpha, color.R, color.G, color.B);
                    // The 1 px shifts for points not seen recently and for current ones keep the
                    // steps of the two kinds from overlapping.
                    lastXPos -= 1;
                }
                else
                {
                    // draw it in the given color
                    borderPen.Color = color;
                    x += 1;
                }

                // Each point is drawn as a vertical riser at the previous x and then a horizontal
                // run to its own x, which gives a step line.
                Point startPoint = new Point((int)lastXPos, lastYPixel);
                Point lowPoint = new Point((int)lastXPos, y);
                context.ItsGraphics.DrawLine(borderPen, startPoint, lowPoint);

                Point prevPoint = new Point((int)lastXPos, y);
                Point bottomPoint = new Point((int)x, y);
                context.ItsGraphics.DrawLine(borderPen, prevPoint, bottomPoint);

                // now if our amplitudes have gone off the top or bottom of our graph, we need to increase
                // the amplitude...
                if (nextAmp >= this.ItsMaxAmplitude)
                {
                    this.ItsMaxAmplitude = nextAmp + this.ItsXIncrement_IncrementForMinMax;
                }

                if (nextAmp <= this.ItsMinAmplitude)
                {
                    this.ItsMinAmplitude = nextAmp - this.ItsXIncrement_IncrementForMinMax;
                }

                lastXPos = x;
                lastYPixel = y;
            }

            context.ItsGraphics.ResetClip();
        }

        /// <summary>
        /// This function returns the time of the beginning of the time span..
        /// </summary>
        /// <returns> Returns the start time for the start of this graph.</returns>
        private DateTime GetStartTime()
        {
            int second = this.ItsHeadTime.Second;
            int minute = this.ItsHeadTime.Minute;
            int hour = this.ItsHeadTime.Hour;
            int day = this.ItsHeadTime.Day;
            int month = this.ItsHeadTime.Month;
            int year = this.ItsHeadTime.Year;

            // if the x step is less than 60, then we want to
            // divide seconds by the x step, then multiple by the x step.
            if (this.ItsXStep < 60)
            {
                // Rounds down to a multiple of the step; 47 s with a 10 s step gives 40.
                // Whole-second steps such as 2.5 are truncated to 2 here.
                second = (second / (int)this.ItsXStep) * (int)this.ItsXStep;
            }
            else if (this.ItsXStep < 3600) // if it's between 60 and 3600, do the same as above...
            {
                second = 0;
                // A step of 300 s rounds down to a multiple of 5 minutes.
                minute = (minute / ((int)this.ItsXStep / 60)) * ((int)this.ItsXStep / 60);
            }
            else
            {
                // truncate everything...
                second = 0;
                minute = 0;
                // Steps of an hour or more round down to a multiple of the step in hours.
                hour = (hour / ((int)this.ItsXStep / 3600)) * ((int)this.ItsXStep / 3600);
            }

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// This function returns the xcoord that we want to plot for the value passed
        /// as the argument.   This is not perfect, because there is an exception if you
        /// give it to big of a value.
        /// </summary>
        /// <param name="r">Defines for us our drawing rectangle.</param>
        /// <param name="pt">The point</param>
        /// <returns>The coordinate X where we want to draw this point.</returns>
        private int PointToXCoord(Rectangle r, float pt)
        {
            return r.Left + (int)(pt * this.ItsPixelsPerXValue(r));
        }

        /// <summary>
        /// This function returns the y coord that we want to plot for a given
        /// amplitude value we pass it as an argument.
        /// </summary>
        /// <param name="r">The rectangle that we use to draw the values.</param>
        /// <param name="pt"> The amplitude we want to draw a value (Our point here....)</param>
        /// <returns>The place we want to draw a value</returns>
        private int PointToYCoord(Rectangle r, float pt)
        {
            // The top of the rectangle maps to ItsMaxYValue and lower amplitudes go downward.
            return (int)(r.Top - ((pt - this.ItsMaxYValue) * this.ItsPixelsPerYValue(r)));
        }
    }
}
