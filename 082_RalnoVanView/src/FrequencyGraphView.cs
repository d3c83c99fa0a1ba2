using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;

#pragma warning disable 1591
namespace RalnoVan.View
{
    /// <summary>
    /// Builds the X and Y axis descriptors used to label frequency plots; Draw does nothing here.
    /// </summary>
    public class FrequencyGraphView : GraphView
    {
        /// <summary>
        /// Creates the classifier event.
        /// </summary>
        public RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent = new RegisteredEventHandler<StartStopIndicesEventArgs>();

        #region Supporting Classes

        /// <summary>
        /// Defines the frequency(x) / min - max descriptor.
        /// </summary>
        public class FrequencyDescriptor
        {
            public int ItsNumberOfFrequencyPoints;

            public float ItsMinFrequencyMhz;
            public float ItsMaxFrequencyMhz;

            public FrequencyDescriptor()
            { }
        }

        #endregion

        #region Instance Properties

        #region Graph Descriptor

        private float FrequencySpan
        {
            // Span in MHz, for example 2400 to 2500 gives 100; zero when min equals max.
            get { return ItsFrequencyDescriptor.ItsMaxFrequencyMhz - ItsFrequencyDescriptor.ItsMinFrequencyMhz; }
        }

        private FrequencyDescriptor _frequencyDescriptor;
        public FrequencyDescriptor ItsFrequencyDescriptor
        {
            protected get
            {
                return _frequencyDescriptor;
            }
            // Setting a descriptor also copies its point count; setting null leaves the previous
            // count in place.
            set
            {
                _frequencyDescriptor = value;
                if (_frequencyDescriptor != null)
                {
                    ItsNumberOfFrequencyPoints = value.ItsNumberOfFrequencyPoints;
                }
            }
        }


        private MouseEventArgs _mouseEventArgs;
        /// <summary>
        /// Gets or sets the mouse events such as where to draw 
        /// </summary>
        /// <value>The its mouse event args.</value>
        protected MouseEventArgs ItsMouseEventArgs
        {
            get
            {
                return _mouseEventArgs;
            }
            set
            {
                _mouseEventArgs = value;
                // Any new mouse position forces a repaint.
                Invalidate();
            }
        }

        private int _numberOfXAxisUnitsToDisplay;
        /// <summary>
        /// Gets or sets the number of X axis labels to display.
        /// </summary>
        /// <value>The its number of X axis labels to display.</value>
        private int ItsNumberOfXAxisUnitsToDisplay
        {
            get
            {
                return _numberOfXAxisUnitsToDisplay;
            }
            set
            {
                _numberOfXAxisUnitsToDisplay = value;
            }
        }

        private int _numberOfDisplayableYLabels;
        /// <summary>
        /// Gets or sets the number of displayable Y labels.
        /// </summary>
        /// <value>The its number of displayable Y labels.</value>
        protected int ItsNumberOfDisplayableYLabels
        {
            get
            {
                return _numberOfDisplayableYLabels;
            }
            set
            {
                _numberOfDisplayableYLabels = value;
            }
        }

        private int _numberOfFrequencyPoints;
        /// <summary>
        /// Gets or sets the number of frequency points in the view's Graph.
        /// </summary>
        /// <value>The number of frequency points.</value>
        protected int ItsNumberOfFrequencyPoints
        {
            get
            {
                return _numberOfFrequencyPoints;
            }
            set
            {
                _numberOfFrequencyPoints = value;
            }
        }

        float _mhzPerXUnit;
        /// <summary>
        /// Gets or sets the scale factor used for label spacing: the range of frequency / width of the Graph rectangle.
        /// </summary>
        /// <value>The Mhz per pixel scale factor.</value>
        private float ScaleFactorForLabelSpacing
        {
            get
            {
                return _mhzPerXUnit;
            }
            set
            {
                _mhzPerXUnit = value;
            }
        }

