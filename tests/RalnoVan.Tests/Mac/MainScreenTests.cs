extern alias Mac;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using CoreWlan;
using Foundation;
using Mac::Macssider;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Inssider.Mac.Controllers;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.Inssider.Services;
using Mac::RalnoVan.License.Mac.Views;
using Mac::RalnoVan.NetworksPresenter.Mac.Events;
using Mac::RalnoVan.NetworksPresenter.Mac.UI;
using Mac::RalnoVan.NetworksPresenter.Mac.ViewModels;
using Mac::RalnoVan.Provisioning.Models;
using Mac::RalnoVan.WiFi.Events;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Services;
using Mac::RalnoVan.WiFiFrontend.Enums;
using Mac::RalnoVan.WiFiFrontend.ViewModels;
using ObjCRuntime;
using Xunit;
using FilterSelectorsViewController = Mac::Inssider.Filters.Mac.Controllers.FilterSelectorsViewController;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The main screen of the Mac programs on the AppKit stand-in, in each program's container (its bootstrapper) with the
	/// main menu of its nib. How scanning starts: through the module definition (003 BaseModuleDefinition, behind the licence
	/// check, answers an adapter choice with a rescan and lists the adapters), the first interface the program's scanner
	/// (003 CoreWlanScanner) announces becomes the selection and the emitter's scans of it fill the group table; another
	/// interface chosen in the Wi-Fi menu (003 WiFiMenuService) scans in its place, announced once. Behind the licence check,
	/// the UI composer places the views and networks come as the scanner's data director hands them to the access point
	/// store: picking a group table row after a batch selects the group and opens its details pane, and the row stays picked
	/// at the next batch; a picked radio fills the radio summary; a filter typed into the filter bar leaves the matching rows.
	/// Through the module definition (menus, UI, licence check): View > Timeframe sets the time span; the refused licence
	/// offers Register..., which shows the registration window while the app state panel awaits the registration; the
	/// product menu's About item reaches the app delegate; Plus's help overlay closes.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class MainScreenTests : IDisposable
	{
		private readonly NSApplication _application = NSApplication.SharedApplication;
		private readonly NSMenu _menuBar = NSApplication.SharedApplication.MainMenu;
		private BaseBootstrapper _program;

		public void Dispose()
		{
			_program?.Dispose();
			_application.MainMenu = _menuBar;
			_application.Delegate = null;
			NSBundle.SetMainBundlePath(null);
		}

		/// <summary>Starts the program's bootstrapper with the menu bar of its main nib, and takes the parts.</summary>
		private T Start<T>(string program, string bootstrapper, T parts, params object[] arguments)
		{
			_program = MacPrograms.Start(program, bootstrapper, MacPrograms.Folder(program), arguments);
			_application.MainMenu = MacPrograms.MainMenu();
			_program.Satisfy(parts);
			return parts;
		}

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
			try
			{
				var parts = Start("Macssider", "AppBootstrapper", new ScanParts());
				Assert.Equal(new[] { "Lab 36 -71", "Office 6 -48" }, Rows(parts.Table, rows => rows.Length == 2));
				Assert.Equal("en0", parts.Adapters.ItsSelectedNetworkAdapterInfo.Description);

				int announcements = 0;
				parts.Events.GetEvent<NetworkAdapterSelectedEvent>().Subscribe(a => announcements++, ThreadOption.PublisherThread, true);
				parts.Emitter.AdapterScanThread.Join();
				NSMenu wifiMenu = _application.MainMenu.Items.Single(item => item.Submenu?.Title == "WiFi").Submenu;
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
				_program?.Dispose();
				_program = null;
				CWWiFiClient.Detach(en0);
				CWWiFiClient.Detach(en1);
				File.Delete(office);
				File.Delete(guest);
			}
		}

		/// <summary>
		/// Through the program's start, scanning a BSS file: the picked row stays picked at the next scan, whose group
		/// (with its new signal) is the one the details header shows. The scan loop is stopped and scans are made one
		/// at a time, so each batch and the pick follow one another as on the main thread.
		/// </summary>
		[Fact]
		public void APickedRowAfterABatchSelectsItsGroupOpensItsDetailsPaneAndStaysPickedAtTheNextBatch()
		{
			string first = Path.GetTempFileName(), rescan = Path.GetTempFileName();
			File.WriteAllText(first, "00:11:22:33:44:50\tOffice\t-48\t90\t2437000\tHt\tInfrastructure\tRSNA_PSK\tCCMP\n" +
				"a0:b1:c2:d3:e4:f0\tDockside\t-71\t40\t5180000\tVht\tInfrastructure\tIEEE80211_Open\tNone\n");
			File.WriteAllText(rescan, File.ReadAllText(first).Replace("-71", "-55"));
			var en0 = new CWInterface("en0") { BssFile = first };
			CWWiFiClient.Attach(en0);
			try
			{
				var parts = Start("Macssider", "AppBootstrapper", new ScanParts());
				Assert.Equal(new[] { "Dockside 36 -71", "Office 6 -48" }, Rows(parts.Table, rows => rows.Length == 2));
				parts.Emitter.AdapterScanThread.Join();
				parts.Emitter.Stop();
				NSTableView tableView = MacPrograms.Outlet<NSTableView>(parts.GroupTable, "ItsGroupTableView");
				var details = new System.Collections.Generic.List<bool>();
				parts.Events.GetEvent<DetailsVisibilityChangedEvent>().Subscribe(details.Add, ThreadOption.PublisherThread, true);
				INetworkDataGroup selected = null;
				parts.Events.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(a => selected = a.ItsSelectedGroup, ThreadOption.PublisherThread, true);

				// The table reloads each batch with row selection deferred while it reselects the row.
				parts.Emitter.ScanOnce();
				Assert.Equal(2, (int)tableView.RowCount);
				nint dockside = MacPrograms.PickRow(tableView, "Dockside");
				Assert.Equal("Dockside", selected.ItsMembersSsids);
				Assert.Equal(new[] { true }, details);

				en0.BssFile = rescan;
				parts.Emitter.ScanOnce();
				Assert.Equal(new[] { "Dockside 36 -55", "Office 6 -48" }, Rows(parts.Table, rows => true));
				Assert.Equal(dockside, tableView.SelectedRow);
				// The details header shows the provider's selected group: the rescan's.
				Assert.Equal(selected.ItsMaskedIdentifier, MacPrograms.Outlet<NSTextField>(parts.Header, "GroupDetailsHeaderLabel").StringValue);
				Assert.Equal(-55f, parts.Networks.ItsSelectedGroupViewModel.ItsSignal);
			}
			finally
			{
				_program?.Dispose();
				_program = null;
				CWWiFiClient.Detach(en0);
				File.Delete(first);
				File.Delete(rescan);
			}
		}

		/// <summary>
		/// Through the program's start, scanning a BSS file: the radio picked in the group table fills 005's summary
		/// (RadioSummaryContentRegion), with the same-channel and overlapping radios, and the next batch's values follow.
		/// </summary>
		[Fact]
		public void APickedRadioFillsTheSummaryWithItsSameChannelAndOverlappingRadiosAndFollowsTheNextBatch()
		{
			string first = Path.GetTempFileName(), rescan = Path.GetTempFileName();
			File.WriteAllText(first, "00:11:22:33:44:50\tLighthouse\t-47\t95\t2437000\tHt\tInfrastructure\tRSNA_PSK\tCCMP\n" +
				"00:11:22:33:44:60\tPier-Cafe\t-82\t20\t2437000\tHt\tInfrastructure\tIEEE80211_Open\tNone\n" +
				"00:11:22:33:44:70\tQuay-Lab\t-84\t15\t2427000\tHt\tInfrastructure\tIEEE80211_Open\tNone\n");
			File.WriteAllText(rescan, File.ReadAllText(first).Replace("-47", "-52"));
			var en0 = new CWInterface("en0") { BssFile = first };
			CWWiFiClient.Attach(en0);
			try
			{
				var parts = Start("Macssider", "AppBootstrapper", new ScanParts());
				Rows(parts.Table, rows => rows.Length == 3);
				parts.Emitter.AdapterScanThread.Join();
				parts.Emitter.Stop();
				parts.Emitter.ScanOnce();
				MacPrograms.PickRow(MacPrograms.Outlet<NSTableView>(parts.GroupTable, "ItsGroupTableView"), "Lighthouse");

				var summary = parts.Summaries.OfType<Mac::RalnoVan.NetworksPresenter.Mac.Controllers.OfficeSummaryViewController>().Single();
				Func<string, NSView> outlet = name => (NSView)typeof(SummaryViewController).GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(summary);
				Func<string, string> text = name => ((NSTextField)outlet(name)).StringValue;
				Assert.Equal(new[] { "-47 dBm", "6", "11", "Ht" }, new[] { "_signalTextField", "_channelTextField", "_recommendedChannelTextField", "_phyTextField" }.Select(text));
				Assert.False(outlet("_radioCoChannelInfoView").Hidden);
				Assert.Equal(new[] { "1", "-82", "Pier-Cafe" }, new[] { "CoChannelNumberOfAps", "CoChannelSignalTextField", "CoChannelApSsidTextField" }.Select(text));
				Assert.False(outlet("_radioOverlappingInfoView").Hidden);
				Assert.Equal(new[] { "1", "-84", "Quay-Lab" }, new[] { "OverlappingNumberOfAps", "OverlappingSignalTextField", "OverlappingApSsidTextField" }.Select(text));

				en0.BssFile = rescan;
				parts.Emitter.ScanOnce();
				Assert.Equal("-52 dBm", text("_signalTextField"));
			}
			finally
			{
				_program?.Dispose();
				_program = null;
				CWWiFiClient.Detach(en0);
				File.Delete(first);
				File.Delete(rescan);
			}
		}

		[Fact]
		public void AnSsidTypedIntoTheFilterBarLeavesTheMatchingRowsUntilItsTabIsClosed()
		{
			var parts = Start("Macssider", "AppBootstrapper", new MacssiderParts());
			parts.Composer.Compose();
			Batch(parts, MacPrograms.Raw("00:11:22:33:44:50", "Office", 6), MacPrograms.Raw("00:11:22:33:44:60", "Kitchen", 1),
				MacPrograms.Raw("a0:b1:c2:d3:e4:f0", "Lab", 11));
			Assert.Equal(3, (int)parts.Table.GetRowCount(null));

			// The SSID field sends its action to the filter bar's controller when the user presses Enter.
			var ssidField = MacPrograms.Outlet<NSTextField>(parts.FilterBar, "SsidField");
			ssidField.StringValue = "kitch";
			Assert.True(_application.SendAction(new Selector("queryEntered:"), parts.FilterBar, ssidField));

			Assert.Equal(1, (int)parts.Table.GetRowCount(null));
			Assert.Equal("Kitchen", parts.Networks.GetAllEssidGroups().Single().ItsIdentifier);
			parts.Tabs.ItsFilterTabs.Single().Remove();
			Assert.Equal(3, (int)parts.Table.GetRowCount(null));
		}

		/// <summary>
		/// With the UI composed, the details pane's close button gives the group table its full width back: beside the
		/// swatch, the SSID column and then each details column, in order, take their shares, the last what is left, so
		/// the columns fill the table's view.
		/// </summary>
		[Fact]
		public void TheDetailsPanesCloseButtonSharesTheGroupTablesWidthAmongItsColumns()
		{
			var parts = Start("Macssider", "AppBootstrapper", new DetailsParts());
			parts.Composer.Compose();
			parts.GroupTable.View.Frame = new CoreGraphics.CGRect(0, 0, 1000, 300);

			Assert.True(_application.SendAction(new Selector("closeDetails:"), parts.Header, new NSButton()));

			NSTableColumn[] shown = MacPrograms.Outlet<NSTableView>(parts.GroupTable, "ItsGroupTableView").TableColumns()
				.Where(column => !column.Hidden).ToArray();
			Assert.Equal(1000, shown.Sum(column => (double)column.Width), 2);
			// The swatch keeps 12 points; the channel column, the first details column, takes 12 % of the other 988.
			Assert.Equal(988 * 0.12, (double)shown.Single(column => column.Identifier == "ChannelColumn").Width, 2);
		}

		/// <summary>
		/// As NSApplication.Main starts the program: its AppDelegate wakes from the main nib (registering the bundle's
		/// UserSettings.plist as the defaults), then satisfies itself as the launch begins: the module definition imports
		/// the menu service (which loads the menus), composes the UI and runs the licence check, which adds Register...
		/// and refuses (without NSApplication.Main the stand-in's Terminate ends nothing, so the menus stay to be picked).
		/// </summary>
		[Fact]
		public void TheStartsMenusSetTheTimeframeRegisterWhileTheStatePanelAwaitsItAndOpenAbout()
		{
			NSBundle.SetMainBundlePath(MacPrograms.Folder("Macssider"));
			_application.MainMenu = MacPrograms.MainMenu();
			var appDelegate = (BaseAppDelegate)Activator.CreateInstance(typeof(OfficeModuleDefinition).Assembly.GetType("Macssider.AppDelegate"));
			appDelegate.AwakeFromNib();
			appDelegate.WillFinishLaunching(new NSNotification("NSApplicationWillFinishLaunchingNotification"));
			_program = (BaseBootstrapper)typeof(BaseAppDelegate).GetField("_bootstrapper", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(appDelegate);
			var start = new ModuleStart();
			_program.Satisfy(start);
			Assert.True(_application.Terminated);
			Assert.Single(start.MainWindow.Window.ContentView.Subviews.Single(v => v.Identifier == "RadioSummaryContentRegion").Subviews);

			NSMenu timeframes = ViewMenu().ItemWithTitle("Timeframe").Submenu;
			Assert.Equal(new[] { "2 min", "5 min", "10 min" }, timeframes.Items.Select(i => i.Title));
			// Before any pick: the bundle's default span, checked in the menu.
			Assert.Equal(120, start.Settings.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));
			Assert.Equal(new[] { "2 min" }, timeframes.Items.Where(i => i.State == NSCellStateValue.On).Select(i => i.Title));
			foreach (string pick in new[] { "2 min", "10 min" })
			{
				timeframes.ItemWithTitle(pick).PerformActivate();
				Assert.Equal(new[] { pick }, timeframes.Items.Where(i => i.State == NSCellStateValue.On).Select(i => i.Title));
			}
			Assert.Equal(600, start.Settings.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));

			_application.MainMenu.ItemAt(0).Submenu.ItemWithTitle("Register...").PerformActivate();

			NSWindow registration = start.Registration.Window;
			Assert.True(registration.IsVisible);
			Assert.Same(registration, _application.ModalWindow);
			Assert.Equal(WiFiAppStateType.LicenseRegistration, start.State.ItsState);
			Assert.False(MacPrograms.Outlet<NSBox>(start.MainWindow, "appStateContainer").Hidden);

			// The About item's action goes to the app delegate (the responder chain's end), composed as the program's.
			_application.Delegate = appDelegate;
			_application.MainMenu.ItemAt(0).Submenu.ItemWithTitle("About Macssider").PerformActivate();
			Assert.Same(start.MainWindow.Window, start.About.Window.ParentWindow);
			Assert.True(start.About.Window.IsVisible);
		}

		/// <summary>
		/// The Plus program's start behind the sign-in (its module definition, with its own UI composer): View >
		/// Timeframe, and the help overlay's close button.
		/// </summary>
		[Fact]
		public void PlusOffersTheTimeframesAndTheHelpOverlaysCloseButtonHidesIt()
		{
			var parts = Start("RalnoVan.InssiderPlus.Mac", "RalnoVan.InssiderPlus.Mac.AuthenticatedUser", new PlusParts(), new User());
			Assert.Equal(new[] { "30 sec", "2 min", "5 min", "10 min" }, ViewMenu().ItemWithTitle("Timeframe").Submenu.Items.Select(i => i.Title));

			_application.MainMenu.ItemWithTag(100).Submenu.ItemWithTitle("Show Overlay").PerformActivate();
			var overlay = MacPrograms.Outlet<NSView>(parts.MainWindow, "helpOverlayContainer");
			Assert.False(overlay.Hidden);
			// The overlay nib's close button sends its action to the overlay's controller.
			Assert.True(_application.SendAction(new Selector("CloseHelpOverlay:"), parts.HelpOverlay, new NSButton()));
			Assert.True(overlay.Hidden);
		}

		/// <summary>Hands scanned networks to the access point store and waits until the group table has them.</summary>
		private static void Batch(MacssiderParts parts, params Mac::RalnoVan.WiFi.Models.RawNetworkData[] readings)
		{
			var updated = new ManualResetEventSlim();
			parts.Table.DataSourceUpdatedEvent += (s, e) => updated.Set();
			MacPrograms.Publish(parts.Events, DateTime.Now, readings);
			Assert.True(updated.Wait(TimeSpan.FromSeconds(10)));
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

		private NSMenu ViewMenu()
		{
			return _application.MainMenu.Items.Single(i => i.Submenu?.Title == "View").Submenu;
		}

		private sealed class MacssiderParts
		{
			[Import] public OfficeUIComposer Composer;
			[Import] public GroupTableViewModel Table;
			[Import] public NetworkDataProvider Networks;
			[Import] public FilterSelectorsViewController FilterBar;
			[Import] public FilterTabsHandler Tabs;
			[Import] public IEventAggregator Events;
		}

		private sealed class DetailsParts
		{
			[Import] public OfficeUIComposer Composer;
			[Import] public GroupTableViewController GroupTable;
			[Import] public GroupDetailsHeaderViewController Header;
		}

		/// <summary>The module definition, as the program's AppDelegate imports it, and what the test reads.</summary>
		private sealed class ScanParts
		{
			[Import] public OfficeModuleDefinition Module;
			[Import] public GroupTableViewModel Table;
			[Import] public NetworkAdaptersProvider Adapters;
			[Import] public IEventAggregator Events;
			[Import] public WiFiDataEmitter Emitter;
			[Import] public GroupTableViewController GroupTable;
			[Import] public GroupDetailsHeaderViewController Header;
			[Import] public NetworkDataProvider Networks;
			[ImportMany] public SummaryViewController[] Summaries;
		}

		/// <summary>What the AppDelegate imports, and the windows the test looks at.</summary>
		private sealed class ModuleStart
		{
			[Import] public OfficeModuleDefinition Module;
			[Import] public MainWindowController MainWindow;
			[Import] public AboutWindowController About;
			[Import] public RegistrationWindowController Registration;
			[Import] public WiFiAppStateViewModel State;
			[Import] public Mac::RalnoVan.Infrastructure.Interfaces.IAppSettingsAccessor Settings;
		}

		private sealed class PlusParts
		{
			[Import] public Mac::RalnoVan.InssiderPlus.Mac.OfficeModuleDefinition Module;
			[Import] public MainWindowController MainWindow;
			[Import] public HelpOverlayViewController HelpOverlay;
		}
	}
}
