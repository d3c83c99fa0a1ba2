/*
 * Reads capture buffers from a Realtek driver handle on a dedicated thread, walks the
 * variable-length records in each buffer, turns each accepted record into a PacketMetaData and
 * hands it to the _processPackets callback. DoCapture drives the whole path: it adopts a pending
 * CaptureConfiguration under a lock and picks one channel per adapter. It then starts a background
 * publishing task for the channels in use and parses buffers until the configured duration ends,
 * repeating until cancellation. The private structs mirror the fixed binary layouts the parser
 * copies out of each buffer with FromBytes, so their field order and sizes must match the record
 * layout parsed in DoCapture.
 */
namespace RalnoVan.Capture.Backend.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Interfaces;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using Models;
using WiFi.Core.Helpers;
using WiFi.Core.Interfaces;
using WiFi.Core.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using System.ComponentModel.Composition;

[Export(typeof(ICaptureHandler))]
[Export(typeof(RealtekCaptureService))]
public partial class RealtekCaptureService : ICaptureHandler, IDisposable
{
    private IEventAggregator _eventAggregator;
    private IAdministratorService _administratorService;
    private IAdapterRankProviderService _adapterRankProviderService;
    /// <summary>
    /// Resolved through MEF import; DoCapture reads it through Value inside its exception handlers,
    /// so it must be composed before the capture thread can be interrupted or aborted.
    /// </summary>
    [Import]
    internal Lazy<IUnilyticsLogger> UnilyticsLogger;
    private bool _isDisposed;
    /// <summary>
    /// Keyed by AdapterId; DoCapture updates LatestHopDateTime only for keys already present and
    /// never adds entries.
    /// </summary>
    private Dictionary<int, AdapterCaptureStatus> _adapterCaptureStatuses;
    /// <summary>
    /// Indexed by an adapter's position in the configuration enumeration, the same number DoCapture
    /// uses as CaptureAdapterId.
    /// </summary>
    private List<AdapterInfo> _adapterInfo;
    public List<uint> ItsSupportedChannelsList { get; private set; }
    public int ItsAdapterCount { get; }
    public CaptureConfiguration ItsCaptureConfiguration { get; }
    public bool ItsInitializedFlag { get; private set; }
    /// <summary>
    /// Passed to GetPackets on every pass of the duration loop.
    /// </summary>
    private readonly RealtekDriverHandle _handle;
    private readonly object _eventPublishingLocker;

    /// <summary>
    /// Recreated at the start of each DoCapture run; both capture loops also treat a null source as
    /// a stop request.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    private readonly object _lockerObject;
    /// <summary>
    /// While this is zero every parsed record goes through SetSgiSupported, and its value is added
    /// to PresentFlags to form each packet's macTimestamp.
    /// </summary>
    private uint _bytesInCurrentBuffer;
    /// <summary>
    /// Receives each accepted packet; when null, packets are parsed and then dropped because of the
    /// null-conditional call.
    /// </summary>
    private ProcessPacket _processPackets;
    private Thread _captureThread;
    private CaptureConfiguration _currentCaptureConfiguration;
    /// <summary>
    /// A non-null value is moved into _currentCaptureConfiguration at the top of the next outer
    /// pass, so a new configuration takes effect only after the current duration window ends.
    /// </summary>
    private CaptureConfiguration _pendingCaptureConfiguration;
    private readonly object _pendingConfigurationLocker;
    /// <summary>
    /// Per-channel counter: reset to zero when a channel is chosen and incremented per packet;
    /// every channel an adapter can return must be a key, because the hop loop reads it with the
    /// indexer.
    /// </summary>
    private Dictionary<uint, int> _preExistingChannelDictionary;
    private bool _bufferCleared;
    private SubscriptionToken _onAdaptersChangedSubscription;
    private Thread _deregisteredWatchdogThread;
    private IAuthService _authService;
    private List<uint> _channelList;
    private bool _isCaptureRunning;

    /// <summary>
    /// This enum represents the possible notification sources specified in the radiotap header.
    /// This header is a standard header defined by the open source project of the same name.
    /// <a href="http://www.radiotap.org">radiotap Header</a>
    /// </summary>
    [Flags]
    private enum RadiotapNotificationSource
    {
        TsfloAvailable = 1,
        TsfhiAvailable = 2,
        FlagsAvailable = 4,
        RateAvailable = 8,
        ChannelAvailable = 16
    }

