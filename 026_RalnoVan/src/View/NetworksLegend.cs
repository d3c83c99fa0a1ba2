/*
 * Builds a legend strip for the time-course graph. It lists each visible TimeCourseLine as a short
 * coloured line plus its name, and marks the hovered line as selected. DrawMe serves both
 * on-screen painting and report bitmaps. It sizes the control to the widest name, and after a new
 * list is assigned it rebuilds one hit rectangle per visible row. Mouse moves map the pointer to a
 * row through those rectangles. RollOverMark and RollOff then move MySelectedFlag between lines,
 * so only the row under the pointer stays flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using RalnoVan.Diagnostics;
using static RalnoVan.View.TimeCourseGraph;

namespace RalnoVan.View
{
	public sealed class NetworksLegend : UserControl
	{
	    /// <summary>
	    /// Right end x of each colour sample line and, through PrefixPixelCount, the left offset of
	    /// the name text.
	    /// </summary>
	    private const int boxWidth = 10;
        private static ILog _log;
        /// <summary>
        /// Index of the hovered row among visible lines, or -1 when no row is hovered.
        /// </summary>
        private int _idxRollOver;
        /// <summary>
        /// One rectangle per visible row, in the same order as the visible lines, so a hit index
        /// can be fed to ElementAtOrDefault on the visible list.
        /// </summary>
        private Rectangle[] _hitTestRects;
        private IEnumerable<TimeCourseLine> _timeCourseLines;
        /// <summary>
        /// Set when a new list is assigned so that the next DrawMe reallocates _hitTestRects to the
        /// new visible count.
        /// </summary>
        private bool _lineNeedsRepainting;
        /// <summary>
        /// Line whose MySelectedFlag this control set to true, kept so the flag can be cleared when
        /// the pointer moves away.
        /// </summary>
        private TimeCourseLine _activeTimeCourseLine;
        private IContainer components;

		public NetworksLegend()
        {
            InitializeComponent();
            MyNetworkDataList = new List<TimeCourseLine>();
			// Double buffering plus painting only in WM_PAINT avoids flicker, since every paint
			// clears and redraws the whole legend.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
			_idxRollOver = -1;
		}

	    private int PrefixPixelCount
	    {
	        get { return boxWidth; }
	    }

        /// <summary>
        /// Configures log4net from the application's XML config on first use, then reuses the
        /// logger.
        /// </summary>
        private static ILog _Log
        {
            get
            {
                if (_log == null)
                {
                    XmlConfigurator.Configure();
                    _log = LogManager.GetLogger(typeof(NetworksLegend));
                }
                return _log;
            }
        }


		/// <summary>
		/// Assigning a list only marks the hit rectangles for rebuilding; nothing is redrawn until
		/// the next paint.
		/// </summary>
		public IEnumerable<TimeCourseLine> MyNetworkDataList
		{
			get
			{
				return _timeCourseLines;
			}
			set
			{
				_timeCourseLines = value;
				_lineNeedsRepainting = true;
			}
		}


		/// <summary>
		/// Draws the legend into a new bitmap of the given size with the given scheme. DrawMe also
		/// sets this control's Width, so producing a report resizes the live control.
		/// </summary>
		public Image GetReportImage(ColorScheme scheme, int width, int height)
		{
			var bmp = new Bitmap(width, height);
			var g = Graphics.FromImage(bmp);
			g.Clear(scheme.BackColor);
			DrawMe(g, scheme);        
			return bmp;
		}


		protected override void OnMouseLeave(EventArgs e)
		{
			_idxRollOver = -1;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			int idx = TestHit(e.Location);
			// ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
			if (idx != -1)
			{
				RollOverMark(idx);
			}
			else
			{
				RollOff();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawMe(e.Graphics, ColorSchemes.Instance.ItsDisplayScheme);
		}


		/// <summary>
		/// Returns the index of the first row rectangle containing the point. It returns -1 before
		/// the first paint has built any rectangles.
		/// </summary>
		private int TestHit(Point p)
		{
			if (_hitTestRects == null)
				return -1;
			for (int i = 0; i < _hitTestRects.Length; ++i)
			{
				if (_hitTestRects[i].Contains(p))
					return i;
			}

			return -1;
		}


		/// <summary>
		/// Clears to the scheme background, then draws a bordered box sized to the visible lines,
		/// with one row per line.
		/// </summary>
		private void DrawMe(Graphics myGraphics, ColorScheme scheme)
		{
			myGraphics.Clear(scheme.BackColor);
			myGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

			// Set up drawing pens and brushes
            var borderPen = new Pen(scheme.GraphBorderColor)
                {DashStyle = System.Drawing.Drawing2D.DashStyle.Solid};

		    var myBrush = new SolidBrush(scheme.ConfigFillColor);


            try
            {
                // Get network data
                IEnumerable<TimeCourseLine> visibleNetworks = MyNetworkDataList.Where(t => t.MyVisibleFlag);
                // The Where query is lazy, so Count, Max and the foreach each re-evaluate
                // MyVisibleFlag on every line.
                int numNetworks = visibleNetworks.Count();
                IEnumerable<float> legendLengths = visibleNetworks.Select(d => myGraphics.MeasureString(d.MyName, Font).Width);
                // With no visible lines, Max throws InvalidOperationException. The catch below
                // logs it, so only the cleared background is drawn and _lineNeedsRepainting stays
                // set.
                float maxWidth = legendLengths.Max();
                // For example, a widest name of 80.6 px gives 80 + 10 + 18 = 108 px.
                int legendWidth = (int)maxWidth + PrefixPixelCount + 18;

                // For example, Font.Height 13 with 3 visible lines gives (13 + 5) * 3 + 16 = 70
                // px.
                int height = (Font.Height + 5) * numNetworks + 16;
                // The control's width follows the widest name every time it paints.
                Width = legendWidth;

                var legendBounding = new Rectangle(0, 12, legendWidth - 3, height);
                myGraphics.DrawRectangle(borderPen, legendBounding);
                myGraphics.FillRectangle(myBrush, legendBounding);

                // Draw network names and symbols on legend
                myBrush.Color = scheme.LabelForeColor;
                int currentLabel = 20;
                // Rectangles are reallocated only after a new list is assigned. Otherwise the
                // earlier array is reused, and rows beyond its length get no hit rectangle.
                if (_lineNeedsRepainting)
                    _hitTestRects = new Rectangle[numNetworks];
                int row = 0;
                foreach (var networkData in visibleNetworks)
                {
                    if (_hitTestRects != null && row < _hitTestRects.Length)
                        _hitTestRects[row] = new Rectangle(0, currentLabel, legendWidth - 3, Font.Height + 5);
                    row++;
                    borderPen.Color = networkData.MyColor;
                    // The colour sample runs from x = 5 to x = boxWidth at the vertical middle of
                    // the text row. Rows start at y = 20 and step by Font.Height + 5.
                    myGraphics.DrawLine(borderPen, 5, currentLabel + (int)(Font.Height * 0.5), PrefixPixelCount, currentLabel + (int)(Font.Height * 0.5));
                    myGraphics.DrawString(networkData.MyName, Font, myBrush, PrefixPixelCount + 5, (float)currentLabel);
                    currentLabel += Font.Height + 5;
                }

                _lineNeedsRepainting = false;
            }
            catch (InvalidOperationException ioe)
            {
                _Log.Warn(ioe.Message);
            }
		}


        /// <summary>
        /// Draws the same text at every offset in a square reaching height pixels each way, using
        /// high-quality rendering, then restores the caller's smoothing, interpolation and text
        /// settings. The width argument is the brush alpha, so it must be 0 to 255.
        /// </summary>
        private void drawRotatedText(Graphics g, string text, Color color, int x, int y, int height, int width)
        {
            Brush b = new SolidBrush(Color.FromArgb(width, color));

            System.Drawing.Drawing2D.SmoothingMode old_ssmooth = g.SmoothingMode;
            System.Drawing.Drawing2D.InterpolationMode old_interpolation_mode = g.InterpolationMode;
            System.Drawing.Text.TextRenderingHint old_thint = g.TextRenderingHint;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // For height 1 this draws 3 × 3 = 9 copies.
            for (int x1 = x - height; x1 <= height + x; x1++)
                for (int y1 = y - height; y1 <= height + y; y1++)
                    g.DrawString(text, Font, b, x1, y1);

            g.SmoothingMode = old_ssmooth;
            g.InterpolationMode = old_interpolation_mode;
            g.TextRenderingHint = old_thint;
        }

		/// <summary>
		/// Acts only when a row was hovered. It clears the row index and the selection flag on the
		/// previously marked line.
		/// </summary>
		private void RollOff()
		{
			if (_idxRollOver != -1)
			{
				Invalidate();
				_idxRollOver = -1;
				if (_activeTimeCourseLine != null)
				{
					_activeTimeCourseLine.MySelectedFlag = false;
					_activeTimeCourseLine = null;
				}
			}
		}

		private void RollOverMark(int index)
		{
			if (_idxRollOver != index)
			{
				if (_activeTimeCourseLine != null)
				{
					// Clear rollover highlighting on the old curve that we were previously highlighting
					_activeTimeCourseLine.MySelectedFlag = false;
				}

				Invalidate();
				_idxRollOver = index;
				// Looks the line up again among the currently visible lines. If the list has
				// shrunk since the rectangles were built, the result is null and nothing is
				// flagged.
				_activeTimeCourseLine = MyNetworkDataList.Where(t => t.MyVisibleFlag).ElementAtOrDefault(index);
				if (_activeTimeCourseLine != null)
					_activeTimeCourseLine.MySelectedFlag = true;
			}

		}

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = ColorSchemes.Instance.ItsDisplayScheme.GraphBackColor;
            Name = "NetworksLegend";
            Size = new Size(162, 207);
            ResumeLayout(false);
        }
    }
}
