/*
 * Draws a frequency graph of shaded standard deviation bands from a StandardDeviationLinePackage.
 * Draw paints the background, then the bands, then the axes and grid so they sit on top. The bands
 * nest from two deviations down to half a deviation, each filled in a lighter colour over the
 * last, and the mean is drawn as a line. A final pass covers each reading step more heavily the
 * less often its sweeps rose above the noise floor. The Y axis runs from the noise floor to the
 * data ceiling in dBm, with a step size chosen to fit the label height.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Wifi;
using RalnoVan.Controller;

namespace RalnoVan.View
{
    public class StandardDeviationView : FrequencyGraphView
    {
        private System.ComponentModel.IContainer components;

        public StandardDeviationView()
        {
            InitializeComponent();

            _initialize();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Desktop;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = a.c.ag(7603);
            this.Padding = new System.Windows.Forms.Padding(0, 13, 1, 0);
            this.Size = new System.Drawing.Size(697, 292);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Must be set before Draw; ReRenderGraph skips drawing when it is null.
        /// </summary>
        public StandardDeviationLinePackage ItsStandardDeviationLinePackage { get; set; }
        
        #region Overrides
        protected override void BuildYAxisDescriptor(ViewContext viewContext)
        {
            ItsRequestYAxisRedraw = false;

            ItsYAxisDescriptor = new AxisDescriptor
            {
                ItsMaxValue = ItsStandardDeviationLinePackage.ItsDataCeilingDbm,
                ItsMinValue = ItsStandardDeviationLinePackage.ItsNoiseFloorDbm,
                ItsDefaultLabelColor = viewContext.ItsColorScheme.YAxisColor,
                ItsUnitString = ItsYAxisUnit,
                ItsTickMarkControl = TickMarkControl.Centered
            };

            // Must run first: the loop below reads the step size and label count it sets.
            mChooseYAxisStepSize(viewContext);
            // Top/center of top label
            float yAxisAmplitude = ItsStandardDeviationLinePackage.ItsDataCeilingDbm + ItsYAxisStepSize; // Go up a little further to get all the points on the chart
            // Labels start one step above the data ceiling, rounded to a multiple of the step.
            // Because % keeps the sign of a negative dividend, rounding goes toward zero. Example:
            // ceiling -42 and step 5 give -37 - (-2) = -35, then -40, -45 and so on for
            // ItsNumberOfDisplayableYLabels labels.
            float stepVal = yAxisAmplitude - (yAxisAmplitude % ItsYAxisStepSize);
            for (int i = 0; i < ItsNumberOfDisplayableYLabels; i++)
            {
                ItsYAxisDescriptor.Add(((int)stepVal).ToString(), stepVal, ItsYAxisStepSize);
                stepVal -= ItsYAxisStepSize;
            }
        }
        protected override void Draw(ViewContext context)
        {
            context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            DrawBackground(context);
            ReRenderGraph(context);
            BuildXAxisDescriptor(context);
            DrawXAxis(context);
            BuildYAxisDescriptor(context);
            DrawYAxis(context);
            DrawGrid(context);
        }
        /// <summary>
        /// Widest band first, so each narrower, lighter band is painted over the middle of the
        /// previous one and the outer ranges stay visible as strips.
        /// </summary>
        protected override void ReRenderGraph(ViewContext context)
        {
            if (null == ItsStandardDeviationLinePackage)
                return;

            mDrawTrafficLightBands(context, Color.FromArgb(0, 104, 55), ItsStandardDeviationLinePackage.ItsTwoSdAboveLine, ItsStandardDeviationLinePackage.ItsTwoSdBelowLine);
            mDrawTrafficLightBands(context, Color.FromArgb(49, 163, 84), ItsStandardDeviationLinePackage.ItsOneAndOneHalfSdAboveLine, ItsStandardDeviationLinePackage.ItsOneAndOneHalfSdBelowLine);
            mDrawTrafficLightBands(context, Color.FromArgb(120, 198, 121), ItsStandardDeviationLinePackage.ItsOneSdAboveLine, ItsStandardDeviationLinePackage.ItsOneSdBelowLine);
            mDrawTrafficLightBands(context, Color.FromArgb(194, 230, 153), ItsStandardDeviationLinePackage.ItsHalfSdAboveLine, ItsStandardDeviationLinePackage.ItsHalfSdBelowLine);
            mDrawTrafficLightBands(context, Color.FromArgb(255, 255, 204), ItsStandardDeviationLinePackage.ItsMeanLine);

            mDrawCountDataAscension(context, ItsStandardDeviationLinePackage.ItsPointsAboveNoiseFloorArray, ItsStandardDeviationLinePackage.ItsSweepCount);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The step size grows 1, 2, 5, 10, 20, 50, 100 and so on until it covers at least 1.2
        /// label heights in amplitude units. Example: a 60 unit range over 300 pixels is 0.2 per
        /// pixel, and label height 13 gives 3.12. That yields step 5 and (60 - 5) / 5 + 2 = 13
        /// labels. With the ceiling at 0 nothing is changed.
        /// </summary>
        private void mChooseYAxisStepSize(ViewContext viewContext)
        {
            float amplitudeRange = ItsStandardDeviationLinePackage.ItsMaxAmplitudeDbm - ItsStandardDeviationLinePackage.ItsNoiseFloorDbm;
            if (ItsStandardDeviationLinePackage.ItsDataCeilingDbm == 0f)
                return;

            float amplitudePerPixel = amplitudeRange / viewContext.ItsRectangle.Height;
            float pixPerODGraticule = viewContext.ItsLabelHeight * 1.2f * amplitudePerPixel;

            ItsYAxisStepSize = 1f;
            for (int i = 0; ItsYAxisStepSize < pixPerODGraticule; ItsYAxisStepSize = ItsYAxisStepSize * ((i++ % 3 == 1) ? 2.5f : 2f)) { }

            ItsNumberOfDisplayableYLabels = (int)((amplitudeRange - ItsYAxisStepSize) / ItsYAxisStepSize) + 2;
        }
        /// <summary>
        /// The above points and the below points each form a shape closed along the bottom edge.
        /// Filled together under the even-odd rule, the area under both lines is enclosed twice and
        /// left empty, so only the band between them is filled. Tension 0 keeps the segments
        /// straight.
        /// </summary>
        private void mDrawTrafficLightBands(ViewContext viewContext, Color color, double[] aboveBusinessAsUsualArray, double[] belowBusinessAsUsualArray)
        {
            // Two lists of points, one for above the center of EOP and another for below center EOP
            var lightBandList = new List<PointF>();
            lightBandList.AddRange(mBuildPoints(viewContext.ItsRectangle, aboveBusinessAsUsualArray));
            lightBandList.AddRange(mBuildPoints(viewContext.ItsRectangle, belowBusinessAsUsualArray));

            using (var brush = new SolidBrush(color))
                viewContext.ItsGraphics.FillClosedCurve(brush, lightBandList.ToArray(), FillMode.Alternate, 0f);
        }
        /// <summary>
        /// The line also includes the two bottom-corner points from mBuildPoints, so it drops to
        /// the bottom at both ends.
        /// </summary>
        private void mDrawTrafficLightBands(ViewContext viewContext, Color color, double[] lightBand)
        {
            var lightBandList = new List<PointF>();
            lightBandList.AddRange(mBuildPoints(viewContext.ItsRectangle, lightBand));

            using (var pen = new Pen(color))
                viewContext.ItsGraphics.DrawLines(pen, lightBandList.ToArray());
        }
        /// <summary>
        /// Covers each step's column with the graph back colour at alpha 255 × (1 - fraction of
        /// sweeps above the noise floor). Example: 30 of 120 sweeps gives 0.25 and alpha 191. A
        /// step above the floor in every sweep is left uncovered, and a sweep count of zero or less
        /// means no shading.
        /// </summary>
        private void mDrawCountDataAscension(ViewContext viewContext, int[] sweepsAboveNoiseFloorArray, int totalNumberOfSweeps)
        {
            if (totalNumberOfSweeps <= 0)
                return;

            float pixelsPerStep = mGetPixelsPerStep(viewContext.ItsRectangle);
            using (var colorBrush = new SolidBrush(viewContext.ItsColorScheme.GraphBackColor))
            {
                var rect = viewContext.ItsRectangle;
                for (int i = 0; i < ItsStandardDeviationLinePackage.ItsReadingsPerSweep; i++)
                {
                    float percentSweepsAboveThreshold = (float)sweepsAboveNoiseFloorArray[i] / totalNumberOfSweeps;
                    float newAlpha = 255f - (percentSweepsAboveThreshold * 255f);
                    colorBrush.Color = Color.FromArgb((int)newAlpha, viewContext.ItsColorScheme.GraphBackColor);
                    viewContext.ItsGraphics.FillRectangle(colorBrush, rect.Left + (i * pixelsPerStep), rect.Top, pixelsPerStep, rect.Height);
                }
            }
        }
        /// <summary>
        /// Returns ItsReadingsPerSweep + 2 points: bottom-left, one per step, then bottom-right.
        /// Heights are measured from the RSSI noise floor and clamped inside the rectangle.
        /// Example: floor 10 at 5 pixels per unit puts a value of 40 150 pixels above the bottom.
        /// The array must hold at least ItsReadingsPerSweep values.
        /// </summary>
        private IEnumerable<PointF> mBuildPoints(Rectangle rectangle, double[] stdDevBoundArray)
        {
            PointF[] newPoints = new PointF[ItsStandardDeviationLinePackage.ItsReadingsPerSweep + 2];
            newPoints[0].X = rectangle.Left;
            newPoints[0].Y = rectangle.Bottom;
            newPoints[ItsStandardDeviationLinePackage.ItsReadingsPerSweep + 1].X = rectangle.Right;
            newPoints[ItsStandardDeviationLinePackage.ItsReadingsPerSweep + 1].Y = rectangle.Bottom;
            float pixelsPerStep = mGetPixelsPerStep(rectangle);
            float pixelsPerDbm = mGetPixelsPerDbm(rectangle);

            for (int i = 0; i < ItsStandardDeviationLinePackage.ItsReadingsPerSweep; i++)
            {
                newPoints[i + 1].X = rectangle.Left + (i * pixelsPerStep);
                newPoints[i + 1].Y = rectangle.Bottom - (float)((stdDevBoundArray[i] - ItsStandardDeviationLinePackage.ItsNoiseFloorRssi) * pixelsPerDbm);
                if (newPoints[i + 1].Y < rectangle.Top)
                    newPoints[i + 1].Y = rectangle.Top;
                if (newPoints[i + 1].Y > rectangle.Bottom)
                    newPoints[i + 1].Y = rectangle.Bottom;
                if (newPoints[i + 1].X > rectangle.Right)
                    newPoints[i + 1].X = rectangle.Right;
            }
            return newPoints;
        }
        private float mGetPixelsPerDbm(Rectangle rectangle)
        {
            // The height is cast to float, so the scale keeps its fraction. Example: height 200
            // over a span of 60 gives 3.33.
            return (float)rectangle.Height / (ItsStandardDeviationLinePackage.ItsDataCeilingRssi - ItsStandardDeviationLinePackage.ItsNoiseFloorRssi - 1);
        }
        /// <summary>
        /// Steps start at the left edge, so the last step begins one step width short of the right
        /// edge.
        /// </summary>
        private float mGetPixelsPerStep(Rectangle rectangle)
        {
            return rectangle.Width / (float)ItsStandardDeviationLinePackage.ItsReadingsPerSweep;
        }
        #endregion

        /// <summary>
        /// Runs after InitializeComponent, so the Name set here replaces the one set there.
        /// </summary>
        private void _initialize()
        {
            Name = a.c.ag(7646);

            ItsYAxisUnit = a.c.ag(1461);
            ItsDrawYAxisLabels = true;
            ItsDrawXAxisLabels = true;
            ItsDrawBottomTicks = true;
        }


    }
}