    /// <summary>
    /// This enum represents the possible notification sources as specified in the radiotap field "Flags".
    /// This header is a standard header defined by the open source project of the same name.
    /// <a href="http://www.radiotap.org">radiotap Header</a>
    /// </summary>
    [Flags]
    private enum FlagsNotifications
    {
        BadFcsPresent = 64,
        Fragmented = 128
    }

    /// <summary>
    /// When this bit is set in RxInfoFlags, a RadiotapHeadersIndependentData block follows
    /// RxInfoFields and supplies data rate, channel, width and SGI.
    /// </summary>
    [Flags]
    private enum RxInfoFlagsNotifications
    {
        TsftsLoweredTimeFormat = 1
    }

    /// <summary>
    /// PresentFlags feeds macTimestamp and PresentFlagsExt is passed straight to PacketMetaData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct RadiotapHeaderData
    {
        internal uint PresentFlags;
        internal uint PresentFlagsExt;
    }

    /// <summary>
    /// Size pads the 18 bytes of fields to 20; MplenMincapLen gives the step to the next record and
    /// WholeLength the record length used to size the frame.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    private struct RadiotapHeaderOuter
    {
        internal RadiotapHeaderData Header;
        internal int WholeLength;
        internal int MplenMincapLen;
        internal short Padding;
    }

    /// <summary>
    /// DoCapture uses only its size, as the minimum WholeLength a record needs to be parsed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    private struct RadiotapHeaderInner
    {
        internal short Rtlen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        private short[] _pad;
        internal byte Rate;
        internal byte Tsft;
        internal byte Flags;
        internal byte AntennaSignal;
        internal byte AntennaNoise;
        private byte DataRetries;
        internal byte Channel;
        internal byte ChannelFlags;
    }

    /// <summary>
    /// Copied from the bytes right after the outer header; RadioTapLength is the distance from its
    /// start to the frame bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    internal struct RxInfoFields
    {
        /// <summary>
        /// Radiotap Length
        /// </summary>
        internal ushort RadioTapLength;
        /// <summary>
        /// Radiotap Capabilities
        /// </summary>
        internal ushort RadioTapCapabilities;
        /// <summary>
        /// 802.11 Length
        /// </summary>
        internal ushort QmtLength;
        /// <summary>
        /// unknown
        /// </summary>
        internal ushort FragAndDuration;
        /// <summary>
        /// Antenna Signal
        /// </summary>
        internal byte AntennaSignal;
        /// <summary>
        /// Noise
        /// </summary>
        internal byte Noise;
        /// <summary>
        /// unknown
        /// </summary>
        internal byte Adapter;
        private byte _reserved;
        /// <summary>
        /// uTSFT
        /// </summary>
        internal uint Tsftlto;
        /// <summary>
        /// Bit flags indicating which and how fields were populated.
        /// </summary>
        internal uint RxInfoFlags;
    }

    /// <summary>
    /// Four-byte block read right after RxInfoFields, only when the lowered-time-format flag is
    /// set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    private struct RadiotapHeadersIndependentData
    {
        internal byte MsChannel;
        internal byte MhzChannel;
        internal byte ChannelWidth;
        internal byte SgiAdvertised;
    }

