/*
 * A WinForms user control that plots one or more series as step lines over a sliding time window
 * that ends at the newest timestamp received. Lines are kept in a list sorted by identifier. Each
 * line owns its own point list and its own lock, and adding a point can move the graph's head time
 * forward. On each paint, the control works out a plot rectangle from the label sizes. It then
 * draws the background, the magnitude ticks, optional minute ticks, the unselected lines and
 * finally the selected lines with a translucent band, clipping the lines to the plot area. With
 * AutoExpand on, drawing a line can widen the magnitude range used by later paints. Report images
 * reuse the same drawing path on a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RalnoVan.View;
using log4net;

namespace RalnoVan.View
{
	// control for creating a graph of values over time
	public sealed class TimeCourseGraph : UserControl
	{
		// timecourse data structure
		public struct TimeCoursePoint
		{
			private float magnitude;
			public float MyMagnitude
			{
				get { return magnitude; }
				set { magnitude = value; }
			}
		
			private DateTime timestamp;
			public DateTime MyTimestamp
			{
				get { return timestamp; }
				set { timestamp = value; }
			}
		}

		/// <summary>
		/// One series in the graph. It keeps a reference to the owning graph so it can repaint it
		/// and advance its head time, so the owner must be set before any flag setter, Clear or
		/// AddPoint is used.
		/// </summary>
		public sealed class TimeCourseLine
		{
			private TimeCourseGraph owner;
			private TimeCourseGraph Owner
			{
				get { return owner; }
				set { owner = value; }
			}

			private string name;
			public string MyName
			{
				get { return name; }
				set { name = value; }
			}

			/// <summary>
			/// New lines start hidden, so a line added with AddLine is not drawn until this flag is
			/// set to true.
			/// </summary>
			private bool visibleFlag = false;
			public bool MyVisibleFlag
			{
				get { return visibleFlag; }
				set
				{
					if (visibleFlag != value)
					{
						visibleFlag = value;
						// Invalidate only queues a repaint, and it is skipped when the value does
						// not change.
						owner.Invalidate();
					}
				}
			}
		
			/// <summary>
			/// Taken by Clear, AddPoint and GetPointsInView around their use of the point list.
			/// </summary>
			private readonly object pointsLock = new object();
			private List<TimeCoursePoint> pointsList = new List<TimeCoursePoint>();
			public List<TimeCoursePoint> MyPointsList
			{
				get { return pointsList; }
				set { pointsList = value; }
			}

			private Color color = Color.Green;
			public Color MyColor
			{
				get { return color; }
				set { color = value; }
			}

			private bool selected = false;
			public bool MySelectedFlag
			{
				set
				{
					if (selected != value)
					{
						selected = value;
						// Refresh repaints at once, unlike the queued Invalidate used by the
						// visible flag.
						owner.Refresh();
					}
				}
				get
				{
					return selected;
				}
			}

			private bool stripeDashedFlag = false;
			public bool MyStripeDashedFlag
			{
				get { return stripeDashedFlag; }
				set { stripeDashedFlag = value; }
			}

			private long id;
			private long Id
			{
				get { return id; }
				set { id = value; }
			}

			public TimeCourseLine(TimeCourseGraph owner, long id, Color color)
			{
				Owner = owner;
				Id = id;
				MyColor = color;
			}

			public void Clear()
			{
				lock (pointsLock)
				{
					MyPointsList.Clear();
				}
				// The repaint happens after the lock is released. The head time is not reset, so
				// the window stays where it was.
				owner.Refresh();
			}

			public void AddPoint(float magnitude, DateTime time)
			{
				TimeCoursePoint nextPoint = new TimeCoursePoint();
				nextPoint.MyMagnitude = magnitude;
				nextPoint.MyTimestamp = time;

				// Head time only moves forward. With the head at 12:00:05, a point stamped
				// 12:00:03 is still stored but leaves the head at 12:00:05. Points are never
				// trimmed except by Clear, so the list keeps growing.
				if (nextPoint.MyTimestamp > Owner.MyHeadTime)
					Owner.MyHeadTime = nextPoint.MyTimestamp;

				lock (pointsLock)
				{
					MyPointsList.Add(nextPoint);
				}
			}

			/// <summary>
			/// Both bounds are inclusive. The method scans every stored point and returns a new
			/// list, so the caller can iterate the result without holding pointsLock.
			/// </summary>
			public List<TimeCoursePoint> GetPointsInView(DateTime minTime, DateTime maxTime)
			{
				List<TimeCoursePoint> inViewList = new List<TimeCoursePoint>();

				lock (pointsLock)
				{
					foreach (TimeCoursePoint tcp in MyPointsList)
					{
						if ((tcp.MyTimestamp >= minTime) && (tcp.MyTimestamp <= maxTime))
							inViewList.Add(tcp);
					}
				}

				return inViewList;
			}
		}

		/// <summary>
		/// Sorted by identifier, so lines are drawn in ascending key order and a later key paints
		/// over an earlier one within the same pass.
		/// </summary>
		private SortedList<long, TimeCourseGraph.TimeCourseLine> myLines;
		public SortedList<long, TimeCourseGraph.TimeCourseLine> MyLines
		{
			get { return myLines; }
			set { myLines = value; }
		}
		/// <summary>
		/// Held by AddLine, RemoveLine, ClearLines, ClearLinePoints and DrawLines around their use
		/// of MyLines.
		/// </summary>
		public object MyLineLock = new object();

		/// <summary>
		/// Created on first use, and log4net is configured from the application's XML configuration
		/// at that moment.
		/// </summary>
		private static log4net.ILog log;
		private static log4net.ILog Log
		{
			get
			{
				if (log == null)
				{
					log4net.Config.XmlConfigurator.Configure();
					log = LogManager.GetLogger("TimeCourseGraph");
				}
				return log;
			}
		}

		private bool showLabels = false; // whether or not to show labels for the axes
		public bool MyShowLabelsFlag
		{
			get { return showLabels; }
			set
			{
				if (showLabels != value)
				{
					this.showLabels = value;
					Invalidate();
				}
			}
		}

		private bool showMinuteLines = false; // whether or not to show minute lines
		public bool MyShowMinuteLinesFlag
		{
			get { return showMinuteLines; }
			set
			{
				if (showMinuteLines != value)
				{
					showMinuteLines = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Also sets pixels per second in DrawLines and the tick spacing in DrawXAxis.
		/// </summary>
		private TimeSpan timespan = TimeSpan.FromSeconds(10); // width of x-axis
		public TimeSpan MyTimeSpan
		{
			get { return timespan; }
			set
			{
				timespan = value;
				Invalidate();
			}
		}

		private string unitLabel;
		[System.ComponentModel.Description("label to indentify y-axis units")]
		public string MyUnitLabel
		{
			get { return unitLabel; }
			set
			{
				unitLabel = value;
				Invalidate();
			}
		}

		[System.ComponentModel.Description("Determines whether this view will automatically scale its contents to fit the control.")]
		[System.ComponentModel.Category("Behavior")]
		public bool AutoExpand { get; set; }

		/// <summary>
		/// Together with magMin, this sets the vertical scale: pixels per unit is the rectangle
		/// height divided by (max - min).
		/// </summary>
		private float magMax; // maximum magnitude of this graph
		[System.ComponentModel.Description("maximum magnitude of the graph data")]
		public float MyMaxMagnitude
		{
			get { return magMax; }
			set { magMax = value; }
		}

		private float magMin; // minimum magnitude of this graph
		[System.ComponentModel.Description("minimum magnitude of the graph data")]
		public float MyMinMagnitude
		{
			get { return magMin; }
			set { magMin = value; }
		}
		
		private uint _myLineWidth;
		[System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Width of the drawn lines")]
        public uint MyLineWidth
        {
            get { return _myLineWidth; }
            set { _myLineWidth = value; }
        }

		/// <summary>
		/// DrawTransitionLine uses this width for the solid runs of every line, whether or not the
		/// line is selected.
		/// </summary>
		private uint _mySelectedWidth;
		[System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Width of the drawn lines when they have been selected")]
        public uint MySelectedWidth
        {
            get { return _mySelectedWidth; }
            set { _mySelectedWidth = value; }
        }

		/// <summary>
		/// Hides the base property only to add a repaint. The plot geometry itself is computed from
		/// Padding.
		/// </summary>
		[System.ComponentModel.Category("Layout")]
		[System.ComponentModel.Description("Margin")]
        public new System.Windows.Forms.Padding Margin
		{
			get { return base.Margin; }
			set
			{
				base.Margin = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Alpha (0 to 255) of the translucent band drawn under selected lines. InitializeComponent
		/// sets it to 50.
		/// </summary>
		private int feedAlpha;
		private int FeedAlpha
		{
			get
			{
				return feedAlpha;
			}
			set
			{
				feedAlpha = value;
			}
		}

		/// <summary>
		/// Band half-height in pixels. A value of 3 draws the line at vertical offsets -3 through
		/// +3, which is seven passes.
		/// </summary>
		private int feedWidth;
		private int FeedWidth
		{
			get { return feedWidth; }
			set { feedWidth = value; }
		}

		private System.ComponentModel.IContainer components;
		private System.ComponentModel.IContainer Components
		{
			get { return components; }
			set { components = value; }
		}

		/// <summary>
		/// MinValue means no point has arrived yet, and DrawXAxis draws nothing while it holds.
		/// </summary>
		private DateTime myHeadTime = DateTime.MinValue; // time marking most recent readable datum
		public DateTime MyHeadTime
		{
			get { return myHeadTime; }
			set { myHeadTime = value; }
		}

		/// <summary>
		/// When true, lines are drawn with antialiased (HighQuality) smoothing.
		/// </summary>
		private bool highQualityFlag = true;
		public bool MyHighQualityFlag
		{
			get { return highQualityFlag; }
			set
			{
				if (highQualityFlag != value)
				{
					highQualityFlag = value;
					Invalidate();
				}
			}
		}

		public TimeCourseGraph()
		{
			// MyLines must exist before anything can call AddLine or paint.
			MyLines = new SortedList<long, TimeCourseLine>();
			InitializeComponent();
			SetupStyles();
		}

		/// <summary>
		/// Returns null for an unknown key instead of throwing. The check and the lookup are
		/// separate steps taken without MyLineLock, so a removal in between shows up as
		/// KeyNotFoundException, which is logged and yields null.
		/// </summary>
		public TimeCourseGraph.TimeCourseLine this[long key]
		{
			get
			{
				TimeCourseLine line = null;
				if (MyLines.ContainsKey(key))
				{
					try
					{
						line = MyLines[key];
					}
					catch (KeyNotFoundException knfe)
					{
						Log.Warn(knfe.ToString());
					}
				}
				return line;
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Components != null)
                {
                    Components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Returns false when the identifier is already present. Only the identifier is checked,
		/// and the name may repeat. The catch also reports a duplicate key that reaches Add as
		/// false. No repaint is triggered.
		/// </summary>
		public bool AddLine(long identifier, Color color, string name)
		{
			bool added = false; // whether this identifier/name combination was unique
			lock (MyLineLock)
			{
				if (!MyLines.ContainsKey(identifier))
				{
					TimeCourseLine tcl = new TimeCourseLine(this, identifier, color);
					tcl.MyName = name;
					try
					{
						MyLines.Add(identifier, tcl);
						added = true;
					}
					catch (ArgumentException)
					{
						added = false;
					}
				}
			}
			return added;
		}

		/// <summary>
		/// Removes the lines themselves, not just their points.
		/// </summary>
		public void Clear()
		{
			ClearLines();
		}

		/// <summary>
		/// Empties every line's points but keeps the lines, the head time and the magnitude range,
		/// and does not repaint.
		/// </summary>
		public void ClearLinePoints()
		{
			lock (MyLineLock)
			{
				foreach (KeyValuePair<long, TimeCourseLine> kvp in MyLines)
				{
					kvp.Value.MyPointsList.Clear();
				}
			}
		}

		/// <summary>
		/// Head time and magnitude range are left as they were.
		/// </summary>
		public void ClearLines()
		{
			lock (MyLineLock)
			{
				if (MyLines != null)
				{
					MyLines.Clear();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Sets an inverted range so that the next AutoExpand pass takes both limits from the data.
		/// A line spanning 2..12 yields 13 and 1 in DrawLine, which AdjustToNewMagnitude widens to
		/// a range of 0..14.
		/// </summary>
		public void ClearMaxAndMinMagnitudes()
		{
			MyMaxMagnitude = float.MinValue; // maximum magnitude of this graph
			MyMinMagnitude = float.MaxValue; // minimum magnitude of this graph
		}

		/// <summary>
		/// Draws with the given scheme into a new bitmap of the requested size, using this
		/// control's Font, Padding, window and lines. The caller receives the bitmap. With
		/// AutoExpand on, this drawing can also change the magnitude range.
		/// </summary>
		public Image GetReportImage(ColorScheme scheme, int width, int height)
		{
			// setup image and its dimensions
			Bitmap image = new Bitmap(width, height);
			Graphics graphics = Graphics.FromImage(image);
			graphics.Clear(scheme.BackColor);
			Rectangle myGraph = GetMyRectangle(graphics, width, height);


			// draw the contents of the graph
			DrawGraph(graphics, myGraph, scheme);

			return image;
		}

		/// <summary>
		/// Returns false for an unknown identifier. It does not repaint.
		/// </summary>
		public bool RemoveLine(long identifier)
		{
			bool removed = false;

			lock (MyLineLock)
			{
				removed = MyLines.Remove(identifier);
			}
			return removed;
		}

		/// <summary>
		/// The screen always uses the display scheme from the shared ColorSchemes instance.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle myRect = GetMyRectangle(e.Graphics, Width, Height);
			DrawGraph(e.Graphics, myRect, ColorSchemes.Instance.ItsDisplayScheme);
		}

		/// <summary>
		/// Left margin = padding + rotated unit-label height + 4 + the wider of the max/min labels
		/// + 4, and the bottom reserves room for one time label. With padding 5, a label height of
		/// 13 and a widest label of 20 on a 400x300 area: left is 46, bottom is 22, and the
		/// rectangle is (46, 5, 334, 273). The right inset is four times Padding.Right.
		/// </summary>
		private Rectangle GetMyRectangle(Graphics machine, int width, int height)
		{
			// maximum magnitude label of y-axis
			float left = Padding.Left +
				(int)machine.MeasureString(MyUnitLabel, this.Font).Height + 4 +
				Math.Max(machine.MeasureString(MyMaxMagnitude.ToString(), this.Font).Width,
					machine.MeasureString(MyMinMagnitude.ToString(), this.Font).Width) +
				4;
			float bottom = Padding.Bottom +
				4 + machine.MeasureString(DateTime.Now.ToShortTimeString(), this.Font).Height;
			Rectangle rect = new Rectangle((int)left, Padding.Top, width - (int)left - (4 * Padding.Right), height - Padding.Top - (int)bottom);
			return rect;
		}

		// methods for auto scale
		private void AdjustToNewMagnitude(float magnitudeHigh, float magnitudeLow)
		{
			if (!AutoExpand)
				return;

			if (magnitudeHigh > MyMaxMagnitude)
			{
				MyMaxMagnitude = magnitudeHigh + 1;
			}

			if (magnitudeLow < MyMinMagnitude)
			{
				MyMinMagnitude = magnitudeLow - 1;
			}
		}

		/// <summary>
		/// The caller's smoothing mode is saved and restored afterwards. The background goes first
		/// because it clears the whole surface. The axes are drawn before clipping so their labels
		/// can sit outside the plot. Selected lines are drawn last so they end up on top.
		/// </summary>
		private void DrawGraph(Graphics graphics, Rectangle rect, ColorScheme scheme)
		{
			System.Drawing.Drawing2D.SmoothingMode sMode = graphics.SmoothingMode;

			graphics.SmoothingMode = MyHighQualityFlag ? System.Drawing.Drawing2D.SmoothingMode.HighQuality : System.Drawing.Drawing2D.SmoothingMode.Default;

			// draw the backing of the myGraph
			FillGraphBack(ref graphics, rect, scheme);
			using (Pen pen = new Pen(scheme.GraphBorderColor))
			{
				graphics.DrawRectangle(pen, rect);
			}

			// draw the vertical axis
			DrawYAxis(ref graphics, rect, scheme);

			// draw the time axis
			if (MyShowMinuteLinesFlag)
				DrawXAxis(ref graphics, rect, scheme);

			// clip drawing to the graph area
			if (rect != Rectangle.Empty)
			{
				// Clipping keeps lines whose points fall outside the magnitude range from spilling
				// over the axis labels.
				graphics.SetClip(rect, System.Drawing.Drawing2D.CombineMode.Replace);
			}

			DrawGraphLines(ref graphics, rect);
			DrawSelectedLines(ref graphics, rect);

			graphics.ResetClip();

			graphics.SmoothingMode = sMode;
		}

		/// <summary>
		/// Draws a short 3-pixel tick just left of the plot. The pen's starting grid color is
		/// replaced by TickColor.
		/// </summary>
		private static void DrawMinorVerticalAxisTickMarks(Graphics machine, Rectangle rect, ColorScheme scheme, float magPix)
		{
			Pen minorPen = new Pen(scheme.MinorGridColor);
			minorPen.Color = scheme.TickColor;
			minorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			machine.DrawLine(minorPen, rect.Left - 3, magPix, rect.Left, magPix);
		}

		private void DrawMajorVerticalAxis(Graphics machine, Rectangle rect, ColorScheme scheme, float pixel, int magnitude)
		{
			// draw label axis
			SolidBrush textBrush = new SolidBrush(scheme.YAxisColor);
			// The label is right-aligned 4 pixels left of the plot, mirrored 8 pixels right of it,
			// and both copies are raised 7 pixels from the tick's y.
			float xPos = rect.Left - 4 - machine.MeasureString(magnitude.ToString(), this.Font).Width;
			machine.DrawString(magnitude.ToString(), this.Font, textBrush, xPos, pixel - 7);
			machine.DrawString(magnitude.ToString(), this.Font, textBrush, rect.Right + 8, pixel - 7);
		}

		private static void FillGraphBack(ref Graphics machine, Rectangle rect, ColorScheme scheme)
		{
			// draw the backing of the myGraph
			using (SolidBrush brush = new SolidBrush(scheme.GraphBackColor))
			{
				// The whole surface is cleared to BackColor first, then only the plot rectangle
				// gets GraphBackColor.
				machine.Clear(scheme.BackColor);
				machine.FillRectangle(brush, rect);
			}
		}

		/// <summary>
		/// DrawLine reads the line's own color, so the color is swapped for a translucent copy
		/// during the band passes and then restored. Each pass also runs AdjustToNewMagnitude.
		/// </summary>
		private void DrawSelectedLine(Graphics machine, Rectangle rect, float horiCf, float vertiCf, TimeCourseLine tcl)
		{
			Color originalColor = tcl.MyColor;
			tcl.MyColor = Color.FromArgb(FeedAlpha, originalColor);
			for (int i = 0 - FeedWidth; i <= FeedWidth; i++)
			{
				DrawLine(machine, rect, horiCf, vertiCf, tcl, 0, i);
			}
			tcl.MyColor = originalColor;
		}

		/// <summary>
		/// Dotted grid line spanning the full plot width at the tick's y.
		/// </summary>
		private static void DrawMinorHorizontalAxisTickMarks(Graphics machine, Rectangle rect, ColorScheme scheme, float pixel)
		{
			Pen minorPen = new Pen(scheme.MinorGridColor);
			minorPen.Color = scheme.MinorGridColor;
			minorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			machine.DrawLine(minorPen, rect.Left, pixel, rect.Right, pixel);
		}

		private void DrawGraphLine(Graphics machine, Rectangle rect, float horiCf, float vertiCf, TimeCourseLine tcl)
		{
			DrawLine(machine, rect, horiCf, vertiCf, tcl, 0, 0);
		}

		/// <summary>
		/// Maps x = Left + seconds since window start × pixels per second, and y = Bottom −
		/// (magnitude − min) × pixels per unit. With a 10 s window, Left 46 and width 334 (33.4
		/// px/s), a point 5 s into the window lands at x = 213. With a range of 0..14 and height
		/// 273 (19.5 px/unit, Bottom 278), a magnitude of 12 lands at y = 44.
		/// </summary>
		private void DrawLine(Graphics machine, Rectangle rect, float horiCf, float vertiCf, TimeCourseLine tcl, float xOffset, float yOffset)
		{
			float y0 = 0.0f, x0 = 0.0f;
			TimeSpan t0;
			List<TimeCoursePoint> drawPoints = tcl.GetPointsInView(MyHeadTime - MyTimeSpan, MyHeadTime);
			float magnitudeMax = float.MinValue;
			float magnitudeMin = float.MaxValue;

			foreach (TimeCoursePoint tcp in drawPoints)
			{
				t0 = tcp.MyTimestamp - (MyHeadTime - MyTimeSpan);
				float x1 = rect.Left + (float)t0.TotalSeconds * horiCf + xOffset;
				float y1 = rect.Bottom - (tcp.MyMagnitude - MyMinMagnitude) * vertiCf + yOffset;

				// update the maxima
				if (tcp.MyMagnitude > magnitudeMax)
					magnitudeMax = tcp.MyMagnitude + 1;
				if (tcp.MyMagnitude < magnitudeMin)
					magnitudeMin = tcp.MyMagnitude - 1;

				// Zero magnitudes are left out of the drawn path, although they still count toward
				// the extremes above. The y0 > 0 check leaves the first kept point as a start with
				// no segment. The strict x0 < x1 check means points that go back in time or share
				// a pixel column draw nothing, since the list is in insertion order.
				if (tcp.MyMagnitude != 0)
				{
					if ((y0 > 0) && (x0 < x1))
						DrawTransitionLine(machine, x0, y0, x1, y1, tcl.MyColor);
					x0 = x1;
					y0 = y1;
				}
			}
			AdjustToNewMagnitude(magnitudeMax, magnitudeMin);
		}

		/// <summary>
		/// Draws a step: a thin dotted vertical from the previous level to the new one at the
		/// previous x, then a solid run at the new level up to the new x.
		/// </summary>
		private void DrawTransitionLine(Graphics machine, float x0, float y0, float x1, float y1, Color color)
		{
			Pen pen = new Pen(color);
			uint width = MySelectedWidth;

			// dotted step from the previous level to the new one
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			pen.Width = 1;
			machine.DrawLine(pen, x0, y0, x0, y1);

			// solid run at the new level
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			pen.Width = width;
			machine.DrawLine(pen, x0, y1, x1, y1);
			pen.Dispose();
		}

		private void DrawGraphLines(ref Graphics machine, Rectangle rect){
			DrawLines(ref machine, rect, false);
		}

		private void DrawSelectedLines(ref Graphics machine, Rectangle rect){
			DrawLines(ref machine, rect, true);
		}

		/// <summary>
		/// Scale factors are computed once per pass. Only visible lines whose selection state
		/// matches the pass are drawn, and a selected line gets its band before its own line.
		/// </summary>
		private void DrawLines(ref Graphics machine, Rectangle rect, bool selected){
			lock (MyLineLock)
			{
				float magPix = rect.Height / (MyMaxMagnitude - MyMinMagnitude);
				float timePix = rect.Width / (float)MyTimeSpan.TotalSeconds;

				for (int i = 0; i < MyLines.Count; i++)
				{
					TimeCourseLine thisTcl;
					if (MyLines.TryGetValue(MyLines.Keys[i], out thisTcl))
					{
						if (thisTcl != null)
						{
							if (thisTcl.MyVisibleFlag)
							{
								if (thisTcl.MySelectedFlag == selected)
								{
									if (thisTcl.MySelectedFlag) // draw a translucent band under the selected lines
									{
										DrawSelectedLine(machine, rect, timePix, magPix, thisTcl);
									}
									DrawGraphLine(machine, rect, timePix, magPix, thisTcl);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tick spacing comes from the density, and counting starts at min + |max mod spacing|,
		/// truncated to an integer. Ticks stop a third of a spacing below the max. For a range of
		/// 0..14 with spacing 3: start 2, limit 13, ticks at 2, 5, 8 and 11.
		/// </summary>
		private void DrawYAxis(ref Graphics machine, Rectangle rect, ColorScheme scheme)
		{
			DrawUnitLabel(machine, rect, scheme);
			int tickMarks = GetVerticalTickMarkDensity(rect);
			float magMax = MyMaxMagnitude - tickMarks / 3f;
			int lineY = (int)(MyMinMagnitude + Math.Abs(MyMaxMagnitude % tickMarks));

			while (lineY < magMax)
			{
				DrawHorizontalAxisTickMark(machine, rect, scheme, rect.Height / (MyMaxMagnitude - MyMinMagnitude), lineY);
				lineY += tickMarks;
			}
		}

		private void DrawHorizontalAxisTickMark(Graphics machine, Rectangle rect, ColorScheme scheme, float magPix, int magnitude)
		{
			// Uses the same magnitude-to-y mapping as DrawLine, so the ticks line up with the
			// plotted values.
			float pixel = rect.Bottom - (magnitude - MyMinMagnitude) * magPix;
			DrawMajorVerticalAxis(machine, rect, scheme, pixel, magnitude);
			DrawMinorHorizontalAxisTickMarks(machine, rect, scheme, pixel);
			DrawMinorVerticalAxisTickMarks(machine, rect, scheme, pixel);
		}

		private void DrawUnitLabel(Graphics machine, Rectangle rect, ColorScheme scheme)
		{
			SolidBrush txtBrush = new SolidBrush(scheme.YAxisColor);

			// draw units
			float txtX = this.Padding.Left;
			// Centers the rotated label vertically on the plot: half the plot height plus half the
			// label's length plus the top padding.
			float txtY = rect.Height / 2f + (machine.MeasureString(MyUnitLabel, this.Font).Width) / 2 + Padding.Top;
			PointF pt = new PointF(txtX, txtY);
			System.Drawing.Drawing2D.Matrix myMatrix = new System.Drawing.Drawing2D.Matrix();
			// A 270-degree turn about the text origin makes the label read bottom to top.
			myMatrix.RotateAt(270, pt);
			machine.Transform = myMatrix;
			machine.DrawString(MyUnitLabel, this.Font, txtBrush, txtX, txtY);
			// Adding 90 degrees about the same point completes a full turn, so later drawing is
			// not rotated.
			myMatrix.RotateAt(90, pt);
			machine.Transform = myMatrix;
		}

		/// <summary>
		/// Chooses a unit step from pixels per unit: above 6 gives 3, above 3 gives 5, above 1.5
		/// gives 10, otherwise 20. A 273-pixel height over a range of 14 is 19.5, giving 3.
		/// </summary>
		private int GetVerticalTickMarkDensity(Rectangle rect)
		{
			int tickMarks = 20;
			float magPix = rect.Height / (MyMaxMagnitude - MyMinMagnitude);
			if (magPix > 6)
			{
				tickMarks = 3;
			}
			else if (magPix > 3)
			{
				tickMarks = 5;
			}
			else if (magPix > 1.5)
			{
				tickMarks = 10;
			}

			return tickMarks;
		}

		private void DrawXAxis(ref Graphics machine, Rectangle rect, ColorScheme scheme)
		{
			if (MyHeadTime.Equals(DateTime.MinValue))
				return;

			Pen tickpen = new Pen(scheme.TickColor);
			SolidBrush textBrush = new SolidBrush(scheme.XAxisColor);
			string label;
			SizeF labelSize;
			DateTime tBase;
			float tMin;

			// get tick mark spacing in minutes
			float minPerTick;
			// Windows up to 10 minutes tick every minute, up to 50 every 5, up to 100 every 10,
			// and longer windows every 30. tBase is the head time with its minutes rounded down to
			// that step, keeping its seconds.
			if (MyTimeSpan.TotalMinutes <= 10)
			{
				minPerTick = 1;
				tBase = MyHeadTime;
			}
			else if (MyTimeSpan.TotalMinutes <= 50)
			{
				minPerTick = 5;
				tBase = MyHeadTime.AddMinutes(-(MyHeadTime.Minute % 5));
			}
			else if (MyTimeSpan.TotalMinutes <= 100)
			{
				minPerTick = 10;
				tBase = MyHeadTime.AddMinutes(-(MyHeadTime.Minute % 10));
			}
			else
			{
				minPerTick = 30;
				tBase = MyHeadTime.AddMinutes(-(MyHeadTime.Minute % 30));
			}

			// calculate pixels per tick & time of the first tick
			// pixels per minute * minposrtick
			float tickbp = rect.Width / (float)MyTimeSpan.TotalMinutes * minPerTick;
			// For a 20-minute window with the head at 12:37:20: the step is 5, tBase is 12:35:20,
			// and the window starts at 12:17:20. That gives (2×60 + 20)/5 = 28 and 60 − 28 = 32.
			// With width 334, tickbp is 83.5, so tMin = 46 + 32×83.5/60 ≈ 90.5.
			tMin = rect.Left + ((60 - (((MyHeadTime.Subtract(tBase)).Minutes * 60) + (MyHeadTime - MyTimeSpan).Second) / minPerTick) * tickbp) / 60;

			// draw each tick
			int x = 0;
			float y = rect.Bottom;
			// (20 + 1)/5 truncates to 4 ticks in the example above. Ticks within 10 pixels of
			// either edge are skipped.
			while (x < (int)((MyTimeSpan.TotalMinutes + 1) / minPerTick))
			{
				int pix = (int)(tMin + x * tickbp);
				if (pix > rect.Left + 10 && pix < rect.Right - 10)
				{
					machine.DrawLine(tickpen, pix, y, pix, y + 3);

					// make the text
					label = (tBase - MyTimeSpan).AddMinutes((x + 1) * minPerTick).ToShortTimeString().Replace("AM", "").Replace("PM", "").Trim();
					
					labelSize = machine.MeasureString(label, this.Font);
					
					machine.DrawString(label, this.Font, textBrush, pix - labelSize.Width / 2, y + 4);
				}
				
				x += 1;
			}
		}

		/// <summary>
		/// Sets the band parameters: seven passes at alpha 50.
		/// </summary>
		private void InitializeComponent()
        {
            Components = new System.ComponentModel.Container();
            FeedWidth = 3;
            FeedAlpha = 50;
        }

        /// <summary>
        /// All painting happens in OnPaint through a double buffer. ResizeRedraw repaints the whole
        /// control on resize because the plot geometry depends on its size.
        /// </summary>
        private void SetupStyles()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			DoubleBuffered = true;
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
	}
}
