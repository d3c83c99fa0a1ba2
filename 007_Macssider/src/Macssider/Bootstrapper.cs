/*
 * Holds the entry point and the Cocoa app delegate. Main loads the software updater, starts
 * NSApplication and runs its loop. The delegate supplies AppBootstrapper as its bootstrapper and
 * titles the main window from the bundle display name. It then asks the bootstrapper to satisfy
 * its imports, which brings in OfficeModuleDefinition. The three menu actions forward to base
 * class handlers.
 */
using RalnoVan.Inssider.Mac.Services;
using AppKit;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using Foundation;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Drawing;
using RalnoVan.WiSpy.Services;
using RalnoVan.Inssider.Events;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Inssider.Models;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Office.Mac.UI;
using RalnoVan.NetworksPresenter.Office.Mac.Views;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Office;
using Inssider.Filters.Mac.Controllers;

namespace Macssider
{
	public class MainClass
	{
		static void Main (string[] args)
		{
			SoftwareUpdater.Load();	// Allow this to run before NSApplication Init, and before any NSView or NSWindow derived objects are instantiated.
			NSApplication.Init ();
			NSApplication.Main (args);
		}
	}

	[Register ("AppDelegate")]
	public class AppDelegate : BaseAppDelegate
	{
		[Import] private OfficeModuleDefinition _moduleDefinition;

		protected override BaseBootstrapper CreateBootStrapper()
		{
			return new AppBootstrapper();
		}

		public override void WillFinishLaunching(NSNotification notification)
		{
			// _mainWindowController and _bootstrapper are used only after this base call.
			base.WillFinishLaunching(notification);

            // Set the main window's Title for display in the Window menu...
            _mainWindowController.Window.Title = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();

            // Fills the [Import] field, so _moduleDefinition is set only from this point on.
            _bootstrapper.Satisfy(this);
        }

        /// <summary>
        /// Each [Action] name is the Objective-C selector the menu item targets; the trailing colon
        /// is the sender argument.
        /// </summary>
        [Action("checkForUpdates:")]
        void CheckForUpdates(NSObject sender)
        {
            base.checkForUpdates(sender);
        }

        [Action("openAboutWindow:")]
        void OpenAboutWindow(NSObject sender)
        {
            base.openAboutWindow();
        }

        [Action("openHelp:")]
        void OpenHelp(NSObject sender)
        {
            base.openHelp();
        }
    }
}
