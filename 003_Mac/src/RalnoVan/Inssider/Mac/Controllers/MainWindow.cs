/*
 * Managed wrapper for the app's main window that can be built either from a native handle or from
 * a nib coder, with both paths running one shared initialization method.
 */
using System;
using AppKit;
using Foundation;

namespace RalnoVan.Inssider.Mac.Controllers
{
	[Register ("MainWindow")]

	public class MainWindow : NSWindow
	{
		#region Constructors

		public MainWindow (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public MainWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}

		void InitializeMenus ()
		{
		}

		#endregion
	}
}
