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
using Mac::RalnoVan.Inssider.Office.Services;
using Mac::RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Office Mac channel table (002 ChannelTableViewModel) in the Macssider program's container, with 018's
	/// ChannelDataProvider: published channel data becomes its rows, and a picked row becomes the provider's
	/// selected channel, which is announced.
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
			Assert.Same(quiet, parts.Provider.ItsSelectedNetworkChannel);

			// New data keeps the selected channel's row (now first, as the busy one is gone).
			events.GetEvent<ChannelDataAvailableEvent>().Publish(new List<NetworkChannel> { quiet });
			Assert.Equal(0, (int)table.ItsLastSelectedRowIndex);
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
				.Select(i => (IAccessPoint)new AccessPoint(MacPrograms.Raw("00:11:22:33:44:5" + i, "Net" + i, 6)))
				.ToList();
		}

		private sealed class Parts
		{
			[Import] public ChannelTableViewModel Table;
			[Import] public ChannelDataProvider Provider;
			[Import] public IEventAggregator Events;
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
