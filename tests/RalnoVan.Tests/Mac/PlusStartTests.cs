extern alias Mac;
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using Mac::RalnoVan.Inssider.Mac.Controllers;
using Mac::RalnoVan.InssiderPlus.Mac;
using Mac::RalnoVan.Provisioning.Mac.Services;
using Mac::RalnoVan.Provisioning.Models;
using Mac::RalnoVan.Provisioning.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Plus program's start (023 AppDelegate.WillFinishLaunching): the user comes from the token
	/// its MacPlusTokenRepository holds; with none stored the user is a guest, so the start takes the
	/// sign-in path (AuthenticationBootstrapper and AuthWindow) instead of the main window. Signed in, its
	/// container (MacAppBootstrapper, made as AuthenticatedUser) gives the AppDelegate the program's module.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class PlusStartTests
	{
		static AuthenticationService<User> StartsAuthenticationService()
		{
			// As the start builds it, with the sign-in server on this machine (nothing is called here).
			return new AuthenticationService<User>(new MacPlusTokenRepository(),
				new AuthServer("http://127.0.0.1:9/api/auth/login", new byte[0], "http://127.0.0.1:9/api"), null);
		}

		[Fact]
		public void WithNoStoredTokenTheUserIsAGuestSoTheSignInComesFirst()
		{
			new MacPlusTokenRepository().DeleteToken();

			var user = StartsAuthenticationService().CurrentUser();

			Assert.True(user.ItsGuestFlag);
			Assert.False(user.ItsPaidUserFlag);
		}

		[Fact]
		public void ABlankStoredTokenCountsAsNone()
		{
			var repository = new MacPlusTokenRepository();
			repository.SaveToken("   ");
			try
			{
				Assert.True(StartsAuthenticationService().CurrentUser().ItsGuestFlag);
			}
			finally
			{
				repository.DeleteToken();
			}
		}

		[Fact]
		public void SignedInTheOfficeModuleLaysOutTheWindowAndTheRefusedLicenceEndsTheProgram()
		{
			NSApplication application = NSApplication.SharedApplication;
			NSMenu menuBar = application.MainMenu;
			try
			{
				using (var plus = MacPrograms.Start("RalnoVan.InssiderPlus.Mac", "RalnoVan.InssiderPlus.Mac.AuthenticatedUser",
					MacPrograms.Folder("RalnoVan.InssiderPlus.Mac"), new User()))
				{
					application.MainMenu = MacPrograms.MainMenu();
					var start = new SignedInStart();

					// As the AppDelegate's SuccessfulLogin satisfies itself: its module definition composes the UI
					// (OfficeUIComposer, which starts the group table synchronizer), then verifies the licence.
					plus.Satisfy(start);

					Assert.Equal(212, (double)start.MainWindow.ItsGroupSelectorRegionWidthConstraint.Constant);
					// The licence service offers registration, and the licence host refuses, so it ends the program.
					Assert.NotNull(application.MainMenu.ItemAt(0).Submenu.ItemWithTitle("Register..."));
					Assert.True(application.Terminated);
				}
			}
			finally
			{
				application.MainMenu = menuBar;
				NSBundle.SetMainBundlePath(null);
			}
		}

		private sealed class SignedInStart
		{
			[Import] public OfficeModuleDefinition Module;
			[Import] public MainWindowController MainWindow;
		}
	}
}
