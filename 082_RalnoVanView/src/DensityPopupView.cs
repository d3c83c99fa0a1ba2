/*
 * Draws a callout for a span between ItsTailY and ItsHeadY over a rectangle r. Red connecting
 * lines are drawn first, then a 50-pixel-high bitmap panel joined by two gray diagonals. The panel
 * is placed on whichever side of the span has room.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RalnoVan.View
{
	public class DensityPopupView
	{
		/// <summary>
		/// Inset of the bitmap panel from each side of r, and also the length of the callout
		/// diagonals and the clearance used in DrawTip.
		/// </summary>
		private static readonly int ItsPopupCallOutXOffset = 18;
		private Bitmap itsBitmap;
		private int itsHeadY;
		private int itsTailY;

		public Bitmap ItsBitmap
		{
			get { return itsBitmap; }
			set { itsBitmap = value; }
		}

		public int ItsHeadY
		{
			get { return itsHeadY; }
			set { itsHeadY = value; }
		}

		public int ItsTailY
		{
			get { return itsTailY; }
			set { itsTailY = value; }
		}

		public void Draw (Graphics g, Rectangle r)
		{
			// Lines are drawn before the tip, so the panel and its black fill cover any line
			// beneath them.
			DrawConnectionLines (g, r);
			DrawTip (g, r);
		}

		private static Rectangle GetHeadRectangle (Rectangle r)
		{
			// Example: r at x 100 with width 200 gives a head at x 118, width 164 and height 50.
			return new Rectangle (r.Left + ItsPopupCallOutXOffset, r.Top, r.Width - (2 * ItsPopupCallOutXOffset), 50);
		}

		private void DrawTip (Graphics g, Rectangle r)
		{
			Rectangle head = GetHeadRectangle (r);
			// With a head height of 50, the panel goes above ItsHeadY only when ItsHeadY exceeds
			// 68. Otherwise it goes below ItsTailY.
			if ((ItsHeadY - head.Height - ItsPopupCallOutXOffset) > 0)
			{
				DrawTipBelow (g, r, head);
			}
			else
			{
				DrawTipAbove (g, r, head);
			}
		}

		private void DrawTipBelow (Graphics g, Rectangle r, Rectangle head)
		{
			using (Pen cloudPen = new Pen (Color.DarkGray))
			{
				cloudPen.DashStyle = DashStyle.Solid;
				// Puts the panel's bottom 19 pixels above ItsHeadY, leaving space for the
				// diagonals that slope up from just above the head line.
				head.Y = ItsHeadY - head.Height - ItsPopupCallOutXOffset - 1;
				g.FillRectangle (Brushes.Black, head.Left, head.Top, head.Width, head.Height);
				g.DrawImage (ItsBitmap, head);
				g.DrawRectangle (cloudPen, head.Left - 1, head.Top, head.Width + 1, head.Height);
				cloudPen.Width = 1;
				int y = ItsHeadY - 2;
				g.DrawLine (cloudPen, r.Left, y, r.Left + ItsPopupCallOutXOffset, y - ItsPopupCallOutXOffset);
				g.DrawLine (cloudPen, r.Right - 1, y, r.Right - 1 - ItsPopupCallOutXOffset, y - ItsPopupCallOutXOffset);
			}
		}

		private void DrawTipAbove (Graphics g, Rectangle r, Rectangle head)
		{
			using (Pen cloudPen = new Pen (Color.DarkGray))
			{
				cloudPen.DashStyle = DashStyle.Solid;
				// Puts the panel's top 20 pixels below ItsTailY, with the diagonals sloping down
				// to it from just below the tail line.
				head.Y = ItsTailY + ItsPopupCallOutXOffset + 2;
				g.FillRectangle (Brushes.Black, head.Left, head.Top, head.Width, head.Height);
				g.DrawImage (ItsBitmap, head);
				g.DrawRectangle (cloudPen, head.Left - 1, head.Top, head.Width + 1, head.Height);
				cloudPen.Width = 1;
				int y = ItsTailY + 2;
				g.DrawLine (cloudPen, r.Left, y, r.Left + ItsPopupCallOutXOffset, y + ItsPopupCallOutXOffset);
				g.DrawLine (cloudPen, r.Right - 1, y, r.Right - 1 - ItsPopupCallOutXOffset, y + ItsPopupCallOutXOffset);
			}
		}

		private void DrawConnectionLines (Graphics g, Rectangle r)
		{
			using (Pen linePen = new Pen (Color.Red))
			{
				// Solid red verticals run just outside r from tail to head. The dashed 2-pixel
				// horizontals that follow extend one pixel past each side.
				g.DrawLine (linePen, r.Left - 1, ItsTailY, r.Left - 1, ItsHeadY);
				g.DrawLine (linePen, r.Right, ItsTailY, r.Right, ItsHeadY);
				linePen.Width = 2;
				linePen.DashStyle = DashStyle.Dash;
				g.DrawLine (linePen, r.Left - 1, ItsTailY, r.Right + 1, ItsTailY);
				g.DrawLine (linePen, r.Left - 1, ItsHeadY + 1, r.Right + 1, ItsHeadY + 1);
			}
		}
	}
}
