/*
 * Registers ChannelPartialTableView as a native NSView class. Its two constructors, for handle and
 * coder, both call an empty ConstructorInternal.
 */
using System;
using Foundation;
using AppKit;

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
	[Register ("ChannelPartialTableView")]
	public class ChannelPartialTableView : NSView
	{
		public ChannelPartialTableView (IntPtr handle) : base (handle)
		{
			ConstructorInternal ();
		}

		[Export ("initWithCoder:")]
		public ChannelPartialTableView (NSCoder coder) : base (coder)
		{
			ConstructorInternal ();
		}

		void ConstructorInternal ()
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
