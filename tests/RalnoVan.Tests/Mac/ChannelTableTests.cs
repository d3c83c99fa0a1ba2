using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Office Mac channel table (002 ChannelTableViewModel) composed through MEF with 018's
	/// ChannelDataProvider: published channel data becomes its rows, and a picked row becomes the
	/// provider's selected channel, which is announced.
	/// </summary>
	public class ChannelTableTests
	{
		[Fact]
		public void PublishedChannelDataFillsTheChannelTableAndAPickedRowIsAnnounced()
		{
			var events = new EventAggregator();
			using (var container = new CompositionContainer(new TypeCatalog(typeof(ChannelTableViewModel), typeof(ChannelDataProvider))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				var table = container.GetExportedValue<ChannelTableViewModel>();
				var tableView = new NSTableView { Source = table };
				int updates = 0;
				table.DataSourceUpdatedEvent += (s, e) => updates++;

				var busy = Channel(-41f, -60f, 3, 2, 37.25f, "Yes");
				var quiet = Channel(-77f, null, 1, 0, 4f, null);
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
				Assert.Same(quiet, container.GetExportedValue<ChannelDataProvider>().ItsSelectedNetworkChannel);

				// New data keeps the selected channel's row (now first, as the busy one is gone).
				events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel> { quiet });
				Assert.Equal(0, (int)table.ItsLastSelectedRowIndex);
			}
		}

		private static NetworkChannel Channel(float? maxDbm, float? maxOverlappingDbm, int onChannel, int overlapping, float utilization, string nonErp)
		{
			return new NetworkChannel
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
				.Select(i => (IAccessPoint)new AccessPoint(WiFiScanRulesTests.Raw("00:11:22:33:44:5" + i, "Net" + i, 6)))
				.ToList();
		}

		private static string[] Column(ChannelTableViewModel table, NSTableView tableView, string identifier)
		{
			var column = new NSTableColumn(identifier);
			return Enumerable.Range(0, (int)table.GetRowCount(tableView))
				.Select(row => ((NSTableCellView)table.GetViewForItem(tableView, column, row)).TextField.StringValue)
				.ToArray();
		}
	}
}
