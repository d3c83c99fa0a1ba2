/*
 * Coordinates packet scanning and spectrum sweeping for live capture and for loaded capture files,
 * reacting to events from the event aggregator and two public restart and timeout entry points.
 * The constructor stores the services, sets the data source, subscribes its handlers and reapplies
 * the sweep device's radio band. The handlers keep a flags value, CurrentCaptureSources on the
 * shared ScanningStateModel, in step with the active sources: Dot11 for the packet scanner and
 * SpectrumAnalyzer for the sweep device. When packet capture is lost or unavailable while a sweep
 * device is present, they publish SweepDeviceSetAsPrimaryCaptureEvent. Scope requests store the
 * selected ESSID, BSSID or client so ConfigureScanType can reapply that scope once the packet
 * scanner is ready.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.SweepDevice.Events;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiSpy.Configs;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AdapterType = RalnoVan.WiFi.Core.Enums.ScannerTypes;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Controller for starting and stopping scans
    /// </summary>
    [Export(typeof(IScannerController))]
    public partial class ScannerController : IScannerController
    {
        #region Constructors

        /// <summary>
        /// Initializes new instance of <see cref="ScannerController"/>.
        /// </summary>
        [ImportingConstructor]
        public ScannerController(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel, IPacketScannerService packetScannerService, IPcapReaderService pcapReaderService,
            ISweepDataWindowService sweepDataWindowService, ISweepDeviceManager sweepDeviceManager, IWsxDataModel wsxDataModel, IAuthService authService)
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;
            _packetScannerService = packetScannerService;
            _sweepDataWindowService = sweepDataWindowService;
            _wsxDataModel = wsxDataModel;
            _pcapReaderService = pcapReaderService;
            _sweepDeviceManager = sweepDeviceManager;

            // ChangeDeviceBand compares each requested band against this field, so starting at 2.4
            // GHz means a first request for 2.4 GHz changes nothing on the device.
            _currentChannelBand = ChannelBand.TwoPointFourGHz; // Default / reset for new source

            _authService = authService;
            // The data source is set before any subscription, so the scope handlers read
            // dataSourceInfo only after it has been assigned.
            SetDataSource(true);

            _eventAggregator.GetEvent<ScannerServiceReadyEvent>().Subscribe(ScannerServiceReadyEventHandler);
            _eventAggregator.GetEvent<BssidUpdatedOnClientEvent>().Subscribe(SelectedClientBssidUpdatedEventHandler);
            _eventAggregator.GetEvent<ResumeScanningRequestEvent>().Subscribe(ResumeScanRequestEventHandler);
            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(ChannelBandChangedEventHandler);
            _eventAggregator.GetEvent<IncompatibleFileWarningViewClosedEvent>().Subscribe(IncompatibleFileWarningViewClosedEventHandler);
            _eventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Subscribe(StateChangeRequestScanClientEventHandler);
            _eventAggregator.GetEvent<TonicSweepDeviceDeactivatedEvent>().Subscribe(TonicSweepDeviceDeactivatedEventHandler);
            _eventAggregator.GetEvent<CaptureFileParseRequestEvent>().Subscribe(CaptureFileParseRequestEventHandler, false, null);
            _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Subscribe(StateChangeRequestScanNetworkEventHandler);
            _eventAggregator.GetEvent<ChannelsToScanListUpdatedEvent>().Subscribe(ChannelsToScanListUpdatedEventHandler);
            _eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Subscribe(StateChangeRequestScanBssidEventHandler);
            _eventAggregator.GetEvent<ScannerServiceNotReadyEvent>().Subscribe(ScannerServiceNotReadedEventHandler);
            _eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Subscribe(StateChangeRequestAllNetworksEventHandler);
            _eventAggregator.GetEvent<TonicSweepDeviceActivatedEvent>().Subscribe(TonicSweepDeviceActivatedEventHandler);
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Subscribe(AdapterInfoListUpdatedEventHandler);

            // Runs last, after every subscription is in place, and pushes the sweep manager's
            // current radio band back to the device.
            IntializeWiSPY();
        }

        #endregion

        #region Private Methods (Event Handlers)

        /// <summary>
        /// Sets both values in one tuple assignment: the sweep manager starts scanning and the
        /// model's band becomes 2.4 GHz. _currentChannelBand is left untouched. Callers that need
        /// to survive a failure wrap this in try/catch.
        /// </summary>
        private void StartSpectrumScanning()
        {
            (_sweepDeviceManager.IsActivelyScanning, _scanningStateModel.CurrentChannelBand) = (true, ChannelBand.TwoPointFourGHz);
        }

        private void TonicSweepDeviceActivatedEventHandler(DeviceIdentifier d)
        {
            Log.Info($"[ScannerController] TonicSweepDeviceActivatedEventHandler: Device={d}, IsLive={_scanningStateModel.IsLive}, PacketScannerInitialized={_packetScannerService.Initialized}");
            // CurrentCaptureSources is a flags value, so OR adds the spectrum source and keeps
            // Dot11 if it is already set.
            _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.SpectrumAnalyzer;

            // Spectrum only becomes the primary capture while the packet scanner has not been
            // initialized; otherwise packet capture keeps that role.
            if (_packetScannerService.Initialized == false)
            {
                Log.Info("[ScannerController] Publishing SweepDeviceSetAsPrimaryCaptureEvent");
                _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
            }
        }

        private void TonicSweepDeviceDeactivatedEventHandler(DeviceIdentifier d)
        {
            // Clearing only the spectrum bit leaves the packet source in place, e.g.
            // Dot11|SpectrumAnalyzer becomes Dot11.
            _scanningStateModel.CurrentCaptureSources &= ~TonicCaptureType.SpectrumAnalyzer;
        }

        private void ResumeScanRequestEventHandler(EventArgs e)
        {
            // The data source is set first, ahead of the all-networks handler, which reads
            // dataSourceInfo.IsLive to decide whether to scan all channels.
            SetDataSource(true);
            StateChangeRequestAllNetworksEventHandler(EventArgs.Empty);

            if (_sweepDeviceManager.IsCaptureDevicePresent)
            {
                Log.Info("[ScannerController] Resuming live data - restarting spectrum device");
                _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.SpectrumAnalyzer;

                // A failure to restart the sweep device is logged and swallowed, so packet
                // scanning still resumes.
                try
                {
                    StartSpectrumScanning();
                }
                catch (Exception ex)
                {
                    Log.Error("[ScannerController] Failed to restart spectrum device when resuming live data: " + ex.ToCompleteString());
                }
            }
        }

        private void CaptureFileParseRequestEventHandler(CaptureFileParseRequestEventArgs args)
        {
            bool dots11FileLoad = !string.IsNullOrEmpty(args.Dot11CapturePath);
            bool spectrumFileLoad = !string.IsNullOrEmpty(args.SpectrumCapturePath);

            // The old packet and sweep data is cleared and the pcap reader stopped before any file
            // is loaded, and the capture sources are reset to None so that only the loaded files
            // set their bits again.
            ClearAllDataEventHandler();
            _pcapReaderService.Stop();
            _scanningStateModel.CurrentCaptureSources = TonicCaptureType.None;
            _scanningStateModel.IsSpectrumFileLoaded = spectrumFileLoad;
            SetDataSource(false);
            // Stays at 2.4 GHz unless a spectrum file is loaded, in which case the band is read
            // from the WSX model after LoadFile has run.
            ChannelBand capturedBand = ChannelBand.TwoPointFourGHz;

            if (dots11FileLoad)
            {
                // The 802.11 file is loaded before the spectrum file. When both paths are given,
                // the published band still comes from the spectrum file.
                LoadDot11File(args.Dot11CapturePath);
            }

            if (spectrumFileLoad)
            {
                LoadSpectrumFile(args.SpectrumCapturePath);
                capturedBand = _wsxDataModel.ChannelBand;
            }

            // The band is published twice: once as the capture file's band and once as a general
            // band change for other subscribers.
            _eventAggregator.GetEvent<CaptureFileChannelBandUpdatedEvent>().Publish(capturedBand);
            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Publish(capturedBand);

            // With only a spectrum file and no packet file, spectrum is published as the primary
            // capture.
            if (spectrumFileLoad && !dots11FileLoad)
            {
                _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
            }
        }

        private void LoadSpectrumFile(string path)
        {
            // A null or empty path returns before the spectrum bit is set or the sweep window is
            // reset.
            if (string.IsNullOrEmpty(path))
                return;

            _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.SpectrumAnalyzer;
            // The sweep window is reset before the new file is read, so its data is not mixed with
            // the previous source.
            _sweepDataWindowService.Reset();
            _wsxDataModel.LoadFile(path);
        }

        private void LoadDot11File(string path)
        {
            _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.Dot11;
            // Marks scanning as started before the file loads. Channels are scanned only if
            // dataSourceInfo reports live.
            StateChangeRequestAllNetworksEventHandler(EventArgs.Empty);
            // Unlike the spectrum loader, this method does not check the path, because its caller
            // only invokes it when the path is non-empty.
            _pcapReaderService.LoadFile(path);
        }

        private void IncompatibleFileWarningViewClosedEventHandler(EventArgs e)
        {
            SetDataSource(true);
        }

        private void ScannerServiceReadyEventHandler(ScannerTypes scanner)
        {
            // Ready notices from other scanner types are ignored; only the packet scanner drives
            // this setup.
            if (scanner != ScannerTypes.PacketScanner)
                return;

            _scanningStateModel.CurrentCaptureSources = _scanningStateModel.CurrentCaptureSources | TonicCaptureType.Dot11;

            // In live mode all channels are scanned. In file mode ConfigureScanType restores
            // whatever scope the ScanningState currently holds.
            if (_scanningStateModel.IsLive)
            {
                Log.Info("[ScannerController] Scanner ready in live mode, calling ScanAllChannels");
                _packetScannerService.ScanAllChannels();
                _scanningStateModel.SetScanningStarted();
            }
            else
            {
                ConfigureScanType();
            }

            _eventAggregator.GetEvent<ScannerControllerInitializedEvent>().Publish(EventArgs.Empty);
            // Spectrum scanning is switched off here and switched back on just below, only when a
            // sweep device is present, which also resets the model band to 2.4 GHz.
            _sweepDeviceManager.IsActivelyScanning = false;

            if (_sweepDeviceManager.IsCaptureDevicePresent)
            {
                try
                {
                    StartSpectrumScanning();
                }
                catch (Exception ex)
                {
                    Log.Error("[ScannerController] Failed to start spectrum device when packet scanner initialized: " + ex.ToCompleteString());
                }
            }
        }

        private void ScannerServiceNotReadedEventHandler(ScannerTypes scanner)
        {
            Log.Info($"[ScannerController] ScannerServiceNotReadyEventHandler: Type={scanner}, IsLive={_scanningStateModel.IsLive}");
            if (scanner != ScannerTypes.PacketScanner)
            {
                return;
            }

            // The Dot11 bit is cleared even in file mode. The view and primary-capture changes
            // below happen only when live.
            _scanningStateModel.CurrentCaptureSources &= ~TonicCaptureType.Dot11;

            if (_scanningStateModel.IsLive == false)
            {
                Log.Info("[ScannerController] ScannerServiceNotReadyEventHandler: Skipping in file mode");
                return;
            }

            var targetTonicCapture = TonicCaptureType.Dot11;
            // Spectrum becomes the target only when it is the single remaining source, e.g.
            // SpectrumAnalyzer alone; with None left, the default view still targets Dot11.
            if (_scanningStateModel.CurrentCaptureSources == TonicCaptureType.SpectrumAnalyzer)
            {
                targetTonicCapture = TonicCaptureType.SpectrumAnalyzer;
                // Set together with the primary-capture event. AdapterInfoListUpdatedEventHandler
                // clears it again when capture adapters reappear.
                _scanningStateModel.ItsSpectrumAnalyzerSetAsPrimaryFlag = true;
                Log.Info("[ScannerController] Setting spectrum as primary, publishing SweepDeviceSetAsPrimaryCaptureEvent");
                _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
            }

            var requestDefaultAppViewEvent = _eventAggregator.GetEvent<RequestDefaultAppViewEvent>();
            var requestDefaultAppViewArgs = new RequestDefaultAppViewEventArgs()
            {
                TargetTonicCapture = targetTonicCapture,
            };
            requestDefaultAppViewEvent.Publish(requestDefaultAppViewArgs);
        }

        private void ConfigureScanType()
        {
            // Reapplies the stored selection for the current state. Any state not listed here
            // leaves the packet scanner unchanged.
            switch (_scanningStateModel.ScanningState)
            {
                case ScanningState.FindingNetworks:
                    _packetScannerService.ScanAllChannels();
                    break;

                case ScanningState.FindingEssids:
                    _packetScannerService.StartScanningEssid(_scanningStateModel.SelectedEssid);
                    break;

                case ScanningState.FindingBssids:
                    _packetScannerService.StartScanningBssids(_scanningStateModel.SelectedBssid);
                    break;

                case ScanningState.FindingClients:
                    _packetScannerService.StartScanningClients(_scanningStateModel.SelectedClient);
                    break;

                // No selection applies while adapters are being found, so this state falls back to
                // scanning all channels.
                case ScanningState.FindingAdapters:
                    Log.Info("[ScannerController] ConfigurePacketScan in FindingAdapters state, defaulting to ScanAllChannels");
                    _packetScannerService.ScanAllChannels();
                    break;
            }
        }

        /// <summary>
        /// Restarts live capture from scratch: stops the file reader, resets the sources to None
        /// and sets the data source to live, then re-adds each source whose device is present.
        /// </summary>
        public void RestartPacketCaptureSource()
        {
            _pcapReaderService.Stop();
            _scanningStateModel.CurrentCaptureSources = TonicCaptureType.None;
            SetDataSource(true);

            // Device presence and scanner readiness are read once here, and every branch below
            // uses these same values.
            bool hasSweep = _sweepDeviceManager.IsCaptureDevicePresent;
            bool scannerReady = _packetScannerService.Initialized;

            bool hasCaptureDevices = _packetScannerService.HasCaptureDevices;
            Log.Info($"[ScannerController] RestartPacketCaptureSource: hasSweep={hasSweep}, scannerReady={scannerReady}, hasCaptureDevices={hasCaptureDevices}");

            // When there is a sweep device but no packet capture device, spectrum is published as
            // the primary capture.
            if (hasSweep && !hasCaptureDevices)
            {
                Log.Info("[ScannerController] No capture devices available, setting spectrum as primary");
                _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
            }

            if (hasSweep)
            {
                _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.SpectrumAnalyzer;

                Log.Info("[ScannerController] Forcing band change: SixGHz -> DualTwoFiveGHz to restart device");
                // Setting the radio band to dual 2.4/5 GHz and the cached band to All means the
                // 2.4 GHz band published at the end differs from the cache. In live mode,
                // ChangeDeviceBand then moves a present device back to 2.4 GHz.
                _sweepDeviceManager.CurrentRadioBand = SweepDeviceRadioBand.DualTwoFiveGHz;
                _currentChannelBand = ChannelBand.All;
                _eventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Publish(true);
            }
            else
            {
                Log.Info("[ScannerController] No active sweep device detected, skipping spectrum restart");
            }

            if (hasCaptureDevices)
            {
                _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.Dot11;

                // An initialized scanner starts scanning at once. Otherwise it is only initialized
                // here, and scanning is left to a later ready notice.
                if (scannerReady)
                {
                    Log.Info("[ScannerController] Packet scanner ready, calling ScanAllChannels directly");
                    _packetScannerService.ScanAllChannels();
                    _scanningStateModel.SetScanningStarted();
                    _eventAggregator.GetEvent<RequestScanningStartedStateEvent>().Publish(EventArgs.Empty);
                }
                else
                {
                    Log.Info("[ScannerController] Packet scanner not ready but devices available, initializing");
                    _packetScannerService.Initialize();
                }
            }

            // Published whether or not any device was found.
            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Publish(ChannelBand.TwoPointFourGHz);
        }

        private void AdapterInfoListUpdatedEventHandler(AdapterInfoList list)
        {
            Log.Info($"[ScannerController] AdapterInfoListUpdatedEventHandler: Type={list.Type}, Count={list.Adapters.Count}, IsLive={_scanningStateModel.IsLive}");
            // Only capture-device adapter lists affect packet scanning; other adapter types are
            // ignored.
            if (list.Type != AdapterType.CaptureDevice)
            {
                return;
            }

            var hasAdapters = list.Adapters.Count > 0;

            if (hasAdapters == false)
            {
                // With every capture adapter gone, packet scanning stops, and spectrum becomes
                // primary only in live mode with a sweep device present.
                _packetScannerService.StopScanning();

                var hasSpectrumDevice = _sweepDeviceManager.IsCaptureDevicePresent;
                if (hasSpectrumDevice && _scanningStateModel.IsLive)
                {
                    Log.Info("[ScannerController] All capture devices removed, but spectrum device available - setting spectrum as primary");
                    _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
                }
                return;
            }

            // Capture adapters are present again, so the flag that marks spectrum as primary is
            // cleared before the live-mode check. This means it is also cleared in file mode.
            if (_scanningStateModel.ItsSpectrumAnalyzerSetAsPrimaryFlag)
            {
                Log.Info("[ScannerController] Clearing ItsSpectrumAnalyzerSetAsPrimaryFlag");
                _scanningStateModel.ItsSpectrumAnalyzerSetAsPrimaryFlag = false;
            }

            if (_scanningStateModel.IsLive == false)
            {
                Log.Info("[ScannerController] AdapterInfoListUpdatedEventHandler: Skipping packet scanner init in file mode");
                return;
            }

            // The default view is pointed back at packet capture when the scanner still needs
            // initializing or when spectrum is currently the only source.
            if (_packetScannerService.Initialized == false || _scanningStateModel.CurrentCaptureSources == TonicCaptureType.SpectrumAnalyzer)
            {
                var requestDefaultAppViewEvent = _eventAggregator.GetEvent<RequestDefaultAppViewEvent>();
                var requestDefaultAppViewArgs = new RequestDefaultAppViewEventArgs()
                {
                    TargetTonicCapture = TonicCaptureType.Dot11,
                };
                requestDefaultAppViewEvent.Publish(requestDefaultAppViewArgs);
            }

            // An uninitialized scanner is only initialized here. An initialized one reapplies the
            // current scan scope.
            if (_packetScannerService.Initialized == false)
            {
                _packetScannerService.Initialize();
                return;
            }

            ConfigureScanType();
        }

        #endregion

        #region Private Methods

        private void ChannelBandChangedEventHandler(ChannelBand channelBand)
        {
            Log.Info(string.Format("[ScannerController] ChannelBandChangedEvent raised. New ChannelBand: {0}", channelBand));

            // In file mode band changes are only logged and the device band is left alone.
            if (_scanningStateModel.IsLive == false)
            {
                return;
            }

            _scanningStateModel.CurrentChannelBand = channelBand;
            // Must run before _currentChannelBand is updated, because ChangeDeviceBand skips the
            // change when the requested band equals the cached one.
            ChangeDeviceBand(channelBand);
            _currentChannelBand = channelBand;
        }

        /// <summary>
        /// Called when the packet adapter times out. In live mode it falls back to spectrum only
        /// when a sweep device is present and the user is a pro user.
        /// </summary>
        public void HandlePacketAdapterTimeout()
        {
            Log.Info(string.Format("[ScannerController] HandlePacketAdapterTimeout: IsLive={0}", _scanningStateModel.IsLive));
            if (_scanningStateModel.IsLive == false)
            {
                Log.Info("[ScannerController] HandlePacketAdapterTimeout: Skipping in file mode");
                return;
            }

            var hasSweepDevice = _sweepDeviceManager.IsCaptureDevicePresent;
            if (hasSweepDevice && _authService.IsProUser)
            {
                StartSpectrumScanning();

                _scanningStateModel.ItsSpectrumAnalyzerSetAsPrimaryFlag = true;
                Log.Info("[ScannerController] Packet adapter timeout, setting spectrum as primary");
                _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Publish(EventArgs.Empty);
            }
            else
            {
                // Without the spectrum fallback, spectrum scanning is left inactive.
                _sweepDeviceManager.IsActivelyScanning = false;
            }
        }

        private void IntializeWiSPY()
        {
            // Reapplies the band the sweep manager already holds, so the device and the manager
            // start out on the same band.
            _sweepDeviceManager.SetDeviceRadioBand(_sweepDeviceManager.CurrentRadioBand);
        }

        private void StateChangeRequestAllNetworksEventHandler(EventArgs e)
        {
            // Reads dataSourceInfo rather than the state model's IsLive. In file mode only the
            // scanning-started state is set.
            bool isLive = dataSourceInfo.IsLive;

            if (isLive)
                _packetScannerService.ScanAllChannels();

            _scanningStateModel.SetScanningStarted();
        }

        /// <summary>
        /// Handles the <see cref="StateChangeRequestScanNetworkEvent"/> to set scanning scope.
        /// </summary>
        private void StateChangeRequestScanNetworkEventHandler(IEssidDetails essid)
        {
            // The ESSID is always published and stored, even when not live, so a later
            // ConfigureScanType in the FindingEssids state can reuse it.
            bool isLive = dataSourceInfo.IsLive;

            if (isLive == true)
                _packetScannerService.StartScanningEssid(essid);

            _eventAggregator.GetEvent<AttachEssidToRnrBssidsEvent>().Publish(essid);
            _scanningStateModel.SelectedEssid = essid;
        }

        /// <summary>
        /// Handles the <see cref="StateChangeRequestScanBssidEvent"/> to set scanning scope.
        /// </summary>
        private void StateChangeRequestScanBssidEventHandler(IBssidDetails bssid)
        {
            // A BSSID can be monitored only if a channel can be resolved from its ChannelInfo. A
            // null BSSID, a null ChannelInfo or an unresolved channel all end in the warning
            // below.
            Channel channel = null;
            if (bssid != null)
            {
                ChannelInfo channelInfo = bssid.ChannelInfo;
                if (channelInfo != null)
                    channel = Channel.GetChannel(channelInfo);
            }

            if (channel == null)
            {
                Log.Warn($"[ScannerController] Cannot monitor BSSID {bssid?.ToString()} with no channel; ignoring request.");
                return;
            }

            bool isLive = dataSourceInfo.IsLive;

            if (isLive == true)
                _packetScannerService.StartScanningBssids(bssid);

            // The selection is stored only after the channel check passes, so a rejected request
            // keeps the previous BSSID.
            _scanningStateModel.SelectedBssid = bssid;
        }

        /// <summary>
        /// Handles the <see cref="StateChangeRequestScanClientEvent"/> to set the scanning scope.
        /// </summary>
        private void StateChangeRequestScanClientEventHandler(IClientDetails client)
        {
            // A null client is treated like a client without a channel and is rejected with a
            // warning.
            Channel channel = client == null ? null : client.Channel;
            if (channel == null)
            {
                Log.Warn($"[ScannerController] Cannot monitor client {client?.ToString()} with no channel; ignoring request.");
                return;
            }

            // A client with a channel but no BSSID is ignored without logging, and the previous
            // selection is kept.
            if (client.Bssid == null)
                return;

            bool isLive = dataSourceInfo.IsLive;

            if (isLive == true)
                _packetScannerService.StartScanningClients(client);

            _scanningStateModel.SelectedClient = client;
        }

        /// <summary>
        /// Handles the <see cref="BssidUpdatedOnClientEvent"/> to ensure the packet scanner is monitoring the correct BSSID.
        /// </summary>
        /// <param name="client"></param>
        private void SelectedClientBssidUpdatedEventHandler(IClientDetails client)
        {
            // The scan restarts only if this is the selected client instance, the state is
            // FindingClients and the source is live. == on the interface type compares references.
            if (_scanningStateModel.ScanningState == ScanningState.FindingClients && _scanningStateModel.SelectedClient == client && dataSourceInfo.IsLive)
            {
                _packetScannerService.StartScanningClients(client);
                _scanningStateModel.SelectedClient = client;
            }
        }

        /// <summary>
        /// Clears the packet data and the processed sweep data.
        /// </summary>
        private void ClearAllDataEventHandler()
        {
            // Called directly from the capture file handler rather than through a subscription.
            _packetScannerService.ClearAllData();
            _sweepDataWindowService.ClearProcessedSweepData();
        }

        private void ChannelsToScanListUpdatedEventHandler(List<Channel> channels)
        {
            // A null list is ignored. An empty list still clears the data and is passed on to
            // ScanChannels.
            if (channels == null)
                return;

            _packetScannerService.ClearAllData();
            // Previous packet results are cleared before the source is set to live and the new
            // channel list is scanned.
            SetDataSource(true);

            if (_sweepDeviceManager.IsCaptureDevicePresent)
                _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.SpectrumAnalyzer;

            if (_packetScannerService.Initialized)
                _scanningStateModel.CurrentCaptureSources |= TonicCaptureType.Dot11;

            // The new list is always handed to the scanner, but the scanning-started state is
            // requested only when the scanner is initialized.
            _packetScannerService.ScanChannels(channels);

            if (_packetScannerService.Initialized)
                _eventAggregator.GetEvent<RequestScanningStartedStateEvent>().Publish(EventArgs.Empty);
        }

        private void ChangeDeviceBand(ChannelBand channelBand)
        {
            // Requests for the cached band are ignored. The caller updates the cache after this
            // runs, e.g. from 2.4 GHz to All sets dual 2.4/5 GHz and then caches All.
            if (channelBand == _currentChannelBand)
            {
                return;
            }

            // All maps to dual 2.4/5 GHz without checking for a device. Every other band sets the
            // device to 2.4 GHz, and only when a capture device is present.
            if (channelBand == ChannelBand.All)
            {
                _sweepDeviceManager.CurrentRadioBand = SweepDeviceRadioBand.DualTwoFiveGHz;
                return;
            }

            if (_sweepDeviceManager.IsCaptureDevicePresent)
            {
                _sweepDeviceManager.CurrentRadioBand = SweepDeviceRadioBand.TwoPointFourGHz;
            }
        }

        private void ClearSweepData()
        {
            // Publishes a request for the sweep data to be cleared rather than clearing it here.
            _eventAggregator.GetEvent<ClearSweepDataRequestEvent>().Publish(EventArgs.Empty);
        }

        private void ClearSweepDataIfDevicePresent()
        {
            if (_sweepDeviceManager.IsCaptureDevicePresent)
            {
                ClearSweepData();
            }
        }

        private void ResetSweepData()
        {
            // Clears the processed data, resets the window and then resets the sweep manager's own
            // data.
            _sweepDataWindowService.ClearProcessedSweepData();
            _sweepDataWindowService.Reset();
            _sweepDeviceManager.ResetSweepData();
        }
        #endregion Private Methods

        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;

        [Import]
        internal Lazy<IUnilyticsLogger> unilyticsLogger;
        private readonly IPacketScannerService _packetScannerService;
        private readonly ISweepDataWindowService _sweepDataWindowService;
        /// <summary>
        /// Read by the scope and channel handlers through its IsLive value, separately from the
        /// IsLive flag on _scanningStateModel.
        /// </summary>
        internal DataSourceInfo dataSourceInfo;
        /// <summary>
        /// The last band applied to the sweep device, used by ChangeDeviceBand to skip repeated
        /// requests. RestartPacketCaptureSource also sets it directly to All.
        /// </summary>
        private ChannelBand _currentChannelBand;
        private readonly IPcapReaderService _pcapReaderService;
        private readonly IWsxDataModel _wsxDataModel;
        private readonly ISweepDeviceManager _sweepDeviceManager;
        private IAuthService _authService;

        #endregion Fields
    }
}
