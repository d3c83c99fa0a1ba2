using System;
using System.Linq;
using ManagedWifi.Wlan;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class ClassicScanTests
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

		[Fact]
		public void ScannedBssEntriesReachTheNetworkDataProviderAsEssidAndRadioGroups()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				fixture.Adapter.SetBssList(new[]
				{
					WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 12, 108),
					WiFiScanFixture.Bss("00:11:22:33:44:51", "Guest", 0, 60, 2437000, Dot11PhyType.Ht, 0x8002, 108),
					WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "Office", -71, 40, 5180000, Dot11PhyType.Vht, 0x808C, 108)
				}, new[]
				{
					WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
					WiFiScanFixture.Network("Guest", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None)
				});
				var emitter = fixture.Container.GetExportedValue<IWiFiDataEmitter>();
				fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>();
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();

				NetworkAdapterInfo adapter = fixture.Next<NetworkAdapterAddedEvent, NetworkAdapterInfo>(emitter.StartAdapterScan, Timeout);
				Assert.Equal(fixture.Adapter.InterfaceGuid, adapter.ItsGuid);
				Assert.True(emitter.SelectAdapter(adapter));
				DataUpdatedEventHandlerArgs update = fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(emitter.Start, Timeout);
				emitter.Stop();

				var essids = provider.GetAllEssidGroups();
				Assert.Same(update.ItsEssidGroups, essids);
				Assert.Equal(new[] { "Guest", "Office" }, essids.Select(g => g.ItsIdentifier));
				var office = essids[1].ItsMembers.OrderBy(m => m.ItsChannelNumber).ToList();
				Assert.Equal(new[] { "00:11:22:33:44:50", "A0:B1:C2:D3:E4:F0" }, office.Select(m => m.ItsBssid.ItsStringValue));
				Assert.Equal(new uint[] { 6, 36 }, office.Select(m => m.ItsChannelNumber));
				Assert.Equal(new[] { -48, -71 }, office.Select(m => m.ItsRssiData.ItsLastReadRssi));
				Assert.Equal(new[] { "WPA2_PSK", "WPA2_PSK" }, office.Select(m => m.ItsSecurityString));
				Assert.Equal(54, office[0].ItsMaxDataRate);
				// The phy names the network table shows are the primary names (WlanPhyType's order).
				Assert.Equal(new[] { "Ht", "Vht" }, office.Select(m => m.ItsPhyTypes.Last()));
				var guest = essids[0].ItsMembers.Single();
				Assert.Equal(-70, guest.ItsRssiData.ItsLastReadRssi);
				Assert.Equal("Open", guest.ItsSecurityString);
				// The two 2.4 GHz BSSIDs differ only in the low nibble: one radio serving both SSIDs.
				var radios = provider.GetAllRadioGroups();
				Assert.Equal(2, radios.Count);
				Assert.Contains(radios, r => r.ItsNumberOfMembers == 2 && (r.ItsMembersSsids == "Office, Guest" || r.ItsMembersSsids == "Guest, Office"));
			}
		}
	}
}
