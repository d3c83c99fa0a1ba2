using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.Tonic.SweepDevice.Services;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using Xunit;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;
using SweepDeviceSelector = RalnoVan.Local.SweepDevice.Models.SweepDeviceSelector;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The scanner controller (087), composed through MEF with the Monolith's spectrum device
	/// manager and recording, and the packet scanner and capture file reader it drives (the
	/// packet scanner and reader stand in here; no adapter captures under Mono).
	/// </summary>
	public sealed class ScannerControllerJobTests : IDisposable
	{
		private readonly IEventAggregator _events = new EventAggregator();
		private readonly PacketScanner _scanner = new PacketScanner();
		private readonly CompositionContainer _container;

		public ScannerControllerJobTests()
		{
			_container = new CompositionContainer(new TypeCatalog(typeof(ScannerController), typeof(ScanningStateModel), typeof(UnilyticsLoggerService),
				typeof(TonicSweepDeviceManager), typeof(SweepLogger), typeof(WiSpyDeviceConfigStrategy), typeof(SweepDeviceSelector), typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore)));
			_container.ComposeExportedValue(_events);
			_container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
			_container.ComposeExportedValue<IAuthService>(new RalnoVanAppAuthenticationService());
			_container.ComposeExportedValue<IPacketScannerService>(_scanner);
			_container.ComposeExportedValue<IPcapReaderService>(new Capture.PacketScannerJobTests.CaptureFileReader());
			_container.ComposeExportedValue<ISweepDataWindowService>(new Capture.PacketScannerJobTests.SweepWindow());
		}

		public void Dispose()
		{
			((IDisposable)_container.GetExportedValue<ISweepDeviceManager>()).Dispose();
			((IDisposable)_container.GetExportedValue<IWsxDataModel>()).Dispose();
			_container.Dispose();
		}

		[Fact]
		public void AReadyPacketScannerScansAllChannelsLiveAndStopsWhenTheCaptureDevicesGo()
		{
			_container.GetExportedValue<IScannerController>();
			var state = _container.GetExportedValue<ScanningStateModel>();
			var initialized = 0;
			_events.GetEvent<ScannerControllerInitializedEvent>().Subscribe(_ => initialized++, ThreadOption.PublisherThread, true);
			Assert.True(state.IsLive);

			_events.GetEvent<ScannerServiceReadyEvent>().Publish(ScannerTypes.PacketScanner);

			Assert.Equal(new[] { "SetDataSourceInfo(live)", "ScanAllChannels" }, _scanner.Calls);
			Assert.Equal(ScanningState.FindingNetworks, state.ScanningState);
			Assert.Equal(TonicCaptureType.Dot11, state.CurrentCaptureSources);
			Assert.Equal(1, initialized);

			_events.GetEvent<AdapterInfoListUpdatedEvent>().Publish(new AdapterInfoList(ScannerTypes.CaptureDevice, new List<AdapterInfo>()));

			Assert.Equal("StopScanning", _scanner.Calls[_scanner.Calls.Count - 1]);
		}

		private sealed class PacketScanner : IPacketScannerService
		{
			public readonly List<string> Calls = new List<string>();

			public bool ItsInitializedFlag => true;
			public bool ItsHasCaptureDevicesFlag => true;
			public void InitializePacketScanner() => Calls.Add("InitializePacketScanner");
			public void StopPacketScanner() => Calls.Add("StopPacketScanner");
			public void StopScanning() => Calls.Add("StopScanning");
			public void SetDataSourceInfo(DataSourceInfo dataSourceInfo) => Calls.Add(dataSourceInfo.IsLive ? "SetDataSourceInfo(live)" : "SetDataSourceInfo(file)");
			public void ScanAllChannels() => Calls.Add("ScanAllChannels");
			public void ScanEssid(IEssidDetails essid) => Calls.Add("ScanEssid");
			public void MonitorBssid(IBssidDetails bssid) => Calls.Add("MonitorBssid");
			public void MonitorClient(IClientDetails client) => Calls.Add("MonitorClient");
			public void UpdateCurrentScanningChannelsList(List<Channel> channelList) => Calls.Add("UpdateCurrentScanningChannelsList");
		}
	}
}
