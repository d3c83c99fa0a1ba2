/*
 * Base application delegate that wires startup and shutdown around a composition bootstrapper that
 * a subclass supplies. The constructor registers the Sparkle assembly with the Objective-C
 * runtime. WillFinishLaunching hooks exception logging, runs the bootstrapper and then fills this
 * delegate's imports. The imported controllers and logger are null until that step, so
 * DidFinishLaunching, which shows the main window and checks for an override update feed, depends
 * on Cocoa calling the will-finish callback first. Closing the last window terminates the app
 * immediately, and the bootstrapper is disposed on termination.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Infrastructure.Services;
using CoreGraphics;
using Sparkle;

namespace RalnoVan.Inssider.Mac.Services
{
	public abstract class BaseAppDelegate : NSApplicationDelegate
	{
		protected BaseBootstrapper _bootstrapper;

		[Import]
		protected MainWindowController _mainWindowController;

		[Import]
		protected Lazy<AboutWindowController> _aboutWindowController;

		[Import]
		protected ILeanalyticsLogger _analyticsLogger;
		
		protected BaseAppDelegate ()
		{
			ObjCRuntime.Runtime.RegisterAssembly (typeof(SUUpdater).Assembly);
		}

		protected abstract BaseBootstrapper CreateBootStrapper ();
		
		public override void DidFinishLaunching (NSNotification notification)
		{
			_mainWindowController.Window.MakeKeyAndOrderFront (this);
			CheckForTestUpdateUrl ();
		}
		
		public override void WillFinishLaunching (NSNotification notification)
		{
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

			_bootstrapper = CreateBootStrapper ();
			_bootstrapper.Run ();

			_bootstrapper.Satisfy (this);
		}

		/// <summary>
		/// Registers UserSettings.plist as fallback defaults. Values the user has already stored
		/// still take precedence.
		/// </summary>
		public override void AwakeFromNib ()
		{
			var defaults = NSDictionary.FromFile (NSBundle.MainBundle.PathForResource ("UserSettings", "plist"));
			NSUserDefaults.StandardUserDefaults.RegisterDefaults (defaults);
		}

		/// <summary>
		/// Unsubscribes before logging, so at most one exception is reported. A non-Exception
		/// ExceptionObject reaches the logger as null.
		/// </summary>
		void OnUnhandledException (object sender, UnhandledExceptionEventArgs e)
		{
			AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
			_analyticsLogger.LogException (e.ExceptionObject as Exception);
		}

		public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
		{
			return true;
		}

		public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
		{
			return NSApplicationTerminateReply.Now;
		}

		public override void WillTerminate(NSNotification notification)
		{
			_bootstrapper.Dispose();
		}

		protected void openHelp()
		{
			StringExtensions.Browse(StringExtensions.StringForResourceKey("SupportUrl"));
		}

		protected void checkForUpdates(NSObject sender)
		{
			SUUpdater.SharedUpdater.CheckForUpdates (sender);
		}

		/// <summary>
		/// The about-window controller is lazy, so it is created on first open. For example, a main
		/// window at x 100 and width 1000 with a 400-wide about window gives x = 100 + 500 − 200 =
		/// 400, which centers it horizontally. y is the main window's vertical midpoint, where
		/// AppKit places the about window's bottom edge. As a child window, it moves with the main
		/// window.
		/// </summary>
		protected void openAboutWindow ()
		{
			var mainWindow = _mainWindowController.Window;
			var aboutWindow = _aboutWindowController.Value.Window;

			var mainWindowFrame = mainWindow.Frame;
			var aboutWindowFrame = aboutWindow.Frame;
			
			const float fudgeFactor = 0.5f;
			
			var x = mainWindowFrame.X + fudgeFactor * mainWindowFrame.Width - fudgeFactor * aboutWindowFrame.Width;
			var y = mainWindowFrame.Y + fudgeFactor * mainWindowFrame.Height;
			var frame = new CGRect (x, y, aboutWindowFrame.Width, aboutWindowFrame.Height);
			
			aboutWindow.SetFrame (frame, false);
			
			mainWindow.AddChildWindow (aboutWindow, NSWindowOrderingMode.Above);
		}

		/// <summary>
		/// A non-empty updateUrl default replaces Sparkle's feed URL and starts a background check
		/// at launch.
		/// </summary>
		void CheckForTestUpdateUrl()
		{
			var updateUrl = NSUserDefaults.StandardUserDefaults.StringForKey("updateUrl");
			if (!string.IsNullOrEmpty(updateUrl))
			{
				Console.WriteLine("Alternative update url provided: {0}. Force checking updates.", updateUrl);
				var updater = SUUpdater.SharedUpdater;
				updater.FeedURL = new NSUrl(updateUrl);
				updater.CheckForUpdatesInBackground();
			}
		}
	}
}
