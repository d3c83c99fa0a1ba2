/*
 * Base user control for plotting values on screen or into a bitmap. It lays out a plot rectangle
 * inside the control's padding and draws axes, grid lines, ticks, labels, frames, line overlays
 * and watermarks onto it. Every drawing helper works through a shared ViewContext, which holds the
 * Graphics, the colour scheme, the plot rectangle and the measured label size. Axis descriptors
 * set the minimum and maximum values, and each value is mapped to pixels by a linear scale over
 * the plot rectangle. On screen, OnPaint swaps in the paint Graphics, computes the rectangle, then
 * calls the virtual Draw, which subclasses override to call these helpers. DrawCustomGraph runs
 * the same Draw into a bitmap with the print colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Diagnostics.IoC;
using Ninject;

namespace RalnoVan.View
{
  public partial class GraphView : UserControl
  {
    #region Constants

    protected const int MAX_LABEL_DIGITS = 8;

    #endregion

    #region Fields

    /// <summary>
    /// Backing field for ItsXAxisDescriptor; assign through the property so the cached minimum and
    /// maximum stay in step with it.
    /// </summary>
    private AxisDescriptor _xAxisDescriptor;
    private AxisDescriptor _yAxisDescriptor;

    /// <summary>
    /// Resolved from the dependency-injection kernel in Initialize; ResetColorScheme and
    /// DrawCustomGraph read its colour schemes, so it must be set before either is called.
    /// </summary>
    protected StyleProvider _styleProvider;

    #endregion

    #region Properties

    /// <summary>
    /// Only DrawEmptyView reads this; it is the centred text shown when ItsViewIsEmpty is set.
    /// </summary>
    protected string ItsDisabledHintMessage { private get; set; }

    public bool ItsDisplayInspectorFlag { get; set; } = false;

    public bool ItsDrawBottomTicksFlag { get; set; } = false;

    public bool ItsDrawLeftTicksFlag { get; set; } = false;

    public bool ItsDrawRightTicksFlag { get; set; } = false;

    public bool ItsDrawRightValueLabelsFlag { get; set; } = false;

    public bool ItsDrawTopTicksFlag { get; set; } = false;

    public bool ItsDrawXAxisGridLinesFlag { get; set; } = false;

    public bool ItsDrawXAxisUnitLabelFlag { get; set; } = false;

    public bool ItsDrawXAxisValueLabelsFlag { get; set; } = false;

    public bool ItsDrawYAxisGridLinesFlag { get; set; } = false;

    public bool ItsDrawYAxisUnitLabelFlag { get; set; } = false;

    public bool ItsDrawYAxisValueLabelsFlag { get; set; } = false;

    /// <summary>
    /// Set on each screen paint by CalculateGraphRect, so it reflects the layout of the last paint.
    /// </summary>
    protected int ItsLeftPad { get; set; } = 0;

    protected float ItsMaxXValue { get; set; } = 0.0f;

    protected float ItsMaxYValue { get; set; } = 0.0f;

    protected float ItsMinXValue { get; set; } = 0.0f;

    protected float ItsMinYValue { get; set; } = 0.0f;

    protected bool ItsRequestXAxisRedraw { get; set; }

    protected bool ItsRequestYAxisRedraw { get; set; }

    protected int ItsRightPad { get; set; }

    /// <summary>
    /// Fixed gap in pixels between the plot rectangle and the labels, ticks and padding around it.
    /// </summary>
    protected int ItsSpacing => 4;

    protected ViewContext ItsViewContext { get; private set; }

    /// <summary>
    /// Callers outside the class can set this, but only the class and subclasses can read it;
    /// DrawEmptyView uses it to decide whether to show the hint text.
    /// </summary>
    public bool ItsViewIsEmpty { protected get; set; }

    public AxisDescriptor ItsXAxisDescriptor
    {
      get => _xAxisDescriptor;
      // Setting the descriptor also caches its range; a null descriptor gives a 0..0 range, so
      // ItsXValueDelta becomes 0.
      protected set
      {
        _xAxisDescriptor = value;
        ItsMinXValue = value?.ItsMinValue ?? 0.0f;
        ItsMaxXValue = value?.ItsMaxValue ?? 0.0f;
      }
    }

    /// <summary>
    /// Span of the x range, used as the divisor in ItsPixelsPerXValue.
    /// </summary>
    private float ItsXValueDelta => ItsMaxXValue - ItsMinXValue;

    public AxisDescriptor ItsYAxisDescriptor
    {
      get => _yAxisDescriptor;
      // Unlike the x descriptor, this setter is public. A null value resets the cached range to
      // 0..0.
      set
      {
        _yAxisDescriptor = value;
        ItsMinYValue = value?.ItsMinValue ?? 0.0f;
        ItsMaxYValue = value?.ItsMaxValue ?? 0.0f;
      }
    }

    protected float ItsYValueDelta => ItsMaxYValue - ItsMinYValue;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphView"/> class.
    /// </summary>
    protected GraphView()
    {
      // Resolves the style provider and builds the first ViewContext, so the helpers have a
      // context before the first paint.
      Initialize();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Resets the color scheme being used to the display color scheme.
    /// </summary>
    public virtual void ResetColorScheme()
    {
      // Replaces the whole context, including its rectangle; the Invalidate below triggers
      // OnPaint, which recomputes the rectangle.
      ItsViewContext = new ViewContext(CreateGraphics(),
                                       _styleProvider.ItsDisplayColorScheme);
      // Label size here comes from a single space, while Initialize measures "abc" and
      // DrawCustomGraph measures "Test", so ItsLabelHeight and ItsLabelWidth depend on which path
      // built the context.
      var textSize = ItsViewContext.ItsGraphics.MeasureString(" ", Font);
      ItsViewContext.ItsLabelHeight = textSize.Height;
      ItsViewContext.ItsLabelWidth = textSize.Width;
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
      Invalidate();
    }

    /// <summary>
    /// Renders the graph off-screen at the given size with the print colour scheme and returns the
    /// bitmap. A null marks sequence skips the watermark.
    /// </summary>
    public Image DrawCustomGraph(int width, int height, IEnumerable<WatermarkTextDefinition> marks)
    {
      var printColorScheme = _styleProvider.ItsPrintColorScheme;
      var bmp = new Bitmap(width, height);
      var g = Graphics.FromImage(bmp);
      // The bitmap path has its own layout, so CalculateGraphRect and the padding flags used on
      // screen do not affect it.
      var rect = CalculateGraphRectForCustomGraph(g, width, height);
      var context = new ViewContext(g, printColorScheme, rect) {
        ItsLabelHeight = g.MeasureString("Test", Font).Height,
        ItsLabelWidth = g.MeasureString("Test", Font).Width
      };
      // Both redraw requests are raised before Draw so subclasses repaint their axes into the new
      // bitmap.
      ItsRequestYAxisRedraw = true;
      ItsRequestXAxisRedraw = true;
      Draw(context);
      if (marks != null)
      {
        DrawWatermarkText(context, printColorScheme.ItsWatermarkColor, marks);
      }
      // Raised again after drawing, so the next on-screen paint also sees a redraw request,
      // whatever Draw did with the flags.
      ItsRequestYAxisRedraw = true;
      ItsRequestXAxisRedraw = true;
      return bmp;
    }

    /// <summary>
    /// Determines whether [is mouse in graph rect] [the specified location].
    /// </summary>
    /// <param name="location">The location.</param>
    /// <returns>
    /// <c>true</c> if [is mouse in graph rect] [the specified location]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsMouseInGraphRect(Point location)
    {
      // Hit test against the rectangle from the last paint or the last SetTestRectangle call;
      // points on the border count as outside.
      return IsPointInRect(ItsViewContext, location.X, location.Y);
    }

    /// <summary>
    /// Measures the width of the x axis in pixels.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <returns></returns>
    public int MeasureXAxisWidthInPixels(Rectangle rect)
    {
      return rect.Width;
    }

    /// <summary>
    /// Gives the context a fixed 1000 x 1000 rectangle, so pixel scales can be computed without a
    /// paint having set one.
    /// </summary>
    public void SetTestRectangle()
    {
      ItsViewContext.ItsRectangle = new Rectangle(0, 0, 1000, 1000);
    }

    /// <summary>
    /// Calculates the graph rect.
    /// </summary>
    /// <param name="context">The context.</param>
    protected virtual void CalculateGraphRect(ViewContext context)
    {
      // Stores the left pad in ItsLeftPad for subclasses. Example: Width 500, Padding 10 on every
      // side, left pad 150 and bottom pad 34 give a rectangle at (150, 10) of 340 x H-44.
      ItsLeftPad = (int) GetLeftPad(context.ItsGraphics);
      // GetBottomPad already includes Padding.Bottom, so only Padding.Top is subtracted separately
      // in the height.
      var bottomPad = GetBottomPad();

      context.ItsRectangle = new Rectangle(ItsLeftPad,
                                           Padding.Top,
                                           Width - ItsLeftPad - Padding.Right,
                                           Height - Padding.Top - (int) bottomPad);
    }

    /// <summary>
    /// Layout for the bitmap path. The left pad reserves the measured width of a sample axis
    /// caption plus one font size and two gaps. The bottom pad reserves one font size plus two
    /// gaps.
    /// </summary>
    protected virtual Rectangle CalculateGraphRectForCustomGraph(Graphics g, int width, int height)
    {
      var leftPad = (int) (Padding.Left + Font.SizeInPoints + g.MeasureString("Received Power (dBm) ", Font).Width +
                          ItsSpacing*2);
      var rightPad = Padding.Right + ItsSpacing;
      var bottomPad = (int) (Padding.Bottom + Font.SizeInPoints + ItsSpacing*2);
      var topPad = Padding.Top + ItsSpacing;
      return new Rectangle(leftPad, topPad, width - leftPad - rightPad, height - topPad - bottomPad);
    }

    /// <summary>
    /// Calculates the y axis label spacing.
    /// </summary>
    /// <param name="pixelsPerYAxisUnit">The pixels per y axis unit.</param>
    /// <returns></returns>
    protected int CalculateYAxisLabelSpacing(float pixelsPerYAxisUnit)
    {
      // Picks coarser spacing as pixels per unit shrink: above 3 gives 5, above 1.5 gives 10, and
      // anything else, including 1.5 itself, 0 or a negative scale, gives 20. Example: 2.0 px per
      // unit returns 10.
      int labelSpacing = 20;

      if (pixelsPerYAxisUnit > 3)
      {
        labelSpacing = 5;
      }
      else if (pixelsPerYAxisUnit > 1.5)
      {
        labelSpacing = 10;
      }

      return labelSpacing;
    }

    /// <summary>
    /// Closes the line.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="line">The line.</param>
    /// <param name="length">The length.</param>
    /// <returns></returns>
    protected PointF[] CloseLine(Rectangle rect, PointF[] line, int length)
    {
      var theLine = new PointF[length + 2];
      try
      {
        theLine[0] = new PointF(rect.Left, rect.Bottom - 1);
        // The last slot is filled before copying, so a length of 0 still yields a two-point
        // baseline.
        theLine[length + 1] = new PointF(rect.Right, rect.Bottom - 1);
        for (var i = 0; i < length; i++)
        {
          theLine[i + 1] = line[i];
        }
        // Moves the last copied point to the right edge so the fill reaches rect.Right. With
        // length 0 this overwrites the first corner's X instead.
        theLine[length].X = rect.Right;
      }
      catch (IndexOutOfRangeException)
      {
        // If length exceeds the points in line, or is -1 or -2, indexing throws and the unmodified
        // input is returned.
        theLine = line;
      }
      return theLine;
    }

    /// <summary>
    /// Draws the specified your graph.
    /// </summary>
    /// <param name="context">The graph context.</param>
    protected virtual void Draw(ViewContext context)
    {
    }

    /// <summary>
    /// Draws the background.
    /// </summary>
    /// <param name="context">The context.</param>
    protected void DrawBackground(ViewContext context)
    {
      // Clear paints the whole surface, and the fill then covers the plot rectangle with the same
      // colour.
      using (var backBrush = new SolidBrush(context.ItsColorScheme.ItsBackColor))
      {
        context.ItsGraphics.Clear(context.ItsColorScheme.ItsBackColor);
        context.ItsGraphics.FillRectangle(backBrush,
                                          context.ItsRectangle);
      }
    }

    protected void DrawGraphBackground(ViewContext context)
    {
      context.ItsGraphics.FillRectangle(new SolidBrush(context.ItsColorScheme.ItsGraphBackColor), context.ItsRectangle);
      // The empty-view hint is drawn after the fill so it sits on top of the graph background.
      DrawEmptyView(context);
    }

    /// <summary>
    /// Draws the frame.
    /// </summary>
    /// <param name="context">The context.</param>
    protected void DrawFrame(ViewContext context)
    {
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      // Antialiasing is turned off for a crisp one-pixel border, and the caller's mode is restored
      // afterwards.
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;
      using (var graphGridPen = new Pen(context.ItsColorScheme.ItsBorderColor))
      {
        context.ItsGraphics.DrawRectangle(graphGridPen,
                                          context.ItsRectangle.Left,
                                          context.ItsRectangle.Top,
                                          context.ItsRectangle.Width,
                                          context.ItsRectangle.Height);
      }
      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the line using pen.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="line">The line.</param>
    /// <param name="color">The color.</param>
    protected void DrawLineUsingPen(ViewContext context, PointF[] line, Color color)
    {
      context.ItsGraphics.SetClip(context.ItsRectangle, CombineMode.Replace);
      using (var lineUsePen = new Pen(color))
      {
        for (var i = 0; i < line.Length - 1; i++)
        {
          context.ItsGraphics.DrawLine(lineUsePen, line[i], line[i + 1]);
        }
      }
      // ResetClip removes all clipping rather than restoring any clip the caller had set.
      context.ItsGraphics.ResetClip();
    }

    ///<summary>
    /// Draws an overlay for a line.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="line">The line.</param>
    /// <param name="length">The length.</param>
    protected void DrawOverlayForLine(ViewContext context, PointF[] line, int length, Color color)
    {
      var r = context.ItsRectangle;
      // Inflating by one pixel moves the closing edges just past the left and right of the clip,
      // so the fill's edges are clipped at the plot border.
      r.Inflate(1, 1);
      var po = CloseLine(r, line, length);
      var ls = new byte[length + 2];
      // Type byte 1 marks each point as a line segment point, so the path is a straight-edged
      // polygon.
      for (var k = 0; k < length + 2; k++)
      {
        ls[k] = 1;
      }
      var result = new GraphicsPath(po, ls);
      context.ItsGraphics.SetClip(context.ItsRectangle,
                                  CombineMode.Replace);
      using (var skin = new SolidBrush(Color.FromArgb(50, color)))
      {
        context.ItsGraphics.FillPath(skin, result);
      }
      context.ItsGraphics.ResetClip();
    }

    /// <summary>
    /// Draws the x axis.
    /// </summary>
    /// <param name="context">The context.</param>
    protected void DrawXAxis(ViewContext context)
    {
      // Without an x descriptor nothing is drawn, not even the unit text.
      if (ItsXAxisDescriptor == null)
      {
        return;
      }
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;
      //do the x axis grid
      using (var labelBrush = new SolidBrush(context.ItsColorScheme.ItsAxisLabelColor))
      {
        using (var graphGridPen = new Pen(context.ItsColorScheme.ItsGraphGridColor))
        {
          if (ItsXAxisDescriptor.ItsAxisDescriptorList.Count > 0)
          {
            // Holds the right edge of the last label drawn; it starts at 0, so a first label whose
            // left edge is 2 or less is skipped.
            var isLabelTooCloseToPrior = 0f;
            // The descriptor list is enumerated while holding the shared lock, so code that
            // changes the list under the same lock cannot alter it during drawing.
            lock (AxisDescriptor.ItsAxisDescriptorListLock)
            {
              foreach (var element in ItsXAxisDescriptor.ItsAxisDescriptorList)
              {
                // Linear map from value to pixel. Example: Left 50, width 400, range 0..100 gives
                // 4 px per unit, so centre value 25 lands at x 150.
                var labelXPosition = context.ItsRectangle.Left +
                                     ((element.ItsCenterValue - ItsMinXValue)*ItsPixelsPerXValue(context.ItsRectangle));
                if (ItsXAxisDescriptor.ItsTickMarkControl !=
                    AxisDescriptor.TICK_CONTROL.SUPRESSORS.TICK_SUPRESSOR_DONT_DRAW)
                {
                  if (ItsDrawXAxisGridLinesFlag)
                  {
                    DrawXGridLine(context, graphGridPen, labelXPosition);
                  }
                  // Grid line and ticks share one pen. Each helper sets both colour and dash style
                  // before drawing, so their order does not leak styles between them.
                  DrawXTicks(context, graphGridPen, labelXPosition);
                }
                if (ItsDrawXAxisValueLabelsFlag)
                {
                  var axislabelYPosition = context.ItsRectangle.Bottom + ItsSpacing;
                  var axislabelXPosition = context.ItsRectangle.Left +
                                           ((element.ItsCenterValue - ItsMinXValue)*
                                            ItsPixelsPerXValue(context.ItsRectangle));
                  var axisLabelXSize = context.ItsGraphics.MeasureString(element.ItsLabelString, Font).Width;
                  // Centres the label on its value. Continuing the example, a label 30 wide starts
                  // at 135 and ends at 165.
                  axislabelXPosition = axislabelXPosition - (axisLabelXSize / 2);
                  var axislabelRightEdge = axislabelXPosition + axisLabelXSize;
                  // Overlap guard. If the previous label ended at 100, a label starting at 101 is
                  // skipped, while one starting at 103 is drawn and becomes the new edge.
                  if (isLabelTooCloseToPrior + 2 < axislabelXPosition)
                  {
                    //Give a little more space between each label
                    context.ItsGraphics.DrawString(element.ItsLabelString,
                                                   Font,
                                                   labelBrush,
                                                   axislabelXPosition,
                                                   axislabelYPosition);
                    isLabelTooCloseToPrior = axislabelRightEdge;
                  }
                }
              }
            }
          }
          else
          {
            // With no tick entries, the axis unit text is drawn under the left end of the plot
            // instead.
            context.ItsGraphics.DrawString(ItsXAxisDescriptor.ItsUnitString,
                                           Font,
                                           labelBrush,
                                           context.ItsRectangle.Left,
                                           context.ItsRectangle.Bottom + ItsSpacing);
          }
        }
      }

      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the y axis.
    /// </summary>
    /// <param name="context">The context.</param>
    protected void DrawYAxis(ViewContext context)
    {
      if (ItsYAxisDescriptor != null)
      {
        //do the y axis grid
        lock (AxisDescriptor.ItsAxisDescriptorListLock)
        {
          foreach (var element in ItsYAxisDescriptor.ItsAxisDescriptorList)
          {
            // Pixel y grows downward, so values are measured up from the bottom. Example: Bottom
            // 300, height 280, range -100..0 gives 2.8 px per unit, so centre -50 lands at y 160.
            var labelRectHeight = context.ItsRectangle.Bottom -
                                  ((element.ItsCenterValue - ItsMinYValue)*
                                   ItsPixelsPerYValue(context.ItsRectangle));

            // Entries at or above half a label height from the control's top are skipped, along
            // with all entries when tick drawing is suppressed. Label, grid line and tick are
            // drawn or skipped together.
            if (labelRectHeight > context.ItsLabelHeight/2 &&
                ItsYAxisDescriptor.ItsTickMarkControl !=
                AxisDescriptor.TICK_CONTROL.SUPRESSORS.TICK_SUPRESSOR_DONT_DRAW)
            {
                if (ItsDrawYAxisValueLabelsFlag)
                {
                    DrawYAxisValueLabel(context, element.ItsLabelString, labelRectHeight, element.ItsLabelColor);
                }
                if (ItsDrawYAxisGridLinesFlag)
                {
                    DrawYGridLine(context, labelRectHeight);
                }
                DrawYTicks(context, labelRectHeight);
            }
            
          }
        }
        // The unit label is drawn once, outside the lock, whether or not the list has entries.
        if (ItsDrawYAxisUnitLabelFlag)
        {
          DrawYAxisUnitLabel(context, ItsYAxisDescriptor.ItsUnitString, ItsYAxisDescriptor.ItsDefaultLabelColor);
        }
      }
    }

    /// <summary>
    /// Gets the bottom pad.
    /// </summary>
    /// <returns></returns>
    public virtual float GetBottomPad()
    {
      // Room under the plot for one row of x value labels when they are enabled.
      var theBottomPad = Padding.Bottom;
      if (ItsDrawXAxisValueLabelsFlag)
      {
        theBottomPad += FontHeight + ItsSpacing;
      }
      return theBottomPad;
    }

    /// <summary>
    /// Gets the left pad.
    /// </summary>
    /// <param name="g">The g.</param>
    /// <returns></returns>
    protected float GetLeftPad(Graphics g)
    {
      // The unit label is drawn rotated, so it takes one font height of width. The value labels
      // reserve the measured width of a sample caption string.
      float theLeftPad = Padding.Left;
      if (ItsDrawYAxisUnitLabelFlag)
      {
        theLeftPad += FontHeight + ItsSpacing;
      }
      if (ItsDrawYAxisValueLabelsFlag)
      {
        theLeftPad += g.MeasureString(" Received Power (dBm) ", Font).Width + ItsSpacing;
      }
      return theLeftPad;
    }

    /// <summary>
    /// Gets the right pad.
    /// </summary>
    /// <param name="g">The g.</param>
    /// <returns></returns>
    protected float GetRightPad(Graphics g)
    {
      // Starts with one gap past the padding, and adds the caption width plus two gaps when
      // mirrored labels are drawn on the right.
      float theRightPad = Padding.Right + ItsSpacing;
      if (ItsDrawRightValueLabelsFlag)
      {
        theRightPad += g.MeasureString(" Received Power (dBm)", Font).Width + ItsSpacing*2;
      }
      return theRightPad;
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected void Initialize()
    {
      // Resolves the style provider from the dependency-injection kernel.
      _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();

      // CreateGraphics serves only for measuring until the first paint; OnPaint replaces it with
      // the paint Graphics.
      ItsViewContext = new ViewContext(CreateGraphics(),
                                       _styleProvider.ItsDisplayColorScheme);
      var textSize = ItsViewContext.ItsGraphics.MeasureString("abc", Font);
      ItsViewContext.ItsLabelHeight = textSize.Height;
      ItsViewContext.ItsLabelWidth = textSize.Width;

      // Double buffering draws each paint off-screen first, which avoids flicker while the whole
      // graph is redrawn.
      DoubleBuffered = true;
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
    }

    /// <summary>
    /// Items the pixels per x value.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <returns></returns>
    protected float ItsPixelsPerXValue(Rectangle rect)
    {
      // Float division, so a zero range gives infinity, or NaN when the width is also 0, rather
      // than an exception.
      return rect.Width/ItsXValueDelta;
    }

    /// <summary>
    /// Items the pixels per y value.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <returns></returns>
    protected float ItsPixelsPerYValue(Rectangle rect)
    {
      // Same rule as the x scale: a 0..0 y range, such as after a null descriptor, yields infinity
      // or NaN.
      return rect.Height/ItsYValueDelta;
    }

    /// <summary>
    /// Raise the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Order matters: the context must hold this paint's Graphics before the rectangle is
      // measured and Draw runs.
      ItsViewContext.ItsGraphics = e.Graphics;
      CalculateGraphRect(ItsViewContext);
      Draw(ItsViewContext);
      base.OnPaint(e);
    }

    /// <summary>
    /// OnResize event handler.
    /// </summary>
    /// <param name="e">Event args.</param>
    protected override void OnResize(EventArgs e)
    {
      // Forces a full repaint, because the rectangle depends on Width and Height.
      this.Invalidate();
      base.OnResize(e);
    }

    /// <summary>
    /// Re-draws the graph.
    /// </summary>
    /// <param name="context">The context.</param>
    protected virtual void ReRenderGraph(ViewContext context)
    {
    }

    /// <summary>
    /// Draws the y axis label.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="label">The label.</param>
    /// <param name="labelHeight">Height of the label.</param>
    /// <param name="color">The color.</param>
    private void DrawYAxisValueLabel(ViewContext context, string label, float labelHeight, Color color)
    {
      // Right-aligns the text against the plot's left edge, one gap away, and centres it
      // vertically on the given y.
      using (var labelBrush = new SolidBrush(color))
      {
        var theSize = context.ItsGraphics.MeasureString(label, Font);
        context.ItsGraphics.DrawString(label,
                                       Font,
                                       labelBrush,
                                       context.ItsRectangle.Left - ItsSpacing - theSize.Width,
                                       labelHeight - theSize.Height/2);
        // The mirrored copy on the right is offset two extra pixels to clear the right ticks,
        // which reach 3 px past the edge.
        if (ItsDrawRightValueLabelsFlag)
        {
          context.ItsGraphics.DrawString(label,
                                         Font,
                                         labelBrush,
                                         context.ItsRectangle.Right + ItsSpacing + 2,
                                         labelHeight - theSize.Height/2);
        }
      }
    }

    /// <summary>
    /// Draws the x grid line.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="gridPen">The grid pen.</param>
    /// <param name="labelXPosition">The label X position.</param>
    private void DrawXGridLine(ViewContext context, Pen gridPen, float labelXPosition)
    {
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;
      // Resets the shared pen to the grid colour and dotted style, since DrawXTicks may have left
      // it solid in the tick colour.
      gridPen.Color = context.ItsColorScheme.ItsGraphGridColor;
      gridPen.DashStyle = DashStyle.Dot;
      // The vertical line runs from one pixel below the top to one pixel past the bottom of the
      // plot.
      context.ItsGraphics.DrawLine(gridPen,
                                   labelXPosition,
                                   context.ItsRectangle.Top + 1,
                                   labelXPosition,
                                   context.ItsRectangle.Bottom + 1);
      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the empty view hint text.
    /// </summary>
    /// <param name="context">The context.</param>
    private void DrawEmptyView(ViewContext context)
    {
      // The hint appears only when the view is flagged empty and the rectangle has a size, centred
      // in the plot at 10 points.
      if (ItsViewIsEmpty && !context.ItsRectangle.IsEmpty)
      {
        var brush = new SolidBrush(context.ItsColorScheme.ItsForeColor);
        var f = new StringFormat
        {
          Alignment = StringAlignment.Center,
          LineAlignment = StringAlignment.Center
        };
        var font = new Font(Font.FontFamily, (float)10);
        context.ItsGraphics.DrawString(ItsDisabledHintMessage,
                                       font,
                                       brush,
                                       context.ItsRectangle,
                                       f);
      }
    }

    /// <summary>
    /// Draws the y grid line.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="labelRectHeight">Height of the label rect.</param>
    private void DrawYGridLine(ViewContext context, float labelRectHeight)
    {
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;
      var graphGridPen = new Pen(context.ItsColorScheme.ItsGraphGridColor)
      {
        DashStyle = DashStyle.Dash
      };
      context.ItsGraphics.DrawLine(graphGridPen,
                                   context.ItsRectangle.Left,
                                   labelRectHeight,
                                   context.ItsRectangle.Right,
                                   labelRectHeight);
      graphGridPen.Dispose();
      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the y ticks.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="labelRectHeight">Height of the label rect.</param>
    private void DrawYTicks(ViewContext context, float labelRectHeight)
    {
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;
      var theCenterTick = new Pen(context.ItsColorScheme.ItsTickColor);

      theCenterTick.DashStyle = DashStyle.Solid;
      // The left tick spans from 3 px outside to 1 px inside the plot, so it crosses the frame
      // line.
      if (ItsDrawLeftTicksFlag)
      {
        context.ItsGraphics.DrawLine(theCenterTick,
                                     context.ItsRectangle.Left - 3,
                                     labelRectHeight,
                                     context.ItsRectangle.Left + 1,
                                     labelRectHeight);
      }
      if (ItsDrawRightTicksFlag)
      {
        // Mirrors the left tick: from 3 px past the right edge back to 1 px inside it.
        context.ItsGraphics.DrawLine(theCenterTick,
                                     context.ItsRectangle.Right + 3,
                                     labelRectHeight,
                                     context.ItsRectangle.Right - 1,
                                     labelRectHeight);
      }
      theCenterTick.Dispose();
      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the y axis unit label.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="unitLabel">The unit label.</param>
    /// <param name="defaultColor">The default color.</param>
    private void DrawYAxisUnitLabel(ViewContext context, string unitLabel, Color defaultColor)
    {
      using (var yAxisLabelUnitBrush = new SolidBrush(defaultColor))
      {
        // Midpoint is offset by half the text's width because the text is rotated 270 degrees and
        // will run upward from this point, which centres it vertically on the plot.
        var theMidPoint = (context.ItsRectangle.Height
                           + context.ItsGraphics.MeasureString(unitLabel, Font).Width)/2 + context.ItsRectangle.Top;
        var theYLocaction = new PointF(Padding.Left, theMidPoint);
        var theMatrix = new Matrix();
        // Rotating 270 degrees about the anchor turns the text so it reads bottom to top at the
        // left padding.
        theMatrix.RotateAt(270, theYLocaction);
        context.ItsGraphics.Transform = theMatrix;
        context.ItsGraphics.DrawString(unitLabel, Font, yAxisLabelUnitBrush, Padding.Left, theMidPoint);
        // A further 90 degrees about the same point completes a full turn, so later drawing is no
        // longer rotated.
        theMatrix.RotateAt(90, theYLocaction);
        context.ItsGraphics.Transform = theMatrix;
      }
    }

    /// <summary>
    /// Draws the x ticks.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="gridPen">The grid pen.</param>
    /// <param name="labelXPosition">The label X position.</param>
    private void DrawXTicks(ViewContext context, Pen gridPen, float labelXPosition)
    {
      var oldSmoothingMode = context.ItsGraphics.SmoothingMode;
      context.ItsGraphics.SmoothingMode = SmoothingMode.None;

      // Switches the shared pen to the tick colour and a solid line, undoing the dotted grid style
      // set just before.
      gridPen.Color = context.ItsColorScheme.ItsTickColor;
      gridPen.DashStyle = DashStyle.Solid;
      // Each tick spans 2 px on either side of the edge, so it straddles the frame.
      if (ItsDrawBottomTicksFlag)
      {
        context.ItsGraphics.DrawLine(gridPen,
                                     labelXPosition,
                                     context.ItsRectangle.Bottom - 2,
                                     labelXPosition,
                                     context.ItsRectangle.Bottom + 2);
      }
      if (ItsDrawTopTicksFlag)
      {
        context.ItsGraphics.DrawLine(gridPen,
                                     labelXPosition,
                                     context.ItsRectangle.Top - 2,
                                     labelXPosition,
                                     context.ItsRectangle.Top + 2);
      }
      context.ItsGraphics.SmoothingMode = oldSmoothingMode;
    }

    /// <summary>
    /// Draws the watermark text.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="watermarkColor">Color of the watermark.</param>
    /// <param name="marks">The marks.</param>
    private void DrawWatermarkText(ViewContext context, Color watermarkColor, IEnumerable<WatermarkTextDefinition> marks)
    {
      using (var pen = new SolidBrush(watermarkColor))
      {
        var baseMultiplier = 0f;
        foreach (var mark in marks)
        {
          // Each mark is measured with its own font size, so marks of different sizes stack by
          // their own heights.
          var font = new Font(Font.FontFamily, mark.ItsFontSize);
          var theMarksSize = context.ItsGraphics.MeasureString(mark.ItsMark, font);
          // Each mark is centred horizontally and vertically, then pushed down by the heights of
          // the marks before it plus 5 each. With a plot height of 400 and marks 20 high, the
          // first mark is drawn at y 190. The second mark is drawn at 25 + 190 = 215.
          var heightBasedOnMultiplier = (baseMultiplier + ((context.ItsRectangle.Height - theMarksSize.Height)/2f));
          context.ItsGraphics.DrawString(mark.ItsMark,
                                         font,
                                         pen,
                                         (context.ItsRectangle.Width - theMarksSize.Width)/2f,
                                         heightBasedOnMultiplier);
          baseMultiplier += theMarksSize.Height + 5;
        }
      }
    }

    /// <summary>
    /// Determines whether [is point in rect] [the specified context].
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="left">The left.</param>
    /// <param name="top">The top.</param>
    /// <returns>
    /// <c>true</c> if [is point in rect] [the specified context]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsPointInRect(ViewContext context, float left, float top)
    {
      // Strict comparisons, so the border itself is outside. Example: Left 50, Right 450 gives
      // false at x 50 and true at x 51.
      if ((left > context.ItsRectangle.Left) && (left < context.ItsRectangle.Right) &&
          (top > context.ItsRectangle.Top) && (top < context.ItsRectangle.Bottom))
      {
        return true;
      }
      return false;
    }

    #endregion
  }
}
