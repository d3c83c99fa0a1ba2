using AppKit;
using CoreGraphics;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.Infrastructure.Mac.Helpers
{
	/// <summary>
	/// Converts the shared colour type to the Mac drawing colours.
	/// </summary>
	public static class ColorExtensions
	{
		public static NSColor ToNSColor(this Color color)
		{
			return NSColor.FromDeviceRgba(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
		}

		public static CGColor ToCGColor(this Color color)
		{
			return new CGColor(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
		}
	}
}
