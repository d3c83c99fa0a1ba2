using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RalnoVan.Inssider.Services;
using RalnoVan.InssiderPro;
using RalnoVan.InssiderPro.Services;
using RalnoVan.InssiderPro.ViewModels;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.Tests.Capture;
using RalnoVan.Tests.Programs;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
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

		private T Compose<T>(params System.Type[] parts)
		{
			var container = new CompositionContainer(new TypeCatalog(parts));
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
		/// answers from the user its bootstrapper composes: nothing paid for a guest or an unpaid signed-in user. The
		/// subscription tier App.OnStartup sets for the user places the paid views (ProUIComposer gives them to tier 3
		/// and up; the navigation sidebar shows the snapshot sidebar to any paid tier) only for the paid user.
		/// </summary>
		[Fact]
		public void TheProgramsAuthServiceAnswersYesOnlyForASignedInPaidUser()
		{
			var signedIn = new UserFactory<User>().FromToken(new JsonWebToken(new JsonWebTokenHandler().CreateToken(
				new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { { "email", "ann@example.org" } } })));
			try
			{
				Assert.False(Answers(new User()));
				Assert.False(PaidViewsPlaced(new User()));
				Assert.False(Answers(signedIn));
				Assert.False(PaidViewsPlaced(signedIn));
				signedIn.ItsPaidUserFlag = true;
				Assert.True(Answers(signedIn));
				Assert.True(PaidViewsPlaced(signedIn));
			}
			finally
			{
				UserSubscriptionTier.ItsTier = 0;
			}
		}

		/// <summary>App.OnStartup's steps for the user, then what the composer and the sidebar read of its tier.</summary>
		private bool PaidViewsPlaced(User user)
		{
			ProProductSelector.SelectInssiderTeam(user);
			ProProductSelector.SetSubscriptionTier(user);
			bool snapshotSidebar = Compose<NavigationSidebarViewModel>(typeof(NavigationSidebarViewModel), typeof(ScanningStateModel)).ItsShowSnapshotSidebarFlag;
			Assert.Equal(UserSubscriptionTier.ItsTier >= 3, snapshotSidebar);
			return snapshotSidebar;
		}

		/// <summary>
		/// Behind the gate, as the program's catalogs compose them (the exe, then the library, as far as Mono reads them):
		/// a network heard by the capture (the frame processor's beacon) and the scanner's end of a channel make the
		/// composer's Wi-Fi analytics announce the ESSID collection, which InssiderPro's app state view model waits for to
		/// switch to DataAvailable (and the composer then to the network list); an empty collection is announced too.
		/// </summary>
		[Fact]
		public void NetworksHeardAreAnnouncedAsTheEssidCollectionTheMainScreenWaitsFor()
		{
			var catalog = ProgramStart.Catalog(typeof(ProAppInfo).Assembly);
			using (var program = new CompositionContainer(catalog))
			{
				program.ComposeExportedValue(events);
				var announced = new List<string[]>();
				events.GetEvent<EssidCollectionUpdatedEvent>().Subscribe(essids => announced.Add(essids.Select(essid => essid.ItsSsidString).ToArray()), true);
				program.GetExportedValue<WiFiAnalyticsService>();
				var scanned = new ChannelScanInfo(new uint[] { 6 }, DateTime.UtcNow, TimeSpan.FromSeconds(1), ScanningState.ScanAllChannels, new DataSourceInfo { IsLive = true });

				events.GetEvent<ChannelScanCompletedEvent>().Publish(scanned);
				program.GetExportedValue<PacketMetaDataProcessor>().ProcessPacket(new PacketMetaData
					{ Payload = CaptureFrames.Beacon(0x10, "Office"), Timestamp = DateTime.UtcNow, Rssi = -48, ChannelNumber = 6 });
				events.GetEvent<ChannelScanCompletedEvent>().Publish(scanned);

				Assert.Equal(2, announced.Count);
				Assert.Empty(announced[0]);
				Assert.Equal(new[] { "Office" }, announced[1]);
			}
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
