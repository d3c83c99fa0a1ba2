extern alias Mac;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using Foundation;
using Mac::Macssider.Controllers;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.UI;
using Mac::RalnoVan.NetworksPresenter.Mac.ViewModels;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.WiFi.Enums;
using Mac::RalnoVan.WiFi.Events;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Models;
using Mac::RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac group table (005 GroupTableViewModel) in the Macssider program's container (its AppBootstrapper,
	/// behind the licence check): networks handed to the program's access point store reach it through 083's
	/// NetworkDataProvider, grouped as the user picks on the group type selector (005 GroupTypeSelectorViewController,
	/// its segmented control bound to GroupTypeSelectorViewModel, whose choice 042's SelectedGroupTypeSynchronizer
	/// announces).
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class GroupTableTests : IDisposable
	{
		private readonly BaseBootstrapper _macssider;

		public GroupTableTests()
		{
			_macssider = MacPrograms.Start("Macssider", "AppBootstrapper", MacPrograms.Folder("Macssider"));
		}

		public void Dispose()
		{
			_macssider.Dispose();
			NSBundle.SetMainBundlePath(null);
		}

		[Fact]
		public void ScannedNetworksFillTheGroupTableSortedByTheChosenColumnAndAPickedRowSelectsItsGroup()
		{
			var parts = new Parts();
			_macssider.Satisfy(parts);
			var table = parts.Table;
			// The selectors' views are placed as the UI composer places each region view (loading a nib binds its
			// segmented control); the user picks grouping by network name (ESSID), the second segment of the
			// program's own selector.
			foreach (var each in parts.Selectors)
			{
				Assert.NotNull(each.View);
			}
			var selector = parts.Selectors.OfType<OfficeGroupTypeSelectorViewController>().Single();
			var segments = (NSSegmentedControl)typeof(GroupTypeSelectorViewController)
				.GetProperty("GroupTypeSegmentedControl", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(selector);
			Assert.Equal((int)GroupType.Radio, (int)segments.SelectedSegment);
			segments.SelectedSegment = 1;
			segments.PerformClick(segments);
			Assert.Equal(GroupType.Essid, parts.Networks.ItsSelectedGroupType);
			var tableView = new NSTableView { Source = table };
			var updated = new ManualResetEventSlim();
			table.DataSourceUpdatedEvent += (s, e) => updated.Set();

			RawNetworkData office = MacPrograms.Raw("00:11:22:33:44:50", "Office", 6);
			office.ItsRssi = -48;
			office.ItsPhyTypeSettings.ItsClientCount = 4;
			RawNetworkData lab = MacPrograms.Raw("a0:b1:c2:d3:e4:f0", "Lab", 11);
			lab.ItsRssi = -71;
			MacPrograms.Publish(parts.Events, DateTime.Now, lab, office);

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
			parts.Events.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(a => selected = a.ItsSelectedGroup, ThreadOption.PublisherThread, true);
			tableView.SelectRow(1, false);
			Assert.Equal("Lab", selected.ItsIdentifier);
		}

		[Fact]
		public void ASelectorWhoseViewWasNeverLoadedIsReleased()
		{
			// The container releases the selectors it made at close, shown or not; one whose nib never
			// loaded has no segmented-control binder.
			var parts = new Parts();
			_macssider.Satisfy(parts);
			Assert.NotEmpty(parts.Selectors);
			foreach (var each in parts.Selectors)
			{
				Assert.Null(Record.Exception(() => each.Dispose()));
			}
		}

		private static string[] Column(GroupTableViewModel table, NSTableView tableView, string identifier)
		{
			var column = new NSTableColumn(identifier);
			return Enumerable.Range(0, (int)table.GetRowCount(tableView))
				.Select(row => ((NSTableCellView)table.GetViewForItem(tableView, column, row)).TextField.StringValue)
				.ToArray();
		}

		private sealed class Parts
		{
			[Import] public GroupTableViewModel Table;
			[ImportMany] public GroupTypeSelectorViewController[] Selectors;
			[Import] public NetworkDataProvider Networks;
			[Import] public IEventAggregator Events;
		}
	}
}
