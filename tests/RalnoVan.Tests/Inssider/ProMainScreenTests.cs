using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RalnoVan.InssiderPro.Services;
using RalnoVan.InssiderPro.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.Tonic.Common.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The view models behind InssiderPro's main screen (050), composed as its bootstrapper's container
	/// gives them to the toast and status bar views: a toast with a link offers it as its call to action,
	/// and the status bar's call to action can be followed only while its link is shown.
	/// </summary>
	public class ProMainScreenTests
	{
		private readonly IEventAggregator events = new EventAggregator();

		private T Compose<T>(System.Type part)
		{
			var container = new CompositionContainer(new TypeCatalog(part));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IAppSettingsAccessor>(null);
			container.ComposeExportedValue<ITokenRepository>(null);
			container.ComposeExportedValue(new User());
			return container.GetExportedValue<T>();
		}

		[Fact]
		public void AToastOffersItsLinkAsTheCallToActionAndTheDismissClearsIt()
		{
			var toast = Compose<IToastViewModel>(typeof(ToastViewModel));

			events.GetEvent<ToastEvent>().Publish(new NotificationEventArgs("Snapshot saved", "Open the site", "sites.example/7"));
			Assert.Equal("Snapshot saved", toast.ItsToastMessage);
			Assert.Equal("Open the site", toast.ItsToastCta);
			Assert.Equal("sites.example/7", toast.ItsToastUri);
			Assert.True(toast.ItsShowToastUri);

			// A toast without a link shows none, not the one before it.
			events.GetEvent<ToastEvent>().Publish(new NotificationEventArgs("Adapter reset"));
			Assert.Equal("Adapter reset", toast.ItsToastMessage);
			Assert.False(toast.ItsShowToastUri);
			Assert.Null(toast.ItsToastUri);

			toast.ItsDismissToastCommand.Execute(null);
			Assert.Null(toast.ItsToastMessage);
		}

		[Fact]
		public void TheStatusBarCallToActionIsFollowedOnlyWhileItsLinkIsShown()
		{
			var callToAction = Compose<ICallToActionViewModel>(typeof(CallToActionViewModel));
			int changes = 0;
			callToAction.ItsNavigateCtaCommand.CanExecuteChanged += (sender, args) => changes++;

			Assert.False(callToAction.ItsNavigateCtaCommand.CanExecute(null));
			callToAction.ItsCtaUri = "www.example.org/plans";
			Assert.False(callToAction.ItsNavigateCtaCommand.CanExecute(null));
			callToAction.ItsShowCtaUri = true;
			Assert.True(callToAction.ItsNavigateCtaCommand.CanExecute(null));
			Assert.Equal(2, changes);
		}

		/// <summary>
		/// What the details views, the adapter status and the start-up manager may show, as InssiderPro's IAuthService
		/// answers from the user its bootstrapper composes: nothing paid for a guest or an unpaid signed-in user.
		/// </summary>
		[Fact]
		public void TheProgramsAuthServiceAnswersYesOnlyForASignedInPaidUser()
		{
			var signedIn = new UserFactory<User>().FromToken(new JsonWebToken(new JsonWebTokenHandler().CreateToken(
				new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { { "email", "ann@example.org" } } })));
			Assert.False(Answers(new User()));
			Assert.False(Answers(signedIn));
			signedIn.ItsPaidUserFlag = true;
			Assert.True(Answers(signedIn));
		}

		private static bool Answers(User user)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(InssiderProAuthenticationService)));
			container.ComposeExportedValue(user);
			var auth = container.GetExportedValue<IAuthService>();
			Assert.Same(user, auth.ActiveUser);
			Assert.Null(auth.GetCurrentPrincipal());
			bool[] answers = { auth.IsPaid(), auth.IsProUser, auth.IsSubscribed, auth.ShowPaidFeatures, auth.IsUserLicensed(), auth.IsLicensePaymentActive(), auth.IsFeatureEnabled() };
			Assert.All(answers, answer => Assert.Equal(answers[0], answer));
			return answers[0];
		}
	}
}
