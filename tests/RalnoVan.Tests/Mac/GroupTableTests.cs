using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.Tests.WiFi;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac group table (005 GroupTableViewModel) composed through MEF over 083's
	/// NetworkDataProvider, filled by the networks a test hands the access point store.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class GroupTableTests
	{
		[Fact]
		public void HandedInNetworksFillTheGroupTableLessTheFilteredOnesSortedByTheChosenColumn()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter("Guest")))
			using (var container = new CompositionContainer(new TypeCatalog(typeof(GroupTableViewModel),
				typeof(SelectedGroupTypeSynchronizer), typeof(GroupColorProvider)), fixture.Container))
			{
				// The user has picked grouping by network name (ESSID) before the table opens.
				container.GetExportedValue<SelectedGroupTypeSynchronizer>().SynchronizeWithGroupType(GroupType.Essid, GroupTypeSelectionSourceType.ViewMenu);
				var table = container.GetExportedValue<GroupTableViewModel>();
				var tableView = new NSTableView { Source = table };
				var updated = new ManualResetEventSlim();
				table.DataSourceUpdatedEvent += (s, e) => updated.Set();

				RawNetworkData office = WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6);
				office.ItsRssi = -48;
				office.ItsPhyTypeSettings.ItsClientCount = 4;
				RawNetworkData lab = WiFiScanRulesTests.Raw("a0:b1:c2:d3:e4:f0", "Lab", 11);
				lab.ItsRssi = -71;
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now, lab, office,
					WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1));

				// The table takes updates on the UI thread (posted to the test's context).
				Assert.True(updated.Wait(TimeSpan.FromSeconds(10)));
				tableView.ReloadData();
				Assert.Equal(2, (int)tableView.RowCount);
				tableView.SortDescriptors = new[] { new NSSortDescriptor("SignalColumn", false) };
				table.SortDescriptorsChanged(tableView, new NSSortDescriptor[0]);

				Assert.Equal(new[] { "Office", "Lab" }, Column(table, tableView, "SSIDsColumn"));
				Assert.Equal(new[] { "6", "11" }, Column(table, tableView, "ChannelColumn"));
				Assert.Equal(new[] { "-48", "-71" }, Column(table, tableView, "SignalColumn"));
				// Lab reports no client count: its cell stays empty rather than showing 0.
				Assert.Equal(new[] { "4", "" }, Column(table, tableView, "ClientCountColumn"));

				// Picking a row selects its group in the provider, which announces it.
				INetworkDataGroup selected = null;
				fixture.EventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(a => selected = a.ItsSelectedGroup, ThreadOption.PublisherThread, true);
				tableView.SelectRow(1, false);
				Assert.Equal("Lab", selected.ItsIdentifier);
			}
		}

		private static string[] Column(GroupTableViewModel table, NSTableView tableView, string identifier)
		{
			var column = new NSTableColumn(identifier);
			return Enumerable.Range(0, (int)table.GetRowCount(tableView))
				.Select(row => ((NSTableCellView)table.GetViewForItem(tableView, column, row)).TextField.StringValue)
				.ToArray();
		}
	}
}
