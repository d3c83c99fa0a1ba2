using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tests.Capture;
using RalnoVan.Tests.Programs;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;
using Channel = RalnoVan.WiFi.Core.Models.Channel;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// Job 3: the Wi-Fi collections service, composed through MEF as the program loads it, files the
	/// BSSIDs and clients it is handed into its BSSID, ESSID, client and channel collections.
	/// </summary>
	public class WiFiCollectionsJobTests : IDisposable
	{
		private readonly IEventAggregator _events = new EventAggregator();
		private readonly CompositionContainer _container;
		private readonly IWiFiCollectionsService _service;

		public WiFiCollectionsJobTests()
		{
			_container = new CompositionContainer(new TypeCatalog(typeof(WiFiCollectionsService), typeof(TrimService)));
			_container.ComposeExportedValue<IEventAggregator>(_events);
			_container.ComposeExportedValue<IVendorGenerator>(new TableVendors { { 0x001122, "Acme" } });
			_service = _container.GetExportedValue<IWiFiCollectionsService>();
		}

		public void Dispose()
		{
			_container.Dispose();
		}

		[Fact]
		public void HandedInBssidsAndClientsFillTheBssidEssidClientAndChannelCollections()
		{
			var added = new List<IBssidDetails>();
			_events.GetEvent<BssidAddedEvent>().Subscribe(added.Add, ThreadOption.PublisherThread, true);

			var client = _service.GetClient(new MacAddress("00:11:22:aa:bb:cc"), true);
			IBssidDetails office1 = Bssid("00:11:22:33:44:50", "Office", 6, 0.8);
			IBssidDetails office2 = Bssid("a0:b1:c2:d3:e4:f0", "Office", 36, 0.4);
			IBssidDetails guest = Bssid("00:11:22:33:44:51", "Guest", 6, 0.5);
			foreach (var bssid in new[] { office1, office2, guest })
			{
				_service.AddBssid(bssid);
			}

			Assert.Equal(new[] { office1, office2, guest }, added);
			Assert.Equal(3, _service.ItsBssidCollection.Count);
			Assert.Same(office2, _service.GetBssid(new MacAddress("A0:B1:C2:D3:E4:F0")));
			Assert.Equal(new[] { "Guest", "Office" }, _service.ItsEssidCollection.Keys.OrderBy(k => k));
			Assert.Equal(new[] { office1, office2 }.Select(b => b.ItsMacAddress.AsUint64).OrderBy(k => k),
				_service.ItsEssidCollection["Office"].ItsBssidCollection.Keys.OrderBy(k => k));
			Assert.Same(_service.ItsEssidCollection["Office"], office1.ItsEssid);
			Assert.Equal("Acme", office1.ItsVendorname);
			Assert.Equal("Acme", client.ItsVendor);
			Assert.Same(client, _service.ItsClientCollection.Values.Single());

			// The channel summary names the strongest BSSID heard on each channel.
			_service.TrimOldCollection(DateTime.MinValue);
			Assert.Same(office1, _service.GetChannel(Channel.GetChannel(6, ChannelBand.TwoPointFourGHz)).ItsStrongestBssid);
			Assert.Same(office2, _service.GetChannel(Channel.GetChannel(36, ChannelBand.FiveGHz)).ItsStrongestBssid);
			Assert.Null(_service.GetChannel(Channel.GetChannel(11, ChannelBand.TwoPointFourGHz)).ItsStrongestBssid);
		}

		/// <summary>
		/// The programs' IWiFiCollections (the capture readers' and the onboarding view's) groups
		/// the BSSIDs of one access point into one network group, which can be starred.
		/// </summary>
		[Fact]
		public void TheCollectionsGroupAnAccessPointsBssidsIntoOneNetworkGroupThatCanBeStarred()
		{
			var collections = (WiFiCollections)_container.GetExportedValue<IWiFiCollections>();
			var announced = new List<NetworkGroup>();
			_events.GetEvent<StarredNetworkGroupsChangedEvent>().Subscribe(announced.Add, ThreadOption.PublisherThread, true);
			IBssidDetails office = Bssid("00:11:22:33:44:50", "Office", 6, 0.8);
			IBssidDetails guest = Bssid("00:11:22:33:44:51", "Guest", 6, 0.5);
			IBssidDetails lab = Bssid("a0:b1:c2:d3:e4:f0", "Lab", 36, 0.4);
			foreach (var bssid in new[] { office, guest, lab })
			{
				collections.AddBssid(bssid);
			}

			// Adjacent addresses are one access point's: Office and Guest share a group, Lab has its own.
			NetworkGroup group = collections.GetOrCreateNetworkGroup(office);
			Assert.Equal(new[] { guest, office }.OrderBy(b => b.ItsMacAddress.Value), group.ItsBssidDetails.OrderBy(b => b.ItsMacAddress.Value));
			Assert.Equal(2, collections.ItsNetworkGroupCollection.Count);
			Assert.Equal("Acme", office.ItsVendorname);

			collections.SetNetworkGroupStarred(group, true);
			Assert.Equal(new[] { group }, announced);
			Assert.Equal(new[] { group }, collections.ItsStarredNetworkGroups);
			Assert.True(office.ItsEssidDetails.IsStarred() && guest.ItsEssidDetails.IsStarred());
			Assert.False(lab.ItsEssidDetails.IsStarred());
		}

		/// <summary>
		/// InssiderPro's catalogs (the exe, then the library, as far as Mono reads them; the Monolith's compose the same
		/// library parts) give the capture (027's frame processor, 029's readers: IWiFiCollections) and the screens, the
		/// scanner's monitors and the trimming (IWiFiCollectionsService) one collections: a beacon heard fills the network
		/// list the network screen shows, in a network group; a channel utilization read from a snapshot reaches the
		/// channels screen; a trim of the service drops the network the capture filed.
		/// </summary>
		[Fact]
		public void TheCaptureFillsTheCollectionsTheScreensReadAndTrim()
		{
			using (var container = new CompositionContainer(ProgramStart.Catalog(typeof(RalnoVan.InssiderPro.ProAppInfo).Assembly)))
			{
				container.ComposeExportedValue(_events);
				var capture = container.GetExportedValue<IWiFiCollections>();
				var screens = container.GetExportedValue<IWiFiCollectionsService>();
				container.GetExportedValue<PacketMetaDataProcessor>().ProcessPacket(new PacketMetaData
					{ Payload = CaptureFrames.Beacon(0x10, "Office"), Timestamp = DateTime.UtcNow, Rssi = -48, ChannelNumber = 6 });

				Assert.True(screens.ItsEssidCollection.TryGetValue("Office", out IEssidDetails office));
				IBssidDetails heard = office.ItsBssidCollection.Values.Single();
				Assert.Same(heard, screens.GetBssid(heard.ItsMacAddress));
				Assert.Contains(heard, capture.ItsNetworkGroupCollection.Values.Single().ItsBssidDetails);

				Channel six = Channel.GetChannel(6, ChannelBand.TwoPointFourGHz);
				capture.GetChannel(six).ObservedUtil(40);
				Assert.Equal(40, screens.GetChannel(six).ItsObservedUtilization);

				screens.TrimOldCollection(DateTime.UtcNow.AddMinutes(1));
				Assert.Null(capture.GetBssid(heard.ItsMacAddress));
			}
		}

		[Fact]
		public void AHiddenBssidGetsAPlaceholderEssidUntilItsRadioNamesIt()
		{
			IBssidDetails named = Bssid("00:11:22:33:44:50", "Office", 6, 0.8);
			IBssidDetails hidden = Bssid("00:11:22:33:44:51", "", 6, 0.5);
			_service.AddBssid(named);
			_service.AddBssid(hidden);

			string placeholder = WiFiCollectionsService.HIDDEN_SSID_NAME_PREFIX + " " + hidden.ItsMacAddress;
			Assert.True(_service.ItsEssidCollection[placeholder].IsHidden);

			// One radio: same channel, close signal, addresses that differ in the last bits.
			named.ItsRssi = -50;
			hidden.ItsRssi = -52;
			var radio = new ApRadioDetails(named);
			Assert.True(radio.TryAddBssid(hidden));
			_service.AttachHiddenSsidsToKnownSsids();

			Assert.Equal(WiFiCollectionsService.HIDDEN_SSID_NAME_PREFIX + " Office", hidden.ItsEssidAsString);
			Assert.False(_service.ItsEssidCollection.ContainsKey(placeholder));
			Assert.Same(_service.ItsEssidCollection[hidden.ItsEssidAsString], hidden.ItsEssid);
		}

		[Fact]
		public void AClientAddressThatTurnsOutToBeABssidLeavesTheClientCollection()
		{
			var mac = new MacAddress("00:11:22:33:44:50");
			_service.GetClient(mac, true);
			Assert.Null(_service.GetClient(new MacAddress("00:11:22:33:44:99"), false));

			_service.AddBssid(Bssid("00:11:22:33:44:50", "Office", 6, 0.8));

			Assert.Empty(_service.ItsClientCollection);
			Assert.NotNull(_service.GetBssid(mac));
		}

		[Fact]
		public void TrimmingDropsWhatWasLastSeenBeforeTheTrimTimeAndClearEmptiesEverything()
		{
			var updates = 0;
			_events.GetEvent<WiFiCollectionsUpdatedEvent>().Subscribe(_ => updates++, ThreadOption.PublisherThread, true);
			DateTime t0 = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
			IBssidDetails old = Bssid("00:11:22:33:44:50", "Office", 6, 0.8);
			IBssidDetails fresh = Bssid("00:11:22:33:44:60", "Lab", 6, 0.6);
			old.AddPacket(t0, -60);
			fresh.AddPacket(t0.AddMinutes(5), -50);
			_service.AddBssid(old);
			_service.AddBssid(fresh);

			_service.TrimOldCollection(t0.AddMinutes(1));

			Assert.Equal(new[] { fresh }, _service.ItsBssidCollection.Values);
			Assert.Equal(1, updates);
			Assert.Same(fresh, _service.GetChannel(Channel.GetChannel(6, ChannelBand.TwoPointFourGHz)).ItsStrongestBssid);

			int channels = _service.ItsChannelDetailsCollection.Count;
			_events.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
			Assert.Empty(_service.ItsBssidCollection);
			Assert.Empty(_service.ItsEssidCollection);
			Assert.Equal(channels, _service.ItsChannelDetailsCollection.Count);
		}

		[Fact]
		public void EachChannelsDetailsAreInTheBandOfTheirChannel()
		{
			Assert.Contains(_service.ItsChannelDetailsCollection.Keys, c => c.ItsBand == ChannelBand.FiveGHz);
			Assert.All(_service.ItsChannelDetailsCollection, kv => Assert.Equal(kv.Key.ItsBand, kv.Value.ItsWifiBand));
		}

		private static IBssidDetails Bssid(string mac, string ssid, uint channel, double percentage)
		{
			ChannelBand band = channel <= 14 ? ChannelBand.TwoPointFourGHz : ChannelBand.FiveGHz;
			return new BssidDetails(new MacAddress(mac), null)
			{
				ItsSsid = ssid,
				ItsPercentage = percentage,
				ItsChannelInfo = new ChannelInfo(Channel.GetChannel(channel, band))
			};
		}

		/// <summary>
		/// Vendor names by OUI, as a test hands them in.
		/// </summary>
		private sealed class TableVendors : Dictionary<ulong, string>, IVendorGenerator
		{
			public void Initialize()
			{
			}

			public string GetVendor(IMacAddress mac)
			{
				string vendor;
				return TryGetValue(mac.AsUint64 >> 24, out vendor) ? vendor : null;
			}

			public string GetVendorAppendedMac(IMacAddress address)
			{
				return GetVendor(address) + "_" + address;
			}
		}
	}
}
