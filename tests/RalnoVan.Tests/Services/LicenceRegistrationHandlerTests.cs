using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.ServiceLocation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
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
				typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi)));
			_container.ComposeExportedValue<IEventAggregator>(_events);
			ChanalyzerBootstrapper.ComposeServiceLocator(_container);
		}

		public void Dispose()
		{
			ServiceLocator.SetLocatorProvider(null);
			_container.Dispose();
		}

		[Fact]
		public void ALicenceTheHostDoesNotVouchForOpensRegistrationWithoutAGracePeriod()
		{
			var graceStarts = new List<int>();
			_events.GetEvent<GenuineGracePeriodStartedEvent>().Subscribe(graceStarts.Add, true);
			var service = _container.GetExportedValue<ILicenseService>();
			var info = new ApplicationRegistrationInfo
			{
				ItsApplicationName = "Spectrum",
				ItsApplicationGuid = "version-guid",
				ItsDatFileName = "product-" + Guid.NewGuid().ToString("N") + ".dat"
			};
			service.Initialize(info);
			var handler = new Handler(_events, new Settings(), service, _container.GetExportedValue<RalnoVanLicenseActivator>());

			handler.Initialize(info);

			Assert.Same(_container.GetExportedValue<INetworkConnectionService>(), handler.ItsNetworkConnectionService);
			Assert.Equal(1, handler.RegistrationsStarted);
			Assert.Empty(graceStarts);
			Assert.Equal(LicenseActivationResponseEnum.FAILED_BADKEY, service.GetLicenseActivationResponseEnum());
			Assert.Same(info, service.RegistrationInfo);
		}

		/// <summary>
		/// The handler with the registration window left out: it counts the times it would open.
		/// </summary>
		private sealed class Handler : BaseRegistrationHandler
		{
			public Handler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls, RalnoVanLicenseActivator activator)
				: base(ea, sa, ls, activator)
			{
			}

			public int RegistrationsStarted { get; private set; }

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
