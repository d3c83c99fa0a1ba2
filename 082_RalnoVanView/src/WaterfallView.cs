/*
 * Draws a waterfall of frequency readings over time, while mouse handlers drive a hover inspector.
 * Each Draw paints the background and grid and stretches a bitmap built from the definition's
 * color map into the graph. It then builds and draws the time Y axis and the frequency X axis, and
 * draws the inspector, logging argument and null-reference failures instead of throwing. The Y
 * axis comes from the TimeDescriptor, whose head time and span set the visible window. Mouse
 * handlers store or clear ItsMouseEventArgs, which DrawInspector turns into a reading index, a
 * line index, a frequency and a timestamp.
 */
using System;
using System.Drawing;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
    public class WaterfallView : FrequencyGraphView
    {
        private WaterfallDataDefinition m_waterfallDataDefinition;
        private float m_oldestDataWindowYValue;
        private TimeDescriptor m_timeDescriptor;
        /// <summary>
        /// Tick interval in seconds, set by BuildYAxisTickMarkSize. It is 0 until the first Y axis
        /// build, and LastSweepTime divides by it, so that build must set it first.
        /// </summary>
        private float m_secondsPerTick;

        /// <summary>
        /// Oldest visible time, head minus span. For example, head 12:10:00 with a 10-minute span
        /// gives 12:00:00.
        /// </summary>
        private DateTime ItsTailTime
        {
            get { return ItsTimeDescriptor.ItsHeadTime - ItsTimeDescriptor.ItsTimeSpan; }
        }

        /// <summary>
        /// Head minus tail, which works back to the descriptor's own span. A default TimeDescriptor
        /// gives zero here, which makes BuildYAxisDescriptor skip the axis.
        /// </summary>
        private TimeSpan ItsTimeSpan
        {
            get { return ItsHeadTime - ItsTailTime; }
        }

        private DateTime ItsHeadTime
        {
            get
            {
                return ItsTimeDescriptor.ItsHeadTime;
            }
        }

        public WaterfallDataDefinition
                ItsWaterfallDataDefinition
        {
            get
            {
                return m_waterfallDataDefinition;
            }
            set
            {
                m_waterfallDataDefinition = value;
            }
        }

        public float ItsOldestDataWindowYValue {
            get
            {
                return m_oldestDataWindowYValue;
            }
            set
            {
                m_oldestDataWindowYValue = value;
            }
        }

        /// <summary>
        /// Callers supply the visible window, but only the view itself can read it back, for axis
        /// times and inspector timestamps.
        /// </summary>
        public TimeDescriptor ItsTimeDescriptor {
            private get
            {
                return m_timeDescriptor;
            }
            set
            {
                m_timeDescriptor = value;
            }
        }
        
        /// <summary>
        /// When true, HeightThis shrinks the drawn height while there are fewer lines than the
        /// maximum. Subclasses can return false to always use the full height.
        /// </summary>
        protected virtual Boolean ItsScrunchDataFlag { get { return true; } }

        private float ItsSecondsPerTick
        {
            get
            {
                return m_secondsPerTick;
            }
            set
            {
                m_secondsPerTick = value;
            }
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Immutable pair of newest time and visible duration. The tail time is derived from these
        /// two rather than stored.
        /// </summary>
        public struct TimeDescriptor
        {
            public readonly DateTime ItsHeadTime;
            public readonly TimeSpan ItsTimeSpan;

            public TimeDescriptor(DateTime headTime, TimeSpan timeSpan )
            {
                ItsHeadTime = headTime;
                ItsTimeSpan = timeSpan;
            }
        }

        public WaterfallView()
        {
            InitializeThis();
        }

        protected override void BuildYAxisDescriptor(ViewContext context)
        {
            var visibleSec = (float)ItsTimeSpan.TotalSeconds;
            // A zero width or zero span leaves the previous axis descriptor in place and adds no
            // ticks.
            if ( context.ItsRectangle.Width == 0 || visibleSec == 0 )
                return;

            ItsYAxisDescriptor = new AxisDescriptor
                                     {
                                             ItsMinValue = 0,
                                             ItsMaxValue = visibleSec,
                                             ItsDefaultLabelColor = context.ItsColorScheme.YAxisColor,
                                             ItsUnitString = "time",
                                             ItsTickMarkControl = TickMarkControl.Centered,
                                     };
            // Sets ItsSecondsPerTick, which LastSweepTime below rounds to, so this call must come
            // first.
            BuildYAxisTickMarkSize( context, visibleSec );

            DateTime lastSweepTime = LastSweepTime();
            double elapsedSec = lastSweepTime.Subtract( ItsTailTime ).TotalSeconds;

            // Add the last sweep so we fill the entire screen
            double offsetY = visibleSec - elapsedSec;

            // Each pass places one tick, moving from the first rounded time toward the head.
            // Example: tail 12:00:07, 5-second ticks, 20 s visible. LastSweepTime gives 12:00:10
            // and elapsed 3, so offsets 17, 12, 7 and 2 place ticks at 12:00:10, :15, :20 and :25.
            for ( ; offsetY > 0 ; offsetY -= ItsSecondsPerTick )
            {
                BuildYAxisTickMarks( context, (float) offsetY );
            }
        }

        /// <summary>
        /// Maps y to a waterfall line index counted up from the bottom of the drawn image. Example:
        /// drawn height 200, 100 lines, y 50 gives 150 / 200 * 100 = 75. A y below the drawn image
        /// returns -1, which DrawInspector treats as having no amplitude.
        /// </summary>
        protected int DbmIndexAtRelativePixel(ViewContext context, float y)
        {
            var height = HeightThis( context );

            // Click on the graph border?
            if (y > height)
                return -1;

            return (int)Math.Round(((height - y) / height * ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines));
        }

        /// <summary>
        /// The waterfall is painted over the grid, and the Y descriptor is rebuilt just before it
        /// is drawn. The inspector comes last so it sits on top. An argument or null-reference
        /// exception in any step is logged, and the remaining steps for this frame are skipped.
        /// </summary>
        protected override void Draw( ViewContext context )
        {
            try
            {
                DrawBackground( context );
                DrawGrid( context );

                DrawWaterfall( context );

                BuildYAxisDescriptor( context );
                DrawYAxis( context );

                BuildXAxisDescriptor( context );
                DrawXAxis( context );

                DrawInspector( context );
            }
            catch (ArgumentException argumentException)
            {
                ItsLogger.Warn(argumentException.Message);
            }
            catch (NullReferenceException nullReferenceException)
            {
                ItsLogger.Warn(nullReferenceException.Message);
            }
        }

        protected void DrawInspector(ViewContext context)
        {
            // Nothing is drawn unless a stored mouse position lies in the graph and the inspector
            // is enabled. OnMouseMove and OnMouseLeave keep that stored position current.
            if (ItsMouseEventArgs == null || !IsMouseInGraphRect(ItsMouseEventArgs) || !DisplayInspectorFlag)
            {
                return;
            }

            int stepIndex = StepIndexAtRelativePixel(context.ItsRectangle, ItsMouseEventArgs.X);

            int dbmIndex = DbmIndexAtRelativePixel(context, ItsMouseEventArgs.Y);

            try
            {
                string frequenceString = "MHz: " + Math.Round((decimal)MhzAtAbsolutePixel(context.ItsRectangle, ItsMouseEventArgs.X), 1) + "\n";
                // The dBm line is left out when the cursor is below the drawn waterfall.
                string amplitudeString = dbmIndex >= 0
                                                 ? "dBm: " + (+FindAmplitudeByIndexes(stepIndex, dbmIndex)) + "\n"
                                                 : "";
                string durationString = "Sweep: " + TimestampAtAbsolutePixel(context, ItsMouseEventArgs.Y).ToLongTimeString();
                var inspector = frequenceString + amplitudeString + durationString;

                SizeF inspectorSize = context.ItsGraphics.MeasureString(inspector, Font);

                // The box starts 20 pixels right of and below the cursor, with 5 pixels of padding
                // around the measured text on each side.
                float x = ItsMouseEventArgs.X + 20,
                      y = ItsMouseEventArgs.Y + 20,
                      width = inspectorSize.Width + 10f,
                      height = inspectorSize.Height + 10f;


                // Near the right or bottom edge, the box is pulled back so it ends 10 pixels
                // inside the graph rectangle.
                if (x + width > context.ItsRectangle.Right - 10)
                {
                    x = context.ItsRectangle.Right - width - 10f;
                }
                if (y + height > context.ItsRectangle.Bottom - 10)
                {
                    y = context.ItsRectangle.Bottom - height - 10f;
                }

                // Draw the inspector
                context.ItsGraphics.FillRectangle(new SolidBrush(context.ItsColorScheme.InspectorFillColor),
                                                    x, y, width, height);
                context.ItsGraphics.DrawRectangle(Pens.White, x, y, width, height);

                // Draw the inspector text
                context.ItsGraphics.DrawString(inspector, Font, Brushes.White,
                                               x + 5f, y + 5f);
            }
            catch (IndexOutOfRangeException indexOutOfRangeException)
            {
                // An index out of range while building the text is logged, and the box is skipped
                // for this frame.
                ItsLogger.Warn(indexOutOfRangeException.ToString());
            }
        }

        protected void DrawMarkers()
        {
        }

        /// <summary>
        /// Linear map from pixel to MHz starting at the X axis minimum. Example: left 50, width 400
        /// and an axis from 2400 to 2500 MHz give 4 pixels per MHz, so x 250 reads 2450.
        /// </summary>
        protected float MhzAtAbsolutePixel(Rectangle rect, int x)
        {
            return ItsXAxisDescriptor.ItsMinValue + (x - rect.Left) / PixelsPerMhz(rect);
        }
        
        /// <summary>
        /// Requests a repaint only when an inspector may be showing, then clears the stored
        /// position so the next Draw skips the inspector.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (DisplayInspectorFlag)
                Invalidate();

            ItsMouseEventArgs = null;

            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            //Ignore if the mouse is not in the graph
            if (IsMouseInGraphRect(e) && DisplayInspectorFlag )
            {
                // Only positions inside the graph with the inspector enabled are kept; any other
                // move clears the stored position.
                ItsMouseEventArgs = e;
            }
            else
            {
                ItsMouseEventArgs = null;
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Divides the x offset by the pixel width of one reading and rounds. Example: width 400
        /// and 200 readings per sweep give 2 pixels per reading, so offset 101 gives 50.5, which
        /// Math.Round takes to the even value 50.
        /// </summary>
        protected int StepIndexAtRelativePixel(Rectangle rect, float x)
        {
            return (int)Math.Round(
                ((x - rect.Left)/(rect.Width / (float)ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep)));
        }

        /// <summary>
        /// secondsPerDataWindow is an offset back from the head. The tick's time is the tail plus
        /// (span minus that offset), and the same difference is its Y position.
        /// </summary>
        private void BuildYAxisTickMarks(ViewContext context, float secondsPerDataWindow)
        {
            Color tickColor = context.ItsColorScheme.LabelForeColor;

            // Get the absolute time of the tick mark, counted from the tail time
            DateTime currentSweepTime = ItsTailTime.AddSeconds(ItsTimeSpan.TotalSeconds - secondsPerDataWindow);

            if (currentSweepTime.Millisecond > 500)
            {
                // Round to the nearest second
                currentSweepTime = currentSweepTime.AddSeconds(1d);
            }

            string valueString;

            // With sub-minute ticks, a tick on a whole minute gets an hour:minute label in the
            // main color. The rest show two-digit seconds in the minor color, for example 12:05,
            // then 15, 30, 45. Ticks of a minute or more always show hour:minute, with the hour
            // unpadded.
            if (ItsSecondsPerTick < 60)
            {
                if (currentSweepTime.Second == 0)
                {
                    valueString = currentSweepTime.Hour + ":" +
                        string.Format("{0,2:d2}", currentSweepTime.Minute);
                }
                else
                {
                    valueString = string.Format("{0,2:d2}", currentSweepTime.Second);
                    tickColor = context.ItsColorScheme.LabelMinorForeColor;
                }
            }
            else
            {
                valueString = currentSweepTime.Hour + ":" +
                    string.Format("{0,2:d2}", currentSweepTime.Minute);
            }

            ItsYAxisDescriptor.Add(valueString, (float)ItsTimeSpan.TotalSeconds - secondsPerDataWindow,
                                    ItsSecondsPerTick, tickColor);
        }

        /// <summary>
        /// Picks the smallest interval that spans at least 2.5 label heights from 1, 2, 5, 10, 20,
        /// 30, 60, 120, 300, 600, 1200, 1800, 3600 and onward. The multipliers cycle 2, 2.5, 2, and
        /// 50 and 3000 are replaced by 30 and 1800 so steps land on half minutes and half hours.
        /// </summary>
        private void BuildYAxisTickMarkSize(ViewContext context, float f)
        {
            float labelHeight = context.ItsLabelHeight;

            float secondsPerPixel = f / context.ItsRectangle.Height;

            // This equation determines an appropriate seconds per tick mark
            // based on the size of the graph and the size of the fonts
            float targetSeconds = labelHeight * 2.5f * secondsPerPixel;
            // Example: 600 s over 300 pixels is 2 s per pixel. With 12-pixel labels the target is
            // 60, which the loop reaches at the 60-second step.
            var i = 0;

            ItsSecondsPerTick = 1f;
            while (ItsSecondsPerTick < targetSeconds)
            {
                ItsSecondsPerTick *= i++ % 3 == 1 ? 2.5f : 2; // 1, 2, 5, 10
                if (ItsSecondsPerTick == 50f) ItsSecondsPerTick = 30f;
                if (ItsSecondsPerTick == 3000f) ItsSecondsPerTick = 1800f;
            }
        }

        /// <summary>
        /// Returns 0 for a line index outside the RSSI map rows. The step index is not
        /// range-checked here and goes straight to the row indexer.
        /// </summary>
        private float FindAmplitudeByIndexes(int stepIndex, int dbmIndex)
        {
            if (dbmIndex < 0 || dbmIndex >= ItsWaterfallDataDefinition.ItsRssiMap.Count)
            {
                return 0;
            }
            
            return ItsWaterfallDataDefinition.ItsRssiMap[dbmIndex][stepIndex];
        }

        void InitializeThis()
        {
            // Base initialization runs before the name and flags are set. The logger must exist
            // before Draw or DrawInspector can reach their catch blocks.
            Initialize();

            Name = "Waterfall";
            ItsLogger = new Logger( this );

            ItsDrawXAxisLabels = true;
            ItsDrawBottomTicks = true;
        }

        /// <summary>
        /// Stretches part of a bitmap built from the color map into the graph's full width and the
        /// HeightThis height. That part is readings per sweep minus one wide and one source pixel
        /// per waterfall line high.
        /// </summary>
        private void DrawWaterfall(ViewContext context)
        {
            if (ItsWaterfallDataDefinition == null)
                return;

            var sourceRect = new RectangleF(
                    0,
                    0,
                    ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep - 1, // offset by one
                    ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines
                    );

            var destRect = new RectangleF(
                context.ItsRectangle.X,
                context.ItsRectangle.Y,
                context.ItsRectangle.Width,
                HeightThis( context )
                );

            Bitmap bmp = BitmapBuilder.BuildFastBitmap(
                                    ItsWaterfallDataDefinition.ItsColorMap,
                                    ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep);
            // A null bitmap from the builder skips the waterfall for this frame.
            if (null == bmp)
                return;

            context.ItsGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            try
            {
                context.ItsGraphics.DrawImage(
                    bmp,
                    destRect,
                    sourceRect,
                    GraphicsUnit.Pixel);
            }
            catch (OverflowException exp)
            {
                ItsLogger.Warn(exp.ToString());
            }
            finally
            {
                // A new bitmap is built on every Draw, so it is disposed here even when drawing
                // fails.
                bmp.Dispose();
            }
        }

        /// <summary>
        /// With scrunching on, a partly filled waterfall takes a proportional top share of the
        /// rectangle. Example: 50 lines with a maximum of 101 gives 50 / 100 = 0.5, so a 300-pixel
        /// rectangle draws 150 pixels high. From 100 lines up, the full height is used.
        /// </summary>
        int HeightThis(ViewContext context)
        {
            if (ItsScrunchDataFlag == false)
                return context.ItsRectangle.Height;


            // Stretch the image proportionally to its total pieces,
            // because the total height for drawing is fixed by the rectangle.
            float stretchFactor = (float)ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines /
                                  (ItsWaterfallDataDefinition.ItsMaxWaterfallLines - 1);
            if (stretchFactor < 1)
            {
                return (int)Math.Ceiling(stretchFactor * context.ItsRectangle.Height);
            }

            return context.ItsRectangle.Height;
        }

        /// <summary>
        /// Reads the X axis range, so the X axis descriptor must already be built, as Draw does
        /// before the inspector.
        /// </summary>
        private float PixelsPerMhz(Rectangle rect)
        {
            return rect.Width / (ItsXAxisDescriptor.ItsMaxValue - ItsXAxisDescriptor.ItsMinValue);
        }

        /// <summary>
        /// Finds the first tick time to label: adds one tick to the tail, then rounds down to a
        /// multiple of the tick, dropping milliseconds. Example: tail 12:00:07 with 5-second ticks
        /// gives 12:00:12, rounded to 12:00:10. With 300-second ticks, 12:03:40 becomes 12:08:40,
        /// rounded to 12:05:00.
        /// </summary>
        private DateTime LastSweepTime()
        {
            // A tail of DateTime.MaxValue is returned as is, since adding a tick to it would
            // throw.
            if (ItsTailTime == DateTime.MaxValue)
                return ItsTailTime;

            DateTime timeAsSecTick = ItsTailTime.Add(new TimeSpan(0, 0, (int) ItsSecondsPerTick));

            int seconds = timeAsSecTick.Second;
            int minutes = timeAsSecTick.Minute;
            int hours   = timeAsSecTick.Hour;
            int days    = timeAsSecTick.Day;
            int months  = timeAsSecTick.Month;
            int years   = timeAsSecTick.Year;

            if (ItsSecondsPerTick < 60)
            {
                seconds = seconds / (int)ItsSecondsPerTick * (int)ItsSecondsPerTick;
            }
            else if (ItsSecondsPerTick < 3600)
            {
                seconds = 0;
                minutes = minutes / ((int)ItsSecondsPerTick / 60) * ((int)ItsSecondsPerTick / 60);
            }
            else
            {
                seconds = 0;
                minutes = 0;
                hours = hours / ((int)ItsSecondsPerTick / 3600) * ((int)ItsSecondsPerTick / 3600);
            }

            return new DateTime(years, months, days, hours, minutes, seconds);
        }

        /// <summary>
        /// Maps y linearly over the full rectangle height onto the span, newest at y 0, truncating
        /// to whole seconds. Example: span 600 s, height 400 and y 100 give 150, so the head minus
        /// 2 minutes 30 seconds.
        /// </summary>
        private DateTime TimestampAtAbsolutePixel(ViewContext context,
            float y)
        {
            int seconds = (int)(y * ItsTimeSpan.TotalSeconds / context.ItsRectangle.Height);

            var secondsOnly = new TimeSpan(0, 0, 0, seconds);

            return ItsHeadTime.Subtract(secondsOnly);
        }
    }
}
