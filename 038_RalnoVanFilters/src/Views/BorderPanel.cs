/*
 * Draws a rectangular border of configurable colour and width just inside the panel's edges, and
 * repaints the whole panel on resize so the border follows the new size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace RalnoVan.Filters.Views
{
	public class BorderPanel : Panel
	{
		private IContainer components = null;

		public Color ItsBorderColor = Color.Red;

		public int ItsBorderWidth = 2;

		public BorderPanel()
		{
			this.InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Pen pen = new Pen(this.ItsBorderColor, (float)this.ItsBorderWidth);
			try
			{
				Rectangle rectangle = this.ClientRectangle;
				// The inset is half the pen width plus 0.5, rounded to the nearest whole number
				// with ties going to even. A width of 2 gives 1.5, which rounds to 2 pixels per
				// side. The centred stroke then stays inside the client area.
				rectangle.Inflate(-Convert.ToInt32((object)((double)this.ItsBorderWidth / 2.0 + 0.5), CultureInfo.InvariantCulture), -Convert.ToInt32((object)((double)this.ItsBorderWidth / 2.0 + 0.5), CultureInfo.InvariantCulture));
				e.Graphics.DrawRectangle(pen, rectangle);
			}
			finally
			{
				pen.Dispose();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// A plain Panel repaints only newly exposed areas on resize. Without this, old border
			// lines would be left behind.
			this.Invalidate(false);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
		}

	}
}
