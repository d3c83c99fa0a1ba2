/*
 * Lays out the axes of a graph whose horizontal axis spans a frequency range in MHz. Assigning the
 * frequency descriptor records the range and point count and passes the descriptor to the canvas
 * pixels calculator that Initialize creates, so Initialize has to run first. BuildXAxisDescriptor
 * makes a fresh axis from that range and fills it in one of two ways. It either adds numeric MHz
 * labels spaced by a 1-2-5 style step fitted to the label width, or adds one label per channel
 * that the channel factory reports for the chosen band. BuildYAxisDescriptor fits numeric labels
 * the same way vertically, against the label height and the value range held by the base graph
 * view.
 */
namespace RalnoVan.View
{
    using System;
    using System.Drawing;

    using RalnoVan.Controller;
    using RalnoVan.Enum;
    using RalnoVan.Interface;
    using RalnoVan.Services;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Models;
    using RalnoVan.WiFi.Services;

    /// <summary>Frequency graph view.</summary>
    public class FrequencyGraphView : GraphView
    {
        #region Fields

        /// <summary>The its frequency descriptor.</summary>
        private FrequencyDescriptor itsFrequencyDescriptor;

        /// <summary>The its mouse event args.</summary>
        private System.Windows.Forms.MouseEventArgs itsMouseEventArgs;

        /// <summary>The _canvas pixels calculator.</summary>
        protected ICanvasPixelsCalculator _canvasPixelsCalculator;

        /// <summary>The its number of displayable x labels.</summary>
        private int itsNumberOfDisplayableXLabels;

        /// <summary>The its number of displayable y labels.</summary>
        private int itsNumberOfDisplayableYLabels;

        /// <summary>The its number of frequency points.</summary>
        private int itsNumberOfFrequencyPoints;

        /// <summary>The its x axis mhz per pixel.</summary>
        private float itsXAxisMhzPerPixel;

        /// <summary>The its x axis step size mhz.</summary>
        private float itsXAxisStepSizeMhz;

        /// <summary>The its x axis style.</summary>
        private XAxisStyles itsXAxisStyle;

        /// <summary>The its y axis step size.</summary>
        private float itsYAxisStepSize;

        /// <summary>The its y axis unit.</summary>
        private string itsYAxisUnit;

        #endregion

        #region Public Methods and Operators

        /// <summary>The initialize.</summary>
        public void Initialize()
        {
            // Must run before ItsFrequencyDescriptor is assigned, because its setter writes
            // straight into this calculator and would hit a null reference otherwise.
            this._canvasPixelsCalculator = new CanvasPixelsCalculator();
        }
        #endregion

        #region Properties

        /// <summary>Gets the its frequency delta mhz.</summary>
        private float ItsFrequencyDeltaMhz
        {
            get
            {
                // Width of the shown range in MHz; for example, 2400 to 2500 gives 100. It reads
                // the descriptor with no null check, so it is used only once a descriptor is set.
                return this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz - this.ItsFrequencyDescriptor.ItsMinFrequencyMhz;
            }
        }

        /// <summary>Gets or sets the its frequency descriptor.</summary>
        public FrequencyDescriptor ItsFrequencyDescriptor
        {
            protected get
            {
                return this.itsFrequencyDescriptor;
            }

            set
            {
                this.itsFrequencyDescriptor = value;

                // A null descriptor is still stored and forwarded to the calculator, but the
                // previous point count stays in place.
                if (this.itsFrequencyDescriptor != null)
                {
                    this.ItsNumberOfFrequencyPoints = value.ItsNumberOfFrequencyPoints;
                }

                // Keeps the calculator on the same range as the axes, so that pixel positions and
                // labels agree.
                this._canvasPixelsCalculator.ItsFrequencyDescriptor = value;
            }
        }

