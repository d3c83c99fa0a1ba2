/*
 * Paints the split view's dividers itself: a flat dark gray fill when IsVertical is set, otherwise
 * a black and gray gradient.
 */
using System;
using Foundation;
using AppKit;
using CoreGraphics;

namespace RalnoVan.Infrastructure.Mac.UI
{
	[Register ("CustomSplitView")]
	public class CustomSplitView : NSSplitView
	{
		public CustomSplitView (IntPtr handle) 
			: base (handle) 
		{
		}

		[Export ("initWithCoder:")]
		public CustomSplitView (NSCoder coder) 
			: base (coder) 
		{
		}
		
		public override void DrawDivider (CGRect rect)
		{
			if (IsVertical) {
				NSColor.FromDeviceRgba (.15f, .15f, .15f, 1).Set ();
				NSGraphics.RectFill (rect);
			} else {
				var black = NSColor.Black;
				var gray = NSColor.FromDeviceRgba (22/250f, 22/250f, 22/250f, 1);
				var colors = new []{ black, gray, gray, black, black };
				// The repeated 0.7 stop makes a hard edge: gray from 0.1 to 0.7, then solid black
				// to the end.
				var locs = new float [] { 0.0f, 0.1f, 0.7f, 0.7f, 1 };
				var g = new NSGradient (colors, locs);
				
				// An angle of 90 runs the gradient along the vertical axis.
				g.DrawInRect (rect, 90);
			}
		}
	}
}