    /// <summary>
    /// Thread to continuously grab packets and process them.
    /// </summary>
    private void DoCapture()
    {
        _cancellationTokenSource = new CancellationTokenSource();
        ResetChannelCountDictionary();

        // Stays false until the first packet is delivered; until then every outer pass calls
        // OnAdaptersChanged.
        var published = false;
        try
        {
            while (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                // Checked without the lock so most passes avoid locking; the swap itself happens
                // under _pendingConfigurationLocker.
                if (_pendingCaptureConfiguration != null)
                {
                    lock (_pendingConfigurationLocker)
                    {
                        _currentCaptureConfiguration = _pendingCaptureConfiguration;
                        _pendingCaptureConfiguration = null;
                    }
                }
                // With no configuration yet the thread polls every 200 ms instead of spinning.
                if (_currentCaptureConfiguration == null)
                {
                    Thread.Sleep(200);
                    continue;
                }
                var channelsInUse = new List<uint>();
                var channelAdapterInfos = new List<ChannelAdapterInfo>();
                // Populate currentChannelScanInfo
                var currentChannelCount = 0;
                // currentChannelCount is the adapter's position in this enumeration and becomes
                // its CaptureAdapterId and _adapterInfo index.
                foreach (var adapterConfig in CaptureConfigurationHelper.GetAdapterCaptureConfigurations(_currentCaptureConfiguration))
                {
                    if (adapterConfig.AnyChannel())
                    {
                        var nextChannel = adapterConfig.NextChannelForAdapter();
                        var channelAttempts = 0;
                        // Redraws while the drawn channel's counter is below 3, only for adapters
                        // with more than 3 channels whose count is not a multiple of 5. Example:
                        // with 7 channels at most 6 redraws happen, so 7 draws in all; with 10 or
                        // 3 channels the first draw is kept.
                        while (adapterConfig.ChannelCount() > 3 &&
                               (adapterConfig.ChannelCount() % 5) != 0 &&
                               _preExistingChannelDictionary[nextChannel] < 3 &&
                               ++channelAttempts < adapterConfig.ChannelCount())
                        {
                            nextChannel = adapterConfig.NextChannelForAdapter();
                        }
                        // Only channels SupportsChannel accepts get a ChannelAdapterInfo; channels
                        // 1 to 14 are tagged 2.4 GHz and higher numbers 5 GHz.
                        if (SupportsChannel(currentChannelCount, nextChannel))
                        {
                            var adapterChannelInfo = new ChannelAdapterInfo { Channel = nextChannel, Band = nextChannel <= 14 ? ChannelBand.Band24GHz : ChannelBand.Band5GHz, CaptureAdapterId = currentChannelCount };
                            channelAdapterInfos.Add(adapterChannelInfo);
                        }
                        // Keep track of channels going to be used so random prefers a channel not
                        // being used yet.
                        channelsInUse.Add(nextChannel);
                        // Resetting the counter makes later hop loops skip this channel until it
                        // has recorded at least 3 packets.
                        _preExistingChannelDictionary[nextChannel] = 0;
                    }
                    else
                    {
                        // An adapter with no channel in this pass shows no current channel.
                        _adapterInfo[currentChannelCount].CurrentChannel = null;
                    }
                    currentChannelCount += 1;
                }
                if (!published)
                {
                    OnAdaptersChanged();
                }
                var startTime = DateTime.UtcNow;
                // The window is measured in UTC wall time, and ChannelScanInfo records it with the
                // adapter assignments for every packet of this pass.
                var endTime = startTime.AddMilliseconds(_currentCaptureConfiguration.CaptureDurationMilliSec);
                var channelScanInfo = new ChannelScanInfo(channelAdapterInfos, startTime, _currentCaptureConfiguration.CaptureDurationMilliSec, _currentCaptureConfiguration.ThreadWaitTimeMilliSec, _currentCaptureConfiguration.HopIntervalMilliSec);
                // Not awaited, so the publishing task runs beside parsing and its exceptions never
                // reach this thread.
                Task.Run(() => HandleEventPublishingActonInTimespan(channelsInUse));

                while (DateTime.UtcNow <= endTime && _cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
                { // Duration loop
                  // Ask for a new buffer...
                    var currentBuffer = GetPackets(_handle);
                    // An empty buffer waits 5 ms before asking again.
                    if (currentBuffer.Length == 0)
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                    var bufferLocation = 0;
                    var currentBufferLength = currentBuffer.Length;
                    // Each pass consumes one record and needs at least a full outer header left.
                    while (currentBufferLength - bufferLocation >= Marshal.SizeOf(typeof(RadiotapHeaderOuter)))
                    {
                        var rxInfoBuffer = new byte[Marshal.SizeOf(typeof(RadiotapHeaderOuter))];
                        Array.Copy(currentBuffer, bufferLocation, rxInfoBuffer, 0, Marshal.SizeOf(typeof(RadiotapHeaderOuter)));
                        var radiotapHeaderOuter = FromBytes<RadiotapHeaderOuter>(rxInfoBuffer);
                        // Precedence makes this (MplenMincapLen + 3) & ~3, rounding up to a
                        // multiple of four: 61 becomes 64 and 64 stays 64.
                        var recordStep = radiotapHeaderOuter.MplenMincapLen + 3 & ~3;
                        // A zero or negative step would never advance, so the rest of the buffer
                        // is abandoned.
                        if (recordStep <= 0)
                        {
                            break;
                        }
                        // Clamps the step so a corrupt length still moves the cursor past the
                        // buffer end.
                        if (recordStep > currentBufferLength)
                        {
                            recordStep = currentBufferLength;
                        }
                        if (_bytesInCurrentBuffer == 0)
                        {
                            SetSgiSupported(radiotapHeaderOuter);
                        }
                        if (radiotapHeaderOuter.WholeLength < Marshal.SizeOf(typeof(RadiotapHeaderInner))) { bufferLocation += recordStep; continue; }
                        // From here bufferLocation points at the RxInfoFields start, and the frame
                        // and independent-data offsets are taken from it.
                        bufferLocation += Marshal.SizeOf(typeof(RadiotapHeaderOuter));
                        if (currentBufferLength - bufferLocation < Marshal.SizeOf(typeof(RxInfoFields)))
                        {
                            break;
                        }
                        var innerRxInfoBuffer = new byte[Marshal.SizeOf(typeof(RxInfoFields))];
                        Array.Copy(currentBuffer, bufferLocation, innerRxInfoBuffer, 0, Marshal.SizeOf(typeof(RxInfoFields)));
                        var rxInfo = FromBytes<RxInfoFields>(innerRxInfoBuffer);
                        // Frame length is WholeLength minus RadioTapLength, and the frame starts
                        // RadioTapLength bytes after RxInfoFields: WholeLength 120 and
                        // RadioTapLength 36 at offset 20 give an 84-byte frame starting at byte
                        // 56.
                        var length = radiotapHeaderOuter.WholeLength - rxInfo.RadioTapLength;
                        var packetDataNumBytes = bufferLocation + rxInfo.RadioTapLength;
                        // Ensures the first frame byte, read by the next checks, lies inside the
                        // buffer.
                        if (length < 0 || packetDataNumBytes >= currentBufferLength) { bufferLocation += recordStep; continue; }
                        // BAD FCS - Invalid data portion of buffer, incrementing localPacketDataRead hopefully gets us to the next real packet.
                        if ((rxInfo.RadioTapCapabilities & 0x01) != 0 || (currentBuffer[packetDataNumBytes] & 0x03) != 0) { bufferLocation += recordStep; continue; }
                        // Signal is Tsftlto divided by 3, so a value of 90 gives 30.
                        var signal = (float)(rxInfo.Tsftlto / 3d);
                        if (signal <= 0) { bufferLocation += recordStep; continue; } // Ignore 0 signal packets.
                        // Both RSSI values are negated raw bytes: Noise becomes rssi128 and
                        // AntennaSignal rssi160, so a byte of 60 yields -60.
                        var rssi128 = -1 * rxInfo.Noise;
                        var rssi160 = -1 * rxInfo.AntennaSignal;
                        var newDataNumBytes = length;
                        // Records whose PHY type MapPhyType cannot name are dropped.
                        var packetPhyType = MapPhyType(rxInfo);
                        if (packetPhyType == PhyTypes.Unknown)
                        {
                            bufferLocation += recordStep;
                            continue;
                        }
                        var packetChannelBand = MapChannelBand(rxInfo);
                        // When the first frame byte masked with 0x0b equals 0x08, the copy is
                        // capped by CapCombinedByteLength(71, length) unless 88 bytes are present
                        // and frame offset 80 holds 0xdd with a zero 8-byte word; the length check
                        // short-circuits before BitConverter reads. Length itself stays the full
                        // value.
                        if ((currentBuffer[packetDataNumBytes] & 0x0b) == 0x08
                            && (currentBuffer.Length < packetDataNumBytes + 80 + 8
                                || (!(currentBuffer[packetDataNumBytes + 80] == 0xdd && BitConverter.ToInt64(currentBuffer, packetDataNumBytes + 80) == 0)))) { newDataNumBytes = CapCombinedByteLength(71, length); }
                        // Rejects a copy length that would run past the buffer.
                        if (newDataNumBytes < 0 || newDataNumBytes > currentBufferLength - packetDataNumBytes) { bufferLocation += recordStep; continue; }
                        var currentPacketData = new byte[newDataNumBytes];
                        Array.Copy(currentBuffer, packetDataNumBytes, currentPacketData, 0, newDataNumBytes);
                        // uint addition wraps on overflow in the default unchecked context instead
                        // of throwing.
                        var macTimestamp = _bytesInCurrentBuffer + radiotapHeaderOuter.Header.PresentFlags;
                        var currentPacket = new PacketMetaData(currentPacketData, signal, newDataNumBytes, length, rxInfo.FragAndDuration, packetChannelBand, rssi128, rssi160, packetPhyType, macTimestamp, radiotapHeaderOuter.Header.PresentFlagsExt);
                        currentPacket.ChannelScanInfo = channelScanInfo;
                        // Runs before SetChannel below, so it matches the band and channel the
                        // constructor set; the first adapter assigned to that pair wins.
                        var adapterChannelInfo = channelAdapterInfos.FirstOrDefault(c => c != null && c.Band == currentPacket.ChannelBand && c.Channel == currentPacket.Channel);
                        if (adapterChannelInfo != null)
                        {
                            var captureAdapterId = (byte)adapterChannelInfo.CaptureAdapterId;
                            currentPacket.AdapterId(captureAdapterId);
                            // update the hopping time
                            if (captureAdapterId < _adapterInfo.Count)
                            {
                                var adapter = _adapterInfo[captureAdapterId];
                                if (_adapterCaptureStatuses.ContainsKey(adapter.AdapterId))
                                {
                                    // A packet received on the assigned channel counts as the
                                    // adapter's latest hop time.
                                    _adapterCaptureStatuses[adapter.AdapterId].LatestHopDateTime = currentPacket.TimeStamp;
                                }
                            }
                        }
                        if ((rxInfo.RxInfoFlags & (uint)RxInfoFlagsNotifications.TsftsLoweredTimeFormat) != 0)
                        {
                            // If the block after RxInfoFields does not fit in the buffer, the
                            // record is skipped.
                            if (currentBufferLength - bufferLocation - Marshal.SizeOf(typeof(RxInfoFields)) < Marshal.SizeOf(typeof(RadiotapHeadersIndependentData)))
                            {
                                bufferLocation += recordStep;
                                continue;
                            }
                            var independentDataBuffer = new byte[Marshal.SizeOf(typeof(RadiotapHeadersIndependentData))];
                            Array.Copy(currentBuffer, bufferLocation + Marshal.SizeOf(typeof(RxInfoFields)), independentDataBuffer, 0, Marshal.SizeOf(typeof(RadiotapHeadersIndependentData)));
                            var radiotapHeadersIndependentData = FromBytes<RadiotapHeadersIndependentData>(independentDataBuffer);
                            // Data rate is MhzChannel plus one.
                            currentPacket.AddDataRate((ushort)(radiotapHeadersIndependentData.MhzChannel + 1));
                            // Above 160 with capability bit 2 set, the channel becomes MsChannel
                            // mod 8, so 165 gives 5; otherwise MsChannel is used as is.
                            if (radiotapHeadersIndependentData.MsChannel > 160 && (rxInfo.RadioTapCapabilities & 2) > 0)
                            {
                                currentPacket.SetChannel(((ushort)(radiotapHeadersIndependentData.MsChannel % 8)));
                            }
                            else
                            {
                                currentPacket.SetChannel(((ushort)radiotapHeadersIndependentData.MsChannel));
                            }
                            var packetChannel = currentPacket.GetChannel();
                            // A channel outside 0 to 7000 drops the already built packet without
                            // delivering it.
                            if (packetChannel < 0 || packetChannel > 7000)
                            {
                                bufferLocation += recordStep;
                                continue;
                            }
                            // Width values above 3 leave the packet's width unchanged.
                            if (radiotapHeadersIndependentData.ChannelWidth <= 3)
                            {
                                currentPacket.SetChannelWidth((ChannelWidth)radiotapHeadersIndependentData.ChannelWidth);
                            }
                            currentPacket.SetSgi(radiotapHeadersIndependentData.SgiAdvertised == 1);
                        }
                        // Counts are keyed by FragAndDuration; values that are not existing keys
                        // are ignored.
                        if (_preExistingChannelDictionary.TryGetValue(rxInfo.FragAndDuration, out var channelPacketCount))
                        {
                            _preExistingChannelDictionary[rxInfo.FragAndDuration] = channelPacketCount + 1;
                        }

                        // Marks that a packet has been delivered, which stops the
                        // OnAdaptersChanged calls on later passes.
                        published = true;
                        _processPackets?.Invoke(currentPacket);
                        bufferLocation += recordStep;
                    }
                } // Duration loop
            } // cancelled loop
        }
        catch (ThreadInterruptedException tie)
        {
            // Interrupt and abort end the thread after logging; any other exception propagates out
            // of DoCapture.
            UnilyticsLogger.Value.Oops("Realtek Capture Thread Interrupted: {0}", tie);
        }
        catch (ThreadAbortException tae)
        {
            UnilyticsLogger.Value.Oops("Realtek Capture Thread Aborted: {0}", tae);
        }
    }
}
