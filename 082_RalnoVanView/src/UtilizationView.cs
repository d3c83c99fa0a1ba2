using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
    public partial class UtilizationView : FrequencyGraphView
    {
        #region Private Members

        /// <summary>
        /// Size of the reused point buffer. ItsNumberOfFrequencyPoints must not exceed this, and
        /// ItsUtilizationData must hold at least that many values.
        /// </summary>
        private const int FIXED_NUMBER_OF_DATA_POINTS = 4096;
        /// <summary>
        /// Serialises ReRenderGraph, which fills the point buffer, with DrawLine, which reads it.
        /// The ItsUtilizationData setter does not take this lock.
        /// </summary>
        private object graphDataLock = new object();

        private float[] itsUtilizationData;
        /// <summary>
        /// Allocated once and overwritten in place on every redraw, so it is never null.
        /// </summary>
        PointF[] itsUtilizationGraphData = new PointF[FIXED_NUMBER_OF_DATA_POINTS];
        private ColorBlend itsDynamicColorBlend;
        private const int itsMaxUtilization = 100;

        /// <summary>
        /// Represents a method which handles the user pressing the
        /// ThresholdDecreaseButton.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ThresholdDownEvent =
            new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Represents a method which handles the user pressing the
        /// ThresholdIncreaseButton.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ThresholdUpEvent =
            new RegisteredEventHandler<EventArgs>();

        #endregion

        #region Public Members

        /// <summary>
        /// Construct an UtilizationView.
        /// </summary>
        public UtilizationView()
        {
            // Controls must exist before the axis setup and the Invoke-based helpers touch them.
            InitializeComponent();

            this.Name = "UtilizationView";

            // Set the axis options
            ItsDrawYAxisLabels = true;
            ItsDrawLeftTicks = true;
            ItsDrawXAxisLabels = true;
            ItsDrawBottomTicks = true;

            // Sets the Y range to 0-100 before the first axis descriptor is built.
            Initialize(ItsViewContext);

            // The blend must exist before the first Draw, because DrawLine assigns it to the
            // gradient brush.
            InitColorBlend();
        }

        /// <summary>
        /// IsNull is set to true when UtilizationView is not instantiated.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }

        private static int ITS_MAX_UTILIZATION
        {
            get { return itsMaxUtilization; }
        }

        /// <summary>
        /// Gets or sets an array of non-negative floating point values
        /// between 0 and 100 containing utilization data.
        /// </summary>
        public float[] ItsUtilizationData
        {
            // The setter only swaps the reference and invalidates. The array is read later during
            // painting, so its contents should not change after it is handed over.
            private get { return itsUtilizationData; }
            set 
            { 
                itsUtilizationData = value;
                Invalidate();
            }
        }

        private PointF[] ItsUtilizationGraphData
        {
            get { return itsUtilizationGraphData; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the visibility of the ThresholdDecreaseButton.
        /// </summary>
        /// <param name="doEnable">Boolean to enable the button. True to enable, false to disable.</param>
        public void EnableThresholdDecreaseButton(bool doEnable)
        {
            // Cross-thread property setting breaks when done from a
            // non-control thread.
            if (this.InvokeRequired)
            {
                EnableThresholdDecreaseButtonCallback callback =
                    new EnableThresholdDecreaseButtonCallback(EnableThresholdDecreaseButton);
                // Invoke blocks the calling thread until the UI thread has run the call. If the UI
                // thread is waiting on that caller, both threads stall.
                object o = Invoke(callback, new object[] { doEnable });
            }
            else
            {
                itsThresholdDecreaseButton.Enabled = doEnable;
            }
        }

        /// <summary>
        /// Sets the visibility of the ThresholdIncreaseButton.
        /// </summary>
        /// <param name="doEnable">Boolean to enable the button. True to enable, false to disable.</param>
        public void EnableThresholdIncreaseButton(bool doEnable)
        {
            // Cross-thread property setting breaks when done from a
            // non-control thread.
            if (this.InvokeRequired)
            {
                EnableThresholdIncreaseButtonCallback callback =
                    new EnableThresholdIncreaseButtonCallback(EnableThresholdIncreaseButton);
                object o = Invoke(callback, new object[] { doEnable });
            }
            else
            {
                itsThresholdIncreaseButton.Enabled = doEnable;
            }
        }

        /// <summary>
        /// Function updates the label that is displaying the currently selected 
        /// threshold value. This function should be used instead of access itsThresholdValueLabel
        /// directly to avoid cross-thread access issues.
        /// <param name="text">The text that the label will be updated to.</param>
        /// </summary>
        public void UpdateThresholdLabel(String text)
        {
            // Cross-thread property setting breaks when done from a
            // non-control thread.
            if (this.InvokeRequired)
            {
                UpdateThresholdLabelCallback callback =
                    new UpdateThresholdLabelCallback(UpdateThresholdLabel);
                object o = Invoke(callback, new object[] { text });
            }
            else
            {
                itsThresholdValueLabel.Text = text;
            }
        }

        #endregion

        #region Protected Functions

        ///<summary>
        /// Draw the utilization graph.  First wait for the render lock,
        /// then loop through the displayable points using straight lines.
        /// </summary>
        /// <param name="context">The entire graph's context to Draw in.</param>
        protected override void Draw(ViewContext context)
        {
            context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;

            try
            {
                // The axis descriptor is rebuilt only after a resize has set this flag, not on
                // every paint.
                if (ItsRequestYAxisRedraw)
                {
                    BuildYAxisDescriptor(context);
                    ItsRequestYAxisRedraw = false; // Reset the draw requested flag
                }

                // Points are recomputed from the current rectangle before any drawing, so the line
                // follows resizes.
                ReRenderGraph(context);

                DrawBackground(context);
                DrawGrid(context);
                BuildXAxisDescriptor(context);
                DrawYAxis(context);
                DrawXAxis(context);
                // The line is drawn last so it sits on top of the background, grid and axes.
                DrawLine(context);
            }
            catch (NullReferenceException e)
            {
                // A caught exception skips whatever remains of this frame; the next paint tries
                // again.
                ItsLogger.Warn(e.Message);
            }
            catch (ArgumentException e)
            {
                ItsLogger.Warn(e.Message);
            }
        }

        ///<summary>
        /// Reacts to the Windows Forms resize event.
        /// </summary>
        /// <param name="e">The event arguements.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ItsRequestYAxisRedraw = true;  // Request a redraw
        }

        /// <summary>
        /// The data points are just normalized between 0 and 100.
        /// </summary>
        protected override void ReRenderGraph(ViewContext context)
        {
            lock (graphDataLock)
            {
                if ((ItsUtilizationData == null) || (ItsUtilizationGraphData == null))
                    return;

                // Spreads the points across the full width. For example, a width of 600 with 601
                // points gives 1.0 px per step, and the last point lands on the right edge. At
                // least two points are needed, because one point divides by zero.
                float widthIncrement = (float)context.ItsRectangle.Width / (ItsNumberOfFrequencyPoints - 1);

                for (int i = 0; i < ItsNumberOfFrequencyPoints; i++)
                {
                    ItsUtilizationGraphData[i] = new PointF(context.ItsRectangle.Left + (i * widthIncrement),
                                        GetYCoordinate(context.ItsRectangle, ItsUtilizationData[i]));
                }
            }
        }

        #endregion

        #region Private Methods

        private void DecreaseThresholdButton_Click(object sender, EventArgs e)
        {
            ThresholdDownEvent.Raise(this, e);
        }


        ///<summary>
        /// Draw the utilization line using solid lines of varying color.
        /// </summary>
        private void DrawLine(ViewContext context)
        {
            lock (graphDataLock)
            {
                if (ItsUtilizationGraphData == null || ItsNumberOfFrequencyPoints == 0)
                    return;

                // The buffer starts all zeros, so a zero X at the last index means ReRenderGraph
                // has not filled it yet.
                if (this.ItsUtilizationGraphData[ItsNumberOfFrequencyPoints-1].X == 0)
                {
                    return;
                }

                PointF[] line = GraphView.CloseLine(context.ItsRectangle, this.ItsUtilizationGraphData, ItsNumberOfFrequencyPoints);

                Pen myPen = new Pen(this.ForeColor);

                // Clipping keeps the anti-aliased line inside the graph rectangle. The clip is
                // left in place on the Graphics afterwards.
                context.ItsGraphics.SetClip(context.ItsRectangle, CombineMode.Replace);

                try
                {
                    // The gradient is vertical over the graph rectangle, so the colour depends
                    // only on height. The Red and Blue end colours are replaced by
                    // InterpolationColors.
                    using (LinearGradientBrush myGradientBrush = new LinearGradientBrush(context.ItsRectangle, Color.Red, Color.Blue, LinearGradientMode.Vertical))
                    {
                        myGradientBrush.InterpolationColors = itsDynamicColorBlend;
                        // Stops two short of the end, so the last point of line is never joined.
                        for (int i = 0; i < (line.Length - 2); i++)
                        {
                            myPen.Brush = myGradientBrush;
                            context.ItsGraphics.DrawLine(myPen, line[i], line[i + 1]);                            
                        }
                    }
                }
                catch (OverflowException)
                {
                    // Hardware may not be capable of rendering gradients - should be fine without them
                    DrawLineUsingPen(context, this.ItsUtilizationGraphData, ItsNumberOfFrequencyPoints, Color.Lime);
                }
                catch (OutOfMemoryException)
                {
                    // Hardware may not be capable of rendering gradients - should be fine without them
                    DrawLineUsingPen(context, this.ItsUtilizationGraphData, ItsNumberOfFrequencyPoints, Color.Lime);
                }                

                myPen.Dispose();
            }
        }

        private void IncreaseThresholdButton_Click(object sender, EventArgs e)
        {
            ThresholdUpEvent.Raise(this, e);
        }

        private void InitColorBlend()
        {
            // Positions are measured from the top of the rectangle, which is 100%. The top half,
            // 50-100%, shares one colour. Stops at 0.625, 0.75 and 0.875 fall at 37.5%, 25% and
            // 12.5% utilization. ColorBlend needs positions that start at 0, end at 1 and match
            // the colour count, or the brush throws ArgumentException.
            itsDynamicColorBlend = new ColorBlend(6);
            itsDynamicColorBlend.Positions = new float[]{0.0f, 0.5f, 0.625f, 0.75f, 0.875f, 1.0f};
            itsDynamicColorBlend.Colors =
                new[]{ ColorCalculator.GetColorUsingAlgorithm(1.0f, 0.0f, 1.0f, false),
                       ColorCalculator.GetColorUsingAlgorithm(1.0f, 0.0f, 1.0f, false),
                       ColorCalculator.GetColorUsingAlgorithm(0.75f, 0.0f, 1.0f, false),
                       ColorCalculator.GetColorUsingAlgorithm(0.5f, 0.0f, 1.0f, false),
                       ColorCalculator.GetColorUsingAlgorithm(0.25f, 0.0f, 1.0f, false),
                       ColorCalculator.GetColorUsingAlgorithm(0.0f, 0.0f, 1.0f, false)};
        }

        private void Initialize(ViewContext context)
        {
            // Set the units used to use as a label
            ItsYAxisUnit = "%";

            // Set 100 as the upper bound of utilization graph
            ItsMaxYValue = ITS_MAX_UTILIZATION;

            // Lower bound is 0 for utilization
            ItsMinYValue = 0;
            
            // Recalculate graph rectangle
            CalculateGraphRect(context);
            
            // Request redraw of Y axis.
            BuildYAxisDescriptor(context);  
        }

        /// <summary>
        /// Convert a value on a scale of 0-its_MAX_UTILIZATION to marked
        /// pixel coordinates of the graph.
        /// </summary>
        /// <param name="value">
        /// Utilization value to convert.
        /// </param>
        /// <param name="graphRectangle">
        /// Bounds of the graph we wish to convert.
        /// </param>
        private float GetYCoordinate(Rectangle graphRectangle, float value)
        {
            // Maps 100 to the top edge and 0 to the bottom. For example, with height 200, top 10
            // and value 40: (100-40)*2+10 = 130. Values outside 0-100 land outside the rectangle
            // and are clipped when drawn.
            return ((ITS_MAX_UTILIZATION - value) *
                    (((float)graphRectangle.Height)/ITS_MAX_UTILIZATION)) + graphRectangle.Top;
        }

        #endregion

        #region Private Events

        // These events are created purely to allow cross-thread property
        // setting. Cross-thread property setting always breaks when done
        // directly in an eventhandler so it must be done by calling a
        // separate callback.
        private delegate void EnableThresholdDecreaseButtonCallback(bool doEnable);
        private delegate void EnableThresholdIncreaseButtonCallback(bool doEnable);
        private delegate void UpdateThresholdLabelCallback(String text);

        #endregion
    }
}
