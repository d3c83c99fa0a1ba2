/*
 * Registers ChannelNetworksTableView as a native NSView subclass so interface files can create it.
 * Both constructors call ConstructorInternal, whose body is empty.
 */
using System;
using Foundation;
using AppKit;

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
	[Register("ChannelNetworksTableView")]
	public class ChannelNetworksTableView : NSView
	{
		#region Constructors
		/// <summary>
		/// Used when the runtime wraps an existing native view.
		/// </summary>
		public ChannelNetworksTableView (IntPtr handle) : base (handle)
		{
			ConstructorInternal();
		}
		
		[Export ("initWithCoder:")]
		public ChannelNetworksTableView (NSCoder coder) : base (coder)
		{
			ConstructorInternal();
		}

		private void ConstructorInternal()
		{
		}

		private void ReleaseDesignerOutlets()
		{
		}
		#endregion
	}
}
