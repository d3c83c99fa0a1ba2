using System;
using Gdk;
using Gtk;

namespace RalnoVan.inSSIDer.View.Widgets
{
	/// <summary>
	/// A text cell that draws a spark line of the row's latest RSSI readings to the left of its
	/// text.
	/// </summary>
	public class SparkCellRenderer : CellRendererText
	{
		private const int SparkWidth = 60;

		/// <summary>
		/// RSSI readings in dBm, oldest first.
		/// </summary>
		public int[] Sparks { get; set; }

		public override void GetSize(Widget widget, ref Rectangle cellArea, out int xOffset, out int yOffset,
		                             out int width, out int height)
		{
			base.GetSize(widget, ref cellArea, out xOffset, out yOffset, out width, out height);
			width += SparkWidth;
		}

		protected override void Render(Drawable window, Widget widget, Rectangle backgroundArea, Rectangle cellArea,
		                               Rectangle exposeArea, CellRendererState flags)
		{
			base.Render(window, widget, backgroundArea, cellArea, exposeArea, flags);

			int[] sparks = Sparks;
			if (sparks == null || sparks.Length < 2)
				return;

			// -100 dBm is drawn at the bottom of the cell and -20 dBm at its top.
			var points = new Point[sparks.Length];
			int height = Math.Max(cellArea.Height - 4, 1);
			for (int i = 0; i < sparks.Length; i++)
			{
				int level = Math.Max(-100, Math.Min(-20, sparks[i])) + 100;
				points[i] = new Point(cellArea.X + 2 + i * (SparkWidth - 4) / (sparks.Length - 1),
				                      cellArea.Y + 2 + height - level * height / 80);
			}

			using (var gc = new Gdk.GC(window))
			{
				gc.RgbFgColor = new Color(50, 205, 50);
				gc.ClipRectangle = cellArea;
				window.DrawLines(gc, points);
			}
		}
	}
}