        /// <summary>Gets or sets the its mouse event args.</summary>
        protected System.Windows.Forms.MouseEventArgs ItsMouseEventArgs
        {
            get
            {
                return this.itsMouseEventArgs;
            }

            set
            {
                this.itsMouseEventArgs = value;
                // && binds tighter than ||, so this repaints on any left-button event, and on
                // every assignment, null included, while the inspector flag is set.
                if (this.itsMouseEventArgs != null && this.itsMouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left || this.ItsDisplayInspectorFlag)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>Gets or sets the its number of displayable x labels.</summary>
        private int ItsNumberOfDisplayableXLabels
        {
            get
            {
                return this.itsNumberOfDisplayableXLabels;
            }

            set
            {
                this.itsNumberOfDisplayableXLabels = value;
            }
        }

        /// <summary>Gets or sets the its number of displayable y labels.</summary>
        protected int ItsNumberOfDisplayableYLabels
        {
            get
            {
                return this.itsNumberOfDisplayableYLabels;
            }

            set
            {
                this.itsNumberOfDisplayableYLabels = value;
            }
        }

        /// <summary>Gets or sets the its number of frequency points.</summary>
        protected int ItsNumberOfFrequencyPoints
        {
            get
            {
                return this.itsNumberOfFrequencyPoints;
            }

            set
            {
                this.itsNumberOfFrequencyPoints = value;
            }
        }

        /// <summary>Gets or sets the its x axis mhz per pixel.</summary>
        private float ItsXAxisMhzPerPixel
        {
            get
            {
                return this.itsXAxisMhzPerPixel;
            }

            set
            {
                this.itsXAxisMhzPerPixel = value;
            }
        }

        /// <summary>Gets or sets the its x axis step size mhz.</summary>
        private float ItsXAxisStepSizeMhz
        {
            get
            {
                return this.itsXAxisStepSizeMhz;
            }

            set
            {
                this.itsXAxisStepSizeMhz = value;
            }
        }

        /// <summary>Gets or sets the its x axis style.</summary>
        public XAxisStyles ItsXAxisStyle
        {
            get
            {
                return this.itsXAxisStyle;
            }

            set
            {
                this.itsXAxisStyle = value;
            }
        }

        /// <summary>Gets or sets the its y axis step size.</summary>
        protected float ItsYAxisStepSize
        {
            get
            {
                return this.itsYAxisStepSize;
            }

            set
            {
                this.itsYAxisStepSize = value;
            }
        }

        /// <summary>Gets or sets the its y axis unit.</summary>
        protected string ItsYAxisUnit
        {
            get
            {
                return this.itsYAxisUnit;
            }

            set
            {
                this.itsYAxisUnit = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>The build x axis descriptor.</summary>
        /// <param name="viewContext">The view context.</param>
        protected void BuildXAxisDescriptor(ViewContext viewContext)
        {
            // Without a descriptor there is no range, so the previous x axis descriptor is kept
            // unchanged.
            if (this.ItsFrequencyDescriptor == null)
            {
                return;
            }

            // The axis always spans the full descriptor range. The style-specific builders below
            // only set the unit and tick style and add labels.
            this.ItsXAxisDescriptor = new AxisDescriptor
                                          {
                                              ItsMinValue = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz,
                                              ItsMaxValue = this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz,
                                              ItsDefaultLabelColor = viewContext.ItsColorScheme.ItsAxisLabelColor
                                          };

            // An XAxisStyles value not listed here leaves the axis with its range and label color
            // but with no labels or unit.
            switch (this.ItsXAxisStyle)
            {
                case XAxisStyles.Frequency:
                    this.BuildFrequencyXAxisDescriptor(viewContext);
                    break;

                case XAxisStyles.Wifi:
                    this.BuildWifiChannelXAxisDescriptor();
                    break;

                case XAxisStyles.Zigbee:
                    this.BuildZigbeeChannelXAxisDescriptor();
                    break;

                case XAxisStyles.Bluetooth:
                    this.BuildBluetoothChannelXAxisDescriptor();
                    break;

                case XAxisStyles.BluetoothLe:
                    this.BuildBluetoothLeChannelXAxisDescriptor();
                    break;
            }
        }

        /// <summary>The build y axis descriptor.</summary>
        /// <param name="viewContext">The view context.</param>
        protected virtual void BuildYAxisDescriptor(ViewContext viewContext)
        {
            // The range comes from the base view's min and max Y values, and ticks are centered on
            // each label.
            this.ItsYAxisDescriptor = new AxisDescriptor()
                                          {
                                              ItsMaxValue = this.ItsMaxYValue,
                                              ItsMinValue = this.ItsMinYValue,
                                              ItsDefaultLabelColor = viewContext.ItsColorScheme.ItsAxisLabelColor,
                                              ItsUnitString = this.ItsYAxisUnit,
                                              ItsTickMarkControl = TickMarkControl.Centered
                                          };

            // Sets ItsYAxisStepSize and ItsNumberOfDisplayableYLabels, which the loop below
            // depends on. On an empty or inverted range it returns early and leaves the earlier
            // values in place.
            this.CalculateYAxisStepSize(viewContext);

            // The first label sits one step above the minimum, and the post-increment test runs
            // the body N+1 times for N displayable labels. With a minimum of -100, a step of 5 and
            // N = 19, this adds -95, -90 and so on up to 0. Each label shows the value truncated
            // to an integer.
            int i = 0;
            for (float scaleValue = this.ItsMinYValue + this.ItsYAxisStepSize;
                    i++ <= this.ItsNumberOfDisplayableYLabels;
                    scaleValue += this.ItsYAxisStepSize)
            {
                this.ItsYAxisDescriptor.Add(((int)scaleValue).ToString(System.Globalization.CultureInfo.InvariantCulture), scaleValue, this.ItsYAxisStepSize);
            }
        }

        /// <summary>The draw.</summary>
        /// <param name="context">The context.</param>
        protected override void Draw(ViewContext context)
        {
        }

        /// <summary>The build frequency x axis descriptor.</summary>
        /// <param name="viewContext">The view context.</param>
        private void BuildFrequencyXAxisDescriptor(ViewContext viewContext)
        {
            // An empty rectangle has zero width, which CalculateXAxisStepSize divides by, so no
            // frequency labels are laid out until the view has a size.
            var viewRectangle = viewContext.ItsRectangle;
            if (viewRectangle.Equals(Rectangle.Empty))
            {
                return;
            }

            this.ItsXAxisDescriptor.ItsUnitString = @"MHz";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Bordering;
            // Fills ItsXAxisStepSizeMhz, ItsXAxisMhzPerPixel and ItsNumberOfDisplayableXLabels,
            // which the steps below read.
            this.CalculateXAxisStepSize(viewContext);

            int i = 0;
            // Starts one step above the minimum rounded to whole MHz; for example, a minimum of
            // 2400.4 with a step of 10 gives 2410 as the first value.
            float axisValue = (float)Math.Round(this.ItsFrequencyDescriptor.ItsMinFrequencyMhz) + this.ItsXAxisStepSizeMhz;
            // Half of eight label widths, converted to MHz. A label is added only if at least this
            // much range remains above it, which keeps the last label from running off the right
            // edge. With a label width of 8 and 0.2 MHz per pixel this is 6.4 MHz, so for a
            // 2400–2500 range the value 2490 gets a label but 2500 does not.
            float labelSizeMhz = (viewContext.ItsLabelWidth * 8f) / 2 * this.ItsXAxisMhzPerPixel;
            // Runs N+1 times for N displayable labels, as the y axis loop does. Values inside the
            // right margin are skipped but still advance axisValue.
            while (i++ <= this.ItsNumberOfDisplayableXLabels)
            {
                if (this.ItsXAxisDescriptor.ItsMaxValue - axisValue >= labelSizeMhz)
                {
                    this.ItsXAxisDescriptor.Add(((int)axisValue).ToString(System.Globalization.CultureInfo.InvariantCulture), axisValue, this.ItsXAxisStepSizeMhz);
                }

                axisValue += this.ItsXAxisStepSizeMhz;
            }
        }

        /// <summary>The build wifi channel x axis descriptor.</summary>
        private void BuildWifiChannelXAxisDescriptor()
        {
            // Wi-Fi labels use each channel's own text, placed at its center frequency with its
            // width, and the channels are queried across every band.
            this.ItsXAxisDescriptor.ItsUnitString = @"WiFi MHz";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;
            foreach (var channel in RalnoVan.WiFi.Services.ChannelFactory.GetPartialChannelsWithRange(ChannelBand.All, this.ItsFrequencyDescriptor.ItsMinFrequencyMhz, this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz))
            {
                this.ItsXAxisDescriptor
                    .Add(channel.ItsChannelString, channel.ItsCenterFreqMhz, channel.ItsChannelWidthMhz);
            }
        }

        /// <summary>The build zigbee channel x axis descriptor.</summary>
        private void BuildZigbeeChannelXAxisDescriptor()
        {
            this.ItsXAxisDescriptor.ItsUnitString = @"ZigBee MHz";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Bordering;
            // Each channel of the band gets a label showing its number at its center frequency.
            // The Bluetooth builders below differ from this only in band and unit text.
            foreach (var channel in RalnoVan.WiFi.Services.ChannelFactory.GetPartialChannelsWithRange(ChannelBand.Zigbee, this.ItsFrequencyDescriptor.ItsMinFrequencyMhz, this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz))
            {
                this.ItsXAxisDescriptor
                    .Add(
                        channel.ItsChannelNumber.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        channel.ItsCenterFreqMhz,
                        channel.ItsChannelWidthMhz);
            }
        }

        /// <summary>The build bluetooth channel x axis descriptor.</summary>
        private void BuildBluetoothChannelXAxisDescriptor()
        {
            this.ItsXAxisDescriptor.ItsUnitString = @"Bluetooth Classic MHz";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Bordering;
            foreach (var channel in RalnoVan.WiFi.Services.ChannelFactory.GetPartialChannelsWithRange(ChannelBand.BluetoothClassic, this.ItsFrequencyDescriptor.ItsMinFrequencyMhz, this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz))
            {
                this.ItsXAxisDescriptor
                    .Add(
                        channel.ItsChannelNumber.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        channel.ItsCenterFreqMhz,
                        channel.ItsChannelWidthMhz);
            }
        }

        /// <summary>The build bluetooth le channel x axis descriptor.</summary>
        private void BuildBluetoothLeChannelXAxisDescriptor()
        {
            this.ItsXAxisDescriptor.ItsUnitString = @"Bluetooth LE MHz";
            this.ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Bordering;
            foreach (var channel in RalnoVan.WiFi.Services.ChannelFactory.GetPartialChannelsWithRange(ChannelBand.BluetoothLe, this.ItsFrequencyDescriptor.ItsMinFrequencyMhz, this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz))
            {
                this.ItsXAxisDescriptor
                    .Add(
                        channel.ItsChannelNumber.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        channel.ItsCenterFreqMhz,
                        channel.ItsChannelWidthMhz);
            }
        }

        /// <summary>Calculates the x axis step size and label count.</summary>
        /// <param name="viewContext">The view context.</param>
        private void CalculateXAxisStepSize(ViewContext viewContext)
        {
            // An empty or inverted range would give a zero or negative delta, so the previous step
            // and label count are kept instead.
            if (this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz <= this.ItsFrequencyDescriptor.ItsMinFrequencyMhz)
            {
                return;
            }

            // Estimates the label width in pixels from the digit count of the maximum frequency.
            // Log10 of 2500 is about 3.4, Convert rounds that to 3, and adding one gives 4 digits,
            // so a label width of 8 gives 32 px.
            float axisLabelSize = (Convert.ToInt32(Math.Log10(this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz), System.Globalization.CultureInfo.InvariantCulture) + 1) * viewContext.ItsLabelWidth;
            // The MHz covered by one pixel; 100 MHz across 500 px gives 0.2.
            this.ItsXAxisMhzPerPixel = this.ItsFrequencyDeltaMhz / viewContext.ItsRectangle.Width;
            // The smallest step in MHz that leaves 20 percent spare room between labels: 32 × 1.2
            // × 0.2 = 7.68 MHz.
            float minAxisSpaceAvailable = axisLabelSize * 1.2f * this.ItsXAxisMhzPerPixel;

            // Grows the step through 1, 2, 5, 10, 20, 50 and so on. The factor is 2.5 when i % 3
            // is 1 and 2 otherwise, so every three rounds multiply the step by ten. A minimum of
            // 7.68 stops the loop at 10.
            this.ItsXAxisStepSizeMhz = 1f;
            for (int i = 0; this.ItsXAxisStepSizeMhz < minAxisSpaceAvailable; i++)
            {
                this.ItsXAxisStepSizeMhz = this.ItsXAxisStepSizeMhz * (i % 3 == 1 ? 2.5f : 2f);
            }

            // The number of steps that fit in the range after the first one, truncated toward
            // zero: (100 − 10) / 10 = 9.
            this.ItsNumberOfDisplayableXLabels = (int)((this.ItsFrequencyDeltaMhz - this.ItsXAxisStepSizeMhz) / this.ItsXAxisStepSizeMhz);
        }

        /// <summary>Calculates the y axis step size and label count.</summary>
        /// <param name="viewContext">The view context.</param>
        private void CalculateYAxisStepSize(ViewContext viewContext)
        {
            if (this.ItsYAxisDescriptor.ItsMaxValue <= this.ItsYAxisDescriptor.ItsMinValue)
            {
                return;
            }

            // The value units covered by one pixel, found as the range divided by the view height;
            // for example, a delta of 100 over 400 px gives 0.25.
            float pixelsPerUnit = this.ItsYValueDelta / viewContext.ItsRectangle.Height;
            // The smallest step in value units that fits one label height with 20 percent spare
            // room; a label height of 12 gives 12 × 1.2 × 0.25 = 3.6.
            float minAxisSpaceAvailable = viewContext.ItsLabelHeight * 1.2f * pixelsPerUnit;

            // Uses the same 1, 2, 5, 10 progression as the x axis, so a minimum of 3.6 stops the
            // loop at 5.
            this.ItsYAxisStepSize = 1f;
            for (int i = 0; this.ItsYAxisStepSize < minAxisSpaceAvailable; i++)
            {
                this.ItsYAxisStepSize = this.ItsYAxisStepSize * (i % 3 == 1 ? 2.5f : 2f);
            }

            // Labels after the first step: (100 − 5) / 5 = 19.
            this.ItsNumberOfDisplayableYLabels = (int)((this.ItsYValueDelta - this.ItsYAxisStepSize) / this.ItsYAxisStepSize);
        }

        /// <summary>The clip frequency to frequency descriptor.</summary>
        /// <param name="frequency">The frequency.</param>
        /// <returns>The <see cref="float"/>.</returns>
        protected float ClipFrequencyToFrequencyDescriptor(float frequency)
        {
            // With no descriptor there are no bounds, so the value passes through unchanged.
            if (this.ItsFrequencyDescriptor == null)
            {
                return frequency;
            }

            // Clamps to the closed range; with a 2400–2500 descriptor, 2350 returns 2400 and 2550
            // returns 2500.
            if (frequency < this.ItsFrequencyDescriptor.ItsMinFrequencyMhz)
            {
                return this.ItsFrequencyDescriptor.ItsMinFrequencyMhz;
            }

            if (frequency > this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz)
            {
                return this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz;
            }

            return frequency;
        }

        #endregion
    }
}
