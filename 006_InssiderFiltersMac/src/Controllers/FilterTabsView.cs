/*
 * Registers an otherwise empty NSView subclass as FilterTabsView so the tabs nib can create it;
 * both constructors run an Initialize that does nothing.
 */
using Foundation;
using System;
using AppKit;

namespace Inssider.Filters.Mac.Controllers
{
	[Register("FilterTabsView")]
	public class FilterTabsView : NSView
	{
		#region Constructors
		public FilterTabsView (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FilterTabsView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		private void Initialize ()
		{
		}
		#endregion
	}
}
