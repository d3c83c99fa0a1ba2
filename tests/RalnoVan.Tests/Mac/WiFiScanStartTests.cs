extern alias Mac;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using CoreWlan;
using Foundation;
using Mac::Macssider;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.NetworksPresenter.Mac.ViewModels;
using Mac::RalnoVan.WiFi.Events;
using Mac::RalnoVan.WiFi.Models;
using Mac::RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// How scanning starts in Macssider's container (its AppBootstrapper, with the main nib's menu bar; its AppDelegate
	/// imports the module definition, whose 003 BaseModuleDefinition, behind the licence check, answers an adapter choice
	/// with a rescan and lists the adapters): the first interface the program's scanner (003 CoreWlanScanner) announces
	/// becomes the selection, and the emitter's scans of it fill the group table; choosing another interface in the Wi-Fi
	/// menu (003 WiFiMenuService) scans with that one, announced once.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class WiFiScanStartTests
	{
		[Fact]
		public void TheFirstInterfaceScansIntoTheGroupTableAndAnotherChosenInTheWiFiMenuScansInItsPlace()
		{
			string office = Path.GetTempFileName(), guest = Path.GetTempFileName();
			File.WriteAllText(office, "00:11:22:33:44:50\tOffice\t-48\t90\t2437000\tHt\tInfrastructure\tRSNA_PSK\tCCMP\n" +
				"a0:b1:c2:d3:e4:f0\tLab\t-71\t40\t5180000\tVht\tInfrastructure\tIEEE80211_Open\tNone\n");
			File.WriteAllText(guest, "00:11:22:33:44:60\tGuest\t-60\t70\t2412000\tHt\tInfrastructure\tIEEE80211_Open\tNone\n");
			var en0 = new CWInterface("en0") { BssFile = office };
			var en1 = new CWInterface("en1") { BssFile = guest };
			CWWiFiClient.Attach(en0);
			CWWiFiClient.Attach(en1);
			// The menu bar of the program's main nib, as NSApplication.Main gives it before the program starts.
			NSApplication application = NSApplication.SharedApplication;
			NSMenu menuBar = application.MainMenu;
			NSBundle.SetMainBundlePath(MacPrograms.Folder("Macssider"));
			application.MainMenu = MacPrograms.MainMenu();
			var macssider = MacPrograms.Start("Macssider", "AppBootstrapper", MacPrograms.Folder("Macssider"));
			try
			{
				var parts = new Parts();
				macssider.Satisfy(parts);
				Assert.Equal(new[] { "Lab 36 -71", "Office 6 -48" }, Rows(parts.Table, rows => rows.Length == 2));
				Assert.Equal("en0", parts.Adapters.ItsSelectedNetworkAdapterInfo.Description);

				int announcements = 0;
				parts.Events.GetEvent<NetworkAdapterSelectedEvent>().Subscribe(a => announcements++, ThreadOption.PublisherThread, true);
				parts.Emitter.AdapterScanThread.Join();
				NSMenu wifiMenu = application.MainMenu.Items.Single(item => item.Submenu?.Title == "WiFi").Submenu;
				Assert.Equal(new[] { "en0", "en1" }, wifiMenu.Items.Select(item => item.Title));
				Assert.Equal(NSCellStateValue.On, wifiMenu.ItemWithTitle("en0").State);
				wifiMenu.ItemWithTitle("en1").PerformActivate();

				Assert.Equal(new[] { "Guest 1 -60", "Lab 36 -71", "Office 6 -48" }, Rows(parts.Table, rows => rows.Length == 3));
				Assert.Equal("en1", parts.Adapters.ItsSelectedNetworkAdapterInfo.Description);
				Thread.Sleep(WiFiDataEmitter.ScanInterval + WiFiDataEmitter.ScanInterval);
				Assert.Equal(1, announcements);
			}
			finally
			{
				macssider.Dispose();
				application.MainMenu = menuBar;
				NSBundle.SetMainBundlePath(null);
				CWWiFiClient.Detach(en0);
				CWWiFiClient.Detach(en1);
				File.Delete(office);
				File.Delete(guest);
			}
		}

		/// <summary>The table's rows (SSID, channel, signal), sorted, once they pass the check (or after 10 s).</summary>
		private static string[] Rows(GroupTableViewModel table, Func<string[], bool> check)
		{
			var tableView = new NSTableView { Source = table };
			var columns = new[] { "SSIDsColumn", "ChannelColumn", "SignalColumn" }.Select(c => new NSTableColumn(c)).ToArray();
			string[] rows = null;
			for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end && (rows == null || !check(rows)); Thread.Sleep(100))
			{
				rows = Enumerable.Range(0, (int)table.GetRowCount(tableView))
					.Select(row => string.Join(" ", columns.Select(c => ((NSTableCellView)table.GetViewForItem(tableView, c, row)).TextField.StringValue)))
					.OrderBy(r => r).ToArray();
			}
			return rows;
		}

		/// <summary>The module definition, as the program's AppDelegate imports it, and what the test reads.</summary>
		private sealed class Parts
		{
			[Import] public OfficeModuleDefinition Module;
			[Import] public GroupTableViewModel Table;
			[Import] public NetworkAdaptersProvider Adapters;
			[Import] public IEventAggregator Events;
			[Import] public WiFiDataEmitter Emitter;
		}
	}
}
