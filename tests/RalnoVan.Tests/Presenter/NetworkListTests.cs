using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;
using Channel = RalnoVan.WiFi.Core.Models.Channel;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The network lists (066) as the program composes them, where their view models run without
	/// WPF: the search bar over the lists, and the all-clients list's filter over the clients the
	/// Wi-Fi collections service files.
	/// </summary>
	public class NetworkListTests
	{
		[Fact]
		public void TheSearchBarFollowsTheListShownAndPublishesItsFiltersAndText()
		{
			var events = new EventAggregator();
			using (var container = new CompositionContainer(new TypeCatalog(
				typeof(SearchViewModel), typeof(OnboardingViewer), typeof(UnilyticsLoggerService), typeof(SystemInfoCollector))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				var search = container.GetExportedValue<SearchViewModel>();
				var clientFilters = new List<ClientViewFilters>();
				var searched = new List<string>();
				events.GetEvent<ClientsFilteredEvent>().Subscribe(clientFilters.Add, true);
				events.GetEvent<SearchUpdatedEvent>().Subscribe(searched.Add, true);

				events.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.Clients);
				Assert.True(search.ItsShowSearchBoxFlag);
				Assert.True(search.ItsShowClientFiltersFlag);
				Assert.False(search.ItsShowNetworkFiltersFlag);

				// A drill-down into a details view leaves the bar as the list set it.
				events.GetEvent<ViewTypeSelectedEvent>().Publish(new ViewTypeSelectedEventArgs(ViewType.BssidDetails, true));
				Assert.True(search.ItsShowClientFiltersFlag);

				Assert.False(search.ItsClientFilterCommand.CanExecute(ClientViewFilters.All));
				search.ItsClientFilterCommand.Execute(ClientViewFilters.NearbyDevices);
				Assert.Equal(ClientViewFilters.NearbyDevices, Assert.Single(clientFilters));
				Assert.False(search.ItsClientFilterCommand.CanExecute(ClientViewFilters.NearbyDevices));
				Assert.True(search.ItsClientFilterCommand.CanExecute(ClientViewFilters.All));

				search.UpdateSearchText("office");
				Assert.Equal("office", Assert.Single(searched));

				events.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.Assessment);
				Assert.False(search.ItsShowSearchBoxFlag);
			}
		}

		[Fact]
		public void TheClientListShowsClientsByAssociationSignalBandAndSearchText()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WiFiCollectionsService), typeof(TrimService))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<IVendorGenerator>(new AcmeVendors());
				var collections = container.GetExportedValue<IWiFiCollectionsService>();
				var office = new BssidDetails(new MacAddress("00:11:22:33:44:50"), null)
				{
					ItsSsid = "Office",
					ItsChannelInfo = new ChannelInfo(Channel.GetChannel(6, ChannelBand.TwoPointFourGHz))
				};
				collections.AddBssid(office);
				IClientDetails associated = collections.GetClient(new MacAddress("00:11:22:aa:bb:01"), true);
				associated.ItsBssidDetails = office;
				IClientDetails nearby = collections.GetClient(new MacAddress("66:77:88:aa:bb:02"), true);
				nearby.ItsRssi = -60;
				IClientDetails faint = collections.GetClient(new MacAddress("66:77:88:aa:bb:03"), true);
				faint.ItsRssi = -80;

				Assert.True(Passes(associated, ClientViewFilters.Associated));
				Assert.True(Passes(associated, ClientViewFilters.All));
				Assert.False(Passes(nearby, ClientViewFilters.Associated));
				Assert.True(Passes(nearby, ClientViewFilters.Unassociated));
				Assert.False(Passes(faint, ClientViewFilters.Unassociated));
				Assert.False(Passes(associated, ClientViewFilters.Unassociated));

				// One band shows only the clients on its channels; 2.4 and 5 GHz together show all.
				Assert.False(Passes(associated, ClientViewFilters.Associated, ChannelBand.Band5Ghz));
				Assert.True(Passes(associated, ClientViewFilters.Associated, ChannelBand.Band2G4Hz));
				Assert.False(Passes(nearby, ClientViewFilters.Unassociated, ChannelBand.Band2G4Hz));
				Assert.True(Passes(nearby, ClientViewFilters.Unassociated, ChannelBand.TwoFourAndFive));
				Assert.False(Passes(associated, ClientViewFilters.Associated, ChannelBand.Band6Ghz));

				// The search text matches the access point's address, its network, the vendor or the
				// client's address, ignoring case.
				Assert.True(Passes(associated, ClientViewFilters.Associated, ChannelBand.All, "33:44:50"));
				Assert.True(Passes(associated, ClientViewFilters.Associated, ChannelBand.All, "OFFICE"));
				Assert.True(Passes(associated, ClientViewFilters.Associated, ChannelBand.All, "acme"));
				Assert.True(Passes(nearby, ClientViewFilters.Unassociated, ChannelBand.All, "bb:02"));
				Assert.False(Passes(nearby, ClientViewFilters.Unassociated, ChannelBand.All, "office"));
			}
		}

		private static bool Passes(IClientDetails client, ClientViewFilters filter, ChannelBand bands = ChannelBand.All, string search = null)
		{
			return ClientFilterHelper.DoesPassViewFilter(client, filter, bands, search);
		}

		/// <summary>Vendor names by OUI: 00:11:22 is Acme.</summary>
		private sealed class AcmeVendors : IVendorGenerator
		{
			public void Initialize()
			{
			}

			public string GetVendor(IMacAddress mac)
			{
				return mac.AsUint64 >> 24 == 0x001122 ? "Acme" : null;
			}

			public string GetVendorAppendedMac(IMacAddress address)
			{
				return GetVendor(address) + "_" + address;
			}
		}
	}
}
