using System;
using System.Linq;
using Foundation;
using AppKit;
using RalnoVan.Inssider;

namespace RalnoVan.Inssider.Mac.Controllers
{
	/// <summary>
	/// Registered so the nib's root view is created as this type, which the controller's View cast
	/// relies on.
	/// </summary>
	[Register("AppStateView")]
	public class AppStateView : NSView
	{
        #region

		// Called when created from unmanaged code
		public AppStateView (nint handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AppStateView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Shared initialization code
		void Initialize ()
		{
		}

		#endregion
	}
}
