using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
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
			_container = Compose(_events);
			_container.ComposeExportedValue<IPacketScannerService>(_scanner);
		}

		public void Dispose()
		{
			Release(_container);
		}

		/// <summary>
		/// The scanner controller with the Monolith's spectrum device manager and recording, and the given parts, composed
		/// through MEF; the capture file reader and the sweep window stand in.
		/// </summary>
		internal static CompositionContainer Compose(IEventAggregator events, params Type[] parts)
		{
			return Compose(events, new RalnoVanAppAuthenticationService(), new CaptureFileReader(), parts);
		}

		/// <summary>
		/// The same with the given sign-in answer, and the given capture file reader or (null) the parts' own.
		/// </summary>
		internal static CompositionContainer Compose(IEventAggregator events, IAuthService authService, IPcapReaderService reader, params Type[] parts)
		{
			var container = new CompositionContainer(new TypeCatalog(new[] { typeof(ScannerController), typeof(ScanningStateModel), typeof(UnilyticsLoggerService),
				typeof(TonicSweepDeviceManager), typeof(SweepLogger), typeof(WiSpyDeviceConfigStrategy), typeof(SweepDeviceSelector), typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore) }.Concat(parts)));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
			container.ComposeExportedValue(authService);
			if (reader != null)
				container.ComposeExportedValue(reader);
			container.ComposeExportedValue<ISweepDataWindowService>(new SweepWindow());
			return container;
		}

		internal static void Release(CompositionContainer container)
		{
			((IDisposable)container.GetExportedValue<ISweepDeviceManager>()).Dispose();
			((IDisposable)container.GetExportedValue<IWsxDataModel>()).Dispose();
			container.Dispose();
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

		internal sealed class PacketScanner : IPacketScannerService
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
			public void ClearAllData() { }
		}

		private sealed class CaptureFileReader : IPcapReaderService
		{
			public bool ItsInitializedFlag => true;
			public DateTime ItsPacketStartTime => DateTime.MinValue;
			public DateTime ItsPacketEndTime => DateTime.MinValue;
			public void SetDataSourceInfo(DataSourceInfo dataSourceInfo) { }
			public void ReadFile(string fileName) { }
			public void StopParsingFile() { }
		}

		private sealed class SweepWindow : ISweepDataWindowService
		{
			public TimeSpan TimeFrame { get; set; }
			public void ClearProcessedSweepData() { }
			public void Reset() { }
			public void StartCollectLiveData() { }
			public void StopCollectLiveData() { }
			public void ClearElementCollections() { }
		}
	}
}
