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
using RalnoVan.Provisioning.Models;
using RalnoVan.Tests.Capture;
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
	/// scanner controller with its spectrum device manager): File > Start Capture, Save Recent Capture, an opened and a
	/// dropped capture. The packet scanner stands in (no adapter captures under Mono); the capture file reader is the
	/// program's.
	/// </summary>
	public sealed class CaptureMenuTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
		private readonly string folder = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid().ToString("N"));
		private readonly IEventAggregator events = new EventAggregator();
		private readonly ScannerControllerJobTests.PacketScanner scanner = new ScannerControllerJobTests.PacketScanner();
		private readonly BssidOnlyCollections collections = new BssidOnlyCollections();
		private readonly SignIn signIn = new SignIn();
		private readonly CompositionContainer container;

		public CaptureMenuTests()
		{
			Directory.CreateDirectory(folder);
			container = ScannerControllerJobTests.Compose(events, signIn, null, typeof(LiveCaptureMenuItemService),
				typeof(MenuService), typeof(MGMenuFactory), typeof(ContinuousWritePcapService), typeof(PcapWriterService), typeof(PcapScannerService),
				typeof(SnapshotReaderService), typeof(RecentCaptureFileProvider), typeof(ZipFileHandlerService), typeof(FileDropHandler), typeof(SweepDeviceManager));
			container.ComposeExportedValue<IPacketScannerService>(scanner);
			container.ComposeExportedValue<IWiFiCollections>(collections);
			container.ComposeExportedValue<IAppSettingsAccessor>(new WiFi.WiFiAnalyticsJobTests.MemorySettings { { ViewConstants.ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE, folder } });
		}

		public void Dispose()
		{
			ScannerControllerJobTests.Release(container);
			Directory.Delete(folder, true);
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
			signIn.Paid = paid;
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
		public void AnOpenedPcapFillsTheCollectionsAndADroppedCaptureJoinsTheRecentCaptures()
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
		}

		/// <summary>The sign-in answer as the test sets it (the program's own answers no until a sign-in it cannot make here).</summary>
		private sealed class SignIn : IAuthService
		{
			public bool Paid;
			public bool IsProUser => Paid;
			public bool IsSubscribed => Paid;
			public bool ShowPaidFeatures => Paid;
			public User ActiveUser => null;
			public IPrincipal GetCurrentPrincipal() => null;
			public bool IsFeatureEnabled() => Paid;
			public bool IsLicensePaymentActive() => Paid;
			public bool IsPaid() => Paid;
			public bool IsUserLicensed() => Paid;
		}
	}
}
