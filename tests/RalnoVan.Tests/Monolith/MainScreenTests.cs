using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Xunit;

namespace RalnoVan.Tests.Monolith
{
	/// <summary>
	/// The jobs of the Monolith's main screen that Mono can load, each through MEF as the program composes its parts
	/// behind the sign-in gate: a Tools menu command, the memory monitor and its view, the temporary folder access
	/// check, the Upgrade item for a licence the program's licence service refuses, and the shell's close confirmation.
	/// </summary>
	public class MainScreenTests : IDisposable
	{
		private const string ControlledFolderAccessPath = @"SOFTWARE\Microsoft\Windows Defender\Windows Defender Exploit Guard\Controlled Folder Access";

		private readonly IEventAggregator events = new EventAggregator();
		private readonly MemorySettings settings = new MemorySettings();
		private readonly MemoryRegistry registry = new MemoryRegistry();
		private readonly CompositionContainer container;

		public MainScreenTests()
		{
			container = new CompositionContainer(new TypeCatalog(typeof(ToolsMenuService), typeof(TrialMenuService), typeof(MenuService),
				typeof(MGMenuFactory), typeof(MemoryMonitorService), typeof(MemoryViewModel), typeof(TemporaryFolderAccessController), typeof(ShellViewModel)));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			container.ComposeExportedValue<IRegistryIO>(registry);
			container.ComposeExportedValue(new ScanningStateModel(events));
			container.ComposeExportedValue(new User());
			// The program's licence answer, not signed in or checked: it refuses.
			container.ComposeExportedValue<IAuthService>(new RalnoVanAppAuthenticationService());
		}

		public void Dispose()
		{
			container.Dispose();
		}

		private T Loader<T>() where T : IMenuLoaderService
		{
			var loader = container.GetExportedValues<IMenuLoaderService>().OfType<T>().Single();
			loader.Load();
			return loader;
		}

		[Fact]
		public void LanDiscoveryUnderToolsIsKeptInTheSettingsAndAnnounced()
		{
			var announced = new List<bool>();
			events.GetEvent<LanDiscoveryEnabledEvent>().Subscribe(announced.Add, true);

			var tools = Loader<ToolsMenuService>();
			tools.ItsLanDiscoveryMenuItem.ItsCommand.Execute(null);

			Assert.Contains(tools.ItsLanDiscoveryMenuItem, container.GetExportedValue<IMenuService>().ItsMenuItems.Single(item => item.ItsDisplayText == "Tools").ItsChildren);
			Assert.True(tools.ItsLanDiscoveryMenuItem.ItsCheckedFlag);
			Assert.True(settings.ReadDefaultSetting<bool>(ToolsMenuService.LAN_DISCOVERY_SETTINGS_KEY));
			Assert.Equal(new[] { true }, announced);
		}

		[Fact]
		public void TheMemoryViewShowsWhatTheMonitorReads()
		{
			var viewModel = container.GetExportedValue<MemoryViewModel>();
			using (var published = new ManualResetEventSlim())
			{
				events.GetEvent<MemoryUsageChangedEvent>().Subscribe(megabytes => published.Set(), true);
				container.GetExportedValue<MemoryMonitorService>();

				Assert.True(published.Wait(TimeSpan.FromSeconds(30)));
			}
			Assert.True(viewModel.ItsCurrentMemory > 0);
		}

		[Fact]
		public void BlockedTemporaryFolderAccessShowsAWarningBanner()
		{
			var banners = new List<BannerDetails>();
			events.GetEvent<ShowBannerRequestEvent>().Subscribe(banners.Add, true);
			registry.WriteToRegistry(ControlledFolderAccessPath, "EnableControlledFolderAccess", "1", RegistryType.LocalMachine);

			container.GetExportedValue<ITemporaryFolderAccessController>().WarnIfTemporaryFolderAccessBlocked();

			Assert.Single(banners);
		}

		[Theory]
		[InlineData("0", false)]
		[InlineData("2", false)]
		[InlineData("1", true)]
		public void OnlyBlockingModeWithoutThisProgramAllowedWarns(string mode, bool allowed)
		{
			var banners = new List<BannerDetails>();
			events.GetEvent<ShowBannerRequestEvent>().Subscribe(banners.Add, true);
			registry.WriteToRegistry(ControlledFolderAccessPath, "EnableControlledFolderAccess", mode, RegistryType.LocalMachine);
			if (allowed)
				registry.WriteToRegistry(ControlledFolderAccessPath + @"\AllowedApplications", Assembly.GetEntryAssembly()?.Location, "0", RegistryType.LocalMachine);

			container.GetExportedValue<ITemporaryFolderAccessController>().WarnIfTemporaryFolderAccessBlocked();

			Assert.Empty(banners);
		}

		[Fact]
		public void ARefusedLicenceGetsTheUpgradeItem()
		{
			Loader<TrialMenuService>();

			var upgrade = Assert.IsType<TrialMenuItem>(container.GetExportedValue<IMenuService>().ItsMenuItems.Single(item => item.ItsDisplayText == TrialMenuService.UPGRADE_MENU_TEXT));
			Assert.True(upgrade.ItsTrialFlag);
		}

		[Fact]
		public void TheShellStaysOpenWhileAnAsyncCloseHandlerIsStillAsking()
		{
			var handler = new AskingCloseHandler();
			container.ComposeExportedValue<IApplicationAsyncCloseHandler>(handler);
			var closing = new CancelEventArgs();

			container.GetExportedValue<ShellViewModel>().ItsClosingCommand.Execute(closing);

			// The window's closing event has returned here, before any answer.
			Assert.True(closing.Cancel);
			handler.Answer.SetResult(UserConfirmationResult.No);
		}

		private sealed class AskingCloseHandler : IApplicationAsyncCloseHandler
		{
			public readonly TaskCompletionSource<UserConfirmationResult> Answer = new TaskCompletionSource<UserConfirmationResult>();

			public Task<UserConfirmationResult> CanCloseApplicationAsync(CancelEventArgs args) => Answer.Task;
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key) => TryGetValue(key, out var value) ? (T)value : default(T);

			public void WriteDefaultSetting<T>(string key, T value) => this[key] = value;
		}

		/// <summary>The machine's registry, held in memory.</summary>
		private sealed class MemoryRegistry : Dictionary<string, string>, IRegistryIO
		{
			public string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser)
				=> TryGetValue(regPath + "\\" + key, out var value) ? value : null;

			public void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser)
				=> this[regPath + "\\" + key] = value;

			public void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser)
				=> Remove(regPath);
		}
	}
}
