/*
 * Converts colours between WPF media colours, System.Drawing colours and the program's own
 * Drawing.Color, and wraps media colours in brushes, some of them frozen. A drawing colour equal
 * to its type's default counts as no colour: ToColor turns it into the default media colour, and
 * ToFrozenSolidBrush returns null for it, so callers must check for null.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Media;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public static class ColorsExtension
	{
		/// <summary>
		/// Names the 066 drawables and converters call: a plain (unfrozen) brush of the colour.
		/// </summary>
		public static SolidColorBrush ToSolidColorBrush(this System.Windows.Media.Color color) { return new SolidColorBrush(color); }
		public static System.Windows.Media.Brush ToMediaBrush(this System.Windows.Media.Color color) { return new SolidColorBrush(color); }
		/// <summary>
		/// Freezing makes the brush unmodifiable, which lets WPF share it across threads and skip
		/// change tracking.
		/// </summary>
		public static SolidColorBrush ToFrozenSolidBrush(this System.Windows.Media.Color color)
		{
			SolidColorBrush brush = new SolidColorBrush(color);
			brush.Freeze();
			return brush;
		}
		public static RalnoVan.Infrastructure.Drawing.Color ToDrawingColor(this SolidColorBrush brush)
		{
			// The four channels are copied one by one, so alpha is kept.
			System.Windows.Media.Color color = brush.Color;
			return RalnoVan.Infrastructure.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		public static SolidColorBrush ToFrozenSolidBrush(this System.Drawing.Color drawingColor)
		{
			// The double negation means the colour equals default; null then stands for no brush.
			if (!(drawingColor != default(System.Drawing.Color)))
			{
				return null;
			}
			return drawingColor.ToColor().ToFrozenSolidBrush();
		}
		public static SolidColorBrush ToFrozenSolidBrush(this RalnoVan.Infrastructure.Drawing.Color drawingColor)
		{
			if (!(drawingColor != default(RalnoVan.Infrastructure.Drawing.Color)))
			{
				return null;
			}
			return drawingColor.ToColor().ToFrozenSolidBrush();
		}
		public static RalnoVan.Infrastructure.Drawing.Color ToDrawingColor(this System.Windows.Media.Color color)
		{
			return RalnoVan.Infrastructure.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		public static System.Windows.Media.Color ToColor(this System.Drawing.Color color)
		{
			// System.Drawing.Color equality also compares name and state, so only Color.Empty
			// matches here; a colour made with FromArgb(0, 0, 0, 0) still converts as transparent
			// black.
			bool hasColor = color != default(System.Drawing.Color);
			if (!hasColor)
			{
				return default(System.Windows.Media.Color);
			}
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		public static System.Windows.Media.Color ToColor(this RalnoVan.Infrastructure.Drawing.Color color)
		{
			bool hasColor = color != default(RalnoVan.Infrastructure.Drawing.Color);
			if (!hasColor)
			{
				return default(System.Windows.Media.Color);
			}
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
