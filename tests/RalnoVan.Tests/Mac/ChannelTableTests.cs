extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Inssider.Models;
using Mac::RalnoVan.Inssider.Office.Events;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.Inssider.Mac.Services.Menu;
using Mac::RalnoVan.Inssider.Office.Services;
using Mac::RalnoVan.NetworksPresenter.Office.Mac.Controllers;
using Mac::RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Models;
using Xunit;
using PresenterChannelTableViewModel = Mac::RalnoVan.NetworksPresenter.Mac.ViewModels.ChannelTableViewModel;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Office Mac channel table (002 ChannelTableViewModel) in the Macssider program's container, with 018's
	/// ChannelDataProvider: published channel data becomes its rows, and a picked row becomes the provider's
	/// selected channel, which is announced; the provider makes that data from the networks in the program's access
	/// point store, one row per channel of the band picked on the View menu (018 ChannelBandProvider).
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class ChannelTableTests : IDisposable
	{
		private readonly BaseBootstrapper _macssider;

		public ChannelTableTests()
		{
			_macssider = MacPrograms.Start("Macssider", "AppBootstrapper", MacPrograms.Folder("Macssider"));
		}

		public void Dispose()
		{
			_macssider.Dispose();
			NSBundle.SetMainBundlePath(null);
		}

		[Fact]
		public void PublishedChannelDataFillsTheChannelTableAndAPickedRowIsAnnounced()
		{
			var parts = new Parts();
			_macssider.Satisfy(parts);
			var events = parts.Events;
			var table = parts.Table;
			var tableView = new NSTableView { Source = table };
			int updates = 0;
			table.DataSourceUpdatedEvent += (s, e) => updates++;

			var busy = Channel(6, -41f, -60f, 3, 2, 37.25f, "Yes");
			var quiet = Channel(11, -77f, null, 1, 0, 4f, null);
			events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel> { quiet, busy });

			Assert.Equal(1, updates);
			tableView.ReloadData();
			Assert.Equal(2, (int)tableView.RowCount);
			tableView.SortDescriptors = new[] { new NSSortDescriptor("OnChannelNetworksColumn", false) };
			table.SortDescriptorsChanged(tableView, new NSSortDescriptor[0]);

			Assert.Equal(new[] { "3", "1" }, Column(table, tableView, "OnChannelNetworksColumn"));
			Assert.Equal(new[] { "-41 dBm", "-77 dBm" }, Column(table, tableView, "MaxSignalColumn"));
			// A channel with no overlapping reading shows the missing-value mark.
			Assert.Equal(new[] { "-60 dBm", "N/A" }, Column(table, tableView, "MaxOverlappingSignalColumn"));
			Assert.Equal(new[] { 37.25f.ToString("N1") + "%", 4f.ToString("N1") + "%" }, Column(table, tableView, "ChannelUtilizationColumn"));
			Assert.Equal(new[] { "Yes", "" }, Column(table, tableView, "BNetworksPresentColumn"));

			// Picking the second row selects the quiet channel in the provider, which announces it.
			NetworkChannel announced = null;
			events.GetEvent<NetworkChannelSelectedEvent>().Subscribe(c => announced = c, ThreadOption.PublisherThread, true);
			tableView.SelectRow(1, false);
			Assert.Same(quiet, announced);
			Assert.Same(quiet, parts.Provider.ItsSelectedNetworkChannel);

			// New data keeps the selected channel's row (now first, as the busy one is gone).
			events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel> { quiet });
			Assert.Equal(0, (int)table.ItsLastSelectedRowIndex);
		}

		/// <summary>
		/// Sorting by a signal column orders the channels by dBm, in the Office table and in 005's channel table
		/// (RalnoVan.NetworksPresenter.Mac), which the program's container also composes.
		/// </summary>
		[Fact]
		public void SortingBySignalOrdersTheChannelsByStrength()
		{
			var parts = new SortParts();
			_macssider.Satisfy(parts);
			var tableView = new NSTableView { Source = parts.Table };
			var presenterTableView = new NSTableView { Source = parts.PresenterTable };

			parts.Events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel>
			{
				Channel(1, -41f, -62f, 1, 1, 0f, null), Channel(6, -5f, -9f, 1, 1, 0f, null), Channel(11, -77f, -80f, 1, 1, 0f, null)
			});

			foreach (var sorted in new[] { tableView, presenterTableView })
			{
				sorted.SortDescriptors = new[] { new NSSortDescriptor("MaxSignalColumn", true) };
				sorted.Source.SortDescriptorsChanged(sorted, new NSSortDescriptor[0]);
				Assert.Equal(new[] { "-77 dBm", "-41 dBm", "-5 dBm" }, Column(sorted.Source, sorted, "MaxSignalColumn"));

				sorted.SortDescriptors = new[] { new NSSortDescriptor("MaxOverlappingSignalColumn", false) };
				sorted.Source.SortDescriptorsChanged(sorted, new NSSortDescriptor[0]);
				Assert.Equal(new[] { "6", "1", "11" }, Column(sorted.Source, sorted, "ChannelColumn"));
			}
		}

		[Fact]
		public void NetworksThatReachTheStoreFillTheChannelTableAndSummaryOfThePickedBand()
		{
			var parts = new BandParts();
			_macssider.Satisfy(parts);
			var tableView = new NSTableView { Source = parts.Table };
			Assert.NotNull(parts.Summary.View);
			var viewMenu = new NSMenu("View");
			foreach (var loader in parts.ViewMenuLoaders)
			{
				loader.Load(viewMenu);
			}

			// Five networks: two on channel 6, one on 8 (within 6's span), one on 1 (outside it), one on 5 GHz 36.
			var fiveGhz = new RawNetworkData(5180, 36, false) { ItsBssid = new MacAddress("00:11:22:33:44:54"), ItsSsid = "Five", ItsRssi = -62 };
			fiveGhz.ItsPhyTypeSettings.ItsPrimaryChannel = 36;
			RawNetworkData[] networks = { Raw("00:11:22:33:44:50", 6, -48), Raw("00:11:22:33:44:51", 6, -71),
				Raw("00:11:22:33:44:52", 8, -55), Raw("00:11:22:33:44:53", 1, -80), fiveGhz };
			MacPrograms.Publish(parts.Events, DateTime.Now, networks);
			tableView.ReloadData();

			// Both bands are shown at first: 14 channels of 2.4 GHz, then 25 of 5 GHz.
			string[] channels = Column(parts.Table, tableView, "ChannelColumn");
			Assert.Equal(39, channels.Length);
			Assert.Equal(new[] { "2", "-48 dBm", "1", "-55 dBm" }, Row(parts.Table, tableView, Array.IndexOf(channels, "6")));
			Assert.Equal(new[] { "1", "-80 dBm", "0", "N/A" }, Row(parts.Table, tableView, Array.IndexOf(channels, "1")));
			Assert.Equal(new[] { "1", "-62 dBm", "0", "N/A" }, Row(parts.Table, tableView, Array.IndexOf(channels, "36")));

			// Picking channel 6 fills the summary.
			tableView.SelectRow(Array.IndexOf(channels, "6"), false);
			Assert.Equal(new[] { "2", "-48 dBm", "1", "-55 dBm" },
				new[] { "TotalAPsTextField", "ChannelRSSITextField", "TotalOverlappingTextField", "OverlappingRSSITextField" }.Select(outlet => MacPrograms.Outlet<NSTextField>(parts.Summary, outlet).StringValue).ToArray());

			// Hiding 5 GHz on the View menu leaves the 2.4 GHz channels from the next scan on; channel 6 stays picked.
			viewMenu.ItemWithTitle("5 GHz Band").PerformActivate();
			MacPrograms.Publish(parts.Events, DateTime.Now, networks);
			channels = Column(parts.Table, tableView, "ChannelColumn");
			Assert.Equal(Enumerable.Range(1, 14).Select(n => n.ToString()), channels);
			Assert.Equal(5, (int)parts.Table.ItsLastSelectedRowIndex);
		}

		private static RawNetworkData Raw(string bssid, uint channel, int rssi)
		{
			RawNetworkData raw = MacPrograms.Raw(bssid, bssid, channel);
			raw.ItsRssi = rssi;
			return raw;
		}

		private static string[] Row(ChannelTableViewModel table, NSTableView tableView, int row)
		{
			return new[] { "OnChannelNetworksColumn", "MaxSignalColumn", "OverlappingNetworksColumn", "MaxOverlappingSignalColumn" }
				.Select(identifier => Column(table, tableView, identifier)[row]).ToArray();
		}

		private static NetworkChannel Channel(uint number, float? maxDbm, float? maxOverlappingDbm, int onChannel, int overlapping, float utilization, string nonErp)
		{
			return new NetworkChannel(number, 0f, 0f, 0f)
			{
				ItsMaxDbm = maxDbm,
				ItsMaxOverlappingDbm = maxOverlappingDbm,
				ItsOnChannelNetworks = Networks(onChannel),
				ItsOverlappingNetworks = Networks(overlapping),
				ItsUtilization = utilization,
				ItsNonErpPresentString = nonErp
			};
		}

		private static IList<IAccessPoint> Networks(int count)
		{
			return Enumerable.Range(0, count)
				.Select(i => (IAccessPoint)new AccessPoint(MacPrograms.Raw("00:11:22:33:44:5" + i, "Net" + i, 6)))
				.ToList();
		}

		private class Parts
		{
			[Import] public ChannelTableViewModel Table;
			[Import] public ChannelDataProvider Provider;
			[Import] public IEventAggregator Events;
		}

		private sealed class SortParts : Parts
		{
			[Import] public PresenterChannelTableViewModel PresenterTable;
		}

		private sealed class BandParts : Parts
		{
			[Import] public ChannelSummaryViewController Summary;
			[ImportMany] public IViewMenuItemsLoader[] ViewMenuLoaders;
		}

		private static string[] Column(NSTableViewSource table, NSTableView tableView, string identifier)
		{
			var column = new NSTableColumn(identifier);
			return Enumerable.Range(0, (int)table.GetRowCount(tableView))
				.Select(row => ((NSTableCellView)table.GetViewForItem(tableView, column, row)).TextField.StringValue)
				.ToArray();
		}
	}
}
