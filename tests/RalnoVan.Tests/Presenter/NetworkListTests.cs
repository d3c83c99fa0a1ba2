using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.NetworksPresenter.Windows;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Services;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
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
	/// Wi-Fi collections service files. The all-networks, all-clients, network-details and
	/// channels-table view models hold WPF CollectionViewSources and do not load under Mono; the
	/// lists' rows are run here from the services and helpers those view models call.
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

		/// <summary>
		/// The all-networks list (066 AllEssidsViewModel, which Mono cannot load: it builds a CollectionViewSource) shows
		/// the collections' networks whose first-to-last-heard span meets the capture window (066 TimeRangeHelper over
		/// the window service), and by default only the secure ones.
		/// </summary>
		[Fact]
		public void TheNetworkListShowsTheSecureNetworksHeardWithinTheCaptureWindow()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WiFiCollectionsService), typeof(TrimService), typeof(CaptureNavigationWindowService))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<IVendorGenerator>(new AcmeVendors());
				var collections = container.GetExportedValue<IWiFiCollectionsService>();
				var window = (CaptureNavigationWindowService)container.GetExportedValue<ICaptureNavigationWindowService>();
				var noon = new DateTime(2024, 5, 1, 12, 0, 0);
				// Two scan cycles, each ending with the networks' update (IEssidDetails.Update: it sets their first and last
				// heard times; no built part calls it yet, so the test runs it where a cycle ends).
				Heard(collections, "00:11:22:33:44:50", "Office", WlanEncryptionTypes.CCMP, noon);
				Heard(collections, "a0:b1:c2:d3:e4:f0", "Lab", WlanEncryptionTypes.CCMP, noon.AddMinutes(-30));
				Heard(collections, "a0:b1:c2:d3:e4:f8", "Guest", WlanEncryptionTypes.OPEN, noon);
				ScanCycleEnds(collections, noon);
				Heard(collections, "00:11:22:33:44:51", "Office", WlanEncryptionTypes.CCMP, noon.AddMinutes(10));
				ScanCycleEnds(collections, noon.AddMinutes(10));

				Assert.Equal(new[] { "Lab", "Office" }, Listed(collections, window));
				Assert.Equal(2, collections.ItsEssidCollection["Office"].ItsNumberOfBssids);

				window.AllowableTimeFrameStart = noon.AddMinutes(-5);
				window.AllowableTimeFrameEnd = noon.AddMinutes(5);
				Assert.Equal(new[] { "Office" }, Listed(collections, window));
			}
		}

		/// <summary>
		/// A network's details (066 EssidDetailsViewModel, which Mono cannot load) list one row per access point of the
		/// network, in address order, each a BssidViewModel that shows its address.
		/// </summary>
		[Fact]
		public void ANetworksDetailsListItsAccessPointsInAddressOrder()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WiFiCollectionsService), typeof(TrimService), typeof(CaptureNavigationWindowService))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<IVendorGenerator>(new AcmeVendors());
				var collections = container.GetExportedValue<IWiFiCollectionsService>();
				var window = container.GetExportedValue<ICaptureNavigationWindowService>();
				var noon = new DateTime(2024, 5, 1, 12, 0, 0);
				Heard(collections, "00:11:22:33:44:51", "Office", WlanEncryptionTypes.CCMP, noon);
				Heard(collections, "00:11:22:33:44:50", "Office", WlanEncryptionTypes.CCMP, noon);
				Heard(collections, "a0:b1:c2:d3:e4:f0", "Lab", WlanEncryptionTypes.CCMP, noon);

				var rows = collections.ItsEssidCollection["Office"].ItsSortedBssidList
					.Where(bssid => window.BssidFilter(bssid) && window.EssidFilter(bssid) && window.ScanningTechnologiesFilter(bssid))
					.Select(bssid => new BssidViewModel(bssid)).ToList();

				Assert.Equal(new[] { "00:11:22:33:44:50", "00:11:22:33:44:51" }, rows.Select(row => row.ItsMacAddress.ToLowerInvariant()));
				Assert.All(rows, row => Assert.False(row.ItsRnrBssidFlag));
			}
		}

		/// <summary>
		/// A client's events list and its packet flow (066 ClientEventsViewModel, PacketsFlowViewModel, which Mono
		/// cannot load) take the events announced in the capture and the packets captured around one of them from the
		/// packet list service; a clear-all request empties it.
		/// </summary>
		[Fact]
		public void AClientsEventsAndThePacketsAroundOneComeFromThePacketList()
		{
			var events = new EventAggregator();
			using (var container = new CompositionContainer(new TypeCatalog(typeof(PacketListService), typeof(WiFiCollectionsService), typeof(TrimService))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				container.ComposeExportedValue<IVendorGenerator>(new AcmeVendors());
				var collections = container.GetExportedValue<IWiFiCollectionsService>();
				var packetList = container.GetExportedValue<IPacketListService>();
				var noon = new DateTime(2024, 5, 1, 12, 0, 0);
				Heard(collections, "00:11:22:33:44:50", "Office", WlanEncryptionTypes.CCMP, noon);
				IClientDetails ann = collections.GetClient(new MacAddress("66:77:88:aa:bb:01"), true);
				ann.ItsBssidDetails = collections.ItsBssidCollection.Values.Single();
				IClientDetails bob = collections.GetClient(new MacAddress("66:77:88:aa:bb:02"), true);
				var joined = new ClientWiFiEventMetaData(WiFiEvents.Associated, noon, new List<IClientDetails> { ann });
				events.GetEvent<WiFiEventAddedEvent>().Publish(joined);
				events.GetEvent<WiFiEventAddedEvent>().Publish(new ClientWiFiEventMetaData(WiFiEvents.Disassociated, noon, new List<IClientDetails> { bob }));
				events.GetEvent<LivePacketCaptureEvent>().Publish(new PacketMetaData { Timestamp = noon.AddSeconds(-30) });
				events.GetEvent<LivePacketCaptureEvent>().Publish(new PacketMetaData { Timestamp = noon.AddSeconds(90) });

				Assert.Same(joined, Assert.Single(packetList.GetNetworkConnectedEvents(ann)));
				Assert.Same(joined, Assert.Single(packetList.GetPacketsForEssid(collections.ItsEssidCollection["Office"])));
				Assert.Equal(noon.AddSeconds(-30), Assert.Single(packetList.GetPacketListAroundGivenEventTimestamp(joined, 60)).Timestamp);

				events.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
				Assert.Empty(packetList.ItsPackets);
			}
		}

		private static void Heard(IWiFiCollectionsService collections, string address, string ssid, WlanEncryptionTypes security, DateTime time)
		{
			var bssid = new BssidDetails(new MacAddress(address), null)
			{
				ItsSsid = ssid,
				ItsSecurityType = security,
				ItsChannelInfo = new ChannelInfo(Channel.GetChannel(6, ChannelBand.TwoPointFourGHz))
			};
			bssid.AddPacket(time, -50);
			collections.AddBssid(bssid);
		}

		private static void ScanCycleEnds(IWiFiCollectionsService collections, DateTime time)
		{
			foreach (IEssidDetails network in collections.ItsEssidCollection.Values)
			{
				network.Update(time);
			}
		}

		/// <summary>The networks the list shows (AllEssidsViewModel's filter, with its default Secure choice).</summary>
		private static string[] Listed(IWiFiCollectionsService collections, ICaptureNavigationWindowService window)
		{
			return collections.ItsEssidCollection.Values
				.Where(network => !TimeRangeHelper.IsOutsideTimeRange(network.ItsFirstSeen, network.ItsLastSeen, window.ItsStartTime, window.ItsEndTime))
				.Where(network => !network.ItsIsOpen)
				.Select(network => network.ItsSsid).OrderBy(ssid => ssid).ToArray();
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
