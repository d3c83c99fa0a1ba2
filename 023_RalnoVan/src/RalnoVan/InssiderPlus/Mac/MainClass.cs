/*
 * Loads the software updater, initializes AppKit, then runs the application main loop.
 */
using AppKit;
using RalnoVan.Inssider.Mac;
using RalnoVan.Inssider.Mac.Services;

namespace RalnoVan.InssiderPlus.Mac
{
	public class MainClass
	{
		static void Main (string[] args)
		{
            SoftwareUpdater.Load();
            NSApplication.Init ();
			NSApplication.Main (args);
		}
	}
}
