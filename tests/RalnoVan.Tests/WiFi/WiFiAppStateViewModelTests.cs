using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;
using RalnoVan.WiFiFrontend.ViewModels;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	public class WiFiAppStateViewModelTests
	{
		[Fact]
		public void ForcedRegistrationStateIsAnnouncedWithItsMessageAndResetReturnsToTheInitialState()
		{
			var aggregator = new EventAggregator();
			var catalog = new TypeCatalog(typeof(WiFiAppStateViewModel));
			using (var container = new CompositionContainer(catalog))
			{
				container.ComposeExportedValue<IEventAggregator>(aggregator);
				var viewModel = container.GetExportedValue<WiFiAppStateViewModel>();
				var states = new List<WiFiAppStateType>();
				var messages = new List<string>();
				aggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(s => { states.Add(s); messages.Add(viewModel.ItsMesssage); });

				viewModel.ForceStateTo(WiFiAppStateType.LicenseRegistration);
				Assert.Equal(WiFiAppStateType.RegistrationWaitingMessage, viewModel.ItsState);
				viewModel.ResetToDefaultState();
				Assert.Equal(WiFiAppStateType.Initial, viewModel.ItsState);

				Assert.Equal(new[] { WiFiAppStateType.AwaitingRegistration, WiFiAppStateType.Normal }, states.ToArray());
				Assert.Equal(new[] { "_registrationWaitingMessage", null }, messages.ToArray());
			}
		}
	}
}
