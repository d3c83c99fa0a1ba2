extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using Microsoft.Practices.ServiceLocation;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Infrastructure.Interfaces;
using Mac::RalnoVan.Infrastructure.Services;
using Mac::RalnoVan.License.Mac.ViewModels;
using Mac::RalnoVan.License.Mac.Views;
using Mac::RalnoVan.LicenseModule.Helpers;
using Mac::RalnoVan.LicenseModule.Models;
using Mac::RalnoVan.LicenseModule.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac registration window (019 RegistrationWindowController over its view model and the
	/// MEF-composed licence service): empty fields are refused before any request; a typed key the
	/// licence host refuses keeps the window open and shows the refusal.
	/// </summary>
	public class RegistrationWindowTests : IDisposable
	{
		private readonly CompositionContainer _container;
		private readonly EventAggregator _events = new EventAggregator();

		public RegistrationWindowTests()
		{
			_container = new CompositionContainer(new TypeCatalog(typeof(RegistrationWindowController), typeof(RegistrationWindowViewModel),
				typeof(LicenseService), typeof(LicenseInteractionService), typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi)));
			_container.ComposeExportedValue<IEventAggregator>(_events);
			var network = new NetworkConnectionService(new Offline());
			_container.ComposeExportedValue<INetworkConnectionService>(network);
			ServiceLocator.SetLocatorProvider(() => new Locator(network));
		}

		public void Dispose()
		{
			ServiceLocator.SetLocatorProvider(null);
			_container.Dispose();
		}

		[Fact]
		public void AKeyTheHostRefusesKeepsTheWindowOpenAndShowsTheRefusal()
		{
			var refusals = new List<string>();
			_events.GetEvent<InvalidRegistrationEvent>().Subscribe(refusals.Add, true);
			// The licence service is set up for the program, as the registration handler's start does.
			_container.GetExportedValue<Mac::RalnoVan.LicenseModule.Interfaces.ILicenseService>().Initialize(new ApplicationRegistrationInfo
			{
				ItsApplicationName = "Macssider",
				ItsApplicationGuid = "version-guid",
				ItsDatFileName = "product-" + Guid.NewGuid().ToString("N") + ".dat"
			});
			var controller = _container.GetExportedValue<RegistrationWindowController>();
			Assert.NotNull(controller.Window); // loads the window: its fields and the register button's handler
			var submit = MacPrograms.Outlet<NSButton>(controller, "RegisterSubmitButton");
			var message = MacPrograms.Outlet<NSTextField>(controller, "RegistrationErrorMessageTextField");

			// Nothing typed: the missing fields are marked and no request is made.
			submit.PerformClick(submit);
			Assert.False(message.Hidden);
			Assert.NotEqual(string.Empty, message.StringValue);
			Assert.Empty(refusals);

			MacPrograms.Outlet<NSTextField>(controller, "UserNameTextField").StringValue = "A. User";
			MacPrograms.Outlet<NSTextField>(controller, "EmailTextField").StringValue = "user@example.com";
			var key = MacPrograms.Outlet<NSTextField>(controller, "RegistrationCodeTextField");
			key.StringValue = "AAAA-BBBB-CCCC-DDDD";
			controller.ControlTextDidChange(new NSNotification("controlTextDidChange:", key));

			Task.Run(() => submit.PerformClick(submit)).Wait();
			var until = DateTime.Now.AddSeconds(20);
			while (submit.Title != "Register" && DateTime.Now < until)
			{
				Thread.Sleep(50);
			}

			// Offline, the refusal is reported as the missing connection, and the window stays.
			Assert.Equal("Register", submit.Title);
			Assert.True(submit.Enabled);
			Assert.Equal(new[] { LicenseResponseEnum.NoInternetConnection.ToString() }, refusals);
			Assert.Equal(LicenseMessageProvider.GetLicenseResponseText(LicenseResponseEnum.NoInternetConnection), message.StringValue);
		}

		private sealed class Offline : IInternetConnectionChecker
		{
			public bool IsConnected(string url = null) => false;
		}

		private sealed class Locator : IServiceLocator
		{
			private readonly object _network;

			public Locator(INetworkConnectionService network)
			{
				_network = network;
			}

			public object GetInstance(Type serviceType) => GetInstance(serviceType, null);
			public object GetInstance(Type serviceType, string key) => serviceType.IsInstanceOfType(_network) ? _network : null;
			public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));
			public TService GetInstance<TService>(string key) => (TService)GetInstance(typeof(TService), key);
		}
	}
}
