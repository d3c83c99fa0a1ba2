/*
 * Draws utilization as a percentage line over the frequency points of a FrequencyGraphView, with a
 * threshold box whose plus and minus buttons publish ThresholdUpEvent and ThresholdDownEvent
 * through the event aggregator. Setting ItsUtilizationData requests a repaint, and Draw then has
 * ReRenderGraph turn each value into a pixel point before drawing the line, axes and frame.
 * ReRenderGraph and DrawUtilizationLine share the point array under one lock. The enable and label
 * methods can be called from other threads and marshal onto the UI thread with Invoke, skipping
 * the call when the control already shows the requested state.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
namespace RalnoVan.View
{
    public class UtilizationView : FrequencyGraphView
    {
        #region Public Fields

        public virtual bool IsNull => false;

        #endregion Public Fields

        #region Private Fields

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Raw values on a 0 to 100 scale, one per frequency point.
        /// </summary>
        private float[] _utilizationData;
        /// <summary>
        /// Pixel points computed from _utilizationData; reallocated only when the point count
        /// changes.
        /// </summary>
        private PointF[] _utilizationTrace;

        /// <summary>
        /// Guards _utilizationTrace so building and drawing the line never interleave.
        /// </summary>
        private readonly object _lockObj = new object();

        private IContainer _components = null;
        private Label ThresholdTextLabel;
        private Button ThresholdUpButton;
        private Button ThresholdDownButton;
        private Label ThresholdLabel;
        private Label ThresholdUnitLabel;
        private Panel ThresholdBox;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Top of the Y range; GetPixelValueForYData scales against it and ItsMaxYValue is set to
        /// it.
        /// </summary>
        private static int ItsDataCeiling => 100;

        /// <summary>
        /// Returns/Sets the complete utilization data.
        /// </summary>
        public float[] ItsUtilizationData
        {
            private get { return _utilizationData; }
            // Storing a new array invalidates the control so the next paint rebuilds the trace;
            // the length must equal ItsNumberOfFrequencyPoints or ReRenderGraph logs an error and
            // the previous points stay in place.
            set 
            { 
                _utilizationData = value;
                Invalidate();
            }
        }

        private PointF[] ItsUtilizationTrace => _utilizationTrace;

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Constructs a new instance of the UtilizationView class.
        /// </summary>
        public UtilizationView(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            InitializeComponent();
            // The axis descriptors use ItsViewContext and are built once the designer controls
            // exist; colors and button images follow, then Initialize runs last.
            RedrawDrawingElementDescriptors(ItsViewContext);
            UpdateColorSchemeLocal();
            UpdateImageScheme();
            Initialize();
        }

        #endregion Constructors

        #region Public Methods

        public override void ResetColorScheme()
        {
            // Child label and button colors are refreshed before the base reset; the Y axis is
            // flagged for rebuild and Invalidate(true) repaints the child controls as well.
            UpdateColorSchemeLocal();
            UpdateImageScheme();
            base.ResetColorScheme();
            ItsRequestYAxisRedraw = true;
            Invalidate(true);
        }

        /// <summary>
        /// Sets the minus button's Enabled state from any thread: when a change is needed off the
        /// UI thread the call re-enters itself through Invoke, and an ObjectDisposedException from
        /// a control already torn down is ignored.
        /// </summary>
        public void EnableThresholdDecreaseButton(bool doEnable)
        {
            if (ThresholdDownButton.Enabled == doEnable)
            {
                return; // prevent cross-threading exceptions
            }
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new EnableThresholdDecreaseButtonDelegate(EnableThresholdDecreaseButton), doEnable);
                }
                catch (ObjectDisposedException) { }
            }
            else
            {
                ThresholdDownButton.Enabled = doEnable;
            }
        }

        /// <summary>
        /// Same pattern as EnableThresholdDecreaseButton, applied to the plus button.
        /// </summary>
        public void EnableThresholdIncreaseButton(bool doEnable)
        {
            if (ThresholdUpButton.Enabled == doEnable)
            {
                return; // prevent cross-threading exceptions
            }
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new EnableThresholdIncreaseButtonDelegate(EnableThresholdIncreaseButton), doEnable);
                }
                catch (ObjectDisposedException) { /* thread closed before invoke, that's ok */ }
            }
            else
            {
                ThresholdUpButton.Enabled = doEnable;
            }
        }

        /// <summary>
        /// Marshals the text onto the UI thread like the enable methods, but here an
        /// ObjectDisposedException from Invoke is not caught.
        /// </summary>
        public void UpdateThresholdLabel(string text)
        {
            if(ThresholdLabel.Text.Equals(text))
            {
                return; // prevent cross-threading exceptions
            }
            if (InvokeRequired)
            {
                Invoke(new UpdateThresholdLabelDelegate(UpdateThresholdLabel), text);
            }
            else
            {
                ThresholdLabel.Text = text;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Paints one frame in order: rebuild points, backgrounds, the line, then axes and frame.
        /// The Y axis descriptor is rebuilt only when ItsRequestYAxisRedraw is set after a resize
        /// or scheme reset, while the X axis descriptor is rebuilt on every paint. Null-reference
        /// and argument errors are logged as warnings, so a bad frame ends the paint without
        /// throwing.
        /// </summary>
        protected override void Draw(ViewContext context)
        {
            context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;

            try
            {
                ReRenderGraph(context);
                DrawBackground(context);
                DrawGraphBackground(context);
                DrawUtilizationLine(context);

                if (ItsRequestYAxisRedraw)
                {
                    BuildYAxisDescriptor(context);
                    ItsRequestYAxisRedraw = false;
                }

                DrawYAxis(context);
                BuildXAxisDescriptor(context);
                DrawXAxis(context);
                DrawFrame(context);
            }
            catch (NullReferenceException e) { Trace.TraceWarning(e.Message); }
            catch (ArgumentException e) { Trace.TraceWarning(e.Message); }
        }

        /// <summary>
        /// Requests a rebuild of the Y-Axis whenever the view is resized.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The resize doesn't necessarily update the Y-Axis, so to ensure that
            // rendering doesn't do anything beyond its bounds, we want to rebuild
            // that container.
            ItsRequestYAxisRedraw = true;
        }

        /// <summary>
        /// Update the view with new data.
        /// </summary>
        /// <param name="context"></param>
        protected override void ReRenderGraph(ViewContext context)
        {
            lock (_lockObj)
            {
                // Missing data or a length mismatch returns early and leaves the previous trace
                // untouched.
                if (ItsUtilizationData == null)
                {
                    Trace.TraceError("Cannot render utilization data.");
                    return;
                }

                if (ItsUtilizationData.Length != ItsNumberOfFrequencyPoints)
                {
                    Trace.TraceError("Cannot render utilization data.");
                    return;
                }

                if (_utilizationTrace == null ||
                    _utilizationTrace.Length != ItsNumberOfFrequencyPoints)
                {
                    _utilizationTrace = new PointF[ItsNumberOfFrequencyPoints];
                }

                // Index i maps to x = Left + i * gap and its value to a y from
                // GetPixelValueForYData; for a 400-pixel-wide rectangle and 201 points the gap is
                // 2, so the last point lands on the right edge.
                Single pixelGap = (Single)context.ItsRectangle.Width / (ItsNumberOfFrequencyPoints - 1);

                for (int i = 0; i < ItsNumberOfFrequencyPoints; i++)
                {
                    ItsUtilizationTrace[i] = new PointF(context.ItsRectangle.Left + (i * pixelGap),
                        GetPixelValueForYData(context.ItsRectangle, ItsUtilizationData[i]));
                }
            } // end of lock

        }

        private void OnThresholdDownButtonPressed(object sender, EventArgs e)
        {
            _eventAggregator.GetEvent<ThresholdDownEvent>().Publish(e);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Draws straight segments between consecutive points with a 2-pixel pen in the scheme's
        /// detail trace color, clipped to the graph rectangle so the line stays inside it.
        /// </summary>
        private void DrawUtilizationLine(ViewContext context)
        {
            lock (_lockObj)
            {
                if (ItsUtilizationTrace == null ||
                    ItsNumberOfFrequencyPoints == 0 ||
                    ItsUtilizationTrace.Length == 0)
                {
                    Trace.TraceError("Cannot render utilization line.");
                    return;
                }

                // A freshly allocated trace holds all-zero points, so an X of zero on the last
                // point is taken as not yet computed.
                if (0f == ItsUtilizationTrace[ItsUtilizationTrace.Length - 1].X)
                {
                    Trace.TraceError("Graph not quite ready to draw.");
                    return;
                }

                Pen linePen = new Pen(context.ItsColorScheme.ItsDetailTraceColor, 2);
                context.ItsGraphics.SetClip(context.ItsRectangle, CombineMode.Replace);
                try
                {
                    for (int i = 0; i < (ItsUtilizationTrace.Length - 1); i++)
                    {
                        context.ItsGraphics.DrawLine(linePen, ItsUtilizationTrace[i], ItsUtilizationTrace[i + 1]);
                    }
                }
                catch (OverflowException)
                {
                    // If GDI+ drawing overflows or runs out of memory, the whole trace is handed
                    // to DrawLineUsingPen with a fixed color instead.
                    DrawLineUsingPen(context, ItsUtilizationTrace,
                        Color.FromArgb(255, 0, 218, 231));
                }
                catch (OutOfMemoryException)
                {
                    DrawLineUsingPen(context, ItsUtilizationTrace,
                        Color.FromArgb(255, 0, 218, 231));
                }
                // The clip is cleared so later axis and frame drawing can use the whole surface.
                context.ItsGraphics.ResetClip();
                linePen.Dispose();
                // End lock
            }
        }

        private void OnThresholdUpButtonPressed(object sender, EventArgs e)
        {
            _eventAggregator.GetEvent<ThresholdUpEvent>().Publish(e);
        }

        private void UpdateColorSchemeLocal()
        {
            // The threshold box, its labels and its buttons share the display background, and only
            // mouse hover gives the buttons a different back color.
            BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdTextLabel.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdTextLabel.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsAxisLabelColor;
            ThresholdUnitLabel.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdUnitLabel.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsAxisLabelColor;
            ThresholdLabel.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdLabel.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsAxisLabelColor;
            ThresholdBox.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdDownButton.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdDownButton.FlatAppearance.BorderColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdDownButton.FlatAppearance.CheckedBackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdDownButton.FlatAppearance.MouseDownBackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdDownButton.FlatAppearance.MouseOverBackColor = _styleProvider.ItsDisplayColorScheme.ItsMouseHoverBackColor;
            ThresholdDownButton.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsAxisLabelColor;
            ThresholdUpButton.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdUpButton.FlatAppearance.BorderColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdUpButton.FlatAppearance.CheckedBackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdUpButton.FlatAppearance.MouseDownBackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ThresholdUpButton.FlatAppearance.MouseOverBackColor = _styleProvider.ItsDisplayColorScheme.ItsMouseHoverBackColor;
            ThresholdUpButton.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsAxisLabelColor;
        }

        private void UpdateImageScheme()
        {
            // The plus image goes on the up button and the minus image on the down button, both
            // taken from the current image scheme.
            ThresholdUpButton.Image = _styleProvider.ItsDispalyImageScheme.ItsPlusImage;
            ThresholdDownButton.Image = _styleProvider.ItsDispalyImageScheme.ItsMinusImage;
        }

        /// <summary>
        /// Sets up the axis flags and descriptors for the utilization graph.
        /// </summary>
        /// <param name="context"></param>
        private void RedrawDrawingElementDescriptors(ViewContext context)
        {
            // Fixes the Y axis at 0 to 100 percent with all labels, grid lines and ticks on, then
            // computes the graph rectangle before building the Y axis descriptor that depends on
            // it.
            Name = RalnoVan.Resources.Properties.Resources.UtilizationDisplayName;
            ItsDrawYAxisValueLabelsFlag = true;
            ItsDrawYAxisUnitLabelFlag = true;
            ItsDrawYAxisGridLinesFlag = true;
            ItsDrawLeftTicksFlag = true;
            ItsDrawXAxisValueLabelsFlag = true;
            ItsDrawXAxisUnitLabelFlag = true;
            ItsDrawXAxisGridLinesFlag = true;
            ItsDrawBottomTicksFlag = true;
            ItsYAxisUnit = "%";
            ItsMaxYValue = ItsDataCeiling;
            ItsMinYValue = 0.0f;

            CalculateGraphRect(context);
            BuildYAxisDescriptor(context);
        }

        private float GetPixelValueForYData(Rectangle bounds, float data)
        {
            // Inverts and scales the value: with Top 10, Height 200 and data 25, (100 - 25) * (200
            // / 100) + 10 = 160; data 100 maps to 10 at the top and 0 to 210 at the bottom.
            return ((ItsDataCeiling - data) * (bounds.Height / (Single)ItsDataCeiling)) + bounds.Top;
        }

        /// <summary>
        /// Keeps the threshold box 12 pixels inside the left pad and the top padding whenever the
        /// size changes.
        /// </summary>
        private void OnParentSizeChanged(object sender, EventArgs e)
        {
            ThresholdBox.Left = ItsLeftPad + 12;
            ThresholdBox.Top = Padding.Top + 12;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Builds the threshold box: a caption, a right-aligned value label starting at "0", a
        /// percent label and the plus and minus buttons docked to its right edge; SizeChanged is
        /// wired to reposition the box.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UtilizationView));
            ThresholdTextLabel = new Label();
            ThresholdUpButton = new Button();
            ThresholdDownButton = new Button();
            ThresholdLabel = new Label();
            ThresholdUnitLabel = new Label();
            ThresholdBox = new Panel();
            ThresholdBox.SuspendLayout();
            SuspendLayout();
            // 
            // ThresholdTextLabel
            // 
            ThresholdTextLabel.AutoSize = true;
            ThresholdTextLabel.Location = new Point(3, 6);
            ThresholdTextLabel.Name = "ThresholdTextLabel";
            ThresholdTextLabel.Size = new Size(67, 13);
            ThresholdTextLabel.TabIndex = 0;
            ThresholdTextLabel.Text = "Threshold:";
            // 
            // ThresholdUpButton
            // 
            ThresholdUpButton.Dock = DockStyle.Right;
            ThresholdUpButton.FlatAppearance.BorderSize = 0;
            ThresholdUpButton.FlatStyle = FlatStyle.Flat;
            ThresholdUpButton.Location = new Point(118, 0);
            ThresholdUpButton.Name = "ThresholdUpButton";
            ThresholdUpButton.Size = new Size(24, 26);
            ThresholdUpButton.TabIndex = 1;
            ThresholdUpButton.UseVisualStyleBackColor = false;
            ThresholdUpButton.Click += new EventHandler(OnThresholdUpButtonPressed);
            // 
            // ThresholdDownButton
            // 
            ThresholdDownButton.Dock = DockStyle.Right;
            ThresholdDownButton.FlatAppearance.BorderSize = 0;
            ThresholdDownButton.FlatStyle = FlatStyle.Flat;
            ThresholdDownButton.Location = new Point(142, 0);
            ThresholdDownButton.Name = "ThresholdDownButton";
            ThresholdDownButton.Size = new Size(24, 26);
            ThresholdDownButton.TabIndex = 2;
            ThresholdDownButton.UseVisualStyleBackColor = false;
            ThresholdDownButton.Click += new EventHandler(OnThresholdDownButtonPressed);
            // 
            // ThresholdLabel
            // 
            ThresholdLabel.Location = new Point(68, 6);
            ThresholdLabel.Margin = new Padding(3, 0, 0, 0);
            ThresholdLabel.Name = "ThresholdLabel";
            ThresholdLabel.Size = new Size(28, 13);
            ThresholdLabel.TabIndex = 3;
            ThresholdLabel.Text = "0";
            ThresholdLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ThresholdUnitLabel
            // 
            ThresholdUnitLabel.AutoSize = true;
            ThresholdUnitLabel.Location = new Point(93, 6);
            ThresholdUnitLabel.Margin = new Padding(3, 0, 0, 0);
            ThresholdUnitLabel.Name = "ThresholdUnitLabel";
            ThresholdUnitLabel.Size = new Size(28, 13);
            ThresholdUnitLabel.TabIndex = 4;
            ThresholdUnitLabel.Text = "%";
            // 
            // ThresholdBox
            // 
            ThresholdBox.BorderStyle = BorderStyle.FixedSingle;
            ThresholdBox.Controls.Add(ThresholdUpButton);
            ThresholdBox.Controls.Add(ThresholdTextLabel);
            ThresholdBox.Controls.Add(ThresholdLabel);
            ThresholdBox.Controls.Add(ThresholdUnitLabel);
            ThresholdBox.Controls.Add(ThresholdDownButton);
            ThresholdBox.Location = new Point(61, 25);
            ThresholdBox.Name = "ThresholdBox";
            ThresholdBox.Size = new Size(168, 28);
            ThresholdBox.TabIndex = 5;
            // 
            // UtilizationView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ThresholdBox);
            Margin = new Padding(0);
            Name = "UtilizationView";
            Padding = new Padding(5);
            Size = new Size(697, 292);
            SizeChanged += new EventHandler(OnParentSizeChanged);
            ThresholdBox.ResumeLayout(false);
            ThresholdBox.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Signatures used with Invoke so each method can re-enter itself on the UI thread.
        /// </summary>
        private delegate void EnableThresholdDecreaseButtonDelegate(bool doEnable);

        private delegate void EnableThresholdIncreaseButtonDelegate(bool doEnable);

        private delegate void UpdateThresholdLabelDelegate(string text);

        #endregion Delegates
    }
}
