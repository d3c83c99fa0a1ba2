using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Chanalyzer.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.UserOnboarding.Services;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.Winssider;
using RalnoVan.Winssider.Services.Menu;
using HelpOverlayViewModel = RalnoVan.Winssider.ViewModels.HelpOverlayViewModel;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// Jobs of the Winssider editions' main window whose view models run under Mono, each taken from the edition's own
	/// container behind the licence gate (WinssiderLicenceGateTests.EditionStart takes the bootstrapper's steps; the
	/// licence stays refused, nothing here verifies one). The settings are the program's own (096 SettingsAccessor over
	/// the Infrastructure settings); each test puts back what it changed.
	/// </summary>
	[Collection("Program start")]
	public class WinssiderJobsTests
	{
		internal static WinssiderLicenceGateTests.EditionStart Start(bool office)
		{
			var start = office
				? new WinssiderLicenceGateTests.EditionStart(typeof(WinssiderOfficeAppInfo).Assembly, WinssiderLicenceGateTests.OfficeGuids)
				: new WinssiderLicenceGateTests.EditionStart(typeof(WinssiderAppInfo).Assembly, WinssiderLicenceGateTests.WinssiderGuids);
			start.Run();
			return start;
		}

		[Fact]
		public void AnAliasFinishedInTheAliasWindowIsSavedAndNamesTheRadioAtTheNextStart()
		{
			string aliasFile = FileSystemService.GetFullDataFilePath("ApAlias");
			File.Delete(aliasFile);
			try
			{
				var start = Start(true);
				start.Exported<NetworkAliasService>();
				var aliasWindow = start.Exported<AliasWindowViewModel>();
				aliasWindow.ItsBssid = new MacAddress("00:11:22:33:44:55");
				aliasWindow.ItsFinishedAliasEditingCommand.Execute("Lobby, north");
				Assert.Equal(new[] { "00:11:22:33:44:50,\"Lobby, north\"" }, File.ReadAllLines(aliasFile));

				var nextStart = Start(true);
				Dictionary<ulong, string> announced = null;
				nextStart.ItsEventAggregator.GetEvent<NewAliasCollectionEvent>().Subscribe(a => announced = a.ItsAliasCollection, true);
				nextStart.Exported<NetworkAliasService>();
				Assert.Equal("Lobby, north", announced[new MacAddress("00:11:22:33:44:5A").ItsUlongRadioValue]);

				aliasWindow = nextStart.Exported<AliasWindowViewModel>();
				aliasWindow.ItsBssid = new MacAddress("00:11:22:33:44:51");
				aliasWindow.ItsFinishedAliasEditingCommand.Execute(" ");
				Assert.Empty(File.ReadAllLines(aliasFile));
			}
			finally
			{
				File.Delete(aliasFile);
			}
		}

		[Fact]
		public void TheDataStateClearDataButtonAsksEveryHolderOfCollectedDataToClearIt()
		{
			var start = Start(true);
			int requests = 0;
			start.ItsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(e => requests++, ThreadOption.PublisherThread, true);

			start.Exported<DataStateControlViewModel>().ItsClearDataCommand.Execute(null);

			Assert.Equal(1, requests);
		}

		[Fact]
		public void TheUsageDataItemStartsFromTheStoredChoice()
		{
			var settings = Start(false).Exported<IAppSettingsAccessor>();
			bool stored = settings.ReadDefaultSetting<bool>(OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY);
			try
			{
				settings.WriteDefaultSetting(OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY, true);

				Assert.True(Start(false).Exported<CustomerFeedbackViewModel>().ItsCollectMetricsFlag);
			}
			finally
			{
				settings.WriteDefaultSetting(OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY, stored);
			}
		}

		/// <summary>
		/// The group details' signal over time (066 DataOverTimeViewModel, a WPF bitmap: not made here) draws the stored
		/// timeframe, which the edition's settings hold at the other Windows programs' two minutes.
		/// </summary>
		[Fact]
		public void TheSignalOverTimeGraphHasATimeframeToDraw()
		{
			Assert.Equal(120, Start(false).Exported<IAppSettingsAccessor>().ReadDefaultSetting<int>(RalnoVan.Inssider.Models.AppSettings.TimeframeSelectedTimeframe));
		}

		[Fact]
		public void TheHelpOverlayShowsItselfOnceOnTheFirstInitialState()
		{
			var start = Start(false);
			var settings = start.Exported<IAppSettingsAccessor>();
			bool stored = settings.ReadDefaultSetting<bool>(HelpOverlayViewModel.HELP_OVERLAY_HAS_BEEN_SHOWN);
			try
			{
				settings.WriteDefaultSetting(HelpOverlayViewModel.HELP_OVERLAY_HAS_BEEN_SHOWN, false);
				var overlay = start.Exported<HelpOverlayViewModel>();
				var appState = start.Exported<WiFiAppStateViewModel>();

				appState.ForceStateTo(WiFiFrontend.Enums.WiFiAppStateType.LicenseRegistration);
				Assert.False(overlay.ItsShowOverlayFlag);
				appState.ResetToDefaultState();
				Assert.True(overlay.ItsShowOverlayFlag);

				overlay.ItsShowOverlayFlag = false;
				appState.ResetToDefaultState();
				Assert.False(overlay.ItsShowOverlayFlag);
			}
			finally
			{
				settings.WriteDefaultSetting(HelpOverlayViewModel.HELP_OVERLAY_HAS_BEEN_SHOWN, stored);
			}
		}

		[Fact]
		public void AppTourIsUnderHelpForAnEnglishUserAndAsksForTheTour()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-GB");
			try
			{
				var start = Start(false);
				int requests = 0;
				start.ItsEventAggregator.GetEvent<OnboardingRequestedEvent>().Subscribe(phase => requests++, ThreadOption.PublisherThread, true);

				start.Exported<UserOnboardingMenuLoaderService>().Load();
				start.Exported<IMenuService>().ItsMenuFactory.HelpMenuItem.ItsChildren.Single(item => item.ItsDisplayText == "App Tour").ItsCommand.Execute(null);

				Assert.Equal(1, requests);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}
	}
}
