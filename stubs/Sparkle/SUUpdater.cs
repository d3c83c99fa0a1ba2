// Stand-in for the macOS Sparkle updater binding (not served by any registry here): plain; it asks no server and finds no update.
using Foundation;

namespace Sparkle
{
	public class SUUpdater : NSObject
	{
		public static SUUpdater SharedUpdater { get; } = new SUUpdater();

		public NSUrl FeedURL { get; set; }

		public bool AutomaticallyChecksForUpdates { get; set; }

		/// <summary>Finds no update.</summary>
		public void CheckForUpdates(NSObject sender) { }

		/// <summary>Finds no update.</summary>
		public void CheckForUpdatesInBackground() { }
	}
}
