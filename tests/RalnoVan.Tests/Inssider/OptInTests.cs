using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net.Http;
using System.Threading.Tasks;
using Chanalyzer.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.UnilyticsLogger.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.UnilyticsLogger.Services;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The usage-data opt-in as the program joins it: MEF composes the confirmer with 014's opt-in
	/// synchronizer, the analytics logger and the usage-data window's view model; the window's
	/// answer goes through the event aggregator to the stored flag and the collection-status event.
	/// </summary>
	public class OptInTests
	{
		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				object value;
				return TryGetValue(key, out value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}

		private sealed class Account : IPrincipal
		{
			public bool IsSubscribed { get; set; }
			public DateTime EndDateTime { get; set; }
			public SubscriptionPlan ActivePlan { get; set; }
		}

		/// <summary>The sign-in service as the test hands it: one account, paid or not.</summary>
		private sealed class SignIn : IAuthService
		{
			public Account Principal;
			public bool Paid;
			public bool IsProUser => Paid;
			public bool IsSubscribed => Paid;
			public bool ShowPaidFeatures => Paid;
			public User ActiveUser => null;
			public IPrincipal GetCurrentPrincipal() => Principal;
			public bool IsFeatureEnabled() => Paid;
			public bool IsLicensePaymentActive() => Paid;
			public bool IsPaid() => Paid;
			public bool IsUserLicensed() => Paid;
		}

		private sealed class RecordingClient : IUnilyticsLoggerClient
		{
			public readonly List<Dictionary<string, object>> Posts = new List<Dictionary<string, object>>();

			public Task<HttpResponseMessage> PostDataAsync(Dictionary<string, object> dict)
			{
				Posts.Add(dict);
				return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.OK));
			}

			public Task<HttpResponseMessage> PostDataAsync(string data) => throw new NotSupportedException();
		}

		private readonly MemorySettings settings = new MemorySettings();
		private readonly IEventAggregator aggregator = new EventAggregator();
		private readonly RecordingClient client = new RecordingClient();
		private readonly List<bool> statusChanges = new List<bool>();
		private readonly CompositionContainer container;

		public OptInTests()
		{
			container = new CompositionContainer(new TypeCatalog(
				typeof(OptInStatusConfirmer), typeof(OptInStateSynchronizer), typeof(UnilyticsLoggerService),
				typeof(AnonymousUsageDataViewModel)));
			container.ComposeExportedValue(aggregator);
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			container.GetExportedValue<IUnilyticsLogger>().Use(client);
			aggregator.GetEvent<UnilyticsLoggerCollectionStatusChangeEvent>().Subscribe(statusChanges.Add, true);
		}

		private OptInStatusConfirmer Confirmer(SignIn signIn)
		{
			container.ComposeExportedValue<IAuthService>(signIn);
			return container.GetExportedValue<OptInStatusConfirmer>();
		}

		private static Dictionary<string, string> Part(Dictionary<string, object> post, string key)
		{
			return (Dictionary<string, string>)post[key];
		}

		[Fact]
		public void WindowAnswerReachesTheStoredFlagAndTheCollectionStatus()
		{
			var signIn = new SignIn { Paid = true, Principal = new Account { IsSubscribed = true, ActivePlan = new SubscriptionPlan { Term = "annual" } } };
			var confirmer = Confirmer(signIn);
			var synchronizer = container.GetExportedValue<OptInStateSynchronizer>();
			var window = container.GetExportedValue<AnonymousUsageDataViewModel>();

			confirmer.ConfirmOptIn();
			Assert.True(window.ItsShowAnonymousUsageDataWindowFlag);

			window.ItsAnonymousUsageDataWindowResponseCommand.Execute(true);
			Assert.False(window.ItsShowAnonymousUsageDataWindowFlag);
			Assert.True(synchronizer.ItsOptInFlag);
			Assert.Equal(true, settings[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			var info = Assert.Single(client.Posts);
			Assert.Equal("user_info", info["event_type"]);
			Assert.Equal("paid", Part(info, UnilyticsLoggerService.USER_PROPERTIES_KEY)["account_type"]);
			Assert.Equal("annual", Part(info, UnilyticsLoggerService.USER_PROPERTIES_KEY)["subscription_term"]);

			window.ItsAnonymousUsageDataWindowResponseCommand.Execute(false);
			Assert.False(synchronizer.ItsOptInFlag);
			Assert.Equal(false, settings[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			Assert.Equal(new[] { true, false }, statusChanges);
			Assert.Single(client.Posts);
		}

		[Fact]
		public void UnsubscribedAccountIsLoggedAsInTrialWithItsWholeDaysLeft()
		{
			var signIn = new SignIn { Principal = new Account { EndDateTime = DateTime.Now.AddDays(2.9) } };
			var confirmer = Confirmer(signIn);

			confirmer.DetermineInitialOptInState();

			Assert.Equal(new[] { true }, statusChanges);
			Assert.Equal(2, client.Posts.Count);
			Assert.Equal("free", Part(client.Posts[0], UnilyticsLoggerService.USER_PROPERTIES_KEY)["account_type"]);
			Assert.Null(Part(client.Posts[0], UnilyticsLoggerService.USER_PROPERTIES_KEY)["subscription_term"]);
			Assert.Equal("user_in_trial", client.Posts[1]["event_type"]);
			Assert.Equal("2", Part(client.Posts[1], UnilyticsLoggerService.EVENT_PROPERTIES_KEY)["trial_days_left"]);
		}
	}
}
