using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.PcapReader.Services;
using RalnoVan.Capture.PcapScanner.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Monolith.Windows;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.Monolith.Windows.Services;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RalnoVan.LicenseModule;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tests.Capture;
using RalnoVan.Tests.Programs;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using Xunit;
using ScannerControllerJobTests = RalnoVan.Tests.WiFi.ScannerControllerJobTests;

namespace RalnoVan.Tests.Monolith
{
	/// <summary>
	/// The Monolith's capture jobs behind the sign-in gate, its parts composed by MEF as the program composes them (the
	/// live capture's menu item service, the continuous pcap writer, the recent captures and the drop handler, over the
	/// scanner controller with its spectrum device manager, and the program's sign-in answer): File > Start Capture, Save
	/// Recent Capture, an opened, a dropped and a saved capture opened from its banner. The packet scanner stands in (no
	/// adapter captures under Mono); the capture file reader is the program's.
	/// </summary>
	public sealed class CaptureMenuTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
		private readonly string folder = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid().ToString("N"));
		private readonly IEventAggregator events = new EventAggregator();
		private readonly ScannerControllerJobTests.PacketScanner scanner = new ScannerControllerJobTests.PacketScanner();
		private readonly BssidOnlyCollections collections = new BssidOnlyCollections();
		private readonly User user = new UserFactory<User>().FromToken(new JsonWebToken(new JsonWebTokenHandler().CreateToken(
			new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { { "email", "ann@example.org" } } })));
		private readonly CompositionContainer program;
		private readonly CompositionContainer container;

		public CaptureMenuTests()
		{
			Directory.CreateDirectory(folder);
			program = SignedIn(events, user);
			container = ScannerControllerJobTests.Compose(events, program.GetExportedValue<IAuthService>(), null, typeof(LiveCaptureMenuItemService),
				typeof(MenuService), typeof(MGMenuFactory), typeof(ContinuousWritePcapService), typeof(PcapWriterService), typeof(PcapScannerService),
				typeof(SnapshotReaderService), typeof(RecentCaptureFileProvider), typeof(ZipFileHandlerService), typeof(FileDropHandler), typeof(SweepDeviceManager));
			container.ComposeExportedValue<IPacketScannerService>(scanner);
			container.ComposeExportedValue<IWiFiCollections>(collections);
			container.ComposeExportedValue<IAppSettingsAccessor>(new WiFi.WiFiAnalyticsJobTests.MemorySettings { { ViewConstants.ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE, folder } });
		}

		public void Dispose()
		{
			ScannerControllerJobTests.Release(container);
			program.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// The Monolith's catalogs behind the sign-in gate (the exe, then the library, as far as Mono reads them) with what
		/// ProBootstrapper composes for its sign-in service (025 RalnoVanAppAuthenticationService): the user the stored
		/// token gave, the service that signed them in and the licence registry paths. The registration handler's window is
		/// WPF: its window-less half stands in.
		/// </summary>
		private static CompositionContainer SignedIn(IEventAggregator events, User user)
		{
			var catalog = ProgramStart.Catalog(typeof(MonolithAppInfo).Assembly);
			ProgramStart.LeaveOut(catalog, typeof(IAppSettingsAccessor));
			catalog.Catalogs.Add(new TypeCatalog(typeof(WinssiderLicenceGateTests.GateRegistrationHandler)));
			var signedIn = new CompositionContainer(catalog);
			signedIn.ComposeExportedValue(events);
			signedIn.ComposeExportedValue<IAppSettingsAccessor>(new WiFi.WiFiAnalyticsJobTests.MemorySettings());
			signedIn.ComposeExportedValue(user);
			signedIn.ComposeExportedValue(new AuthenticationService<User>(new TonicTokenRepository(null), new AuthServer("Monolith", (string)null, "http://127.0.0.1:9/")));
			signedIn.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH, LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH);
			signedIn.ComposeExportedValue(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY, LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY);
			return signedIn;
		}

		/// <summary>
		/// The File menu loaded with the parts the container gives its constructor. The loader is made here, not by MEF:
		/// its lazy import of the preferences window's view model is a type Mono cannot load.
		/// </summary>
		private MGMenuItem FileMenuItem(string text)
		{
			new FileMenuLoaderService(events, container.GetExportedValue<IAppSettingsAccessor>(), container.GetExportedValue<IMenuService>(),
				container.GetExportedValue<LiveCaptureMenuItemService>(), container.GetExportedValue<IPcapWriterService>()).Load();
			return container.GetExportedValue<IMenuService>().ItsMenuFactory.FileMenuItem.ItsChildren.Single(item => item.ItsDisplayText == text);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void StartCaptureRestartsThePacketCaptureSourceForAPaidUserOnly(bool paid)
		{
			// The signed-in user is paid only by this call (the sign-in server here refuses everyone).
			user.ItsPaidUserFlag = paid;
			var states = new List<TonicAppState>();
			int warnings = 0;
			events.GetEvent<AppStateChangedEvent>().Subscribe(states.Add, true);
			events.GetEvent<TonicSubscriptionWarningEvent>().Subscribe(e => warnings++, true);
			MGMenuItem start = FileMenuItem("Start Capture");
			scanner.Calls.Clear();

			start.ItsCommand.Execute(null);

			Assert.Equal(paid ? new[] { "SetDataSourceInfo(live)", "ScanAllChannels" } : new string[0], scanner.Calls);
			Assert.Equal(paid ? new[] { TonicAppState.None } : new TonicAppState[0], states.ToArray());
			Assert.Equal(paid ? 0 : 1, warnings);
			Assert.Equal(!paid, start.ItsEnabledFlag);
		}

		[Fact]
		public void SaveRecentCaptureEndsTheLiveCaptureFileWhichOpensAgain()
		{
			var writing = new List<bool>();
			events.GetEvent<CaptureToFileInProgress>().Subscribe(writing.Add, true);
			MGMenuItem save = FileMenuItem("Save Recent Capture");
			// The main screen's composer imports the writer, and the recent captures through its start-up screen.
			var writer = container.GetExportedValue<ContinuousWritePcapService>();
			var recent = container.GetExportedValue<IRecentCaptureFileProvider>();

			// The expert controls' Start, then two frames heard live.
			events.GetEvent<StartPcapRequestEvent>().Publish(EventArgs.Empty);
			events.GetEvent<LivePacketCaptureEvent>().Publish(CaptureFileJobTests.Packet(T0, 6, CaptureFrames.Beacon(0x10, "Office")));
			events.GetEvent<LivePacketCaptureEvent>().Publish(CaptureFileJobTests.Packet(T0.AddSeconds(1), 36, CaptureFrames.Beacon(0x20, "Lab")));
			save.ItsCommand.Execute(null);

			string capture = writer.ItsCaptureFilePath;
			Assert.Equal(new[] { true, false }, writing);
			Assert.Equal(folder, Path.GetDirectoryName(capture));

			// Opened as a packet capture, through the scanner controller and the program's capture file reader.
			var scans = new List<ChannelScanInfo>();
			using (var opened = new ManualResetEventSlim())
			{
				events.GetEvent<ChannelScanCompletedEvent>().Subscribe(scan => { scans.Add(scan); opened.Set(); }, true);
				events.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(null, capture, null, false));
				Assert.True(opened.Wait(TimeSpan.FromSeconds(10)));
			}
			// It ends at its last frame's time (the reader's radiotap fields are hidden numbers here, so it reads no
			// network from the frames).
			Assert.Equal(T0.AddSeconds(1), scans.Last().TimeStamp + scans.Last().Duration);
			Assert.False(container.GetExportedValue<ScanningStateModel>().IsLive);
			Assert.Equal(capture, recent.ItsRecentFilesCollection.Single().FilePath);
		}

		[Fact]
		public void StartingACaptureFileInACaptureFolderThatIsGoneWritesNothing()
		{
			var writing = new List<bool>();
			events.GetEvent<CaptureToFileInProgress>().Subscribe(writing.Add, true);
			FileMenuItem("Save Recent Capture");
			container.GetExportedValue<ContinuousWritePcapService>();
			Directory.Delete(folder);
			try
			{
				events.GetEvent<StartPcapRequestEvent>().Publish(EventArgs.Empty);
			}
			finally
			{
				Directory.CreateDirectory(folder);
			}

			Assert.Empty(writing);
		}

		[Fact]
		public void AnOpenedPcapFillsTheCollectionsAndADroppedOrSavedCaptureOpensAndJoinsTheRecentCaptures()
		{
			string capture = Path.Combine(folder, "survey.pcap");
			File.WriteAllBytes(capture, CaptureFileJobTests.PcapRadiotap());
			// The main screen's composer imports the scanner controller, and the recent captures through its start-up screen.
			container.GetExportedValue<IScannerController>();
			var recent = container.GetExportedValue<IRecentCaptureFileProvider>();

			// A pcap opened as the 802.11 capture of a parse request (what InssiderPro's command line asks for).
			using (var opened = new ManualResetEventSlim())
			{
				events.GetEvent<ChannelScanCompletedEvent>().Subscribe(scan => opened.Set(), true);
				events.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(null, capture, null, false));
				Assert.True(opened.Wait(TimeSpan.FromSeconds(10)));
			}
			Assert.Equal(new[] { "Lab", "Office" }, collections.ItsBssidCollection.Values.Select(b => ((BssidDetails)b).ItsSsid).OrderBy(ssid => ssid));
			Assert.Equal(capture, recent.ItsRecentFilesCollection.Single().FilePath);

			// Dropped on the main window: which of the request's paths it takes follows the file's kind, told by extension
			// names the code hides.
			string dropped = Path.Combine(folder, "dropped.pcap");
			File.Copy(capture, dropped);
			CaptureFileParseRequestEventArgs request = null;
			events.GetEvent<CaptureFileParseRequestEvent>().Subscribe(args => request = args, true);
			container.GetExportedValue<IFileDropHandler>().HandleFile(dropped);

			Assert.Contains(dropped, new[] { request.Dot11CapturePath, request.SpectrumCapturePath });
			Assert.Equal(new[] { dropped, capture }, recent.ItsRecentFilesCollection.Select(file => file.FilePath));

			// Saved from the save prompt, whose banner's Open now asks for the saved file: it opens the same way.
			request = null;
			events.GetEvent<OpenPcapFileRequestEvent>().Publish(capture);

			Assert.Contains(capture, new[] { request.Dot11CapturePath, request.SpectrumCapturePath });
			Assert.Equal(new[] { capture, dropped }, recent.ItsRecentFilesCollection.Select(file => file.FilePath));
		}
	}
}
