using System;
using System.Linq;
using Foundation;
using AppKit;

namespace RalnoVan.Inssider.Mac.Controllers
{
	/// <summary>
	/// Registered so the nib can bind its window to this class.
	/// </summary>
	[Register("OptInWindow")]
	public class OptInWindow : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public OptInWindow (nint handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public OptInWindow (NSCoder coder) : base (coder)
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
