using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ManagedWifi.Wlan;
using RalnoVan.Model.Wifi;
using RalnoVan.Wifi;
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

		/// <summary>
		/// The spectrum program's older Wi-Fi chain, driven as its adapter toolstrip drives the
		/// device manager: the monitor lists the adapters, and the scanner reads the selected one
		/// through the WLAN collector into the incoming collection. Its adapter targets pair a WLAN
		/// adapter with the system's network interface of the same GUID, which Linux interfaces do
		/// not have; so the monitor here hands out a target pairing the adapter with one of them.
		/// </summary>
		[Fact]
		public void TheDeviceManagersScansOfTheSelectedAdapterReachTheIncomingCollection()
		{
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "older chain adapter");
			adapter.SetBssList(new[]
			{
				WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Erp, 0x8002, 12, 108),
				WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "", -90, 40, 5180000, Dot11PhyType.Ofdm, 0x808C),
				WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f1", "Unpaired", -60, 40, 5180000, Dot11PhyType.Ofdm, 0x808C)
			}, new[]
			{
				WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
				WiFiScanFixture.Network("", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None)
			});
			ManagedWifi.WlanClient.Attach(adapter);
			var collection = IncomingWifiCollection.Instance;
			collection.FullClear();
			var arrived = new ManualResetEventSlim();
			EventHandler<EventArgs> onData = (sender, e) => { if (collection.Count > 0) arrived.Set(); };
			collection.IncomingDataEvent.ItsEvent += onData;
			try
			{
				using (var manager = new WifiDeviceManager(new AdapterMonitor(adapter), new ManagedWifiDataCollector()) { ItsWifiScanRate = 20 })
				{
					Assert.False(manager.SetSelectedInterface("no such adapter"));
					Assert.True(manager.SetSelectedInterface(manager.GetInterfaceNames().Single(n => n == "older chain adapter")));
					manager.StartScan();
					Assert.True(arrived.Wait(Timeout));
					manager.StopScan();
					Assert.False(manager.IsScanning);
				}

				var headers = collection.CollectWifiDataBetweenTimestamps(DateTime.MaxValue, DateTime.MinValue).MyWifiDataHeaderList
					.Cast<WifiData>().OrderBy(h => h.ItsChannel).ToList();
				// A BSS without a network of its SSID in the adapter's list is left out.
				Assert.Equal(new[] { "Office", "" }, headers.Select(h => h.ItsSsid));
				Assert.Equal(new uint[] { 6, 36 }, headers.Select(h => h.ItsChannel));
				// -48 dBm beats the link quality's -55; -90 loses to quality 40's -80.
				Assert.Equal(new[] { -48, -80 }, headers.Select(h => h.ItsRssi));
				Assert.Equal(new[] { "WPA2:CCMP", "None" }, headers.Select(h => h.ItsPrivacyString));
				Assert.Equal(new[] { "Infrastructure", "Infrastructure" }, headers.Select(h => h.ItsMode));
				Assert.Equal(new double[] { 1, 6, 54 }, headers[0].ItsRateList);
			}
			finally
			{
				collection.IncomingDataEvent.ItsEvent -= onData;
				collection.FullClear();
				ManagedWifi.WlanClient.Detach(adapter);
			}
		}

		/// <summary>
		/// The spectrum program's oldest Wi-Fi chain, joined as its network database handler joins
		/// it: the factory manager's factory reads the adapter the scanner is given, and the scanner
		/// publishes each read. (The handler, which hands the reads to the incoming network
		/// collection, asks the oldest device manager for the active device on each read, and that
		/// manager's HID monitor needs Windows' hid.dll.) The adapter is paired with one of this
		/// system's interfaces, as its driver would be.
		/// </summary>
		[Fact]
		public void TheOldestScannerPublishesTheSelectedAdaptersNetworks()
		{
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "oldest chain adapter");
			adapter.SetBssList(new[]
			{
				WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Erp, 0x8002, 12, 108),
				WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f1", "Unpaired", -60, 40, 5180000, Dot11PhyType.Ofdm, 0x808C)
			}, new[]
			{
				WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP)
			});
			adapter.PairNetworkInterface(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().First());
			var factory = RalnoVan.Model.Network.NetworkFactoryManager.NetworkFactory;
			var scanner = new RalnoVan.Model.Network.NetworkScanner(factory);
			List<RalnoVan.Model.Network.INetworkData> read = null;
			var arrived = new ManualResetEventSlim();
			EventHandler<RalnoVan.Model.IncomingDataEventArgs<RalnoVan.Model.Network.INetworkData>> onData =
				(sender, e) => { if (e.Data.Any() && read == null) { read = e.Data.ToList(); arrived.Set(); } };
			scanner.NewNetworkDataEvent += onData;
			try
			{
				scanner.MyWlanInterface = adapter;
				scanner.Timeout = 20;
				scanner.Start();
				Assert.True(arrived.Wait(Timeout));
				scanner.Stop();
				Assert.False(scanner.IsScanning);
			}
			finally
			{
				scanner.NewNetworkDataEvent -= onData;
				scanner.Dispose();
				factory.MyWlanInterface = null;
			}

			// A BSS without a network of its SSID in the adapter's list is left out.
			var office = read.Single();
			Assert.Equal("Office", office.Ssid);
			Assert.Equal("00:11:22:33:44:50", office.MyMacAddress.ItsStringValue);
			Assert.Equal(6u, office.Channel);
			Assert.Equal(-48, office.Rssi);
			Assert.Equal("WPA2:CCMP", office.Privacy);
			Assert.Equal(new double[] { 1, 6, 54 }, ((RalnoVan.Model.Network.NetworkData)office).Rates);
		}

		/// <summary>
		/// The oldest networks table (026 NetworkGridUnit) over the scanned network groups, one row a group as the Wi-Fi
		/// controller makes them: its report table lists each group's SSID, radio MAC address and RSSI, and the header
		/// box ticks or unticks every row for the graph.
		/// </summary>
		[Fact]
		public void TheOldestNetworksTableListsARowPerScannedNetworkGroup()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			using (var form = new System.Windows.Forms.Form())
			{
				fixture.Adapter.SetBssList(new[]
				{
					WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 12, 108),
					WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "Guest", -71, 40, 5180000, Dot11PhyType.Vht, 0x808C, 108)
				}, new[]
				{
					WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
					WiFiScanFixture.Network("Guest", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None)
				});
				var emitter = fixture.Container.GetExportedValue<IWiFiDataEmitter>();
				fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>();
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				NetworkAdapterInfo adapter = fixture.Next<NetworkAdapterAddedEvent, NetworkAdapterInfo>(emitter.StartAdapterScan, Timeout);
				Assert.True(emitter.SelectAdapter(adapter));
				fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(emitter.Start, Timeout);
				emitter.Stop();

				var rows = new RalnoVan.View.SortableBindingList<RalnoVan.View.WifiTableRow>();
				foreach (var group in provider.GetAllEssidGroups())
				{
					rows.Add(new RalnoVan.View.WifiTableRow(group));
				}
				var grid = new RalnoVan.View.NetworkGridUnit();
				form.Controls.Add(grid);
				form.Show();
				grid.MyWifiTableData = rows;

				string[][] table = grid.GetReportHtmlTable();
				int ssid = Array.IndexOf(table[0], "SSID"), mac = Array.IndexOf(table[0], "MAC Address"), rssi = Array.IndexOf(table[0], "Current dBm");
				Assert.Equal(new[] { "Guest", "Office" }, table.Skip(1).Select(r => r[ssid]).OrderBy(n => n));
				var office = table.Skip(1).Single(r => r[ssid] == "Office");
				Assert.Equal("-48", office[rssi]);
				Assert.Equal("00:11:22:33:44:50", office[mac]);
				// The header box as a click sets it (Mono's three-state box announces no change made through Checked).
				grid.MyHeaderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
				Assert.All(rows, r => Assert.True(r.Graph));
				grid.MyHeaderCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
				Assert.All(rows, r => Assert.False(r.Graph));
			}
		}

		private sealed class AdapterMonitor : AbstractWifiDeviceMonitor
		{
			private readonly WifiInterfaceTarget _target;

			public AdapterMonitor(ManagedWifi.WlanInterface adapter)
			{
				_target = new AdapterTarget(adapter);
			}

			public override WifiInterfaceTarget[] FetchInterfaces()
			{
				return new[] { _target };
			}

			public override void Dispose()
			{
			}
		}

		private sealed class AdapterTarget : WifiInterfaceTarget
		{
			private readonly ManagedWifi.WlanInterface _adapter;

			public AdapterTarget(ManagedWifi.WlanInterface adapter)
			{
				_adapter = adapter;
			}

			public override Guid MyGuid => _adapter.InterfaceGuid;

			public override string MyInterfaceDescription => _adapter.InterfaceDescription;

			public override System.Net.NetworkInformation.NetworkInterface MyNetworkInterface =>
				System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().First();

			public override ManagedWifi.WlanInterface MyWlanInterface => _adapter;
		}
	}
}
