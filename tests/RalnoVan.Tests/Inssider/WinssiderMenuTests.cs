using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.Winssider.Services.Menu;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The Winssider editions' menus (096's loaders, built by build/Winssider and build/WinssiderOffice) as MEF composes
	/// them over the library's menu service, and 049's recording menu as the programs that hold it register it: each Load
	/// hangs its items, and choosing an item does its job.
	/// </summary>
	public class WinssiderMenuTests : IDisposable
	{
		private readonly IEventAggregator events = new EventAggregator();
		private readonly CompositionContainer container;

		public WinssiderMenuTests()
		{
			Type wifiMenuLoader = typeof(OfficeFileMenuLoaderService).Assembly.GetType("RalnoVan.Winssider.Services.Menu.WifiMenuLoaderService");
			container = new CompositionContainer(new TypeCatalog(typeof(OfficeRadioGroupsMenuLoaderService), wifiMenuLoader,
				typeof(NetworkDataGroupFilterService), typeof(SelectedGroupTypeSynchronizer), typeof(WiFiAppStateViewModel),
				typeof(NetworkAdaptersProvider), typeof(MenuService), typeof(MGMenuFactory)));
			container.ComposeExportedValue(events);
		}

		public void Dispose()
		{
			container.Dispose();
		}

		private IMenuService Menus => container.GetExportedValue<IMenuService>();

		private IMenuLoaderService Loader(string name)
		{
			return container.GetExportedValues<IMenuLoaderService>().Single(loader => loader.GetType().Name == name);
		}

		private static MGMenuItem Item(MGMenuItem parent, string text)
		{
			return parent.ItsChildren.Single(item => item.ItsDisplayText == text);
		}

		/// <summary>The menu toggles the item's check, then runs its command.</summary>
		private static void Toggle(MGMenuItem item)
		{
			item.ItsCheckedFlag = !item.ItsCheckedFlag;
			item.ItsCommand.Execute(null);
		}

		[Fact]
		public void UncheckingABandHidesItButTheLastBandShownStays()
		{
			Loader("OfficeRadioGroupsMenuLoaderService").Load();
			bool? fiveGhzShown = null;
			events.GetEvent<FiveGhzBandToggleEvent>().Subscribe(shown => fiveGhzShown = shown, ThreadOption.PublisherThread, true);
			MGMenuItem twoGhz = Item(Menus.ViewMenuItem, "2.4 GHz Band");
			MGMenuItem fiveGhz = Item(Menus.ViewMenuItem, "5 GHz Band");
			var filter = container.GetExportedValue<NetworkDataGroupFilterService>();

			Toggle(fiveGhz);
			Assert.False(fiveGhzShown);
			Assert.False(filter.TryAddingBandFilter(ChannelBand.FiveGhz.ToString(), out string error));

			Toggle(twoGhz);
			Assert.True(twoGhz.ItsCheckedFlag);
			Assert.True(filter.TryAddingBandFilter(ChannelBand.TwoGhz.ToString(), out error));
		}

		[Fact]
		public void GroupingFollowsTheMenuWhileNetworksAreShown()
		{
			Loader("OfficeRadioGroupsMenuLoaderService").Load();
			MGMenuItem byRadio = Item(Menus.ViewMenuItem, "Group by _Radio");

			Toggle(byRadio);
			Assert.Equal(GroupType.Radio, container.GetExportedValue<SelectedGroupTypeSynchronizer>().ItsSelectedGroupType);
			Assert.False(Item(Menus.ViewMenuItem, "Group by _Network").ItsCheckedFlag);

			container.GetExportedValue<WiFiAppStateViewModel>().ForceStateTo(WiFiAppStateType.NoAdapters);
			Assert.False(byRadio.ItsEnabledFlag);
		}

		[Fact]
		public void TheWifiMenuListsTheAdaptersAndChoosingOneSelectsIt()
		{
			// The menu follows the adapter list on the UI thread; with no context to post to, as here, it follows it as
			// the list is published.
			Programs.WinssiderScreenTests.OnThisThread(() => Loader("WifiMenuLoaderService").Load());
			MGMenuItem wifiMenu = Menus.ItsMenuItems.Single(item => item.ItsDisplayText == "_Wi-Fi");
			Assert.Equal("No Wi-Fi adapter connected", wifiMenu.ItsChildren.Single().ItsDisplayText);
			var first = new NetworkAdapterInfo { ItsAdapterName = "First", ItsGuid = Guid.NewGuid() };
			var second = new NetworkAdapterInfo { ItsAdapterName = "Second", ItsGuid = Guid.NewGuid() };

			events.GetEvent<NetworkAdapterAddedEvent>().Publish(first);
			events.GetEvent<NetworkAdapterAddedEvent>().Publish(second);
			Item(wifiMenu, "Second").ItsCommand.Execute(null);

			Assert.Same(second, container.GetExportedValue<NetworkAdaptersProvider>().ItsSelectedNetworkAdapterInfo);
			Assert.Equal(new[] { "First", "Second" }, wifiMenu.ItsChildren.Select(item => item.ItsDisplayText));
			Assert.True(Item(wifiMenu, "Second").ItsCheckedFlag);
		}

		/// <summary>
		/// The programs whose menus hold 049's Recording menu register its loader (their projects build its export half):
		/// the menu service the program's module imports finds it among the program's loaders (the program's catalogs) and
		/// loads it, with the recording store standing in.
		/// </summary>
		[Theory]
		[InlineData("RalnoVan.InssiderPro")]
		[InlineData("RalnoVan.Winssider.Office")]
		public void TheProgramsMenuServiceLoadsTheRecordingMenuWhoseStartRecordsAndStopSaves(string program)
		{
			var recorder = new Recorder();
			Type module = program == "RalnoVan.InssiderPro" ? typeof(RalnoVan.InssiderPro.ProModuleDefinition) : typeof(RalnoVan.Winssider.WinssiderOfficeModuleDefinition);
			var catalog = Programs.ProgramStart.Catalog(program == "RalnoVan.InssiderPro" ? module.Assembly : typeof(OfficeFileMenuLoaderService).Assembly);
			Programs.ProgramStart.LeaveOut(catalog, typeof(IWSXConfigurator));
			using (var recordingParts = new CompositionContainer(catalog))
			{
				recordingParts.ComposeExportedValue<IEventAggregator>(events);
				recordingParts.ComposeExportedValue<IWSXConfigurator>(recorder);
				Programs.ProgramStart.ModuleImport<InssiderMenuService>(catalog, recordingParts, module);
				MGMenuItem recording = recordingParts.GetExportedValue<IMenuService>().ItsMenuItems.Single(item => item.ItsDisplayText == "_Recording");
				MGMenuItem start = Item(recording, "Start");
				MGMenuItem stop = Item(recording, "Stop and Save...");
				Assert.False(stop.ItsEnabledFlag);

				start.ItsCommand.Execute(null);
				Assert.Equal(1, recorder.Started);
				Assert.False(start.ItsEnabledFlag);
				Assert.True(stop.ItsEnabledFlag);

				stop.ItsCommand.Execute(null);
				Assert.Equal(1, recorder.Saved);
				Assert.True(start.ItsEnabledFlag);
			}
		}

		/// <summary>The recording's store: counts the starts and the saves of the time frame.</summary>
		private sealed class Recorder : IWSXConfigurator
		{
			public int Started;
			public int Saved;

			public void StartRecording() => Started++;

			public Task<bool> ExportFromTimeFrame()
			{
				Saved++;
				return Task.FromResult(true);
			}

			public Task<bool> ExportFromStart() => Task.FromResult(true);
		}
	}
}
