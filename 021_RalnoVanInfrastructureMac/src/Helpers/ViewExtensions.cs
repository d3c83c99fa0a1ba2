using AppKit;
using CoreGraphics;

namespace RalnoVan.Infrastructure.Mac.Helpers
{
	/// <summary>
	/// View helpers.
	/// </summary>
	public static class ViewExtensions
	{
		/// <summary>
		/// Flashes the view's layer from one colour to the other (the layer ends in the second).
		/// </summary>
		public static void Flash(this NSView view, CGColor fromColor, CGColor toColor)
		{
			view.WantsLayer = true;
			view.Layer.BackgroundColor = fromColor;
			view.Layer.BackgroundColor = toColor;
		}
	}
}
