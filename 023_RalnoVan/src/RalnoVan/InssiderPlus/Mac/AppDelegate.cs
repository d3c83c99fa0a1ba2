/*
 * Controls launch, sign-in hand-off and shutdown. Before launch completes, the stored user is
 * looked up and, when a product bootstrapper is available, the container is composed immediately.
 * Otherwise a sign-in window is created, and composition waits until that window closes with a
 * product chosen. Composition fills the [Import] fields, so the windows and the token repository
 * exist only after SuccessfulLogin. Closing the last window normally quits, and termination
 * disposes the composition.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Mac;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Mac.Services;
using RalnoVan.Provisioning.Windows.Services;
using AuthServer = RalnoVan.Provisioning.Services.AuthServer;
using RalnoVan.InssiderPlus.Mac.Controllers;
using System.Reflection;
using Sparkle;
using RalnoVan.Infrastructure.Mac.Helpers;

namespace RalnoVan.InssiderPlus.Mac
{
    [Register ("AppDelegate")]
    public partial class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// Assigned only in SuccessfulLogin and disposed in WillTerminate if assigned.
        /// </summary>
        MacAppBootstrapper _composition;
        /// <summary>
        /// Non-null only while sign-in is pending; it decides which window DidFinishLaunching shows
        /// and whether closing the last window finishes login.
        /// </summary>
        private AuthWindowController _authWindowController;
        private User _user;
        [Import]
        private OfficeModuleDefinition _moduleDefinition;

        /// <summary>
        /// Null until SuccessfulLogin calls Satisfy(this); any action using it before login would
        /// see null.
        /// </summary>
        [Import]
        protected MainWindowController _mainWindowController;
        /// <summary>
        /// The about window controller is created on first Value access and reused afterwards.
        /// </summary>
        [Import]
        protected Lazy<AboutWindowController> _aboutWindowController;

        [Import]
        private ITokenRepository _tokenRepository;

        private AppDelegate ()
        {
            // The Sparkle assembly must be registered with the Objective-C runtime before
            // SUUpdater is used.
            Runtime.RegisterAssembly(typeof(SUUpdater).Assembly);
        }

        public override void DidFinishLaunching (NSNotification notification)
        {
            // WillFinishLaunching ran first, so exactly one of the sign-in controller or the
            // composed main window is ready here.
            if (null != _authWindowController) {
                _authWindowController.Window.MakeKeyAndOrderFront (this);
                return;
            }
            ShowMainWindow();
        }

        void ShowMainWindow()
        {
            _mainWindowController.Window.MakeKeyAndOrderFront(this);
            ForceCheckForUpdates ();  // it's a fallback that is suppose to be executed after the WIndow is opened.
        }

        public override void WillFinishLaunching (NSNotification notification)
        {
            AppDomain.CurrentDomain.UnhandledException += Desktop_UnhandledException;

            var authenticationService = new AuthenticationService<User>(new MacPlusTokenRepository(), new AuthServer(
               "https://account.example/api/auth/login", 
               GetKey(), 
               "https://account.example/api"),
               null);
            var user = authenticationService.CurrentUser();
            var bootstrapper = PlusProductSelector.ToPlusUser(user);
            _user = user;

            // No bootstrapper for the stored user means sign-in is required before the main app
            // can be composed.
            if (bootstrapper == null)
            {
                var authenticationBootstrapper = new AuthenticationBootstrapper(authenticationService, user);

                authenticationBootstrapper.Run ();
                // Kept so that, when the sign-in window closes, its SelectedProduct and
                // CurrentUser can complete the login.
                _authWindowController = authenticationBootstrapper.ItsAuthWindowController;

                return;
            }

            SuccessfulLogin(bootstrapper);
        }

        private void SuccessfulLogin(MacAppBootstrapper bootstrapper)
        {
            _composition = bootstrapper;
            _composition.Run();
            // Satisfy comes after Run and fills the [Import] fields; the title assignment below
            // reads _mainWindowController, so it must follow.
            _composition.Satisfy(this);
            _mainWindowController.Window.Title = (_user.ItsPaidUserFlag ? "inSSIDer Beta with RalnoVan Plus" : "inSSIDer Beta");
        }

        public override void AwakeFromNib ()
        {
            NSDictionary userSettings = NSDictionary.FromFile (NSBundle.MainBundle.PathForResource ("UserSettings", "plist"));
            // Registered defaults are only used for keys the user has not set, giving the plist's
            // values as fallbacks.
            NSUserDefaults.StandardUserDefaults.RegisterDefaults(userSettings);
        }

        void Desktop_UnhandledException (object sender, UnhandledExceptionEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException -= Desktop_UnhandledException;
        }

        public override bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender)
        {
            // A held sign-in controller means the closing window was the sign-in one. A selected
            // product completes login and keeps the app alive by returning false; otherwise true
            // ends it.
            if (null != _authWindowController) {
				var bootstrapper = _authWindowController.SelectedProduct;
				if (bootstrapper != null) {
					_user = _authWindowController.CurrentUser;
					SuccessfulLogin (bootstrapper);
                    ShowMainWindow();
					// Cleared so that any later last-window close, including after sign-out, quits
					// the app.
					_authWindowController = null;
					return false;
				}
			}
			return true;
        }

        public override NSApplicationTerminateReply ApplicationShouldTerminate (NSApplication sender)
        {
            // Terminate immediately without a deferred reply.
            return NSApplicationTerminateReply.Now;
        }

        public override void WillTerminate (NSNotification notification)
        {
            if (null != _composition)
                _composition.Dispose();
        }

        private void ForceCheckForUpdates()
        {
            var updateUrl = NSUserDefaults.StandardUserDefaults.StringForKey ("updateUrl");

            // The forced check runs only when the updateUrl default holds a non-empty string.
            if (!string.IsNullOrEmpty (updateUrl))
            {
                Console.WriteLine ("Alternative update url provided: {0}. Force checking updates.", updateUrl);
            }
            else
            {
                return;
            }

            var updater = SUUpdater.SharedUpdater;
            // The feed URL is set before the background check so the check queries the alternative
            // feed.
            updater.FeedURL = new NSUrl (updateUrl);
            updater.CheckForUpdatesInBackground ();
        }

        /// <summary>
        /// Key passed to the authentication server.
        /// </summary>
        /// <returns>The key.</returns>
        private static byte[] GetKey()
        {
            return new byte[]{0x00 /* KEY_PLACEHOLDER */};
        }

        #region IBActions
        [Action ("checkForUpdates:")]
        void CheckForUpdates (NSObject sender)
        {
            // Forwards the sender to Sparkle's user-initiated update check.
            SUUpdater.SharedUpdater.CheckForUpdates (sender);
        }

        [Action ("openAboutWindow:")]
        void OpenAboutWindow (NSObject sender)
        {
            var mainWindow = (NSWindow)_mainWindowController.Window;
            var newWindow = _aboutWindowController.Value.Window;

            var mainWindowFrame = mainWindow.Frame;
            var newWindowFrame = newWindow.Frame;
            // Centres horizontally over the main window and puts the bottom edge at its vertical
            // midpoint (bottom-left origin). For example, main X=50, Y=200, 1000×500 and about
            // width 300 give x=50+500-150=400 and y=200+250=450.
            var x = mainWindowFrame.X + 0.5f * mainWindowFrame.Width - 0.5f * newWindowFrame.Width;
            var y = mainWindowFrame.Y + 0.5f * mainWindowFrame.Height;
            var newFrame = new CoreGraphics.CGRect (x, y, newWindowFrame.Width, newWindowFrame.Height);
            newWindow.SetFrame (newFrame, false);
            // Attached as a child, so it follows the main window's moves and stays above it.
            mainWindow.AddChildWindow (newWindow, NSWindowOrderingMode.Above);
        }

        [Action("openHelp:")]
        void OpenHelp(NSObject sender)
        {
            // Chooses the resource key from the paid flag, then passes it through
            // StringForResourceKey and Browse; relies on _user having been set at launch or login.
            string url = _user.ItsPaidUserFlag ? "PlusSupportUrl" : "LiteSupportUrl";
            url.StringForResourceKey().Browse();
        }

        [Action("signOut:")]
        private void SignOut(NSObject sender)
        {
            // After the token is deleted and the main window closes, no sign-in controller is
            // held, so if no other window remains the app terminates.
            _tokenRepository.DeleteToken();
            _mainWindowController.Close();
        }
        #endregion
    }
}