        /// <summary>
        /// Amount Mhz per X Unit
        /// </summary>
        private float _xAxisUnitStepSize;
        /// <summary>
        /// Gets or sets the Mhz / Xunit stepSize
        /// </summary>
        /// <value>The X axis unit step size.</value>
        private float ItsXAxisUnitStepSize
        {
            get
            {
                return _xAxisUnitStepSize;
            }
            set
            {
                _xAxisUnitStepSize = value;
            }
        }
        #endregion

        #region FrequencyGraphView Display Elements

        public XAxisStyles ItsXAxisStyle { get; set; }

        private float _yAxisStepSize;
        /// <summary>
        /// Gets or sets the Y axis step size.
        /// </summary>
        /// <value>The step size by which to walk up the Y axis.</value>
        protected float ItsYAxisStepSize
        {
            get
            {
                return _yAxisStepSize;
            }
            set
            {
                _yAxisStepSize = value;
            }
        }

        protected string ItsYAxisUnit { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Creates the Graph and X axis descriptors for the children views.
        /// </summary>
        protected void BuildXAxisDescriptor(ViewContext viewContext)
        {
            // The descriptor is consumed once: nothing is rebuilt until a new frequency descriptor
            // is assigned.
            if (ItsFrequencyDescriptor != null)
            {
                AxisDescriptor xAxisDescriptor = new AxisDescriptor();
                xAxisDescriptor.ItsMinValue = ItsFrequencyDescriptor.ItsMinFrequencyMhz;
                xAxisDescriptor.ItsMaxValue = ItsFrequencyDescriptor.ItsMaxFrequencyMhz;
                xAxisDescriptor.ItsDefaultLabelColor = viewContext.ItsColorScheme.XAxisColor;
                ItsXAxisDescriptor = xAxisDescriptor;

                // Any other style keeps only the min, max and colour set above, with no labels.
                switch (ItsXAxisStyle)
                {
                    case XAxisStyles.Channels:
                        SetupChannelXAxisDescriptor(viewContext);
                        break;

                    case XAxisStyles.Frequency:
                        SetupFreqXAxisDescriptor();
                        break;

                    case XAxisStyles.Zigbee:
                        SetupZigbeeXAxisDescriptor();
                        break;

                    default:
                        break;
                }
                // Cleared after use so the next call skips the rebuild until fresh frequency data
                // arrives.
                ItsFrequencyDescriptor = null;
            }
        }

        /// <summary>
        /// Creates the Y axis descriptor for the children views
        /// </summary>
        protected virtual void BuildYAxisDescriptor(ViewContext viewContext)
        {
            // Always replaces the Y descriptor, even when CalculateYLabels returns early and
            // leaves the old step size and count.
            AxisDescriptor yAxisDescriptor = new AxisDescriptor();
            yAxisDescriptor.ItsMaxValue = ItsMaxYValue;
            yAxisDescriptor.ItsMinValue = ItsMinYValue;
            yAxisDescriptor.ItsDefaultLabelColor = viewContext.ItsColorScheme.YAxisColor;
            yAxisDescriptor.ItsUnitString = ItsYAxisUnit;
            yAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;
            ItsYAxisDescriptor = yAxisDescriptor;

            CalculateYLabels(viewContext);

            // Labels start one step above the minimum, so the minimum itself is never labelled.
            float currentLabelValue = ItsMinYValue + ItsYAxisStepSize;

            // Uses <=, so count + 1 labels are added; for example a range of 100 with step 20
            // gives count 4 and five labels at min+20 up to min+100.
            for (int labelIndex = 0; labelIndex <= ItsNumberOfDisplayableYLabels; labelIndex++)
            {
                ItsYAxisDescriptor.Add(((int)currentLabelValue).ToString(),
                                       currentLabelValue,
                                       ItsYAxisStepSize);
                currentLabelValue += ItsYAxisStepSize;
            }
        }

        protected override void Draw(ViewContext context)
        {
        }

        #region Private Methods

        /// <summary>
        /// SetupChannelXAxisDescriptor - set up the channel x axis descriptor
        /// </summary>
        private void SetupChannelXAxisDescriptor(ViewContext viewContext)
        {
            // An empty rectangle would make the width used for scaling zero, so no channel labels
            // are built.
            if (viewContext.ItsRectangle.Equals(Rectangle.Empty))
            {
                return;
            }

            ItsXAxisDescriptor.ItsUnitString = Resources.FrequencyGraphView_SetupFrequencyDescriptorDisplay_Channel;
            ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;

            CalculateXUnitsToDisplay(viewContext);

            int iterator = 0;
            // Starts one step past the rounded minimum so the first label does not sit on the left
            // edge.
            float currentChannel = (float)Math.Round(ItsFrequencyDescriptor.ItsMinFrequencyMhz) + _xAxisUnitStepSize;

            // Half of eight label widths, converted from pixels to axis units with the
            // MHz-per-pixel factor.
            float minRequiredWidthPixels = (viewContext.ItsLabelWidth * 8.0f / 2.0f) * _mhzPerXUnit;

            for (; iterator <= ItsNumberOfXAxisUnitsToDisplay; iterator++)
            {
                // Skips labels closer to the right edge than that margin so they are not clipped.
                if ((ItsXAxisDescriptor.ItsMaxValue - currentChannel) >= minRequiredWidthPixels)
                {
                    ItsXAxisDescriptor.Add(((int)currentChannel).ToString(), currentChannel, _xAxisUnitStepSize);
                }
                currentChannel += _xAxisUnitStepSize;
            }
        }

        /// <summary>
        /// SetupFreqXAxisDescriptor - set up the frequency x axis descriptor
        /// </summary>
        private void SetupFreqXAxisDescriptor()
        {
            ItsXAxisDescriptor.ItsUnitString = Resources.FrequencyGraphView_SetupFrequencyDescriptorDisplay_Freq;
            ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.None;

            // Labels come from the channels the factory returns for this range, placed at each
            // centre frequency and width rather than on an even step.
            Collection<Channel> channels =
                ChannelFactory.BuildNetworkCollection(
                    new Collection<Channel>(),
                    ItsFrequencyDescriptor.ItsMinFrequencyMhz,
                    ItsFrequencyDescriptor.ItsMaxFrequencyMhz);

            foreach (Channel channel in channels)
            {
                ItsXAxisDescriptor.Add(channel.ChannelNumber.ToString(),
                                       channel.CenterFreqMhz,
                                       channel.ChannelWidthMhz);
            }
        }

        /// <summary>
        /// SetupZigbeeXAxisDescriptor
        /// </summary>
        private void SetupZigbeeXAxisDescriptor()
        {
            ItsXAxisDescriptor.ItsUnitString = Resources.FrequencyGraphView_SetupFrequencyDescriptorDisplay_Zigbee;
            ItsXAxisDescriptor.ItsTickMarkControl = TickMarkControl.Bordering;

            Collection<Channel> channels =
                ChannelFactory.BuildZigbeeCollection(
                    new Collection<Channel>(),
                    ItsFrequencyDescriptor.ItsMinFrequencyMhz,
                    ItsFrequencyDescriptor.ItsMaxFrequencyMhz);

            foreach (Channel channel in channels)
            {
                ItsXAxisDescriptor.Add(channel.ChannelNumber.ToString(),
                                       channel.CenterFreqMhz,
                                       channel.ChannelWidthMhz);
            }
        }


        /// <summary>
        /// Figures out how many X units to give which have labels
        /// </summary>
        private void CalculateXUnitsToDisplay(ViewContext viewContext)
        {
            // A zero maximum would make Log10 return negative infinity, so the step and count stay
            // unchanged.
            if (ItsFrequencyDescriptor.ItsMaxFrequencyMhz == 0.0f)
            {
                return;
            }

            // Log10 is used as a digit count; Convert.ToInt32 rounds to nearest, so 2400 MHz
            // (3.38) gives 3 and then 4 with the +1.
            double numberOfDigitsInMaximumFrequency = Math.Log10(ItsFrequencyDescriptor.ItsMaxFrequencyMhz);

            // Number of characters on the X-axis - need +1 to ensure some degree of space.
            int numberOfDigitsToDisplay = Convert.ToInt32(numberOfDigitsInMaximumFrequency) + 1;

            var minLabelSpacingPixels = numberOfDigitsToDisplay * viewContext.ItsLabelWidth;

            // MHz per pixel: a 100 MHz span over 500 pixels gives 0.2.
            ScaleFactorForLabelSpacing = FrequencySpan / viewContext.ItsRectangle.Width;
            // The 1.2 factor adds 20% padding between labels; with 4 digits and 7 pixel labels: 28
            // * 1.2 * 0.2 = 6.72 MHz.
            var minMhzAllowedForLabels = minLabelSpacingPixels * 1.2f * ScaleFactorForLabelSpacing;

            int i = 0;
            _xAxisUnitStepSize = 1.0f;

            // Walks the sequence 1, 2, 5, 10, 20, 50, ... (x2, x2.5, x2 repeating) until a step
            // clears the minimum; 6.72 gives 10.
            while (_xAxisUnitStepSize < minMhzAllowedForLabels)
            {
                // The *= already assigns, so the outer assignment just stores the same value
                // again.
                _xAxisUnitStepSize = (i++ % 3 == 1) ? _xAxisUnitStepSize *= 2.5f : _xAxisUnitStepSize *= 2.0f;
            }

            // Number of whole steps after the first; 100 MHz with step 10 gives 9.
            ItsNumberOfXAxisUnitsToDisplay = (int)((FrequencySpan - _xAxisUnitStepSize) / _xAxisUnitStepSize);
        }

        /// <summary>
        /// Computes the labels and gnerates properties for drawing the y-axis
        /// If the maximum Y value is zero, just return.
        /// </summary>
        /// <param name="context">The spectrum view class context.</param>
        private void CalculateYLabels(ViewContext context)
        {
            // A zero maximum skips the calculation and keeps the previous step size and label
            // count.
            if (ItsMaxYValue == 0.0f)
            {
                return;
            }

            // Value units per pixel over the plot height; a zero height divides by zero.
            float scaleFactorForLabelSpacing = ItsYValueDelta / context.ItsRectangle.Height;
            // One label height plus 20% padding, converted to value units.
            var minDbForLabels = context.ItsLabelHeight * 1.2f * scaleFactorForLabelSpacing;

            int i = 0;
            ItsYAxisStepSize = 1.0f;

            // Same 1, 2, 5, 10 sequence as the X axis step, so ticks land on round values.
            while (ItsYAxisStepSize < minDbForLabels)
            {
                ItsYAxisStepSize = (i++ % 3 == 1) ? ItsYAxisStepSize *= 2.5f : ItsYAxisStepSize *= 2.0f;
            }

            ItsNumberOfDisplayableYLabels = (int)((ItsYValueDelta - ItsYAxisStepSize) / ItsYAxisStepSize);
        }

        #endregion

        #region Initialize Component

        private void InitializeComponent()
        {
            SuspendLayout();

            Name = "FrequencyGraphView";
            ResumeLayout(false);
        }

        #endregion
    }

    #region FrequencySpanEventArgs class

    /// <summary>
    /// This Event Argument is used for storing the minimum and maximum frequencies/channels
    /// that have been selected through the drag and drop.  This allows the information to be passed 
    /// around between the SpectrumView and SpectraView.
    /// </summary>
    public class FrequencySpanEventArgs : EventArgs
    {
        public FrequencySpanEventArgs(float lowerFrequencyMhz, float upperFrequencyMhz)
        {
            // Both bounds are stored as given; nothing orders them or checks that lower is below
            // upper.
            ItsLowerFrequencyMhz = lowerFrequencyMhz;
            ItsUpperFrequencyMhz = upperFrequencyMhz;
        }

        public float ItsLowerFrequencyMhz { get; private set; }

        public float ItsUpperFrequencyMhz { get; private set; }
    }
    #endregion
}
