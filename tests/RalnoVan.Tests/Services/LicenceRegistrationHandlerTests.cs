using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using Xunit;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;

namespace RalnoVan.Tests.Services
{
	/// <summary>
	/// The registration handler's start-up licence check, against the MEF-composed licence service
	/// and the licence host stand-in, which finds no activation; the handler takes its network
	/// connection service from the service locator as Chanalyzer's bootstrapper sets it over its container.
	/// </summary>
	public class LicenceRegistrationHandlerTests : IDisposable
	{
		private readonly CompositionContainer _container;
		private readonly EventAggregator _events = new EventAggregator();

		public LicenceRegistrationHandlerTests()
		{
			_container = new CompositionContainer(new TypeCatalog(typeof(LicenseService), typeof(LicenseInteractionService),
				typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi), typeof(RegistryIO),
				typeof(DeactivationWindowViewModel), typeof(ProxySettingsWindowViewModel)));
			_container.ComposeExportedValue<IEventAggregator>(_events);
			// The licence registry paths, as the bootstrapper composes them, under a key of this test's own.
			_container.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH, StoredLicensePath);
			_container.ComposeExportedValue(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY, StoredLicensePath + "-enterprise");
			ChanalyzerBootstrapper.ComposeServiceLocator(_container);
		}

		/// <summary>A top-level key of the current user's registry, removed whole by Dispose.</summary>
		private static readonly string StoredLicensePath = "RalnoVanTests-" + Guid.NewGuid().ToString("N");

		/// <summary>The confirmation the deactivation window asks for is a hidden string: its opaque key stands in.</summary>
		private const string DeactivationConfirmation = "urn:LookupString36292";

		public void Dispose()
		{
			ServiceLocator.SetLocatorProvider(null);
			_container.Dispose();
			Registry.CurrentUser.DeleteSubKeyTree(StoredLicensePath, false);
		}

		private ILicenseService StartedLicenseService(ApplicationRegistrationInfo info)
		{
			var service = _container.GetExportedValue<ILicenseService>();
			service.Initialize(info);
			return service;
		}

		private static ApplicationRegistrationInfo Info() => new ApplicationRegistrationInfo
		{
			ItsApplicationName = "Spectrum",
			ItsApplicationGuid = "version-guid",
			ItsDatFileName = "product-" + Guid.NewGuid().ToString("N") + ".dat"
		};

		[Fact]
		public void ALicenceTheHostDoesNotVouchForOpensRegistrationWithoutAGracePeriod()
		{
			var graceStarts = new List<int>();
			_events.GetEvent<GenuineGracePeriodStartedEvent>().Subscribe(graceStarts.Add, true);
			var info = Info();
			var service = StartedLicenseService(info);
			var handler = new Handler(_events, new Settings(), service, _container.GetExportedValue<RalnoVanLicenseActivator>());

			handler.Initialize(info);

			Assert.Same(_container.GetExportedValue<INetworkConnectionService>(), handler.ItsNetworkConnectionService);
			Assert.Equal(1, handler.RegistrationsStarted);
			Assert.Empty(graceStarts);
			Assert.Equal(LicenseActivationResponseEnum.FAILED_BADKEY, service.GetLicenseActivationResponseEnum());
			Assert.Same(info, service.RegistrationInfo);
		}

		/// <summary>
		/// The registration window's view model, made as the handler makes it: the key the host refuses is not
		/// registered, and the window says why.
		/// </summary>
		[Fact]
		public void AKeyTheHostRefusesIsNotRegistered()
		{
			var info = Info();
			var service = StartedLicenseService(info);
			var viewModel = new RegistrationWindowViewModel(_events, info, service, _container.GetExportedValue<INetworkConnectionService>());
			var refusals = new List<string>();
			_events.GetEvent<InvalidRegistrationEvent>().Subscribe(refusals.Add, true);
			var attemptEnded = new ManualResetEventSlim();
			viewModel.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == "ItsAttemptingRegistrationFlag" && !viewModel.ItsAttemptingRegistrationFlag)
					attemptEnded.Set();
			};
			viewModel.ItsUserRegistrationInfo.ItsProductKey = "1234-5678-9012";

			viewModel.ItsRegisterCommand.Execute();

			Assert.True(attemptEnded.Wait(TimeSpan.FromSeconds(30)));
			Assert.False(viewModel.ItsRegistrationCompletedFlag);
			Assert.Equal(new[] { viewModel.ItsNotificationText }, refusals);
		}

		/// <summary>
		/// The deactivation window's continue command, once the user has typed the confirmation: the stored licence is
		/// removed from the registry, the licence cleared, and the registration handler refreshes its window.
		/// </summary>
		[Fact]
		public void DeactivatingRemovesTheStoredLicenceAndRefreshesRegistration()
		{
			var service = StartedLicenseService(Info());
			var handler = new Handler(_events, new Settings(), service, _container.GetExportedValue<RalnoVanLicenseActivator>());
			var registry = _container.GetExportedValue<RalnoVan.Infrastructure.Interfaces.IRegistryIO>();
			registry.WriteToRegistry(StoredLicensePath, "License", "stored");
			var viewModel = _container.GetExportedValue<DeactivationWindowViewModel>();

			viewModel.ItsUserDeactivateConfirmation = DeactivationConfirmation;
			viewModel.ItsContinueCommand.Execute(null);

			Assert.Null(registry.ReadFromRegistry(StoredLicensePath, "License"));
			Assert.True(viewModel.ItsDeactivationCompletedFlag);
			Assert.Equal(1, handler.Refreshes);
		}

		[Fact]
		public void AMistypedConfirmationDeactivatesNothing()
		{
			var handler = new Handler(_events, new Settings(), StartedLicenseService(Info()), _container.GetExportedValue<RalnoVanLicenseActivator>());
			var registry = _container.GetExportedValue<RalnoVan.Infrastructure.Interfaces.IRegistryIO>();
			registry.WriteToRegistry(StoredLicensePath, "License", "stored");
			var viewModel = _container.GetExportedValue<DeactivationWindowViewModel>();

			viewModel.ItsUserDeactivateConfirmation = DeactivationConfirmation.ToUpperInvariant();
			viewModel.ItsContinueCommand.Execute(null);

			Assert.Equal("stored", registry.ReadFromRegistry(StoredLicensePath, "License"));
			Assert.False(viewModel.ItsDeactivationCompletedFlag);
			Assert.Equal(0, handler.Refreshes);
		}

		/// <summary>
		/// The proxy settings window's save command hands the settings to the licence service's listeners; saved with
		/// no host, it drops the proxy.
		/// </summary>
		[Fact]
		public void SavedProxySettingsArePublishedAndABlankHostDropsTheProxy()
		{
			var viewModel = _container.GetExportedValue<ProxySettingsWindowViewModel>();
			var published = new List<string>();
			_events.GetEvent<ProxySettingsAvailableEvent>().Subscribe(published.Add, true);

			viewModel.ItsHttp = "proxy.local";
			viewModel.ItsPort = "3128";
			viewModel.ItsSaveCommand.Execute(null);
			viewModel.ItsHttp = " ";
			viewModel.ItsSaveCommand.Execute(null);

			Assert.Equal(2, published.Count);
			Assert.NotEqual(string.Empty, published[0]);
			Assert.Equal(string.Empty, published[1]);
		}

		/// <summary>
		/// The handler with the registration window left out: it counts the times it would open or refresh it.
		/// </summary>
		private sealed class Handler : BaseRegistrationHandler
		{
			public Handler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls, RalnoVanLicenseActivator activator)
				: base(ea, sa, ls, activator)
			{
			}

			public int RegistrationsStarted { get; private set; }

			public int Refreshes { get; private set; }

			protected override void RefreshRegistrationWindow()
			{
				Refreshes++;
			}

			public INetworkConnectionService ItsNetworkConnectionService => _networkConnectionService;

			public override void StartRegistrationProcess()
			{
				RegistrationsStarted++;
			}
		}

		private sealed class Settings : IAppSettingsAccessor
		{
			private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
			public T ReadDefaultSetting<T>(string key) => _values.TryGetValue(key, out var value) ? (T)value : default(T);
			public void WriteDefaultSetting<T>(string key, T value) => _values[key] = value;
		}
	}
}
