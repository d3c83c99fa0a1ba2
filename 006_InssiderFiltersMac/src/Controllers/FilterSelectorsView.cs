/*
 * Registers a plain NSView under the name FilterSelectorsView so the selectors nib can instantiate
 * it; both constructors call an empty Initialize.
 */
using AppKit;
using Foundation;
using System;

namespace Inssider.Filters.Mac.Controllers
{
	[Register("FilterSelectorsView")]
	public class FilterSelectorsView: NSView
	{
		#region Constructors

		public FilterSelectorsView(IntPtr handle): base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public FilterSelectorsView(NSCoder coder) : base(coder)
		{
			Initialize();
		}


		private void Initialize()
		{
			
		}
		#endregion
	}
}
