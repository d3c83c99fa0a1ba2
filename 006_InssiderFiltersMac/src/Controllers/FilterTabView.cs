/*
 * Registers FilterTabView as the Objective-C class name of a plain NSView for the single filter
 * tab nib; Initialize is empty.
 */
using Foundation;
using System;
using AppKit;

namespace Inssider.Filters.Mac.Controllers
{
	[Register("FilterTabView")]
	public class FilterTabView : NSView
	{
		#region Constructors
		public FilterTabView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FilterTabView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		private void Initialize()
		{
		}
		#endregion
	}
}
