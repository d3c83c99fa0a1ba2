using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using FilterExtension;
using ManagedWifi;
using RalnoVan.inSSIDer;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.NetworkManager.Model;
using Xunit;

namespace RalnoVan.Tests.Gtk
{
	/// <summary>
	/// The classic Gtk# program's jobs: scanning an adapter (fed from a BSS file) into access
	/// points, filtering them, and saving and loading filter files. Gtk is not thread-safe, so
	/// these tests run one after another.
	/// </summary>
	[Collection("Gtk")]
	public class ClassicInssiderTests : IDisposable
	{
		private static readonly object GtkLock = new object();
		private static bool _gtkStarted;
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "inssider-gtk-" + Guid.NewGuid().ToString("N"));

		public ClassicInssiderTests()
		{
			Directory.CreateDirectory(_dir);
			lock (GtkLock)
			{
				if (!_gtkStarted)
					global::Gtk.Application.Init();
				_gtkStarted = true;
			}
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>Takes the network controller from the composition, as the main controller does.</summary>
		private class NetworkControllerConsumer : IExtensionConsumer
		{
			[Import(typeof(INetworkController))]
			public INetworkController Controller { get; set; }
		}

		[Fact]
		public void ScanOfHandedInNetworksReachesTheViewAndAFilterNarrowsIt()
		{
			string bssFile = Path.Combine(_dir, "scan.tsv");
			File.WriteAllLines(bssFile, new[]
			{
				"00:11:22:33:44:01\tHomeNet\t-48\t90\t2437000\tHt\tInfrastructure\tRSNA_PSK\tCCMP\t2,4,11,22,108",
				"00:11:22:33:44:04\tOldRouter\t-83\t30\t2462000\tErp\tInfrastructure\tWPA_PSK\tTKIP\t2,4,11,22"
			});
			WlanInterface adapter = WlanInterface.FromBssFile(bssFile);
			WlanClient.Attach(adapter);
			var manager = new ExtensionManager(typeof(RalnoVan.inSSIDer.Inssider).Assembly);
			try
			{
				var consumer = new NetworkControllerConsumer();
				ExtensionManager.Satisfy(consumer);
				INetworkController controller = consumer.Controller;
				controller.Init(manager.GetCompatibleNetworkFilters(new Version(1, 0)));

				var received = new List<AccessPointsAvailableEventArgs>();
				var arrived = new AutoResetEvent(false);
				controller.AccessPointsAvailableEvent += (sender, e) =>
				{
					lock (received)
						received.Add(e);
					arrived.Set();
				};

				WirelessNetworkDevice device = controller.MyWirelessDevices.Single(d => d.Driver == "BSS file scan.tsv");
				controller.ToggleScanState(device, ScanningState.Scanning);
				Assert.True(arrived.WaitOne(10000), "no scan result arrived");
				Assert.Equal(ScanningState.Scanning, controller.CurrentNetworkScanState);

				AccessPointsAvailableEventArgs scan;
				lock (received)
					scan = received.Last();
				IAccessPoint home = scan.FilteredAccessPoints.Single(ap => ap.MySsid == "HomeNet");
				Assert.Equal(2, scan.FilteredAccessPoints.Count);
				Assert.Equal("00:11:22:33:44:01", home.MyMacAddress);
				Assert.Equal(6, home.MyChannel);
				Assert.Equal(54, home.MyMaxRate);
				Assert.Equal(NetworkSecurity.CCMP, home.MyRsnSecurity);
				Assert.Equal(NetworkSecurity.TKIP, scan.FilteredAccessPoints.Single(ap => ap.MySsid == "OldRouter").MyWpaSecurity);

				var filters = (FilterController)manager.GetAllExtensions().Single(e => e.Metadata.Name == "Filters").Value;
				filters.AddFilter("Rssi > -70");
				lock (received)
					scan = received.Last();
				Assert.Equal(new[] { "HomeNet" }, scan.FilteredAccessPoints.Select(ap => ap.MySsid));
				Assert.Equal(2, scan.AllAccessPoints.Count);

				controller.ToggleScanState(device, ScanningState.Ready);
				Assert.Equal(ScanningState.Stop, controller.CurrentNetworkScanState);
			}
			finally
			{
				WlanClient.Detach(adapter);
				manager.Dispose();
			}
		}

		private static List<IAccessPoint> AccessPoints()
		{
			return new List<IAccessPoint>
			{
				new AccessPoint(new NetworkData { HwAddress = "00:11:22:33:44:01", Ssid = "HomeNet", Rssi = -48, Channel = 6, Timestamp = DateTime.Now }),
				new AccessPoint(new NetworkData { HwAddress = "00:11:22:33:44:02", Ssid = "Cafe Guest", Rssi = -67, Channel = 1, Timestamp = DateTime.Now }),
				new AccessPoint(new NetworkData { HwAddress = "00:11:22:33:44:03", Ssid = "Office5G", Rssi = -72, Channel = 36, Timestamp = DateTime.Now })
			};
		}

		private static string[] Consume(FilterController filters, List<IAccessPoint> accessPoints)
		{
			return filters.Consume(accessPoints.AsReadOnly(), accessPoints).Select(ap => ap.MySsid).ToArray();
		}

		[Fact]
		public void SavedFilterFileLoadsBackAndFiltersTheSame()
		{
			string path = Path.Combine(_dir, "mine.insf");
			List<IAccessPoint> accessPoints = AccessPoints();
			var saved = new FilterController();
			saved.AddFilter("Channel >= 6");
			saved.AddFilter("Ssid != office5g");
			saved.SaveFilters(path);

			var loaded = new FilterController();
			loaded.LoadFilters(path, false);

			Assert.Equal(new[] { "HomeNet" }, Consume(saved, accessPoints));
			Assert.Equal(new[] { "HomeNet" }, Consume(loaded, accessPoints));
		}

		[Fact]
		public void FilterFileWithABadLineChangesNothing()
		{
			string path = Path.Combine(_dir, "bad.insf");
			File.WriteAllLines(path, new[] { "True\tMyChannel\t=\t1", "True\tMyRssi\t=>\t-70" });
			var filters = new FilterController();
			filters.AddFilter("Rssi > -70");

			var error = Assert.Throws<FormatException>(() => filters.LoadFilters(path, false));

			Assert.Contains("line 2", error.Message);
			Assert.Equal(new[] { "HomeNet", "Cafe Guest" }, Consume(filters, AccessPoints()));
		}

		[Fact]
		public void FilterOnAnUnknownPropertyIsRefusedAndNoFilterLetsAllThrough()
		{
			var filters = new FilterController();

			Assert.Throws<ArgumentException>(() => filters.AddFilter("Colour = red"));
			Assert.Throws<ArgumentException>(() => filters.AddFilter("Channel"));
			Assert.Equal(3, Consume(filters, AccessPoints()).Length);
		}

		[Theory]
		[InlineData("1.0", true)]
		[InlineData("1.0.3", true)]
		[InlineData("2.0", false)]
		[InlineData("", false)]
		public void OnlyExtensionsBuiltForTheContractVersionAreCompatible(string built, bool compatible)
		{
			Assert.Equal(compatible, ExtensionManager.IsCompatible(new Metadata { Version = built }, new Version(1, 0)));
		}

		[Theory]
		[InlineData(2412u, 1u)]
		[InlineData(2484u, 14u)]
		[InlineData(5180u, 36u)]
		[InlineData(5955u, 1u)]
		[InlineData(3000u, 0u)]
		public void CentreFrequencyGivesItsChannel(uint frequencyInMhz, uint channel)
		{
			Assert.Equal(channel, WirelessNetworkDevice.ConvertToChannel(frequencyInMhz));
		}

		private class Metadata : IInssiderExtensionMetadata
		{
			public string Name { get; set; }
			public string Version { get; set; }
		}
	}
}
