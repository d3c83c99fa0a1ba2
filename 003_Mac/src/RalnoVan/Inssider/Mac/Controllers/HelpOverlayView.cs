using System;
using System.Linq;
using Foundation;
using AppKit;
using RalnoVan.Inssider;


namespace RalnoVan.Inssider.Mac.Controllers
{
	/// <summary>
	/// Registered so the nib's root view is created as this type.
	/// </summary>
	[Register("HelpOverlayView")]
	public class HelpOverlayView : NSView
	{
		#region Constructors

		// Called when created from unmanaged code
		public HelpOverlayView (nint handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public HelpOverlayView (NSCoder coder) : base (coder)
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
