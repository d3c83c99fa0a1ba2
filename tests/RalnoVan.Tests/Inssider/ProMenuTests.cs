using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using SignalThresholdChangedEvent = RalnoVan.Inssider.Events.SignalThresholdChangedEvent;
using ViewTypeSelectedEvent = RalnoVan.Inssider.Events.ViewTypeSelectedEvent;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.InssiderPro;
using RalnoVan.Tests.Programs;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.Inssider.Windows.Services.Menu;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.DataStoreConnection;
using RalnoVan.WiFiAnalytics.Interfaces;
using Xunit;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// InssiderPro's menus (049's loaders, built by build/InssiderPro) as MEF composes them over the
	/// library's menu service: each Load hangs its items, and choosing an item does its job.
	/// </summary>
	public class ProMenuTests : IDisposable
	{
		private readonly IEventAggregator events = new EventAggregator();
		private readonly MemorySettings settings = new MemorySettings();
		private readonly Window window = new Window();
		private readonly CompositionContainer container;

		public ProMenuTests()
		{
			container = new CompositionContainer(new TypeCatalog(typeof(FileMenuLoaderService), typeof(ClearDataMenu), typeof(ViewMenuLoaderService),
				typeof(SettingsMenuLoaderService), typeof(ChannelMenuLoaderService), typeof(TimeframeMenu), typeof(TimeframeSynchronizer), typeof(SelectedGroupTypeSynchronizer),
				typeof(HelpMenuLoaderService), typeof(OnboardingViewer), typeof(UnilyticsLoggerService), typeof(AboutWindowViewModel),
				typeof(SignalThresholdMenu), typeof(SignalThresholdService), typeof(SettingsWindowViewModel),
				typeof(MenuService), typeof(MGMenuFactory)));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			container.ComposeExportedValue<ISweepDataWindowService>(window);
			container.ComposeExportedValue<IWiFiCollectionsService>(null);
			container.ComposeExportedValue<IPcapReaderService>(new NinetySecondCapture());
			container.ComposeExportedValue(new User());
			container.ComposeExportedValue<ApplicationInformationBase>(new ProAppInfo());
			// Help holds the sign-in token and proxy services for nothing it loads.
			container.ComposeExportedValue<ITokenRepository>(null);
			container.ComposeExportedValue<IProxyConfigurationService>(null);
		}

		public void Dispose()
		{
			container.Dispose();
		}

		private MGMenuItem Item(MGMenuItem parent, string text)
		{
			return parent.ItsChildren.Single(item => item.ItsDisplayText == text);
		}

		private IMenuService Menus => container.GetExportedValue<IMenuService>();

		/// <summary>
		/// The loader as the program's menu service finds it: among the IMenuLoaderService exports.
		/// </summary>
		private T Loader<T>()
		{
			return container.GetExportedValues<IMenuLoaderService>().OfType<T>().Single();
		}

		[Fact]
		public void FilesClearDataAsksEveryoneToClearTheirData()
		{
			Loader<FileMenuLoaderService>().Load();
			int requests = 0;
			events.GetEvent<ClearAllDataRequestEvent>().Subscribe(e => requests++, ThreadOption.PublisherThread, true);

			Item(Menus.ItsMenuFactory.FileMenuItem, "Clear Data").ItsCommand.Execute(null);

			Assert.Equal(1, requests);
		}

		[Fact]
		public void ViewsDarkItemStoresAndAnnouncesTheSkinAndAnOpenedCaptureLimitsTheTimeframes()
		{
			Loader<ViewMenuLoaderService>().Load();
			bool? dark = null;
			events.GetEvent<DarkModeEvent>().Subscribe(d => dark = d, ThreadOption.PublisherThread, true);
			MGMenuItem darkItem = Item(Menus.ViewMenuItem, "Dark");

			darkItem.ItsCheckedFlag = true;
			darkItem.ItsCommand.Execute(null);
			Assert.True((bool)settings["darkModeFlag"]);
			Assert.True(dark);

			// The opened capture holds 90 seconds: the choices longer than that are turned off.
			events.GetEvent<PcapOpenProgressEvent>().Publish(1.0);
			MGMenuItem timeframes = Item(Menus.ViewMenuItem, "_Timeframe");
			Assert.Equal(new[] { "30 seconds", "1 minute" }, timeframes.ItsChildren.Where(i => i.ItsEnabledFlag).Select(i => i.ItsDisplayText));
			events.GetEvent<LiveStatusChangedEvent>().Publish(true);
			Assert.All(timeframes.ItsChildren, item => Assert.True(item.ItsEnabledFlag));
		}

		/// <summary>
		/// A dark skin kept from the last run shows as a checked Dark item.
		/// </summary>
		[Fact]
		public void ViewsDarkItemIsCheckedWhenTheKeptSkinIsDark()
		{
			settings["darkModeFlag"] = true;

			Loader<ViewMenuLoaderService>().Load();

			Assert.True(Item(Menus.ViewMenuItem, "Dark").ItsCheckedFlag);
		}

		[Fact]
		public void SettingsTimeframeChoiceSetsTheSharedTimeframe()
		{
			settings["applicationTimeSpanSeconds"] = 60;
			TimeSpan? announced = null;
			events.GetEvent<TimeFrameUpdatedEvent>().Subscribe(span => announced = span, ThreadOption.PublisherThread, true);
			Loader<SettingsMenuLoaderService>().Load();
			MGMenuItem settingsMenu = Menus.ItsMenuItems.Single(item => item.ItsDisplayText == "_Settings");
			MGMenuItem fiveMinutes = Item(Item(settingsMenu, "_Timeframe"), "5 minutes");

			fiveMinutes.ItsCommand.Execute(fiveMinutes.ItsCommandParameter);

			Assert.Equal(TimeframeOption.FiveMinutes, container.GetExportedValue<ITimeframeSynchronizer>().ItsTimeframeOption);
			Assert.Equal(300, settings["applicationTimeSpanSeconds"]);
			Assert.Equal(TimeSpan.FromMinutes(5), announced);
			Assert.Equal(TimeSpan.FromMinutes(5), window.TimeFrame);
		}

		/// <summary>
		/// View > Channels groups the networks by channel and selects the channels view, which InssiderPro's composer
		/// shows for ViewTypeSelectedEvent(Channels).
		/// </summary>
		[Fact]
		public void ViewsChannelsItemGroupsTheNetworksByChannelAndSelectsTheChannelsView()
		{
			Loader<ViewMenuLoaderService>().Load();
			Loader<ChannelMenuLoaderService>().Load();
			var selected = new List<ViewType>();
			events.GetEvent<ViewTypeSelectedEvent>().Subscribe(args => selected.Add(args.ItsViewType), ThreadOption.PublisherThread, true);

			Item(Menus.ViewMenuItem, "Channels").ItsCommand.Execute(null);

			Assert.Equal(GroupType.Channels, container.GetExportedValue<ISelectedGroupTypeSynchronizer>().ItsSelectedGroupType);
			Assert.Equal(ViewType.Channels, Assert.Single(selected));
		}

		/// <summary>
		/// Settings > Signal Threshold: an unset threshold starts at the default -26 dBm; a preset choice sets, announces
		/// and keeps the threshold, is checked, and the settings window (the Custom... choice) opens on it.
		/// </summary>
		[Fact]
		public void SettingsSignalThresholdChoiceSetsKeepsAndChecksTheThreshold()
		{
			settings["signalThreshold"] = 0;
			var announced = new List<int>();
			events.GetEvent<SignalThresholdChangedEvent>().Subscribe(announced.Add, ThreadOption.PublisherThread, true);
			Loader<SettingsMenuLoaderService>().Load();
			MGMenuItem thresholds = Item(Menus.ItsMenuItems.Single(item => item.ItsDisplayText == "_Settings"), "Signal _Threshold");
			Assert.Equal(new[] { "-67 dBm", "-70 dBm", "-80 dBm", "Custom..." }, thresholds.ItsChildren.Select(item => item.ItsDisplayText));
			Assert.True(Item(thresholds, "Custom...").ItsCheckedFlag);

			Item(thresholds, "-70 dBm").ItsCommand.Execute(null);

			Assert.Equal(new[] { -26, -70 }, announced);
			Assert.Equal(-70, settings["signalThreshold"]);
			Assert.Equal(new[] { "-70 dBm" }, thresholds.ItsChildren.Where(item => item.ItsCheckedFlag).Select(item => item.ItsDisplayText));
			Assert.Equal(-70, container.GetExportedValue<SettingsWindowViewModel>().ItsSignalThreshold);
		}

		/// <summary>
		/// The program's settings, written and read back through its own accessor (050 ProSettingsAccessor, made as
		/// App.SetSkin makes it) as the View menu's Dark item, the timeframe, the thresholds and the channels panel keep
		/// them; a key the program does not hold reads as its type's default.
		/// </summary>
		[Fact]
		public void TheProgramsOwnAccessorKeepsItsSettings()
		{
			var keys = new[] { "darkModeFlag", "applicationTimeSpanSeconds", "primarySignalThreshold", "currentSelectedChannels" };
			var kept = keys.Select(key => Accessor().ReadDefaultSetting<object>(key)).ToArray();
			try
			{
				using (var accessor = Accessor())
				{
					accessor.WriteDefaultSetting("darkModeFlag", true);
					accessor.WriteDefaultSetting("applicationTimeSpanSeconds", 300);
					accessor.WriteDefaultSetting("primarySignalThreshold", "-60");
					accessor.WriteDefaultSetting("currentSelectedChannels", new List<string> { "1", "6", "36" });
				}

				var next = Accessor();
				Assert.True(next.ReadDefaultSetting<bool>("darkModeFlag"));
				Assert.Equal(300, next.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));
				Assert.Equal("-60", next.ReadDefaultSetting<string>("primarySignalThreshold"));
				Assert.Equal(new[] { "1", "6", "36" }, next.ReadDefaultSetting<List<string>>("currentSelectedChannels"));
				Assert.Null(next.ReadDefaultSetting<string>("noSuchSetting"));
			}
			finally
			{
				using (var accessor = Accessor())
				{
					for (int i = 0; i < keys.Length; i++)
						accessor.WriteDefaultSetting(keys[i], kept[i]);
				}
			}
		}

		private static ProSettingsAccessor Accessor() => new ProSettingsAccessor(new EventAggregator(), new ProAppInfo());

		[Fact]
		public void HelpsGettingStartedAsksForTheTour()
		{
			Loader<HelpMenuLoaderService>().Load();
			int requests = 0;
			events.GetEvent<OnboardingRequestedEvent>().Subscribe(phase => requests++, ThreadOption.PublisherThread, true);

			Item(Menus.ItsMenuFactory.HelpMenuItem, "Getting Started").ItsCommand.Execute(null);

			Assert.Equal(1, requests);
			Assert.Contains(Menus.ItsMenuFactory.HelpMenuItem.ItsChildren, item => item.ItsDisplayText == "About");
		}

		/// <summary>
		/// The program's menus loaded together, as 049 ModuleDefinition's InssiderMenuService loads them over
		/// ProBootstrapper's catalogs (the exe, then the library, as far as Mono reads them) with the aggregator and the
		/// user it composes: View and File share position 2, and both load. The program's pcap reader (028) is not built
		/// yet, so the capture the View menu imports is handed in.
		/// </summary>
		[Fact]
		public void TheProgramsMenuServiceLoadsViewAndFileTogether()
		{
			var catalog = ProgramStart.Catalog(typeof(ProAppInfo).Assembly);
			using (var program = new CompositionContainer(catalog))
			{
				program.ComposeExportedValue(events);
				program.ComposeExportedValue(new User());
				program.ComposeExportedValue<IPcapReaderService>(new NinetySecondCapture());

				program.GetExportedValue<InssiderMenuService>();

				IMenuService menus = program.GetExportedValue<IMenuService>();
				Assert.Contains(menus.ItsMenuFactory.FileMenuItem.ItsChildren, item => item.ItsDisplayText == "Clear Data");
				Assert.Contains(menus.ViewMenuItem.ItsChildren, item => item.ItsDisplayText == "Dark");
			}
		}

		/// <summary>
		/// Clear Data and the Timeframe item are made disabled. In InssiderPro's composition (as in the test above; no
		/// capture device is looked for here) the scanner controller announces the live data source it starts with, and
		/// that enables both; the View and Settings menus show the one Timeframe item.
		/// </summary>
		[Fact]
		public void TheScannerControllersLiveStatusEnablesClearDataAndTheTimeframe()
		{
			var catalog = ProgramStart.Catalog(typeof(ProAppInfo).Assembly);
			ProgramStart.LeaveOut(catalog, typeof(ICaptureDiscoveryService));
			var program = new CompositionContainer(catalog);
			program.ComposeExportedValue(events);
			program.ComposeExportedValue(new User());
			program.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
			program.GetExportedValue<InssiderMenuService>();
			IMenuService menus = program.GetExportedValue<IMenuService>();
			MGMenuItem clearData = Item(menus.ItsMenuFactory.FileMenuItem, "Clear Data");
			MGMenuItem timeframe = Item(menus.ViewMenuItem, "_Timeframe");
			Assert.Same(timeframe, Item(menus.ItsMenuItems.Single(item => item.ItsDisplayText == "_Settings"), "_Timeframe"));
			Assert.False(clearData.ItsEnabledFlag);
			Assert.False(timeframe.ItsEnabledFlag);

			program.GetExportedValue<IScannerController>();

			Assert.True(clearData.ItsEnabledFlag);
			Assert.True(timeframe.ItsEnabledFlag);
			WiFi.ScannerControllerJobTests.Release(program);
		}

		private sealed class Window : ISweepDataWindowService
		{
			public TimeSpan TimeFrame { get; set; }

			public void ClearProcessedSweepData()
			{
			}

			public void Reset()
			{
			}

			public void StartCollectLiveData()
			{
			}

			public void StopCollectLiveData()
			{
			}

			public void ClearElementCollections()
			{
			}
		}

		private sealed class NinetySecondCapture : IPcapReaderService
		{
			public bool ItsInitializedFlag => true;

			public DateTime ItsPacketStartTime => new DateTime(2024, 1, 1, 12, 0, 0);

			public DateTime ItsPacketEndTime => ItsPacketStartTime.AddSeconds(90);

			public void SetDataSourceInfo(DataSourceInfo dataSourceInfo)
			{
			}

			public void ReadFile(string fileName)
			{
			}

			public void StopParsingFile()
			{
			}
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				return TryGetValue(key, out var value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}
	}
}
