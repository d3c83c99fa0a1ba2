namespace RalnoVan.View
{
    using RalnoVan.Controller;
    using RalnoVan.Enum;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class TimeGraphView : GraphView
    {
        private TimeGraphLines itsLineData;

        private bool itsShowLabelsFlag;

        private bool itsShowMinuteLinesFlag;

        private readonly int MaxLegendNameWidth = 100;

        private readonly int LegendLayoutDefaultSpacing;

        private int ItsGraphLineHoverIndex;

        private float ItsAmplitudeDelta
        {
            get
            {
                return this.ItsMaxAmplitude - this.ItsMinAmplitude;
            }
        }

        private int ItsExternalLegendPadding
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// Gets or sets the head date of the graph
        /// </summary>
        public DateTime ItsHeadTime { private get; set; }

        private Rectangle[] ItsHoverRectangles { get; set; }

        private int ItsInternalLegendPadding
        {
            get
            {
                return 8;
            }
        }

        private List<Label> ItsLegendLabels { get; set; }

        private Rectangle ItsLegendRect { get; set; }

        /// <summary>
        /// Gets or sets the lines shown on the graph
        /// </summary>
        public TimeGraphLines ItsLineData
        {
            get
            {
                // This never returns null. A fresh empty collection is returned until data is
                // assigned, so it is a different instance on every call.
                return this.itsLineData ?? new TimeGraphLines();
            }
            set
            {
                this.itsLineData = value;
                // Both axes are rebuilt as soon as data changes so the next paint uses the current
                // range.
                this.CalculateTopTimeGraphAxis(this.ItsViewContext);
                this.CalculateRightAmplitudeGraphAxis(this.ItsViewContext);
                this.Invalidate();
            }
        }

        private int ItsLineWidth { get; } = 10;

        public float ItsLongestLegendNameLength { private get; set; }

        protected float ItsMaxAmplitude { private get; set; }

        protected float ItsMinAmplitude { private get; set; }

        private int ItsNumberOfDisplayableXLabels { get; set; }

        private int ItsNumberOfDisplayableYLabels { get; set; }

        public int ItsSelectedLineCount { private get; set; }

        public uint ItsSelectedWidth { get; set; }

        public bool ItsShowLabelsFlag
        {
            get
            {
                return this.itsShowLabelsFlag;
            }
            set
            {
                if (this.itsShowLabelsFlag != value)
                {
                    this.itsShowLabelsFlag = value;
                    this.Invalidate();
                }
            }
        }

        protected bool ItsShowLegend { get; set; }

        public bool ItsShowMinuteLinesFlag
        {
            get
            {
                return this.itsShowMinuteLinesFlag;
            }
            set
            {
                if (this.itsShowMinuteLinesFlag != value)
                {
                    this.itsShowMinuteLinesFlag = value;
                    this.Invalidate();
                }
            }
        }

        public TimeSpan ItsTimeSpan { private get; set; }

        private float ItsXAxisSecondsPerPixel { get; set; }

        private float ItsXAxisStepSize { get; set; }

        private float ItsYAxisStepSize { get; set; }

        protected virtual string ItsYAxisUnit
        {
            get
            {
                return string.Empty;
            }
        }

        private float ItsYValuePadding { get; } = 3f;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RalnoVan.View.TimeGraphView" /> class.
        /// </summary>
        public TimeGraphView()
        {
            this.InitializeComponent();
            this.ItsLegendLabels = new List<Label>();
            // The inverted extremes make the first plotted value set both the min and the max.
            this.ItsMaxAmplitude = float.MinValue;
            this.ItsMinAmplitude = float.MaxValue;
            this.Initialize();
            // The legend row pitch is the font height plus 5 pixels. It is computed after
            // InitializeComponent so the control's font is in place.
            this.LegendLayoutDefaultSpacing = this.Font.Height + 5;
            this.ItsGraphLineHoverIndex = -1;
            this.ItsDrawRightTicksFlag = true;
            this.ItsDrawRightValueLabelsFlag = true;
        }

        /// <summary>
        /// Calculate graph drawing rectangle position and size for Time Graph, excluding legend space if needed
        /// </summary>
        /// <param name="g">The drawing context</param>
        /// <returns></returns>
        protected override Rectangle CalculateGraphRectForCustomGraph(Graphics g, int width, int height)
        {
            this.CreateLegendLabelRect(width, height);

            // Left and right pad are dependent on how many characters different axis value labels might have
            int leftPad = (int)base.GetLeftPad(g);

            // Add Legend pad if needed
            int rightPad = (int)base.GetRightPad(g) + (this.ItsShowLegend ? (this.ItsLegendRect.Width + this.ItsExternalLegendPadding * 2) : 0);
            int bottomPad = (int)base.GetBottomPad();
            Padding padding = base.Padding;

            return new Rectangle(leftPad, padding.Top + base.ItsSpacing, width - leftPad - rightPad, height - padding.Top - base.ItsSpacing - bottomPad);
        }

        protected override void Draw(ViewContext context)
        {
            base.ItsMaxXValue = this.ItsLineData.ItsMaxXValue;
            base.ItsMinXValue = this.ItsLineData.ItsMinXValue;

            try
            {
                // The Y axis is rebuilt only on request, picking up amplitude changes from the
                // previous draw.
                if (base.ItsRequestYAxisRedraw)
                {
                    this.CalculateRightAmplitudeGraphAxis(context);
                }
                base.DrawBackground(context);
                base.DrawGraphBackground(context);
                // With no data, the legend labels are removed and nothing else is drawn apart from
                // the backgrounds.
                if (base.ItsViewIsEmpty == true)
                {
                    this.EraseLegendArea(context);
                    return;
                }
                this.HandleLegend(context);
                this.DrawGraphLines(context);

                base.DrawYAxis(context);
                this.DrawXAxis(context);
                base.DrawFrame(context);
            }
            catch (ArgumentException ex)
            {
                Trace.TraceWarning(ex.Message);
            }
        }

        /// <summary>
        /// Calculate all the aspects of the X-Axis needed to draw it in a given context
        /// </summary>
        /// <param name="context">The drawing context</param>
        private void CalculateTopTimeGraphAxis(ViewContext context)
        {
            // A zero width would make seconds per pixel infinite, so the axis keeps its earlier
            // state.
            if (context.ItsRectangle.Width == 0)
            {
                return;
            }

            base.ItsXAxisDescriptor = new AxisDescriptor
            {
                ItsMinValue = 0f,
                ItsMaxValue = (float)this.ItsTimeSpan.TotalSeconds,
                ItsDefaultLabelColor = context.ItsColorScheme.ItsAxisLabelColor
            };
            base.ItsXAxisDescriptor.ItsUnitString = "s";
            base.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Left;

            this.FigureOutNumDisplayableXAxisLabels(context);

            this.ItsXAxisSecondsPerPixel = (float)this.ItsTimeSpan.TotalSeconds / context.ItsRectangle.Width;

            // This is the span's end minus the distance from the head time to its rounded-down
            // value. The labels therefore land on whole step boundaries and not on the raw head
            // time.
            float labelValue = base.ItsXAxisDescriptor.ItsMaxValue - (float)this.ItsHeadTime.Subtract(this.MaxTimeFromHeadTime()).TotalSeconds;

            // This is half a label width, in seconds. It decides whether a label near either edge
            // would be clipped.
            float labelWidthInSeconds = context.ItsLabelWidth * 8f / 2f * this.ItsXAxisSecondsPerPixel;

            // The last label is dropped only when there are no right value labels and it would sit
            // within half a label of the right edge.
            bool dropLastLabel = !this.ItsDrawRightValueLabelsFlag && base.ItsXAxisDescriptor.ItsMaxValue - labelValue < labelWidthInSeconds;
            if (dropLastLabel)
            {
                labelValue -= this.ItsXAxisStepSize;
                this.ItsNumberOfDisplayableXLabels--;
            }
            // Walking back by the full label count makes the loop below add labels left to right,
            // ending at the aligned value.
            labelValue -= (float)this.ItsNumberOfDisplayableXLabels * this.ItsXAxisStepSize;
            for (int i = 0; i <= this.ItsNumberOfDisplayableXLabels; i++)
            {
                if (this.ShouldAddSecondLabelToEnd(labelValue, labelWidthInSeconds))
                {
                    base.ItsXAxisDescriptor.Add(this.GetTimeAxisLabel(labelValue), labelValue, this.ItsXAxisStepSize);
                }
                labelValue += this.ItsXAxisStepSize;
            }
        }

        /// <summary>
        /// Some of the X labels may be too wide to render, so we ensure they are centered around zero as well as being legible
        /// If they're not legible we hide the labels.
        /// </summary>
        /// <param name="nextLabelValueInSeconds"></param>
        /// <param name="labelWidthInSeconds"></param>
        /// <returns></returns>
        private bool ShouldAddSecondLabelToEnd(float nextLabelValueInSeconds, float labelWidthInSeconds)
        {
            if (base.ItsDrawLeftTicksFlag)
            {
                // When left ticks are drawn, a label may sit right at zero. Only values before the
                // window start are skipped.
                if (nextLabelValueInSeconds < 0f)
                {
                    return false;
                }
                return true;
            }
            // Without left ticks, labels closer than half a label width to zero are skipped so
            // they are not clipped at the left edge.
            if (nextLabelValueInSeconds < labelWidthInSeconds)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calculate all the aspects of the Y-Axis needed to draw it in a given context
        /// </summary>
        /// <param name="context">The drawing context</param>
        private void CalculateRightAmplitudeGraphAxis(ViewContext context)
        {
            AxisDescriptor axisDescriptor = new AxisDescriptor
            {
                ItsMaxValue = this.ItsMaxAmplitude + 1,
                ItsMinValue = this.ItsMinAmplitude,
                ItsDefaultLabelColor = context.ItsColorScheme.ItsAxisLabelColor,
            };
            axisDescriptor.ItsUnitString = this.ItsYAxisUnit;
            axisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;
            this.ItsYAxisDescriptor = axisDescriptor;

            this.FigureOutNumDisplayableYAxisLabels(context);

            // The first label is placed one step above the minimum, not at the minimum itself.
            float labelValue = this.ItsMinAmplitude + this.ItsYAxisStepSize;
            for (int i = 0; i <= this.ItsNumberOfDisplayableYLabels; i++)
            {
                this.ItsYAxisDescriptor.Add(((int)labelValue).ToString(), labelValue, this.ItsYAxisStepSize);
                labelValue += this.ItsYAxisStepSize;
            }
        }

        /// <summary>
        /// Calculate the graph rectangle based on the context at which it will be drawn
        /// </summary>
        /// <param name="context">The drawing and legend space that can be used to calculate the legend rectangel</param>
        protected override void CalculateGraphRect(ViewContext context)
        {
            ItsLeftPad = (int)base.GetLeftPad(context.ItsGraphics);   // Left pad is dependent on how many characters different AmpLabels might have
            ItsRightPad = (int)base.GetRightPad(context.ItsGraphics); // Right pad is dependent on how many characters different ValueLabels

            int bottomPad = (int)base.GetBottomPad();
            if (this.ItsShowLegend && !this.ItsViewIsEmpty)
            {
                if (this.ItsSelectedLineCount > 0)
                {
                    CalculateLegendRect(context);

                    // When the legend is shown but no lines are selected, context.ItsRectangle
                    // takes the full width.
                    context.ItsRectangle = new Rectangle(ItsLeftPad, Padding.Top, Width - ItsLeftPad - ItsRightPad - ItsLegendRect.Width - ItsExternalLegendPadding, Height - Padding.Top - bottomPad);
                }
                else
                {
                    context.ItsRectangle = new Rectangle(ItsLeftPad, Padding.Top, Width - ItsLeftPad - ItsRightPad, Height - Padding.Top - bottomPad);
                }
            }
            else
            {
                context.ItsRectangle = new Rectangle(ItsLeftPad, Padding.Top, Width - ItsLeftPad - ItsRightPad, Height - Padding.Top - bottomPad);
            }
        }

        private void CalculateLegendRect(ViewContext context)
        {
            var legendWidth = ItsInternalLegendPadding + ItsLineWidth + 5 + MaxLegendNameWidth;

            // The height is capped so the legend never runs past the control's bottom padding.
            int stackedHeight = Math.Min(ItsSelectedLineCount * LegendLayoutDefaultSpacing + ItsExternalLegendPadding, Height - ItsExternalLegendPadding);
            int legendY = ItsInternalLegendPadding + ItsExternalLegendPadding;
            int legendX = (int)context.ItsGraphics.MeasureString("Text Example", Font).Height;
            int i = 0;
            if (ItsSelectedLineCount == 0)
            {
                ItsLegendRect = Rectangle.Empty;
                return;
            }

            this.ItsLegendRect = new Rectangle(this.Width - legendWidth - 1, ItsInternalLegendPadding, legendWidth, stackedHeight);

            // The array is sized by ItsSelectedLineCount. If more lines are visible than that, the
            // index overflow is caught below and traced.
            ItsHoverRectangles = new Rectangle[ItsSelectedLineCount];

            try
            {
                lock (ItsLineData.ItsLockObject)
                {
                    foreach (var timeGraphLine in ItsLineData.ItsTimeGraphLineList)
                    {
                        if (timeGraphLine.Value.ItsVisibleFlag)
                        {
                            // Selection is reset here. HandleLegend sets it again from the hover
                            // index on each draw.
                            timeGraphLine.Value.ItsSelectedFlag = false;
                            ItsHoverRectangles[i++] = new Rectangle(ItsLegendRect.Left + ItsInternalLegendPadding, legendY, legendWidth, legendX);

                            legendY += this.Font.Height + 5;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                Trace.TraceWarning(ex.Message, new object[]
                {
                ex
                });
            }
        }

        /// <summary>
        /// Create a Legend Rect to hold the labels
        /// </summary>
        /// <param name="width">the current width of the form</param>
        /// <param name="height">the current height of the form</param>
        private void CreateLegendLabelRect(int width, int height)
        {
            int legendWidth = (int)(ItsInternalLegendPadding * 2 + ItsLineWidth + 5 + ItsLongestLegendNameLength);
            // Each row takes 1.5 font heights. The legend height is capped to the control height
            // minus the outer padding on both sides.
            int stackedHeight = (int)Math.Min(ItsSelectedLineCount * (Font.Height * 1.5) + ItsInternalLegendPadding * 2, height - ItsExternalLegendPadding * 2);

            if (ItsSelectedLineCount == 0)
            {
                ItsLegendRect = Rectangle.Empty;
                return;
            }

            ItsLegendRect = new Rectangle(width - legendWidth - ItsExternalLegendPadding, ItsExternalLegendPadding, legendWidth, stackedHeight);
        }


        /// <summary>
        /// Calculate a good step size for the X axis based on what context it will be drawn into
        /// </summary>
        /// <param name="context">The context the Axis will be drawn into</param>
        private void FigureOutNumDisplayableXAxisLabels(ViewContext context)
        {
            // A label is taken as eight units of context.ItsLabelWidth wide. Steps are made at
            // least 20% wider than that so neighbouring labels keep a gap.
            float labelPixels = 8f * context.ItsLabelWidth;
            this.ItsXAxisSecondsPerPixel = (float)this.ItsTimeSpan.TotalSeconds / context.ItsRectangle.Width;
            float minimumStepSize = labelPixels * 1.2f * this.ItsXAxisSecondsPerPixel;
            int stepIndex = 0;
            this.ItsXAxisStepSize = 1f;
            while (this.ItsXAxisStepSize < minimumStepSize)
            {
                // Step sizes follow a 1, 2, 5, 10, 20, 50 pattern: the factor is 2, 2.5, 2,
                // repeating. Starting from 1 that gives 1, 2, 5, 10, 20, 50, 100 and so on.
                this.ItsXAxisStepSize *= ((stepIndex++ % 3 != 1) ? 2f : 2.5f);
                // 50 seconds is swapped for 30 so the labels fall on half minutes. The next
                // doubling gives 60, a whole minute.
                if (this.ItsXAxisStepSize == 50f)
                {
                    this.ItsXAxisStepSize = 30f;
                }
                // 3000 seconds is swapped for 1800 (half an hour). The sequence then carries on
                // from 1800 as 3600, 9000 and so on.
                if (this.ItsXAxisStepSize == 3000f)
                {
                    this.ItsXAxisStepSize = 1800f;
                }
            }
            // The label count leaves out one step. With a 60 second span and a 10 second step,
            // this gives (60 - 10) / 10 = 5.
            this.ItsNumberOfDisplayableXLabels = (int)((this.ItsTimeSpan.TotalSeconds - (double)this.ItsXAxisStepSize) / (double)this.ItsXAxisStepSize);
        }

        /// <summary>
        ///  Calculate the number of displayable seconds in an X Axis given their value relative to the current time based
        ///  on the number of seconds in our timespan.
        /// </summary>
        /// <param name="aTime">The time used to calculate the number of seconds against.</param>
        private float SecondsFromHead(DateTime aTime)
        {
            // This converts a time stamp into seconds from the left edge of the window. A point at
            // the head time maps to the full span, and one a full span older maps to 0.
            float seconds = (float)(this.ItsTimeSpan - this.ItsHeadTime.Subtract(aTime)).TotalSeconds;
            float result;
            // Points older than the window are pinned to 1 second and not to a negative value.
            // Their stepped segments are then drawn at the left edge, inside the clip.
            if (seconds < 0f)
            {
                result = 1f;
            }
            else
            {
                result = seconds;
            }
            return result;
        }

        /// <summary>
        /// Calculate a good step size for the Y axis based on what context it will be drawn into
        /// </summary>
        /// <param name="context">The context the Axis will be drawn intos</param>
        private void FigureOutNumDisplayableYAxisLabels(ViewContext context)
        {
            if (context.ItsRectangle.Equals(Rectangle.Empty))
            {
                return;
            }
            // The amplitude delta is negative until a point has widened the range (max starts at
            // float.MinValue and min at float.MaxValue). In that case the loop exits at once with
            // a step of 5.
            float amplitudePerPixel = this.ItsAmplitudeDelta / context.ItsRectangle.Height;
            float minimumStepSize = context.ItsLabelHeight * 1.2f * amplitudePerPixel;
            int stepIndex = 0;
            this.ItsYAxisStepSize = 5f;
            while (this.ItsYAxisStepSize < minimumStepSize)
            {
                this.ItsYAxisStepSize *= ((stepIndex++ % 3 != 1) ? 2f : 2.5f);
            }
            this.ItsNumberOfDisplayableYLabels = (int)((this.ItsAmplitudeDelta - this.ItsYAxisStepSize) / this.ItsYAxisStepSize);
        }

        /// <summary>
        /// Gets a string representation of the axis label that has to do with time
        /// </summary>
        /// <param name="seconds">The amount of seconds from the head time</param>
        /// <returns>A string hh:mm or hh:mm:ss of the axis label</returns>
        private string GetTimeAxisLabel(float seconds)
        {
            DateTime headTime = this.ItsHeadTime;
            DateTime aTime;
            // With no head time set, every label shows DateTime.MinValue and no offset is applied.
            if (headTime.Equals(DateTime.MinValue))
            {
                aTime = this.ItsHeadTime;
            }
            else
            {
                // The offset is truncated to whole seconds before it is added. A label at the
                // span's end shows the head time itself.
                aTime = headTime.AddSeconds((double)((int)((double)seconds - this.ItsTimeSpan.TotalSeconds)));
            }
            int hour = aTime.Hour;
            string text = hour.ToString() + ":" + string.Format("{0:00}", aTime.Minute);
            // Seconds are shown only for steps under a minute. Coarser steps show hh:mm.
            if (this.ItsXAxisStepSize < 60f)
            {
                text = text + ":" + string.Format("{0:00}", aTime.Second);
            }
            return text;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.ItsGraphLineHoverIndex = -1;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        public new void ResetColorScheme()
        {
            base.ResetColorScheme();
            this.EraseLegendArea(base.ItsViewContext);
        }

        /// <summary>
        /// Erases the legend area by drawing an transparent rectange over it and clearing labels
        /// </summary>
        /// <param name="context">A context containing where the legend is and a place to draw</param>
        private void EraseLegendArea(ViewContext context)
        {
            if (!this.ItsShowLegend)
            {
                return;
            }
            Pen pen = new Pen(Color.Transparent);
            SolidBrush brush = new SolidBrush(Color.Transparent);
            context.ItsGraphics.FillRectangle(brush, this.ItsLegendRect);
            context.ItsGraphics.DrawRectangle(pen, this.ItsLegendRect);

            // Clearing Controls also removes any other child controls, not only the legend labels.
            this.ItsLegendLabels.Clear();
            this.Controls.Clear();
        }


        /// <summary>
        /// Draw a legend containing the name and color keys of the graph lines
        /// </summary>
        /// <param name="context">The context to draw the legend into</param>
        private void HandleLegend(ViewContext context)
        {
            if (!ItsShowLegend)
            {
                return;
            }

            // The number of legend rows is capped by how many fit in the legend's height and by
            // the number of selected lines.
            int graphLinesDisplayed = Math.Min((ItsLegendRect.Height - ItsExternalLegendPadding) / LegendLayoutDefaultSpacing, ItsSelectedLineCount);
            AdjustMissingLegend(graphLinesDisplayed);

            context.ItsGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            var pen = new Pen(context.ItsColorScheme.ItsBorderColor)
            {
                DashStyle = System.Drawing.Drawing2D.DashStyle.Solid
            };
            context.ItsGraphics.FillRectangle(new SolidBrush(context.ItsColorScheme.ItsGraphBackColor), ItsLegendRect);
            context.ItsGraphics.DrawRectangle(pen, ItsLegendRect);

            var nameBrush = new SolidBrush(context.ItsColorScheme.ItsDarkerForeColor);
            var legendY = ItsExternalLegendPadding + ItsInternalLegendPadding;
            var labelX = ItsLegendRect.Left + ItsInternalLegendPadding;
            int graphLineDrawIndex = 0;

            lock (ItsLineData.ItsLockObject)
            {
                // The legend is sorted by each line's latest value, highest first. A line with no
                // points sorts as 0.
                var orderedLines = ItsLineData.ItsTimeGraphLineList.Values.OrderByDescending(line => (line.ItsPointsList.Any() ? line.ItsPointsList.Last().ItsYValue : 0));

                foreach (TimeGraphLines.TimeGraphLine graphLine in orderedLines)
                {
                    if (graphLine.ItsVisibleFlag)
                    {
                        if (graphLineDrawIndex >= graphLinesDisplayed)
                        {
                            break;
                        }
                        pen.Color = graphLine.ItsColor;

                        // AdjustMissingLegend must run first so this index exists for every
                        // displayed row.
                        var label = ItsLegendLabels[graphLineDrawIndex];
                        label.Text = graphLine.ItsName;

                        // The hover index refers to label positions, which follow this sorted
                        // order and not the dictionary order. Bolding a label also marks its line
                        // as selected, so it is drawn thicker.
                        if (graphLineDrawIndex++ == ItsGraphLineHoverIndex)
                        {
                            label.Font = new Font(base.Font, FontStyle.Bold);
                            graphLine.ItsSelectedFlag = true;
                        }
                        else
                        {
                            label.Font = new Font(base.Font, FontStyle.Regular);
                            graphLine.ItsSelectedFlag = false;
                        }

                        //draw the line key
                        context.ItsGraphics.DrawLine(pen, labelX, legendY + (int)(Font.Height * .5), labelX + ItsLineWidth, legendY + (int)(Font.Height * .5));
                        context.ItsGraphics.DrawString(graphLine.ItsName, Font, nameBrush, labelX + ItsLineWidth + 5, legendY);

                        legendY += Font.Height + 5;
                    }
                }
            }
        }


        /// <summary>
        /// Ensures there are at least as many legend labels as displayed lines, positions the used labels and hides the rest
        /// </summary>
        /// <param name="numGraphLinesDisplayed">The number of lines shown in the legend</param>
        private void AdjustMissingLegend(int numGraphLinesDisplayed)
        {
            // Labels are only ever added here, never removed. Extras beyond the displayed count
            // are hidden so they can be reused.
            int numLabels = ItsLegendLabels.Count;
            for (; numLabels < numGraphLinesDisplayed; numLabels++)
            {
                var label = new Label();
                label.Size = new Size(MaxLegendNameWidth, Font.Height + 5);
                label.BackColor = _styleProvider.ItsDisplayColorScheme.ItsGraphBackColor;
                label.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsDarkerForeColor;
                label.AutoEllipsis = true;
                label.MouseEnter += new EventHandler(label_MouseEnter);
                label.MouseLeave += new EventHandler(label_MouseLeave);

                ItsLegendLabels.Add(label);
                this.Controls.Add(label);
            }

            int i = 0;
            for (; i < ItsLegendLabels.Count; i++)
            {
                var label = ItsLegendLabels[i];
                if (i >= numGraphLinesDisplayed)
                {
                    if (label.Visible)
                    {
                        label.Hide();
                    }
                }
                else
                {
                    // Labels sit just right of the colour key, at the same row spacing used when
                    // drawing the keys.
                    label.Location = new Point(ItsLegendRect.Left + ItsInternalLegendPadding + ItsLineWidth + 5, ItsExternalLegendPadding + ItsInternalLegendPadding + i * LegendLayoutDefaultSpacing);
                    if (!label.Visible)
                    {
                        label.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Responds to loss of mouse in legend
        /// </summary>
        /// <param name="sender">The label</param>
        /// <param name="e">The loss event</param>
        private void label_MouseLeave(object sender, EventArgs e)
        {
            ItsGraphLineHoverIndex = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Responds to entrance of mouse in a label
        /// </summary>
        /// <param name="sender">The label</param>
        /// <param name="e">The entrance event</param>
        private void label_MouseEnter(object sender, EventArgs e)
        {
            // sender is one of the legend labels, so the index matches the draw order used in
            // HandleLegend.
            ItsGraphLineHoverIndex = ItsLegendLabels.IndexOf(sender as Label);
            this.Invalidate();
        }

        /// <summary>
        /// Draw all graph lines
        /// </summary>
        /// <param name="context">The context to draw into</param>
        private void DrawGraphLines(ViewContext context)
        {
            lock (ItsLineData.ItsLockObject)
            {
                foreach (KeyValuePair<ulong, TimeGraphLines.TimeGraphLine> kvp in ItsLineData.ItsTimeGraphLineList)
                {
                    DrawLine(context, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Draw an individual graph line in a context
        /// </summary>
        /// <param name="context">The context to draw in</param>
        /// <param name="line">The graph line to draw</param>
        private void DrawLine(ViewContext context, TimeGraphLines.TimeGraphLine line)
        {
            if (line.ItsPointsList.Count == 0)
            {
                return;
            }
            if (!line.ItsVisibleFlag)
            {
                return;
            }

            Color itsColor = line.ItsColor;
            bool itsSelectedFlag = line.ItsSelectedFlag;
            int penWidth;
            if (itsSelectedFlag)
            {
                penWidth = 5;
            }
            else
            {
                penWidth = 2;
            }
            Pen pen = new Pen(itsColor, (float)penWidth);
            int previousX = context.ItsRectangle.Right + 1;
            int previousY = this.ValueOnYAxis(context.ItsRectangle, line.ItsPointsList[line.ItsPointsList.Count - 1].ItsYValue);
            // The clip keeps steps and fades from spilling outside the plot rectangle. It is reset
            // at the end so the axes and frame drawn later are not clipped.
            context.ItsGraphics.SetClip(context.ItsRectangle);

            // Points are walked from newest to oldest, moving from right to left. previousX starts
            // one pixel past the right edge so the first point always draws.
            for (int i = line.ItsPointsList.Count - 1; i >= 0; i--)
            {
                float seconds = this.SecondsFromHead(line.ItsPointsList[i].ItsTimeStamp);
                float itsYValue = line.ItsPointsList[i].ItsYValue;
                this.FigureMaxAmplitudeOfDisplayableLines(itsYValue);
                int y = this.ValueOnYAxis(context.ItsRectangle, itsYValue);
                int x = this.ValueOnXAxis(context.ItsRectangle, seconds);
                // The line fades by 10% of its alpha for each scan the source went unseen, and
                // reaches fully transparent after ten scans. For example, alpha 255 with 3 missed
                // scans gives 255 - 76 = 179.
                if (line.ItsPointsList[i].ItsScansSinceLastSeen > 0)
                {
                    pen.Color = Color.FromArgb(Math.Max(itsColor.A - (int)((double)itsColor.A * 0.1 * line.ItsPointsList[i].ItsScansSinceLastSeen), 0), (int)itsColor.R, (int)itsColor.G, (int)itsColor.B);
                }
                else
                {
                    pen.Color = itsColor;
                }
                // Each point draws a vertical step at the previous x and then a horizontal run to
                // this point. A point that does not move left of the previous one adds no segment,
                // though its y still becomes the start of the next step.
                if (x < previousX)
                {
                    Point point = new Point(previousX, previousY);
                    Point point2 = new Point(previousX, y);
                    Point point3 = new Point(previousX, y);
                    Point point4 = new Point(x, y);
                    context.ItsGraphics.DrawLine(pen, point, point2);
                    context.ItsGraphics.DrawLine(pen, point3, point4);
                }
                // The amplitude range only ever grows while drawing, with 3 units of padding. The
                // new range is used for the Y axis on the next recalculation.
                if (itsYValue >= this.ItsMaxAmplitude)
                {
                    this.ItsMaxAmplitude = itsYValue + this.ItsYValuePadding;
                }
                if (itsYValue <= this.ItsMinAmplitude)
                {
                    this.ItsMinAmplitude = itsYValue - this.ItsYValuePadding;
                }
                previousX = x;
                previousY = y;
            }
            context.ItsGraphics.ResetClip();
        }

        /// <summary>
        /// Gets the head time rounded down to the X axis step size
        /// </summary>
        private DateTime MaxTimeFromHeadTime()
        {
            DateTime itsHeadTime = this.ItsHeadTime;
            int second = itsHeadTime.Second;
            itsHeadTime = this.ItsHeadTime;
            int minute = itsHeadTime.Minute;
            itsHeadTime = this.ItsHeadTime;
            int hour = itsHeadTime.Hour;
            itsHeadTime = this.ItsHeadTime;
            int day = itsHeadTime.Day;
            itsHeadTime = this.ItsHeadTime;
            int month = itsHeadTime.Month;
            itsHeadTime = this.ItsHeadTime;
            int year = itsHeadTime.Year;
            if (this.ItsXAxisStepSize < 60f)
            {
                // Integer division rounds down to a multiple of the step. For example, second 47
                // with a 10 second step becomes 40.
                second = second / (int)this.ItsXAxisStepSize * (int)this.ItsXAxisStepSize;
            }
            else
            {
                if (this.ItsXAxisStepSize < 3600f)
                {
                    second = 0;
                    // Steps of one minute or more round the minute down to a multiple of the step
                    // in minutes. For example, a 300 second step turns minute 23 into 20.
                    minute = minute / ((int)this.ItsXAxisStepSize / 60) * ((int)this.ItsXAxisStepSize / 60);
                }
                else
                {
                    second = 0;
                    minute = 0;
                    // Steps of an hour or more zero the minutes and round the hour down. For
                    // example, a 7200 second step turns hour 13 into 12.
                    hour = hour / ((int)this.ItsXAxisStepSize / 3600) * ((int)this.ItsXAxisStepSize / 3600);
                }
            }
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Represent the X value as a coordinate in the drawing area
        /// </summary>
        /// <param name="rect">The Drawing rectangle</param>
        /// <param name="value">The x value to find in the graph</param>
        private int ValueOnXAxis(Rectangle rect, float value)
        {
            return rect.Left + (int)(value * ItsPixelsPerXValue(rect));
        }

        /// <summary>
        /// Represent the Y value as a coordinate in the drawing area
        /// </summary>
        /// <param name="rect">The drawing area</param>
        /// <param name="value">The y value to find in the graph</param>
        /// <returns></returns>
        private int ValueOnYAxis(Rectangle rect, float value)
        {
            // Y grows downward on screen, so values below ItsMaxYValue map further down from the
            // top of the rectangle.
            return rect.Top - (int)((value - this.ItsMaxYValue) * ItsPixelsPerYValue(rect));
        }

        /// <summary>
        /// Raises the maximum Y value of the graph when a value exceeds it
        /// </summary>
        private void FigureMaxAmplitudeOfDisplayableLines(float value)
        {
            if (value > this.ItsMaxYValue)
            {
                this.ItsMaxYValue = value;
            }
        }

        public void ClearLegendLabelList()
        {
            foreach (var label in ItsLegendLabels)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // handlers added in AdjustMissingLegend.
                label.MouseEnter -= new EventHandler(label_MouseEnter);
                label.MouseLeave -= new EventHandler(label_MouseLeave);
                this.Controls.Remove(label);
            }
            ItsLegendLabels.Clear();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "ControlName";
            this.Padding = new Padding(0, 5, 0, 0);
            this.ResumeLayout(false);
        }
    }
}
