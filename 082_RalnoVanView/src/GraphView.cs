/*
 * A Windows Forms base control that plots a graph inside a padded rectangle, either on screen
 * through OnPaint or onto an off-screen bitmap through DrawCustomGraph. Both paths pass a
 * ViewContext, which holds the Graphics, the colour scheme and the graph rectangle, to the virtual
 * Draw. Subclasses override Draw and combine the protected helpers for background, border, axes
 * with grid lines, ticks and labels, and stroked or filled data lines. Assigning an axis
 * descriptor copies its min and max values, and those values map data to pixels. OnResize clears
 * the cached rectangle so the next paint measures it again, and axis label lists are walked while
 * holding a lock object exposed by AxisDescriptor.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RalnoVan.Diagnostics;
using RalnoVan.Settings;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace RalnoVan.View
{
  public class GraphView : UserControl
  {
    protected const int ItsMaxLabelDigits = 8;

    private AxisDescriptor itsXAxisDescriptor;
    private AxisDescriptor itsYAxisDescriptor;
    private bool itsDisplayInspectorFlag;
    private bool itsDrawBottomTicks;
    private bool itsDrawLeftTicks;
    private bool itsDrawRightTicks;
    private bool itsDrawTopTicks;
    private bool itsDrawXAxisLabels;
    private bool itsDrawYAxisLabels;
    /// <summary>
    /// Two lines of text that DrawBackground prints in the graph area while ItsViewIsEmpty is set.
    /// </summary>
    private string itsEmptyRectangleMessage1;
    private string itsEmptyRectangleMessage2;
    private int itsLeftPad;
    private Logger itsLogger;
    /// <summary>
    /// The value ranges are copied from the axis descriptors when those are assigned, and every
    /// value-to-pixel mapping here reads them.
    /// </summary>
    private float itsMaxXValue;
    private float itsMaxYValue;
    private float itsMinXValue;
    private float itsMinYValue;
    private bool itsRequestXAxisRedraw;
    private bool itsRequestYAxisRedraw;
    private int itsRightPad;
    /// <summary>
    /// The on-screen context; OnPaint replaces its Graphics on each paint, and OnResize resets its
    /// rectangle.
    /// </summary>
    private ViewContext itsViewContext;
    private bool itsViewIsEmpty;

    #region Constructors

    /// <summary>
    /// Runs Initialize, so ItsViewContext exists before the first paint or resize touches it.
    /// </summary>
    protected GraphView()
    {
      Initialize();
    }

    #endregion

    #region Properties

    public bool DisplayInspectorFlag
    {
      get
      {
        return itsDisplayInspectorFlag;
      }
      set
      {
        itsDisplayInspectorFlag = value;
      }
    }

    #endregion

    #region Protected properties

    /// <summary>
    /// Like the other tick and label switches, the setter is protected and the getter private, so
    /// subclasses turn the feature on or off but only this class reads it.
    /// </summary>
    protected bool ItsDrawBottomTicks
    {
      private get
      {
        return itsDrawBottomTicks;
      }
      set
      {
        itsDrawBottomTicks = value;
      }
    }

    protected bool ItsDrawLeftTicks
    {
      private get
      {
        return itsDrawLeftTicks;
      }
      set
      {
        itsDrawLeftTicks = value;
      }
    }

    protected bool ItsDrawRightTicks
    {
      private get
      {
        return itsDrawRightTicks;
      }
      set
      {
        itsDrawRightTicks = value;
      }
    }

    protected bool ItsDrawTopTicks
    {
      private get
      {
        return itsDrawTopTicks;
      }
      set
      {
        itsDrawTopTicks = value;
      }
    }

    protected bool ItsDrawXAxisLabels
    {
      private get
      {
        return itsDrawXAxisLabels;
      }
      set
      {
        itsDrawXAxisLabels = value;
      }
    }

    protected bool ItsDrawYAxisLabels
    {
      private get
      {
        return itsDrawYAxisLabels;
      }
      set
      {
        itsDrawYAxisLabels = value;
      }
    }

    protected string ItsEmptyRectangleMessage1
    {
      private get
      {
        return itsEmptyRectangleMessage1;
      }
      set
      {
        itsEmptyRectangleMessage1 = value;
      }
    }

    protected string ItsEmptyRectangleMessage2
    {
      private get
      {
        return itsEmptyRectangleMessage2;
      }
      set
      {
        itsEmptyRectangleMessage2 = value;
      }
    }

    /// <summary>
    /// CalculateGraphRect overwrites this value every time it measures the on-screen rectangle.
    /// </summary>
    protected int ItsLeftPad
    {
      get
      {
        return itsLeftPad;
      }
      set
      {
        itsLeftPad = value;
      }
    }

    protected Logger ItsLogger
    {
      get
      {
        return itsLogger;
      }
      set
      {
        itsLogger = value;
      }
    }

    protected float ItsMaxXValue
    {
      private get
      {
        return itsMaxXValue;
      }
      set
      {
        itsMaxXValue = value;
      }
    }

    protected float ItsMaxYValue
    {
      get
      {
        return itsMaxYValue;
      }
      set
      {
        itsMaxYValue = value;
      }
    }

    protected float ItsMinXValue
    {
      private get
      {
        return itsMinXValue;
      }
      set
      {
        itsMinXValue = value;
      }
    }

    protected float ItsMinYValue
    {
      get
      {
        return itsMinYValue;
      }
      set
      {
        itsMinYValue = value;
      }
    }

    protected bool ItsRequestXAxisRedraw
    {
      get
      {
        return itsRequestXAxisRedraw;
      }
      set
      {
        itsRequestXAxisRedraw = value;
      }
    }

    protected bool ItsRequestYAxisRedraw
    {
      get
      {
        return itsRequestYAxisRedraw;
      }
      set
      {
        itsRequestYAxisRedraw = value;
      }
    }

    protected int ItsRightPad
    {
      get
      {
        return itsRightPad;
      }
      set
      {
        itsRightPad = value;
      }
    }

    /// <summary>
    /// A fixed 4-pixel gap between the graph rectangle and its labels, also counted twice in each
    /// pad calculation.
    /// </summary>
    protected int ItsSpacing
    {
      get
      {
        return 4;
      }
    }

    protected ViewContext ItsViewContext
    {
      get
      {
        return itsViewContext;
      }
      private set
      {
        itsViewContext = value;
      }
    }

    #endregion

    #region Internal properties

    /// <summary>
    /// When set, DrawBackground draws the two empty-rectangle messages centred in the graph area.
    /// </summary>
    public bool ItsViewIsEmpty
    {
      protected get
      {
        return itsViewIsEmpty;
      }
      set
      {
        itsViewIsEmpty = value;
      }
    }

    public AxisDescriptor ItsXAxisDescriptor
    {
      get
      {
        return itsXAxisDescriptor;
      }
      protected set
      {
        itsXAxisDescriptor = value;
        // A null descriptor gives a 0..0 range, so ItsPixelsPerXValue returns 0 and every X value
        // maps to the rectangle's left edge.
        ItsMinXValue = value != null ? value.ItsMinValue : 0.0f;
        ItsMaxXValue = value != null ? value.ItsMaxValue : 0.0f;
      }
    }

    /// <summary>
    /// The span of the X range; for example, a min of 10 and a max of 60 give 50.
    /// </summary>
    private float ItsXValueDelta
    {
      get
      {
        return ItsMaxXValue - ItsMinXValue;
      }
    }

    protected AxisDescriptor ItsYAxisDescriptor
    {
      get
      {
        return itsYAxisDescriptor;
      }
      set
      {
        itsYAxisDescriptor = value;
        // Same null handling as the X descriptor: a 0..0 range makes ItsPixelsPerYValue return 0.
        ItsMinYValue = value != null ? value.ItsMinValue : 0.0f;
        ItsMaxYValue = value != null ? value.ItsMaxValue : 0.0f;
      }
    }

    protected float ItsYValueDelta
    {
      get
      {
        return ItsMaxYValue - ItsMinYValue;
      }
    }

    #endregion

    /// <summary>
    /// Renders into a new bitmap of the requested size with the given scheme, and leaves the
    /// on-screen ItsViewContext untouched. The rectangle comes from
    /// CalculateGraphRectForCustomGraph, and the label height is measured from the string "1" in
    /// the control's font. The caller receives the bitmap.
    /// </summary>
    public Image DrawCustomGraph(ColorScheme scheme, int width, int height, IEnumerable<WatermarkTextDefinition> marks)
    {
      var bitmap = new Bitmap(width, height);
      var graphics = Graphics.FromImage(bitmap);
      var rectangle = CalculateGraphRectForCustomGraph(graphics, width, height);
      var viewContext = new ViewContext(graphics, scheme, rectangle)
      {
        ItsLabelHeight = graphics.MeasureString("1", Font).Height
      };
      // Both redraw requests are raised before Draw, so an override that checks them repaints both
      // axes for the bitmap.
      ItsRequestYAxisRedraw = true;
      ItsRequestXAxisRedraw = true;
      Draw(viewContext);
      // Watermarks are drawn after Draw, so they lie on top of the plotted content.
      if (marks != null)
        DrawWatermarks(viewContext, scheme.WatermarkColor, marks);
      return bitmap;
    }

    /// <summary>
    /// Tests against the on-screen rectangle, using the strict bounds of IsPointInGraphRect.
    /// </summary>
    public bool IsMouseInGraphRect(MouseEventArgs e)
    {
      return IsPointInGraphRect(ItsViewContext, e.X, e.Y);
    }

    public int MeasureXAxisWidthInPixels(Rectangle rect)
    {
      return rect.Width;
    }

    /// <summary>
    /// OnPaint measures the rectangle only while it is Empty, so this 1000x1000 rectangle stays in
    /// use until the next resize clears it.
    /// </summary>
    public void SetTestRectangle()
    {
      ItsViewContext.ItsRectangle = new Rectangle(0, 0, 1000, 1000);
    }

    /// <summary>
    /// The right edge lands at Width - Padding.Right and the bottom at Height - bottom pad. For
    /// example, Width 400, a left pad of 50 and Padding.Right 5 give x 50 and width 345, so the
    /// right edge is at 395.
    /// </summary>
    protected void CalculateGraphRect(ViewContext context)
    {
      ItsLeftPad = (int) GetLeftPad(context.ItsGraphics);
      var single = GetBottomPad();
      context.ItsRectangle = new Rectangle(ItsLeftPad, Padding.Top, Width - ItsLeftPad - Padding.Right, Height - Padding.Top - (int) single);
    }

    /// <summary>
    /// Uses the same terms as GetLeftPad and GetBottomPad, plus one spacing on the right and top,
    /// and sizes against the given width and height rather than the control's. For example, with
    /// zero padding, an 8pt font and "-1.5" measuring 20 wide, a 400x300 bitmap gives the rectangle
    /// (36, 4, 360, 280).
    /// </summary>
    protected virtual Rectangle CalculateGraphRectForCustomGraph(Graphics g, int width, int height)
    {
      var padding = Padding;
      var num = (int) (padding.Left + Font.SizeInPoints + g.MeasureString("-1.5", Font).Width + ItsSpacing * 2);
      var padding1 = Padding;
      var num1 = padding1.Right + ItsSpacing;
      var padding2 = Padding;
      var num2 = (int) (padding2.Bottom + Font.SizeInPoints + ItsSpacing * 2);
      var num3 = Padding.Top + ItsSpacing;
      var rectangle = new Rectangle(num, num3, width - num - num1, height - num3 - num2);
      return rectangle;
    }

    /// <summary>
    /// Picks a coarser label step when units are packed tighter. Above 3 pixels per unit the step
    /// is 5, above 1.5 it is 10, and otherwise it is 20; for example, 2.0 yields 10.
    /// </summary>
    protected static int CalculateYAxisLabelSpacing(float pixelsPerYAxisUnit)
    {
      var num = 20;
      if (pixelsPerYAxisUnit > 3.0)
      {
        num = 5;
      }
      else if (pixelsPerYAxisUnit > 1.5)
      {
        num = 10;
      }
      return num;
    }

    /// <summary>
    /// Builds length+2 points: the bottom-left corner, the first length points of line, then the
    /// bottom-right corner. The result outlines the area under the curve. line must hold at least
    /// length points. Bottom - 1 is used because Rectangle.Bottom is one past the last row.
    /// </summary>
    protected static PointF[] CloseLine(Rectangle rect, PointF[] line, int length)
    {
      var pointF = new PointF[length + 2];
      pointF[0] = new PointF(rect.Left, rect.Bottom - 1);
      pointF[length + 1] = new PointF(rect.Right, rect.Bottom - 1);
      for (var i = 0; i < length; i++)
        pointF[i + 1] = line[i];
      // Forces the last data point onto the right edge so the outline reaches the corner. With
      // length 3 the result is [bottom-left, p0, p1, p2 moved to Right, bottom-right]. With length
      // 0 this moves the first point, giving two points at the bottom-right.
      pointF[length].X = rect.Right;
      return pointF;
    }

    /// <summary>
    /// Empty hook that OnPaint and DrawCustomGraph both call; subclasses put their drawing here.
    /// </summary>
    protected virtual void Draw(ViewContext context)
    {
    }

    /// <summary>
    /// Order matters: Clear paints the whole surface, then the graph area is filled, then the empty
    /// message is drawn. Drawing the message earlier would let the fill cover it.
    /// </summary>
    protected void DrawBackground(ViewContext context)
    {
      var solidBrush = new SolidBrush(context.ItsColorScheme.GraphBackColor);
      try
      {
        context.ItsGraphics.Clear(context.ItsColorScheme.BackColor);
        context.ItsGraphics.FillRectangle(solidBrush, context.ItsRectangle);
        DrawEmptyRectangleMessage(context);
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    protected void DrawGrid(ViewContext context)
    {
      var pen = new Pen(context.ItsColorScheme.GraphBorderColor);
      try
      {
        // Offsets of -1 and +1 place the border one pixel outside the filled area. DrawRectangle
        // spans width+1 pixels, so the edges sit at Left-1 and Right.
        context.ItsGraphics.DrawRectangle(pen, context.ItsRectangle.Left - 1, context.ItsRectangle.Top - 1, context.ItsRectangle.Width + 1, context.ItsRectangle.Height + 1);
      }
      finally
      {
        if (pen != null)
          pen.Dispose();
      }
    }

    /// <summary>
    /// Strokes consecutive segments of the closed outline. Besides the curve, this draws a drop
    /// from the bottom-left corner to the first point and from the last point down to the
    /// bottom-right corner. The clip is set first so nothing draws outside the graph rectangle.
    /// </summary>
    protected void DrawLineUsingPen(ViewContext context, PointF[] line, int length, Color color)
    {
      var pointFs = CloseLine(context.ItsRectangle, line, length);
      var pen = new Pen(color);
      try
      {
        context.ItsGraphics.SetClip(context.ItsRectangle, CombineMode.Replace);
        for (var i = 0; i < pointFs.Length - 1; i++)
          context.ItsGraphics.DrawLine(pen, pointFs[i], pointFs[i + 1]);
      }
      finally
      {
        if (pen != null)
          pen.Dispose();
      }
    }

    protected void DrawOverlayForLine(ViewContext context, PointF[] line, int length, Color color)
    {
      var pointFs = CloseLine(context.ItsRectangle, line, length);
      var num = length + 2;
      // Type 1 is the GDI+ line point type, so the path is a polygon of straight segments over the
      // closed outline.
      var numArray = new byte[num];
      for (var i = 0; i < num; i++)
        numArray[i] = 1;
      var graphicsPath = new GraphicsPath(pointFs, numArray);
      // Alpha 50 of 255 keeps the fill translucent, so grid lines stay visible under it.
      var solidBrush = new SolidBrush(Color.FromArgb(50, color));
      try
      {
        context.ItsGraphics.FillPath(solidBrush, graphicsPath);
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    /// <summary>
    /// Returns early without a descriptor. With an empty label list only the unit string is drawn,
    /// just below the bottom-left corner. Otherwise each entry maps to x = Left + (center - min) *
    /// pixels per unit. For example, with Left 36, range 0..100 and width 360, center 50 lands at
    /// 36 + 50 * 3.6 = 216.
    /// </summary>
    protected void DrawXAxis(ViewContext context)
    {
      if (ItsXAxisDescriptor == null)
        return;
      var solidBrush = new SolidBrush(context.ItsColorScheme.XAxisColor);
      try
      {
        var pen = new Pen(context.ItsColorScheme.MinorGridColor);
        try
        {
          if (ItsXAxisDescriptor.ItsAxisDescriptorList.Count <= 0)
          {
            context.ItsGraphics.DrawString(ItsXAxisDescriptor.ItsUnitString, Font, solidBrush, context.ItsRectangle.Left, context.ItsRectangle.Bottom + ItsSpacing);
          }
          else
          {
            object itsAxisDescriptorListLock;
            // The lock is held for the whole enumeration so the list is not altered by other code
            // that takes the same lock.
            Monitor.Enter(itsAxisDescriptorListLock = AxisDescriptor.ItsAxisDescriptorListLock);
            try
            {
              using (var enumerator = ItsXAxisDescriptor.ItsAxisDescriptorList.GetEnumerator())
              {
                while (enumerator.MoveNext())
                {
                  var current = enumerator.Current;
                  var rectangle = context.ItsRectangle;
                  var single = rectangle.Left + (current.ItsCenterValue - ItsMinXValue) * ItsPixelsPerXValue(context.ItsRectangle);
                  // The grid and tick helpers each reset the shared pen's colour and dash before
                  // drawing. Their order therefore does not leak style from one to the other.
                  if (ItsXAxisDescriptor.ItsTickMarkControl != TickMarkControl.AllTicksDisabled)
                  {
                    DrawVerticalGridLine(context, pen, single);
                    DrawXAxisTicks(context, pen, single);
                  }
                  if (!ItsDrawXAxisLabels)
                    continue;
                  DrawXAxisLabel(context, current.ItsCenterValue, current.ItsLabelString, solidBrush);
                }
              }
            }
            finally
            {
              Monitor.Exit(itsAxisDescriptorListLock);
            }
          }
        }
        finally
        {
          if (pen != null)
            pen.Dispose();
        }
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    /// <summary>
    /// Maps each entry to y = Bottom - (center - min) * pixels per unit, so larger values sit
    /// higher. Unlike the X axis, the label, grid line and tick are all gated by the tick control.
    /// The unit label is drawn after the lock is released.
    /// </summary>
    protected void DrawYAxis(ViewContext context)
    {
      if (ItsYAxisDescriptor != null)
      {
        // flag never changes here, so every horizontal grid line takes the major, dashed style.
        var flag = true;
        object itsAxisDescriptorListLock;
        Monitor.Enter(itsAxisDescriptorListLock = AxisDescriptor.ItsAxisDescriptorListLock);
        try
        {
          using (var enumerator = ItsYAxisDescriptor.ItsAxisDescriptorList.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              var current = enumerator.Current;
              var rectangle = context.ItsRectangle;
              var bottom = rectangle.Bottom - (current.ItsCenterValue - ItsMinYValue) * ItsPixelsPerYValue(context.ItsRectangle);
              // Skips entries whose y lies within half a label height of the surface top, so their
              // label is not cut off. For example, a label height of 14 skips any y of 7 or less.
              if (bottom <= context.ItsLabelHeight / 2.0)
                continue;
              if (ItsYAxisDescriptor.ItsTickMarkControl != TickMarkControl.AllTicksDisabled)
              {
                DrawYAxisLabel(context, current.ItsLabelString, bottom, current.ItsLabelColor);
                DrawHorizontalGridLine(context, bottom, flag);
                DrawYAxisTicks(context, bottom);
              }
            }
          }
        }
        finally
        {
          Monitor.Exit(itsAxisDescriptorListLock);
        }
        if (ItsDrawYAxisLabels)
          DrawYAxisUnitLabel(context, ItsYAxisDescriptor.ItsUnitString, ItsYAxisDescriptor.ItsDefaultLabelColor);
      }
    }

    /// <summary>
    /// Reserves one line of X labels: bottom padding plus the font size in points plus two
    /// spacings. For example, zero padding and a 9pt font give 17.
    /// </summary>
    protected float GetBottomPad()
    {
      var padding = Padding;
      var single = padding.Bottom + Font.SizeInPoints + ItsSpacing * 2;
      return single;
    }
    /// <summary>
    /// Reserves room for the rotated unit label (font size), a Y label as wide as "-1.5", and two
    /// spacings.
    /// </summary>
    protected float GetLeftPad(Graphics g)
    {
      var padding = Padding;
      return padding.Left + Font.SizeInPoints + g.MeasureString("-1.5", Font).Width + ItsSpacing * 2;
    }

    /// <summary>
    /// Reserves label width on the right only when right ticks are on, because DrawYAxisLabel then
    /// mirrors each label on that side.
    /// </summary>
    protected float GetRightPad(Graphics g)
    {
      if (ItsDrawRightTicks)
      {
        var padding = Padding;
        return padding.Right + g.MeasureString("-1.5", Font).Width + ItsSpacing * 2;
      }
      return Padding.Right;
    }

    /// <summary>
    /// Builds the on-screen context from a Graphics made by CreateGraphics and the display scheme,
    /// then measures "1" to get label height and width. OnPaint later swaps in the paint Graphics.
    /// </summary>
    protected void Initialize()
    {
      ItsViewContext = new ViewContext(CreateGraphics(), ColorSchemes.Instance.ItsDisplayScheme);
      var sizeF = ItsViewContext.ItsGraphics.MeasureString("1", Font);
      ItsViewContext.ItsLabelHeight = sizeF.Height;
      ItsViewContext.ItsLabelWidth = sizeF.Width;
      DoubleBuffered = true;
      BackColor = ColorSchemes.Instance.ItsDisplayScheme.BackColor;
      ItsLogger = new Logger(this);
    }

    /// <summary>
    /// Returns pixels per X unit, or 0 for a zero-width range instead of dividing by zero. For
    /// example, width 360 over the range 0..100 gives 3.6.
    /// </summary>
    protected float ItsPixelsPerXValue(Rectangle rect)
    {
      if (ItsXValueDelta != 0)
        return rect.Width / ItsXValueDelta;
      return 0;
    }

    /// <summary>
    /// Same guard as ItsPixelsPerXValue, applied to the height and the Y range.
    /// </summary>
    protected float ItsPixelsPerYValue(Rectangle rect)
    {
      if (ItsYValueDelta != 0)
        return rect.Height / ItsYValueDelta;
      return 0;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Each paint draws through the event's Graphics, which is the double-buffered surface.
      ItsViewContext.ItsGraphics = e.Graphics;
      // The rectangle is measured only while it is Empty, which OnResize ensures after every size
      // change.
      if (ItsViewContext.ItsRectangle == Rectangle.Empty)
        CalculateGraphRect(ItsViewContext);
      Draw(ItsViewContext);
      base.OnPaint(e);
    }

    protected override void OnResize(EventArgs e)
    {
      // Clearing the rectangle and invalidating make the next OnPaint measure the rectangle again
      // for the new size.
      ItsViewContext.ItsRectangle = Rectangle.Empty;
      Invalidate();
      base.OnResize(e);
    }

    /// <summary>
    /// Empty virtual hook a subclass may override to redraw into the given context.
    /// </summary>
    protected virtual void ReRenderGraph(ViewContext context)
    {
    }

    /// <summary>
    /// Right-aligns the text so it ends one spacing left of the rectangle, vertically centred on y;
    /// text 20 wide with Left 36 starts at x 12. The mirrored copy starts at Right + 6, clear of
    /// the right tick that reaches Right + 3.
    /// </summary>
    private void DrawYAxisLabel(ViewContext viewContext, string text, float num, Color color)
    {
      var solidBrush = new SolidBrush(color);
      try
      {
        var sizeF = viewContext.ItsGraphics.MeasureString(text, Font);
        viewContext.ItsGraphics.DrawString(text, Font, solidBrush, viewContext.ItsRectangle.Left - ItsSpacing - sizeF.Width, num - sizeF.Height / 2);
        if (ItsDrawRightTicks)
          viewContext.ItsGraphics.DrawString(text, Font, solidBrush, viewContext.ItsRectangle.Right + ItsSpacing + 2, num - sizeF.Height / 2);
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    /// <summary>
    /// Mutates the caller's pen to a dotted line in the vertical grid colour, drawn from Top+1 to
    /// Bottom+1.
    /// </summary>
    private static void DrawVerticalGridLine(ViewContext context, Pen pen, float xPositionInPixels)
    {
      pen.Color = context.ItsColorScheme.VerticalGridColor;
      pen.DashStyle = DashStyle.Dot;
      context.ItsGraphics.DrawLine(pen, xPositionInPixels, context.ItsRectangle.Top + 1, xPositionInPixels, context.ItsRectangle.Bottom + 1);
    }

    /// <summary>
    /// Draws nothing unless the view is flagged empty and the rectangle is non-empty. Each message
    /// is centred on half the rectangle's width. Message 1 sits 10 pixels above mid-height and
    /// message 2 10 pixels below. For example, width 360 and a message 100 wide give x 130.
    /// </summary>
    private void DrawEmptyRectangleMessage(ViewContext viewContext)
    {
      if (!ItsViewIsEmpty || viewContext.ItsRectangle.IsEmpty)
        return;
      var solidBrush = new SolidBrush(Color.White);
      var width = viewContext.ItsRectangle.Width / 2f - viewContext.ItsGraphics.MeasureString(ItsEmptyRectangleMessage1, Font).Width / 2;
      var rectangle = viewContext.ItsRectangle;
      var width1 = rectangle.Width / 2f - viewContext.ItsGraphics.MeasureString(ItsEmptyRectangleMessage2, Font).Width / 2;
      var rectangle1 = viewContext.ItsRectangle;
      var single = rectangle1.Height / 2f - 10;
      var rectangle2 = viewContext.ItsRectangle;
      var single1 = rectangle2.Height / 2f + 10;
      viewContext.ItsGraphics.DrawString(ItsEmptyRectangleMessage1, Font, solidBrush, width, single);
      viewContext.ItsGraphics.DrawString(ItsEmptyRectangleMessage2, Font, solidBrush, width1, single1);
    }

    /// <summary>
    /// An on-axis line is dashed in the major colour, any other line dotted in the minor colour.
    /// Either way it spans the rectangle from left to right.
    /// </summary>
    private static void DrawHorizontalGridLine(ViewContext viewContext, float yPositionInPixels, bool yPositionIsOnXAxis)
    {
      var pen = new Pen(viewContext.ItsColorScheme.MinorGridColor);
      pen.Color = yPositionIsOnXAxis ? viewContext.ItsColorScheme.MajorGridColor : viewContext.ItsColorScheme.MinorGridColor;
      pen.DashStyle = yPositionIsOnXAxis ? DashStyle.Dash : DashStyle.Dot;
      var pen1 = pen;
      viewContext.ItsGraphics.DrawLine(pen1, viewContext.ItsRectangle.Left, yPositionInPixels, viewContext.ItsRectangle.Right, yPositionInPixels);
      pen1.Dispose();
    }
    /// <summary>
    /// Each tick is 4 pixels long and crosses its edge by one pixel: Left-3 to Left+1 on the left
    /// and Right-1 to Right+3 on the right, each drawn only when its switch is on.
    /// </summary>
    private void DrawYAxisTicks(ViewContext viewContext, float num)
    {
      var pen = new Pen(viewContext.ItsColorScheme.MinorGridColor);
      pen.Color = viewContext.ItsColorScheme.TickColor;
      pen.DashStyle = DashStyle.Solid;
      var pen1 = pen;
      if (ItsDrawLeftTicks)
        viewContext.ItsGraphics.DrawLine(pen1, viewContext.ItsRectangle.Left - 3, num, viewContext.ItsRectangle.Left + 1, num);
      if (ItsDrawRightTicks)
        viewContext.ItsGraphics.DrawLine(pen1, viewContext.ItsRectangle.Right + 3, num, viewContext.ItsRectangle.Right - 1, num);
      pen1.Dispose();
    }
    /// <summary>
    /// Rotates 270 degrees about a point at Padding.Left, so the text runs upward. After rotation
    /// its measured width becomes its height. The start y = (Height + textWidth) / 2 + Top centres
    /// it on the rectangle; height 280, width 60 and Top 4 give 174, so the text spans 174 to 114
    /// and is centred at 144.
    /// </summary>
    private void DrawYAxisUnitLabel(ViewContext viewContext, string text, Color color)
    {
      var solidBrush = new SolidBrush(color);
      try
      {
        var num = (viewContext.ItsRectangle.Height + viewContext.ItsGraphics.MeasureString(text, Font).Width) / 2 + viewContext.ItsRectangle.Top;
        var pointF = new PointF(Padding.Left, num);
        var matrix = new Matrix();
        matrix.RotateAt(270, pointF);
        viewContext.ItsGraphics.Transform = matrix;
        viewContext.ItsGraphics.DrawString(text, Font, solidBrush, Padding.Left, num);
        // A further 90 degrees about the same point brings the total to 360. This returns the
        // transform to no rotation for later drawing.
        matrix.RotateAt(90, pointF);
        viewContext.ItsGraphics.Transform = matrix;
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    /// <summary>
    /// Ticks are 4 pixels long and straddle the bottom edge, the top edge, or both, in solid tick
    /// colour. The shared pen stays restyled afterwards.
    /// </summary>
    private void DrawXAxisTicks(ViewContext context, Pen pen, float xPositionInPixels)
    {
      pen.Color = context.ItsColorScheme.TickColor;
      pen.DashStyle = DashStyle.Solid;
      if (ItsDrawBottomTicks)
        context.ItsGraphics.DrawLine(pen, xPositionInPixels, context.ItsRectangle.Bottom - 2, xPositionInPixels, context.ItsRectangle.Bottom + 2);
      if (ItsDrawTopTicks)
        context.ItsGraphics.DrawLine(pen, xPositionInPixels, context.ItsRectangle.Top - 2, xPositionInPixels, context.ItsRectangle.Top + 2);
    }

    /// <summary>
    /// Centres each mark horizontally on the rectangle's width, in a font of its own size. Vertical
    /// positions accumulate: each mark's y is the running offset plus (H - h) / 2, and the offset
    /// becomes that y + 5. With H 280, a 40-high mark lands at 120, and a following 20-high mark
    /// lands at 125 + 130 = 255.
    /// </summary>
    private void DrawWatermarks(ViewContext viewContext, Color textColor, IEnumerable<WatermarkTextDefinition> marks)
    {
      var solidBrush = new SolidBrush(textColor);
      try
      {
        var single = 0.0f;
        foreach (var mark in marks)
        {
          var font = new Font(Font.FontFamily, mark.ItsFontSize);
          var sizeF = viewContext.ItsGraphics.MeasureString(mark.ItsMark, font);
          var single1 = single + (viewContext.ItsRectangle.Height - sizeF.Height) / 2;
          viewContext.ItsGraphics.DrawString(mark.ItsMark, font, solidBrush, (viewContext.ItsRectangle.Width - sizeF.Width) / 2, single1);
          single = single1 + 5;
        }
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }

    /// <summary>
    /// Uses the same value-to-pixel mapping as DrawXAxis, then shifts left by half the text width
    /// so the label sits centred under its tick, one spacing below the rectangle.
    /// </summary>
    private void DrawXAxisLabel(ViewContext viewContext, float xValue, string text, SolidBrush brush)
    {
      var rectangle = viewContext.ItsRectangle;
      var bottom = rectangle.Bottom + ItsSpacing;
      var left = viewContext.ItsRectangle.Left + (xValue - ItsMinXValue) * ItsPixelsPerXValue(viewContext.ItsRectangle);
      left -= viewContext.ItsGraphics.MeasureString(text, Font).Width / 2;
      viewContext.ItsGraphics.DrawString(text, Font, brush, left, bottom);
    }

    /// <summary>
    /// Bounds are strict, so a point on any edge of the rectangle counts as outside.
    /// </summary>
    private static bool IsPointInGraphRect(ViewContext viewContext, float num, float rc)
    {
      if (num <= viewContext.ItsRectangle.Left || num >= viewContext.ItsRectangle.Right || (rc <= viewContext.ItsRectangle.Top || rc >= viewContext.ItsRectangle.Bottom))
        return false;
      return true;
    }
  }
}
