using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using TonicSweepDataProcessor = RalnoVan.Inssider.Services.TonicSweepDataProcessor;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Local.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The names the details views (network, radio and client details) read the Wi-Fi model and
    /// services by, over what they hold. The model keeps no frame-type statistics, airtime or
    /// rates per client and no neighbour reports per BSSID, so those read as none.
    /// </summary>
    internal static class DetailsNames
    {
        extension(ScanningStateModel model)
        {
            public IEssidDetails EssidDetails => model.ItsSelectedEssid;
            public bool ItsIsScanning => model.ItsIsLiveDataFlag;

            /// <summary>A capture file being viewed is read by the pcap scanner; live data by the scanner.</summary>
            public ScannerTypes CurrentScannerType => model.IsViewingCapture ? ScannerTypes.Pcap : model.ItsIsLiveDataFlag ? ScannerTypes.Scanner : ScannerTypes.Unknown;
            public bool ItsIsPlayingWsx => model.ItsPlayingWsxFileFlag;
            public bool ItsLiveMode => model.ItsIsLiveDataFlag;
            public bool IsPresent() => model.ItsHasAirtimeFlag;
            public ScanningState GetScanningState() => model.ItsScanningState;
            public bool GetIsRunning() => model.ItsIsLiveDataFlag;
            public IEssidDetails CoverageEssidDetails => model.ItsThresholdEssidDetails;
            public IEssidDetails SelectedEssidDetails => model.ItsSelectedEssid;
            public IBssidDetails SelectedBssidDetails => model.ItsSelectedBssid;
            public IClientDetails SelectedClientDetails => model.ItsSelectedClient;
            public TonicCaptureType ItsCaptureMode => model.ItsCaptureType;
            public int TimeGraphScalingFactor { get => model.ItsTimeGraphScalingFactor; set => model.ItsTimeGraphScalingFactor = value; }
            public int ScalingFactor => model.ItsTimeGraphScalingFactor;
            public TonicCaptureType ScanMode => model.ItsCaptureType;
            public DateTime ItsLastPacketTimestamp => model.ItsScanDateTime;
            public IClientDetails ItsSelectedNetwork => model.ItsSelectedClient;
            public bool AnalysisDetailsAvailable => model.ItsHasAirtimeFlag;
            public bool ItsHasAirTimeFlag => model.ItsHasAirtimeFlag;
            public ScanningState ScanningState => model.ItsScanningState;
            public IEssidDetails GetItsMarkedEssidDetails() => model.ItsSelectedEssid;
            public IBssidDetails GetItsMarkedBssidDetails() => model.ItsSelectedBssid;
            public ScanningState GetItsScanningState() => model.ItsScanningState;
        }

        extension(ITimeframeSynchronizer synchronizer)
        {
            /// <summary>The timeframe in seconds.</summary>
            public TimeframeOption ItsTimeFrame => synchronizer.ItsTimeframeOption;
            public int ItsTimeSpanSeconds => (int)synchronizer.ItsTimeframeOption;
            public int ApplicationTimeSpanSeconds => (int)synchronizer.ItsTimeframeOption;
            public int ItsCurrentTimeFrame => (int)synchronizer.ItsTimeframeOption;
        }

        extension(IWsxDataModel wsxDataModel)
        {
            public DateTime ItsFirstReceivedTimestamp => wsxDataModel.GetSweepStartTime();
            public DateTime ItsLastReceivedTimestamp => wsxDataModel.GetSweepEndTime();
        }

        extension(IPcapReaderService reader)
        {
            public DateTime FirstPacketTimestamp => reader.ItsPacketStartTime;
            public DateTime LastPacketTimestamp => reader.ItsPacketEndTime;
        }

        extension(TimeGraphStateModel state)
        {
            public TimeGraphsType ItsTimeGraphsType { get => state.ItsTimeGraphType; set => state.ItsTimeGraphType = value; }
            public bool ItsIsSelected { get => state.ItsSelectedFlag; set => state.ItsSelectedFlag = value; }
        }

        extension(TonicViewState viewState)
        {
            /// <summary>
            /// The time graphs a view shows until the user picks others (weak guess from the
            /// graph names: counts, airtime and retries on the lists; signal, rates and retries
            /// of the one network, access point or client on the details views).
            /// </summary>
            public List<TimeGraphsType> GetDefaultTimeGraphs()
            {
                switch (viewState)
                {
                    case TonicViewState.EssidView:
                        return new List<TimeGraphsType> { TimeGraphsType.NetworkSignalStrength, TimeGraphsType.AirtimeUsage, TimeGraphsType.Retries };
                    case TonicViewState.BssidView:
                        return new List<TimeGraphsType> { TimeGraphsType.APSignalStrength, TimeGraphsType.APTxDataRate, TimeGraphsType.APTxMCS, TimeGraphsType.Retries };
                    case TonicViewState.ClientDeviceView:
                        return new List<TimeGraphsType> { TimeGraphsType.ClientSignalStrength, TimeGraphsType.ClientTxDataRate, TimeGraphsType.ClientTxMCS, TimeGraphsType.ClientTxRetries };
                    default:
                        return new List<TimeGraphsType> { TimeGraphsType.ClientCountTimeGraph, TimeGraphsType.AirtimeUsage, TimeGraphsType.Retries };
                }
            }
        }

        // The time graphs' values per time step; the model measures signal and airtime, not the
        // spectrum's amplitude, capacity, duty cycle or dwell time, so those read as none.
        extension(DeviceTimeSegment segment)
        {
            public DateTime TimeStamp => segment.ItsTimestamp;
            public DateTime ItsLastUpdated => segment.ItsTimestamp;
            public double? ItsAmplitude => segment.ItsMaxRssi;
            public double? ItsSignalUtilizationAverage => segment.ItsAirTimePercentage;
            public double? ItsNetworkSignalUtilizationAverage => segment.ItsAirTimePercentage;
            public double? ItsChannelCapacity => null;
            public double? ItsBandwith80Plus => null;
            public double? ItsUtilization24Average => null;
            public double ItsTrafficLoadAverage => 0d;
            public double? ItsBandwithLegacy => null;
            public double? ItsDutyCycle => null;
            public double ItsVisibleDwellTime => 0d;
        }

        extension(WiFiStatsTimeSegment segment)
        {
            public DateTime ItsLastUpdated => segment.UpdateDateTime;
            public double? ItsCurrentNetworkTime => null;
            public double? ItsSignalUtilization => segment.ItsAirTimePercentage;
            public double ItsVisibleDwellTime => 0d;
        }

        extension(ScanCycleCompletedEventArgs args)
        {
            public IDictionary<int, ChannelDetails> ChannelDetails => args.UpdatedChannels;
        }

        extension(IGlobalWiFiStatsService service)
        {
            public List<WiFiStatsTimeSegment> GetTimeSegments() => service.GetAllWiFiStatsTimeSegments();
        }

        extension(ITrimService trimService)
        {
            public void SetDelegate(TrimService.TrimDataDelegate trimDataDelegate) => trimService.HookDelegate(trimDataDelegate);
        }

        extension(AdapterInfo adapter)
        {
            /// <summary>The adapter's number: the one the capture handler gave it, its key in the handler's channel list.</summary>
            public int Index => RalnoVan.Capture.Backend.CaptureBackendNames.get_Id(adapter);
        }

        extension(PacketMetaData packet)
        {
            /// <summary>The frame goes to the distribution system (ToDS set): sent by a client.</summary>
            public bool IsTransmit() => packet.Payload != null && packet.Payload.Length > 1 && (packet.Payload[1] & 0x01) != 0;

            /// <summary>The frame as heard, from its frame control field on.</summary>
            public byte[] GetPhysicalLayerSize() => packet.Payload ?? new byte[0];
        }

        extension(FrameworkElement element)
        {
            /// <summary>A picture of the element on the clipboard.</summary>
            public void CopyToClipboard() => Utils.CopyToClipboard(element);
        }

        extension(IEventAggregator eventAggregator)
        {
            /// <summary>A sweep data processor for the band (2, 5 or 6 GHz) over the aggregator's sweeps.</summary>
            public TonicSweepDataProcessor TonicSweepDataProcessor(uint channelBand) => new TonicSweepDataProcessor(eventAggregator, channelBand);
        }

        extension(object value)
        {
            public string ToSafeString() => value?.ToString();
        }

        extension(ViewTypeSelectedEventArgs args)
        {
            /// <summary>No publisher marks a selection as the start-up one.</summary>
            public bool ItsIsInitialSelectionFlag => false;

            /// <summary>A drill-down to a client's details.</summary>
            public bool IsClientView => args.ItsViewChangeSkippedFlag;

            public ViewType ItsChosenView => args.ItsViewType;
            public ViewType View => args.ItsViewType;
            public bool IsSelected => !args.ItsViewChangeSkippedFlag;
            public bool ItsIsTongueInstruction => args.ItsViewChangeSkippedFlag;
        }

        extension(IThresholdDataService thresholds)
        {
            public int PrimarySignalThreshold => thresholds.ItsPrimarySignalThreshold;
            public int GetCurrentPrimaryThreshold() => thresholds.ItsPrimarySignalThreshold;
            public int GetCoverageRetryThresholdForColorFade() => thresholds.ItsRetryThreshold;
            public int Threshold() => thresholds.ItsPrimarySignalThreshold;
        }

        extension(IAdministratorService administrator)
        {
            public bool IsAdministrator() => administrator.IsRunningAsAdministrator();
        }

        extension(ILaunchEyePaService launcher)
        {
            public bool IsInstalled => launcher.EyePaIsInstalled;
            public bool IsEyePaFoundOnPath => launcher.EyePaIsInstalled;
        }

        extension(ILaunchWiresharkService launcher)
        {
            public bool IsWiresharkFoundOnPath => launcher.WiresharkIsInstalled;
        }

        extension(ILaunchOmnipeekService launcher)
        {
            public bool IsOmnipeekFoundOnPath => launcher.OmnipeekIsInstalled;
        }

        extension(ITonicViewStateWiFiEventsProvider provider)
        {
            public bool IsWiFiEventVisibleInTonicViewState(BaseWiFiEventMetaData wiFiEvent, TonicViewState view) => provider.IsWiFiEventValidOnView(wiFiEvent, view);
        }

        extension(ActiveSweepDeviceStateSynchronizer synchronizer)
        {
            public bool HasActiveSweepDevice => synchronizer.ItsSweepDeviceActiveFlag;
        }

        extension(ScanCycleCompletedEventArgs args)
        {
            /// <summary>The channels the cycle updated, by channel number.</summary>
            public IDictionary<int, ChannelDetails> ItsChannelLut => args.UpdatedChannels ?? new Dictionary<int, ChannelDetails>();

            /// <summary>The channel the cycle scanned (the first it updated), 0 when none.</summary>
            public int CurrentSpectrum => args.UpdatedChannels == null ? 0 : args.UpdatedChannels.Keys.FirstOrDefault();
        }

        extension(Channel)
        {
            public static List<Channel> GetChannelsForBand(ChannelBand band, bool allChannels) => Channel.GetChannels(band, allChannels);
            public static Channel GetCorrespondingChannel(uint channelNumber, ChannelBand band) => Channel.GetChannel(channelNumber, band);
        }

        extension(Dictionary<Channel, ChannelAirtimeBoxPlotDataInfo> map)
        {
            public void AddOrUpdate(Channel channel, ChannelAirtimeBoxPlotDataInfo info) => map[channel] = info;
        }

        extension(CaptureSelectorTimeRangeChangedEventArgs args)
        {
            public DateTime StartDateTime => args.ItsStartTime;
            public DateTime EndDateTime => args.ItsEndTime;
        }

        extension(ICaptureHandler handler)
        {
            public List<ICaptureDevice> CaptureDevices => handler.ItsCaptureDevices?.Values.ToList();
            public IReadOnlyDictionary<int, ICaptureDevice> CaptureChannelList => handler.ItsCaptureDevices;
        }

        extension(ICaptureDevice device)
        {
            public AdapterInfo AdapterInfo => device.ItsAdapterInfo;
        }

        extension(AdapterInfoList list)
        {
            public ScannerTypes Scanner => list.ItsAdapterType;
            public List<AdapterInfo> AdapterInfos => list.ItsAdapters;
            public List<AdapterInfo> Adapters => list.ItsAdapters;
        }

        extension(ObservableCollection<AdapterInfo> adapters)
        {
            public void AddRange(IEnumerable<AdapterInfo> items)
            {
                foreach (AdapterInfo item in items)
                {
                    adapters.Add(item);
                }
            }
        }

        extension(IDictionary<int, ChannelDetails> channels)
        {
            public bool ItsTryGetChannel(int key, out ChannelDetails channel) => channels.TryGetValue(key, out channel);
        }

        extension(IDictionary<uint, FrameTypeStats> frameTypes)
        {
            public IDictionary<uint, FrameTypeStats> ItsFrameTypes => frameTypes;
        }

        extension(Channel channel)
        {
            public double ItsChannelValue => channel.ChannelNumber;
            /// <summary>The channel's number (0 for none), as the packet analyzer is tuned.</summary>
            public uint GetChannelSpectrum() => channel?.ChannelNumber ?? 0;
        }

        extension(ChannelInfo info)
        {
            public int ItsCenterFrequencyKHz => (int)(info.Frequency * 1000);
            public ChannelWidth ItsCenterWidthChannelWidth => info.ItsChannelWidth;
            public ChannelBand PrimaryBand => info.ItsBand;
        }

        extension(ChannelDetails details)
        {
            public int? ItsTotalFramesOnChannel() => details.ItsPacketCountOnChannel;

            /// <summary>The channel's centre frequency (MHz) and width (MHz): the channel a time graph keys it by.</summary>
            public float CenterChannel => details.ItsCenterFreqMhz;
            public float ChannelWidth => details.ItsMaxFreqMhz - details.ItsMinFreqMhz;
            public double Average_RSSI => details.ItsMaxRssi ?? 0;
            public uint Channel => details.ItsChannelNumber;
            public ChannelBand Band => details.ItsBand;
            public ChannelBand ChannelBand => details.ItsBand;
            public List<ChannelTimeSegment> GetSpectralTimeSegmentsBetween(DateTime startTime, DateTime endTime) => details.GetChannelTimeSegmentsBetweenTime(startTime, endTime);
        }

        extension(string link)
        {
            public void NavigateToUri(string medium) => NavigationHandler.Navigate(link, medium);
        }

        extension(WlanEncryptionTypes security)
        {
            public string ToItsDisplayString() => security.ToString();
        }

        extension(PhyTypeInfo phyTypes)
        {
            public string ItsModeDescription() => phyTypes.ToString();
        }

        extension(IWiFiCollectionsService collections)
        {
            public IDictionary<string, IEssidDetails> ItsAllEssids => collections.ItsEssidCollection;
            public IDictionary<ulong, IBssidDetails> ItsAllBssids => collections.ItsBssidCollection;
            public IDictionary<ulong, IClientDetails> ItsAllClients => collections.ItsClientCollection;
            public IDictionary<ulong, IBssidDetails> ItsBssidDictionary => collections.ItsBssidCollection;
            public ICollection<string> ItsEssidList => collections.ItsEssidCollection.Keys;
            public ICollection<ChannelDetails> ChannelDetailsCollection => collections.ItsChannelDetailsCollection.Values;
            public ICollection<IClientDetails> AllClients => collections.ItsClientCollection.Values;
            public IDictionary<Channel, ChannelDetails> GetChannelList() => collections.ItsChannelDetailsCollection;
            public IDictionary<ulong, IClientDetails> ClientDetailsDictionary => collections.ItsClientCollection;
            public IDictionary<ulong, IBssidDetails> BssidDetailsDictionary => collections.ItsBssidCollection;
            public IEnumerable<string> ClientNames => collections.ItsClientCollection.Values.Select(client => client.ItsName);
            public void InitFirstPacketLastPacketReceiveTimeStamps(DateTime startTime, DateTime endTime) => collections.UpdateWiFiCollectionOnTimeRangeChanged(startTime, endTime);
            public ICollection<string> Essids => collections.ItsEssidCollection.Keys;
            public ICollection<ulong> Bssids => collections.ItsBssidCollection.Keys;
            public ICollection<ulong> Clients => collections.ItsClientCollection.Keys;

            /// <summary>The channels seen, by centre frequency in kHz.</summary>
            public IDictionary<int, ChannelDetails> ItsFrequencyToChannelLut =>
                collections.ItsChannelDetailsCollection.Values
                    .GroupBy(details => (int)(details.ItsCenterFreqMhz * 1000))
                    .ToDictionary(group => group.Key, group => group.First());
        }

        extension(IEssidDetails essid)
        {
            public string ItsEssid => essid.ItsSsid;
            public string Essid => essid.ItsSsid;
            public string ItsCondensedEssidName => essid.ItsSsid;
            public List<DeviceTimeSegment> GetTimeSegments() => (essid as EssidDetails)?.GetAllTimeSegments() ?? new List<DeviceTimeSegment>();
            public IDictionary<ulong, IClientDetails> ClientDetailsDictionary => essid.ItsClientCollection;
            public string MakeKey() => essid.ItsSsid;

            /// <summary>The network's BSSIDs by address.</summary>
            public IList<IBssidDetails> ItsSortedBssidList => essid.ItsBssidCollection.Values.OrderBy(bssid => bssid.ItsUint64BssidValue).ToList();
        }

        extension(IBssidDetails bssid)
        {
            public ulong ItsUint64BssidValue => bssid.ItsMacAddress.ItsUlongValue;
            public string ItsDisplayMac => bssid.ItsMacAddress?.ToString();
            public int? GetCurrentRssi() => bssid.ItsRssi;

            /// <summary>The model keeps its time steps per network, not per BSSID.</summary>
            public List<DeviceTimeSegment> GetTimeSegments() => new List<DeviceTimeSegment>();
            public ChannelInfo OverrideChannel => bssid.ItsChannelInfo;
            public IEssidDetails EssidDetails => bssid.ItsEssidDetails;
            public ulong MakeKey() => bssid.ItsMacAddress.ItsUlongValue;
            public string ItsBssidString => bssid.ItsMacAddress?.ToString();
            public IEnumerable<ReducedNeighborInfo> ItsNeighborInfoList => Enumerable.Empty<ReducedNeighborInfo>();
            public int? ItsPrimarySignalStrength => bssid.ItsRssi;
            public ChannelWidth ItsChannelWidth => bssid.ItsChannelInfo?.ItsChannelWidth ?? ChannelWidth.Invalid;
            public string ItsPrettySecurityString => bssid.ItsSecurityType.ToString();
            public PhyTypeInfo ItsCurrentMode => bssid.ItsPhyType;
            public string ItsBasicRatesDescription => string.Join(", ", bssid.ItsBasicRateSet ?? new List<double>());
            public IEnumerable<double> ItsSupportedRates => (bssid.ItsBasicRateSet ?? new List<double>()).Concat(new[] { bssid.ItsMaxDataRate });
            public double ItsUtilization => bssid.ItsChannelUtilization ?? 0d;
            public double ItsAirTimeUtilization() => bssid.ItsChannelUtilization ?? 0d;
            public ChannelInfo AsItsIChannelInfo() => bssid.ItsChannelInfo ?? new ChannelInfo();
            public IApRadioDetails ItsParentRadioGroup => bssid.ParentRadio;
            public IDictionary<ulong, IClientDetails> ItsClientDetails() => bssid.ItsClientCollection;

            /// <summary>The access point's own traffic, charted beside its clients.</summary>
            public IClientDetails ItsApClientDetails() => new ClientDetails(bssid.ItsMacAddress, bssid.ItsVendor);
            public string Model() => bssid.ApMakeModel;
            public void Model(string model) => bssid.ApMakeModel = model;
            public string Nickname() => bssid.ItsAlias;
            public void SetItsUserDefinedName(string name) => bssid.ItsAlias = name;
            public string Ssid => bssid.ItsSsid;
            public WlanEncryptionTypes Security() => bssid.ItsSecurityType;
            public int ClientsCount() => bssid.ItsClientCount;
        }

        extension(IApRadioDetails radio)
        {
            public IDictionary<ulong, IBssidDetails> ItsBssids => radio.ItsBssidCollection;
            public void SetItsUserDefinedName(string name) => radio.UpdateAlias(name);
        }

        extension(IClientDetails client)
        {
            public ulong MakeKey() => client.ItsMacAddress.ItsUlongValue;
            public ulong GetKey() => client.ItsMacAddress.GetShifted();
            public IMacAddress ConnectedBssUuid => client.ItsBssidDetails?.ItsMacAddress;
            public IClientDetails AllStats => client;
            public string GetDisplayName() => client.GetClientAliasOrDefault();
            public string GetDisplayModel() => client.GetClientModelOrDefault();
            public void ItsSetAlias(string alias) => client.Alias = alias;
            public void ItsSetModel(string model) => client.DeviceMakeModel = model;

            /// <summary>The model keeps no version element of the client: unknown.</summary>
            public uint? GetVersionElementId() => null;
            public bool IsBssTransitionSupportedFlag => client.SupportsBssTransition();
            public DeviceCategories DeviceCategory => client.ItsDeviceCategory;
            public IBssidDetails AssociatedAccessPoint => client.ItsBssidDetails;
            public DateTime DateLastSeen => client.ItsLastSeenDateTime;
            public DateTime DateFirstSeen => client.ItsFirstSeenDateTime;
            public IBssidDetails ItsBssid => client.ItsBssidDetails;
            public IBssidDetails ParentBssid => client.ItsBssidDetails;
            public IBssidDetails AssociatedBssidDetails => client.ItsBssidDetails;
            public List<DeviceTimeSegment> GetTimeSegments() => new List<DeviceTimeSegment>();
            public string ItsDisplayMac => client.ItsMacAddress?.ToString();
            public ulong Database => client.ItsMacAddress.ItsUlongValue;
            public int PacketCount => client.ItsPacketCount;
            public string ClientName => client.ItsName;

            /// <summary>The channel of the BSSID the client is associated with, null when none.</summary>
            public ChannelInfo ConnectionDetails => client.ItsBssidDetails?.ItsChannelInfo;

            /// <summary>The model counts no retries per client.</summary>
            public double? RetryRate => null;
            public string Name() => client.ItsName;
            public Channel LastSeenChannel() => client.ItsConnectedChannel;
            public string GetClientAliasOrDefault() => string.IsNullOrEmpty(client.Alias) ? client.ItsName : client.Alias;
            public string GetClientModelOrDefault() => string.IsNullOrEmpty(client.DeviceMakeModel) ? client.ItsVendor : client.DeviceMakeModel;
            public void UpdateAlias(string alias) => client.Alias = alias;
            public void UpdateModel(string model) => client.DeviceMakeModel = model;

            /// <summary>What the client files keep of the client: its names and make.</summary>
            public ClientMetaData GetMetaData() => new ClientMetaData(client.ItsMacAddress)
            {
                Alias = client.Alias,
                BroadcastName = client.Ssid,
                DeviceMake = client.DeviceMakeModel
            };

            public IDictionary<uint, FrameTypeStats> FrameTypeStatsUnsafe => new Dictionary<uint, FrameTypeStats>();
            public Dictionary<uint, FrameTypeStats> AllFrameStats => new Dictionary<uint, FrameTypeStats>();
            public IDictionary<uint, FrameTypeStats> ItsFrameTypeData() => new Dictionary<uint, FrameTypeStats>();
            public double ItsAirTimeUtilization() => 0d;
            public double ItsActualDataRate() => 0d;
            public uint? ItsMcs() => null;
            public uint? ItsSpatialStreams() => null;
            public ChannelWidth ItsChannelWidth() => client.ItsBssidDetails?.ItsChannelInfo?.ItsChannelWidth ?? ChannelWidth.Invalid;
        }

        extension(IPcapWriterService writer)
        {
            public string DirectoryPath => writer.ItsPacketCaptureFolder;

            /// <summary>Writes the packets to a capture file of their own at the path.</summary>
            public void AddPacketsToPcap(PacketMetaData[] packets, string path, bool append, bool announce) => writer.WritePacketCaptureFile(packets, path);
        }

        extension(string text)
        {
            public bool HasValue() => !string.IsNullOrEmpty(text);
        }

        extension(ClientMetaData)
        {
            public static ClientMetaData ItsGetMetaDataForClient(ulong key) => ClientDetailsHelper.CreateClientMetaData(key);
        }

        extension(ClientMetaData metaData)
        {
            public void ItsSetAlias(string alias) => metaData.Alias = alias;
            public void ItsSetModel(string model) => metaData.DeviceMake = model;

            public ClientMetaData WithClientAlias(string alias)
            {
                ClientMetaData copy = metaData.Copy();
                copy.Alias = alias;
                return copy;
            }

            public ClientMetaData WithClientModel(string model)
            {
                ClientMetaData copy = metaData.Copy();
                copy.DeviceMake = model;
                return copy;
            }

            private ClientMetaData Copy() => new ClientMetaData(metaData.MacAddress)
            {
                Alias = metaData.Alias,
                BroadcastName = metaData.BroadcastName,
                DeviceMake = metaData.DeviceMake,
                DeviceType = metaData.DeviceType,
                DeviceOsType = metaData.DeviceOsType,
                DeviceOsVersion = metaData.DeviceOsVersion
            };
        }
    }
}
