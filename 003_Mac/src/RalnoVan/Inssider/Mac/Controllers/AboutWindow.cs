using System;
using System.Linq;
using Foundation;
using AppKit;

namespace RalnoVan.Inssider.Mac.Controllers
{
	/// <summary>
	/// Registered under this name so the window in the XIB can be bound to this class.
	/// </summary>
	[Register("AboutWindow")]
	public class AboutWindow : NSWindow
	{
		
		#region Constructors

		// Called when created from unmanaged code
		public AboutWindow (nint handle) : base (handle)
		{
			// Both native and XIB construction paths share the same initialization.
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public  AboutWindow (NSCoder coder) : base (coder)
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
