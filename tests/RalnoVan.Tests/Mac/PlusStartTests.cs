extern alias Mac;
using Mac::RalnoVan.Provisioning.Mac.Services;
using Mac::RalnoVan.Provisioning.Models;
using Mac::RalnoVan.Provisioning.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Plus program's start (023 AppDelegate.WillFinishLaunching): the user comes from the token
	/// its MacPlusTokenRepository holds; with none stored the user is a guest, so the start takes the
	/// sign-in path (AuthenticationBootstrapper and AuthWindow) instead of the main window.
	/// </summary>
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
	}
}
