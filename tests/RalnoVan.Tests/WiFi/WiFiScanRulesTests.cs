using System;
using System.Collections.Generic;
using System.Linq;
using ManagedWifi.Wlan;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.NativeWiFi;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class WiFiScanRulesTests
	{
		[Theory]
		[InlineData(2412000u, 1u, ChannelBand.TwoGhz)]
		[InlineData(2437000u, 6u, ChannelBand.TwoGhz)]
		[InlineData(2484000u, 14u, ChannelBand.TwoGhz)]
		[InlineData(5180000u, 36u, ChannelBand.FiveGhz)]
		[InlineData(5825000u, 165u, ChannelBand.FiveGhz)]
		[InlineData(5935000u, 2u, ChannelBand.SixGhz)]
		[InlineData(5955000u, 1u, ChannelBand.SixGhz)]
		[InlineData(7200000u, 0u, ChannelBand.Undefined)]
		public void ChannelAndBandComeFromTheCentreFrequencyInKhz(uint frequencyKhz, uint channel, ChannelBand band)
		{
			Assert.Equal(channel, ChannelConverter.ConvertToChannel(frequencyKhz));
			Assert.Equal(band, ChannelConverter.ConvertToChannelBand(frequencyKhz));
		}

		[Fact]
		public void SecurityTextsConvertToTheCipherAndAuthenticationTheyName()
		{
			Assert.Equal(WlanEncryption.WEP40, "WPA_USE_WEP40_FOR_ENCRYPTION".ToWlanEncryption());
			Assert.Equal(WlanAuthentication.WPA2PSK, "WPA2PSK".ToWlanAuthentication());
		}

		[Fact]
		public void ScannerPrefersAStrongerRssiOverTheLinkQualityFigureAndSkipsAnEntryWithoutBssid()
		{
			var aggregator = new EventAggregator();
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "rules adapter");
			var noBssid = WiFiScanFixture.Bss("00:00:00:00:00:01", "Broken", -50, 50, 2412000, Dot11PhyType.Erp);
			noBssid.BaseEntry.dot11Bssid = new byte[0];
			adapter.SetBssList(new[]
			{
				// quality 60 is -70 dBm: an rssi of -80 is weaker and is ignored, -40 is stronger and wins
				WiFiScanFixture.Bss("00:00:00:00:00:10", "Weak", -80, 60, 2412000, Dot11PhyType.Erp),
				WiFiScanFixture.Bss("00:00:00:00:00:20", "Strong", -40, 60, 2412000, Dot11PhyType.Erp),
				noBssid
			}, null);
			ManagedWifi.WlanClient.Attach(adapter);
			try
			{
				var scanner = new WlanScanner(aggregator);
				Assert.Null(scanner.Scan());
				Assert.False(scanner.SelectAdapter(new NetworkAdapterInfo { ItsGuid = Guid.NewGuid() }));
				Assert.True(scanner.SelectAdapter(new NetworkAdapterInfo { ItsGuid = adapter.InterfaceGuid }));

				var readings = scanner.Scan().ToDictionary(r => r.ItsSsid, r => r.ItsRssi);

				Assert.Equal(new Dictionary<string, int> { { "Weak", -70 }, { "Strong", -40 } }, readings);
			}
			finally
			{
				ManagedWifi.WlanClient.Detach(adapter);
			}
		}

		[Fact]
		public void FilteredGroupsAreLeftOutOfTheProvidersLists()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter("Guest")))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				Publish(fixture.EventAggregator, DateTime.Now, Raw("00:11:22:33:44:50", "Office", 6), Raw("00:11:22:33:44:51", "Guest", 6));

				Assert.Equal(new[] { "Office" }, provider.GetAllEssidGroups().Select(g => g.ItsIdentifier));
				Assert.Equal(2, fixture.AccessPointStore.GetNetworkDataCollection().Count);
			}
		}

		[Fact]
		public void AnAccessPointNotSeenWithinTheTimeSpanIsDroppedFromStoreAndGroups()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				var removed = new List<IAccessPoint>();
				fixture.EventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Subscribe(removed.AddRange, ThreadOption.PublisherThread, true);
				DateTime start = new DateTime(2024, 5, 1, 12, 0, 0);

				Publish(fixture.EventAggregator, start, Raw("00:11:22:33:44:50", "Office", 6), Raw("00:11:22:33:44:60", "Lab", 11));
				Publish(fixture.EventAggregator, start.AddMinutes(3), Raw("00:11:22:33:44:50", "Office", 6));
				Assert.Equal(new[] { "Lab", "Office" }, provider.GetAllEssidGroups().Select(g => g.ItsIdentifier));
				Publish(fixture.EventAggregator, start.AddMinutes(6), Raw("00:11:22:33:44:50", "Office", 6));

				Assert.Equal(new[] { "Lab" }, removed.Select(ap => ap.ItsSsid));
				Assert.Equal(new[] { "Office" }, provider.GetAllEssidGroups().Select(g => g.ItsIdentifier));
				Assert.Equal(new[] { start.AddMinutes(3), start.AddMinutes(6) },
					fixture.AccessPointStore.GetNetworkDataCollection().Single().GetRssiHistorySinceTimeThreshold(start).Select(p => p.Key));
			}
		}

		[Theory]
		[InlineData("00:11:22:33:44")]
		[InlineData("00:11:22:33:44:GG")]
		[InlineData("")]
		public void AMacAddressNeedsSixHexOctets(string text)
		{
			Assert.ThrowsAny<FormatException>(() => new MacAddress(text));
		}

		[Fact]
		public void BssidsDifferingInTheLowNibbleShareARadio()
		{
			var first = new MacAddress("00-11-22-33-44-51");
			Assert.Equal(first.ItsRadioStringValue, new MacAddress("00:11:22:33:44:5f").ItsRadioStringValue);
			Assert.NotEqual(first.ItsRadioStringValue, new MacAddress("00:11:22:33:44:61").ItsRadioStringValue);
			Assert.Equal(0, first.CompareTo(new MacAddress("001122334451")));
		}

		internal static void Publish(IEventAggregator aggregator, DateTime headTime, params RawNetworkData[] readings)
		{
			foreach (RawNetworkData reading in readings)
			{
				reading.ItsTimestamp = headTime;
			}
			aggregator.GetEvent<RawNetworkDataForApStoreEvent>().Publish(
				new ApStoreEventArgs(readings.Cast<IRawNetworkData>().ToList(), TimeSpan.FromMinutes(5), false, headTime));
		}

		internal static RawNetworkData Raw(string bssid, string ssid, uint channel)
		{
			var raw = new RawNetworkData(2407 + 5 * (int)channel, (int)channel, false) { ItsBssid = new MacAddress(bssid), ItsSsid = ssid, ItsRssi = -60 };
			raw.ItsPhyTypeSettings.ItsPrimaryChannel = channel;
			return raw;
		}
	}
}
