/*
 * Decodes the per-packet capture header at the front of each record in a pcap file into
 * PacketMetaData, reading through the shared _itsStreamReader. Both decoders expect the reader at
 * the start of a record's header, and posOffset is the record's byte count from that point.
 * readCachePacket tests several fixed header layouts against one block of bytes, while
 * readMesh80211sCachePacket walks a radiotap header field by field in present-bit order. When a
 * record can't be decoded, each decoder seeks to its start plus posOffset and returns null, so the
 * next read still begins at the following record. The class is exported through MEF as
 * IPcapReaderService and also keeps file-level state: a packet cache, an adapter list, the first
 * and last packet times and a reading thread.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Utility;
using RalnoVan.Capture.Backend.Services;

namespace RalnoVan.Capture.Pcap.Services
{
    [Export(typeof(IPcapReaderService))]
    public partial class PcapReaderService : IPcapReaderService, IDisposable
    {
        #region Imports
        /// <summary>
        /// Field import that MEF fills in after construction; the Lazy wrapper means the logger is
        /// created only when Value is first read.
        /// </summary>
        [Import]
        internal Lazy<RalnoVan.UnilyticsLogger.Interfaces.IUnilyticsLogger> unilyticsLogger;
        #endregion Imports

        #region Fields
        private readonly TimeSpan _ItsEventUpDownConsistency_Ts;

        /// <summary>
        /// These dependencies are readonly, so they can only be set in a constructor or initializer
        /// and stay fixed for the service's lifetime.
        /// </summary>
        private readonly IEventAggregator _ItsEventAggregator;
        private readonly IAdapterRankProviderService _ItsAdapterRanksProvider;

        private readonly IAuthService _itsTonicAuthService;
        private string _itsFilename;
        /// <summary>
        /// Exposed through the read-only ItsInitializedFlag property, so only this class can change
        /// it.
        /// </summary>
        private bool _ItsInitializedFlag;

        /// <summary>
        /// Backing value for ItsPacketStartTime.
        /// </summary>
        private DateTime _ItsFirstPacketTime;

        /// <summary>
        /// Backing value for ItsPacketEndTime.
        /// </summary>
        private DateTime _ItsLastPacketTime;

        private readonly PacketMetaDataProcessor _ItsMetaDataProcessor;

        /// <summary>
        /// Cache of PacketEntry records keyed by a uint; each entry keeps a record's file position
        /// and captured length.
        /// </summary>
        private Dictionary<uint, PacketEntry> _itsPacketCache;
        private List<AdapterInfo> _itsAdapterList;
        private bool _itsReadingFlag;
        private Thread _itsReadThread;
        private ChannelScanInfo _itsChannelScanInfo;
        /// <summary>
        /// Both decoders assign this when a record's MCS index falls outside the accepted range;
        /// they only ever assign it and never read it.
        /// </summary>
        private bool _itsInvalidMcsFlag;
        private bool _itsProcessingFlag;
        #endregion

        #region Properties

        // File fields
        private PcapStreamReader _itsStreamReader;

        private DataSourceInfo _ItsDataSourceInfo;

        /// <summary>
        /// Plain read-write wrapper over _itsFilename with no validation.
        /// </summary>
        public string ItsFileName { get => _itsFilename; set => _itsFilename = value; }
        public bool ItsInitializedFlag => _ItsInitializedFlag;

        /// <summary>
        /// Always reports FMCW_8141, whatever the file contains.
        /// </summary>
        public ScannerTypes ItsScannerType => ScannerTypes.FMCW_8141;

        public DateTime ItsPacketStartTime => _ItsFirstPacketTime;

        public DateTime ItsPacketEndTime => _ItsLastPacketTime;
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns metadata for one record by testing five header layouts in a fixed order against
        /// a single block read from the header; the first layout that matches decides how the rest
        /// is read. Any failed check seeks to the record's start plus posOffset and returns null,
        /// so callers must treat null as "skip this record", not as end of file.
        /// </summary>
        private PacketMetaData readCachePacket(uint posOffset)
        {
            var scanResult = new PacketMetaData();

            // Start of the record's header; every early exit seeks to this position plus posOffset
            // so that reading resumes at the next record.
            uint tempPacketHeaderCachePos = (uint)_itsStreamReader.ItsFilePosition;
            // A record shorter than the threshold from ResourceAccessor is skipped before any of
            // its bytes are read.
            if (posOffset < (uint)ResourceAccessor.GetInt(36))
            {
                _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                return null;
            }

            _itsStreamReader.Skip(ResourceAccessor.GetInt(27));

            // A 16-bit marker after the skipped prefix must equal the expected value; on a
            // mismatch none of the layouts below apply and the record is skipped.
            if (_itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(3) != 0) != ResourceAccessor.GetInt(7))
            {
                _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                return null;
            }

            _itsStreamReader.Skip(ResourceAccessor.GetInt(25));

            // The same kind of check for a single byte further into the header.
            if (_itsStreamReader.ReadByte() != ResourceAccessor.GetInt(37))
            {
                _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                return null;
            }

            _itsStreamReader.Skip(ResourceAccessor.GetInt(38));

            // One block is read here, and every layout test below looks at this same buffer at
            // fixed offsets. The first tests use host-order 32-bit words from BitConverter; the
            // later ones use big-endian length fields. Each layout can therefore be recognised
            // without further reads.
            byte[] packetCachePresent = _itsStreamReader.ReadHeaderBytes(ResourceAccessor.GetInt(8));
            uint present = BitConverter.ToUInt32(packetCachePresent, ResourceAccessor.GetInt(3));
            uint presentCache = BitConverter.ToUInt32(packetCachePresent, ResourceAccessor.GetInt(18));
            ushort lengthHeaderCache = BigEndianConverter.ToUInt16(packetCachePresent, ResourceAccessor.GetInt(5));
            ushort lengthCheckCache = BigEndianConverter.ToUInt16(packetCachePresent, ResourceAccessor.GetInt(11));
            uint highestPresentCache = BigEndianConverter.ToUInt32(packetCachePresent, ResourceAccessor.GetInt(7));
            uint frameLengthCache = BigEndianConverter.ToUInt32(packetCachePresent, ResourceAccessor.GetInt(27));

            // First layout: a specific present word together with a marker byte. Its fields are
            // read strictly in sequence, and several reads are kept only to move the stream
            // forward; removing or reordering any of them shifts every later field.
            if ((int)present == ResourceAccessor.GetInt(39) && packetCachePresent[ResourceAccessor.GetInt(11)] == ResourceAccessor.GetInt(5))
            {
                _itsStreamReader.Skip(ResourceAccessor.GetInt(2));
                _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                // mcsRate and rateFlags are only interpreted after all header reads are done,
                // since the payload must start exactly after the last skip.
                ushort mcsRate = _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                scanResult.ItsChannel = _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                uint rateFlags = _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.Skip(ResourceAccessor.GetInt(5));
                scanResult.ItsSignalPowerDbm = (sbyte)_itsStreamReader.ReadByte();
                scanResult.ItsNoiseDbm = (sbyte)_itsStreamReader.ReadByte();
                _itsStreamReader.Skip(ResourceAccessor.GetInt(7));
                _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                ushort payloadLength = _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.Skip(ResourceAccessor.GetInt(7));

                // rateFlags drives VHT detection, channel width, short guard interval and a first
                // stream count. The width bits are tested in priority order, so when more than one
                // is set the first matching test wins.
                bool isVht = (rateFlags & (uint)ResourceAccessor.GetInt(40)) > (uint)ResourceAccessor.GetInt(3);
                if ((rateFlags & (uint)ResourceAccessor.GetInt(41)) > (uint)ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(5);
                }
                else if ((rateFlags & (uint)ResourceAccessor.GetInt(11)) > (uint)ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(4);
                }
                else
                {
                    scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(3);
                }
                scanResult.ItsShortGuardInterval = (rateFlags & (uint)ResourceAccessor.GetInt(7)) > (uint)ResourceAccessor.GetInt(3);
                // This stream count survives only for VHT; the non-VHT branch below recomputes it
                // from mcsRate.
                scanResult.ItsSpatialStreams = (ushort)(((int)(rateFlags >> ResourceAccessor.GetInt(42)) & ResourceAccessor.GetInt(43)) + ResourceAccessor.GetInt(4));

                if (!isVht)
                {
                    scanResult.ItsPhyType = (PhyTypes)ResourceAccessor.GetInt(7);
                    // mcsRate packs both values: the remainder after dividing by the constant is
                    // the MCS index, and the quotient plus a constant is the stream count. Each
                    // consecutive block of that many rate codes therefore shares one stream count.
                    scanResult.ItsMcsIndex = (ushort)(mcsRate % ResourceAccessor.GetInt(7));
                    scanResult.ItsSpatialStreams = (ushort)(mcsRate / ResourceAccessor.GetInt(7) + ResourceAccessor.GetInt(4));
                }
                else
                {
                    // For VHT the rate value is used directly as the MCS index, and the stream
                    // count from rateFlags is kept.
                    scanResult.ItsPhyType = (PhyTypes)ResourceAccessor.GetInt(9);
                    scanResult.ItsMcsIndex = mcsRate;
                }

                // An out-of-range MCS index sets _itsInvalidMcsFlag and skips the record before
                // any payload bytes are read.
                if (scanResult.ItsMcsIndex < ResourceAccessor.GetInt(3) || scanResult.ItsMcsIndex > ResourceAccessor.GetInt(25))
                {
                    _itsInvalidMcsFlag = ResourceAccessor.GetInt(4) != 0;
                    _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                    return null;
                }

                // The data rate comes from DataRateCalculator only when both the index and the
                // stream count are known.
                if (scanResult.ItsMcsIndex.HasValue && scanResult.ItsSpatialStreams.HasValue)
                {
                    // The flag picks the short or the long guard interval. For the phy type that
                    // the HE block in readMesh80211sCachePacket assigns, the ItsGuardInterval
                    // already stored on the result is used instead.
                    double guardInterval = scanResult.ItsShortGuardInterval ? ResourceAccessor.GetDouble(5) : ResourceAccessor.GetDouble(4);
                    if ((int)scanResult.ItsPhyType == ResourceAccessor.GetInt(44))
                    {
                        guardInterval = scanResult.ItsGuardInterval;
                    }
                    scanResult.ItsDataRate = DataRateCalculator.GetDataRate(scanResult.ItsMcsIndex.Value, scanResult.ItsSpatialStreams.Value, scanResult.ItsChannelWidth, guardInterval, scanResult.ItsPhyType);
                }

                // The payload length comes from the header's length field rather than being
                // derived from posOffset.
                scanResult.ItsPayload = _itsStreamReader.ReadBytes(payloadLength);
                scanResult.ItsPayloadLength = scanResult.ItsPayload.Length;
            }
            else if ((int)present == ResourceAccessor.GetInt(45))
            {
                // Second layout, selected by a different present word alone; the channel is a
                // single byte, and the rate byte divided by a constant gives the data rate.
                _itsStreamReader.Skip(ResourceAccessor.GetInt(42));
                ushort payloadLength = _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.Skip(ResourceAccessor.GetInt(4));
                scanResult.ItsChannel = _itsStreamReader.ReadByte();
                byte rate = _itsStreamReader.ReadByte();
                scanResult.ItsDataRate = rate / ResourceAccessor.GetDouble(6);
                _itsStreamReader.Skip(ResourceAccessor.GetInt(2));
                scanResult.ItsPayload = _itsStreamReader.ReadBytes(payloadLength);
                scanResult.ItsPayloadLength = scanResult.ItsPayload.Length;
            }
            else if ((int)presentCache == ResourceAccessor.GetInt(28) && packetCachePresent[ResourceAccessor.GetInt(9)] == 0)
            {
                // Third layout carries a key instead of radio fields; the result is whatever
                // getCachedPacketMetaData returns for that key, which replaces the object built
                // above.
                _itsStreamReader.Skip(ResourceAccessor.GetInt(7));
                _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                uint cacheKey = _itsStreamReader.ReadUInt32(ResourceAccessor.GetInt(4) != 0);
                scanResult = getCachedPacketMetaData(cacheKey);
            }
            else if (lengthHeaderCache == lengthCheckCache && (uint)(ResourceAccessor.GetInt(46) + lengthHeaderCache) <= posOffset)
            {
                // Fourth layout: two big-endian length fields in the buffer must agree and, with
                // the fixed header size added, fit within posOffset. For example, if both lengths
                // are 40, the constant plus 40 must not exceed posOffset.
                byte signal = _itsStreamReader.ReadByte();
                // Signal and noise bytes at or above the threshold are reinterpreted as signed
                // values; smaller bytes are negated, so a raw 60 becomes -60.
                scanResult.ItsSignalPowerDbm = signal >= ResourceAccessor.GetInt(40) ? (sbyte)signal : signal * -1;
                byte noise = _itsStreamReader.ReadByte();
                scanResult.ItsNoiseDbm = noise >= ResourceAccessor.GetInt(40) ? (sbyte)noise : noise * -1;
                // The stored length field is replaced below by the length of the bytes actually
                // read.
                scanResult.ItsPayloadLength = _itsStreamReader.ReadUInt16(ResourceAccessor.GetInt(4) != 0);
                _itsStreamReader.Skip(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.Skip(ResourceAccessor.GetInt(7));
                scanResult.ItsDataRate = _itsStreamReader.ReadByte() / ResourceAccessor.GetDouble(3);
                scanResult.ItsChannel = _itsStreamReader.ReadByte();
                _itsStreamReader.Skip(ResourceAccessor.GetInt(5));
                // The payload is everything in the record after the fixed header, computed as
                // posOffset minus two constants.
                scanResult.ItsPayload = _itsStreamReader.ReadBytes((int)posOffset - ResourceAccessor.GetInt(47) - ResourceAccessor.GetInt(18));
                scanResult.ItsPayloadLength = scanResult.ItsPayload.Length;
            }
            else if (frameLengthCache == highestPresentCache && ResourceAccessor.GetInt(48) + (int)frameLengthCache == (int)posOffset)
            {
                // Fifth layout: two other big-endian length fields must agree and, plus a fixed
                // header size, equal posOffset exactly.
                double rate = BigEndianConverter.ToUInt16(packetCachePresent, ResourceAccessor.GetInt(9)) / ResourceAccessor.GetDouble(6);
                byte channel = packetCachePresent[ResourceAccessor.GetInt(38)];
                byte signal = packetCachePresent[ResourceAccessor.GetInt(49)];
                int headerFlags = packetCachePresent[ResourceAccessor.GetInt(18)] & ResourceAccessor.GetInt(10);
                // The rate, channel, signal and flag values from the buffer are used only when all
                // of them fall inside the accepted ranges. Otherwise a fallback channel and rate
                // are set, and a different number of bytes is skipped before the payload.
                if (rate > ResourceAccessor.GetDouble(2) && rate <= ResourceAccessor.GetDouble(7) &&
                    channel <= ResourceAccessor.GetInt(30) && signal <= ResourceAccessor.GetInt(6) && headerFlags == 0)
                {
                    scanResult.ItsChannel = channel;
                    scanResult.ItsDataRate = rate;
                    scanResult.ItsSignalPowerDbm = signal;
                    _itsStreamReader.Skip(ResourceAccessor.GetInt(18));
                }
                else
                {
                    scanResult.ItsChannel = (uint)ResourceAccessor.GetInt(4);
                    scanResult.ItsDataRate = ResourceAccessor.GetDouble(0);
                    _itsStreamReader.Skip(ResourceAccessor.GetInt(9));
                }
                // The payload length is the agreed length field, which the check above tied to
                // posOffset.
                scanResult.ItsPayload = _itsStreamReader.ReadBytes((int)highestPresentCache);
                scanResult.ItsPayloadLength = scanResult.ItsPayload.Length;
            }
            else // Hit a field we don't know how to decode, ignore packet
            {
                _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                return null;
            }

            return scanResult;
        }

        /// <summary>
        /// Decodes a radiotap header field by field in the order of its present bits, then seeks
        /// past the header using the header's own length field and reads the frame. The payload
        /// length is derived from posOffset and the header length, so on success the reader ends at
        /// start plus posOffset, provided the file holds all of those bytes.
        /// </summary>
        private PacketMetaData readMesh80211sCachePacket(uint posOffset)
        {
            var scanResult = new PacketMetaData();
            byte[] fieldBytes = null;

            uint tempPacketHeaderCachePos = (uint)_itsStreamReader.ItsFilePosition;
            // Radiotap aligns multi-byte fields to their size, measured from the header start, so
            // the reader's alignment count is reset here before the first aligned read.
            _itsStreamReader.ResetAlignment();

            // Radiotap header revision and pad
            _itsStreamReader.ReadByte();
            _itsStreamReader.ReadByte();

            // The header length is read in host order; at the end it is checked against posOffset
            // and used to find where the frame starts.
            fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            ushort lengthHeaderCache = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));

            fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(11));
            // Only this first present word selects the fields decoded below.
            uint present = BitConverter.ToUInt32(fieldBytes, ResourceAccessor.GetInt(3));

            // Skip any extended present words
            if ((present & (uint)ResourceAccessor.GetInt(50)) > (uint)ResourceAccessor.GetInt(3))
            {
                // Extended present words follow while the tested bit is set in the last word read.
                // They are consumed so that later fields start at the right offset, but their bits
                // are never decoded.
                do
                {
                    fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(11));
                } while ((BitConverter.ToUInt32(fieldBytes, ResourceAccessor.GetInt(3)) & (uint)ResourceAccessor.GetInt(50)) != 0);
            }

            // Each block below matches one present bit and must stay in ascending bit order. Each
            // must consume exactly that field's size even when the value is discarded, or every
            // later field and its alignment shift.
            if ((present & (uint)ResourceAccessor.GetInt(4)) > (uint)ResourceAccessor.GetInt(3))
            {
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(7));
                uint tsftLow = BitConverter.ToUInt32(fieldBytes, ResourceAccessor.GetInt(3));
                uint tsftHigh = BitConverter.ToUInt32(fieldBytes, ResourceAccessor.GetInt(11));
                // The 64-bit timestamp is read as two 32-bit halves and joined by
                // combineTimestamp.
                scanResult.ItsTimestamp = combineTimestamp(tsftLow, tsftHigh);
            }

            if ((present & (uint)ResourceAccessor.GetInt(5)) > (uint)ResourceAccessor.GetInt(3))
            {
                // The flags byte gives short guard interval and FCS presence; FCS presence later
                // adds to the length check and trims the payload.
                byte flags = _itsStreamReader.ReadByte();
                scanResult.ItsShortGuardInterval = (flags & ResourceAccessor.GetInt(40)) > ResourceAccessor.GetInt(3);
                scanResult.ItsHasFcs = (flags & ResourceAccessor.GetInt(9)) > ResourceAccessor.GetInt(3);
            }

            if ((present & (uint)ResourceAccessor.GetInt(11)) > (uint)ResourceAccessor.GetInt(3))
            {
                byte rate = _itsStreamReader.ReadByte();
                // The rate byte is divided by a float constant. If this block is absent, the rate
                // keeps its initial value and may be computed later from the MCS fields.
                scanResult.ItsDataRate = rate / ResourceAccessor.GetFloat(0);
            }

            if ((present & (uint)ResourceAccessor.GetInt(7)) > (uint)ResourceAccessor.GetInt(3))
            {
                // The first 16-bit word is the frequency, which setChannelFromFrequency turns into
                // a channel; the second word is consumed unused.
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                setChannelFromFrequency(scanResult, BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3)));
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            // Blocks that only read and discard bytes, here and further down, keep the position
            // and alignment in step with the present bits.
            if ((present & (uint)ResourceAccessor.GetInt(9)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(44)) > (uint)ResourceAccessor.GetInt(3))
            {
                // Signal and noise are single bytes read as signed dBm.
                scanResult.ItsSignalPowerDbm = (sbyte)_itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(51)) > (uint)ResourceAccessor.GetInt(3))
            {
                scanResult.ItsNoiseDbm = (sbyte)_itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(40)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            if ((present & (uint)ResourceAccessor.GetInt(52)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            if ((present & (uint)ResourceAccessor.GetInt(41)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            if ((present & (uint)ResourceAccessor.GetInt(53)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(54)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(55)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(56)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(57)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            if ((present & (uint)ResourceAccessor.GetInt(58)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(11));
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
            }

            // HT (MCS) field
            if ((present & (uint)ResourceAccessor.GetInt(59)) > (uint)ResourceAccessor.GetInt(3))
            {
                // HT field: a known byte, a flags byte and an MCS byte; each value is applied only
                // when its known bit is set, but the phy type is set regardless. The stream count
                // is the MCS byte divided by a constant, plus a constant.
                byte mcsKnown = _itsStreamReader.ReadByte();
                byte mcsFlags = _itsStreamReader.ReadByte();
                byte mcsIndex = _itsStreamReader.ReadByte();
                scanResult.ItsPhyType = (PhyTypes)ResourceAccessor.GetInt(7);
                if ((mcsKnown & ResourceAccessor.GetInt(4)) > ResourceAccessor.GetInt(3))
                {
                    // The width is one of two values, depending on whether the masked flag bits
                    // equal the given value.
                    scanResult.ItsChannelWidth = (ChannelWidth)((mcsFlags & ResourceAccessor.GetInt(10)) == ResourceAccessor.GetInt(4) ? ResourceAccessor.GetInt(4) : ResourceAccessor.GetInt(3));
                }
                if ((mcsKnown & ResourceAccessor.GetInt(11)) > ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsShortGuardInterval = (mcsFlags & ResourceAccessor.GetInt(11)) > ResourceAccessor.GetInt(3);
                }
                if ((mcsKnown & ResourceAccessor.GetInt(5)) > ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsMcsIndex = (ushort)(mcsIndex & ResourceAccessor.GetInt(43));
                    scanResult.ItsSpatialStreams = (ushort)(mcsIndex / ResourceAccessor.GetInt(7) + ResourceAccessor.GetInt(4));
                }
            }

            if ((present & (uint)ResourceAccessor.GetInt(60)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(11));
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
            }

            // VHT field
            if ((present & (uint)ResourceAccessor.GetInt(61)) > (uint)ResourceAccessor.GetInt(3))
            {
                // VHT field: the known word, flags, bandwidth and the first MCS/NSS byte are used,
                // and the remaining bytes are consumed unused. Because this block runs after the
                // HT block, its phy type, MCS and stream count override the HT ones.
                byte[] vhtKnownBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                byte vhtFlags = _itsStreamReader.ReadByte();
                byte vhtBandwidth = _itsStreamReader.ReadByte();
                byte vhtMcsNss = _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));

                ushort vhtKnown = BitConverter.ToUInt16(vhtKnownBytes, ResourceAccessor.GetInt(3));
                if ((vhtKnown & ResourceAccessor.GetInt(11)) > ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsShortGuardInterval = (vhtFlags & ResourceAccessor.GetInt(11)) > ResourceAccessor.GetInt(3);
                }
                if ((vhtKnown & ResourceAccessor.GetInt(51)) > ResourceAccessor.GetInt(3))
                {
                    // The masked bandwidth code maps to one of four widths; a code not listed
                    // leaves whatever width was set earlier.
                    vhtBandwidth = (byte)(vhtBandwidth & ResourceAccessor.GetInt(62));
                    switch (vhtBandwidth)
                    {
                        case 0:
                        case 2:
                        case 3:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(3);
                            break;
                        case 1:
                        case 5:
                        case 6:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(4);
                            break;
                        case 4:
                        case 12:
                        case 13:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(5);
                            break;
                        case 11:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(10);
                            break;
                    }
                }

                scanResult.ItsPhyType = (PhyTypes)ResourceAccessor.GetInt(9);
                // The MCS index is the shifted high bits of the byte, and the stream count is its
                // masked low bits.
                scanResult.ItsMcsIndex = (ushort)(vhtMcsNss >> ResourceAccessor.GetInt(11));
                scanResult.ItsSpatialStreams = (ushort)(vhtMcsNss & ResourceAccessor.GetInt(63));

                // An out-of-range MCS index sets _itsInvalidMcsFlag and skips the whole record,
                // discarding everything decoded so far.
                if (scanResult.ItsMcsIndex < ResourceAccessor.GetInt(3) || scanResult.ItsMcsIndex > ResourceAccessor.GetInt(25))
                {
                    _itsInvalidMcsFlag = ResourceAccessor.GetInt(4) != 0;
                    _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                    return null;
                }
            }

            if ((present & (uint)ResourceAccessor.GetInt(64)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(7));
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
            }

            // HE field
            if ((present & (uint)ResourceAccessor.GetInt(65)) > (uint)ResourceAccessor.GetInt(3))
            {
                // HE field: the six 16-bit data words are kept in order in ItsHeData. The phy type
                // set here is the one that later rate calculations test to prefer ItsGuardInterval
                // over the short/long flag.
                scanResult.ItsPhyType = (PhyTypes)ResourceAccessor.GetInt(44);
                scanResult.ItsHeData = new ushort[ResourceAccessor.GetInt(22)];

                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData1 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(3)] = heData1;
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData2 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(4)] = heData2;
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData3 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(5)] = heData3;
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData4 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(10)] = heData4;
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData5 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(11)] = heData5;
                fieldBytes = _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                ushort heData6 = BitConverter.ToUInt16(fieldBytes, ResourceAccessor.GetInt(3));
                scanResult.ItsHeData[ResourceAccessor.GetInt(2)] = heData6;

                // MCS comes from masked, shifted bits of the third word and the stream count from
                // the sixth, but only when the first word's known bit is set.
                if ((heData1 & ResourceAccessor.GetInt(44)) > ResourceAccessor.GetInt(3))
                {
                    scanResult.ItsMcsIndex = (ushort)((heData3 & ResourceAccessor.GetInt(66)) >> ResourceAccessor.GetInt(7));
                    scanResult.ItsSpatialStreams = (ushort)(heData6 & ResourceAccessor.GetInt(63));
                }

                // Guard-interval codes map to three stored values; any other code leaves
                // ItsGuardInterval unchanged.
                if ((heData2 & ResourceAccessor.GetInt(5)) > ResourceAccessor.GetInt(3))
                {
                    int guardIntervalCode = (heData5 & ResourceAccessor.GetInt(67)) >> ResourceAccessor.GetInt(11);
                    switch (guardIntervalCode)
                    {
                        case 0:
                            scanResult.ItsGuardInterval = ResourceAccessor.GetDouble(4);
                            break;
                        case 1:
                            scanResult.ItsGuardInterval = ResourceAccessor.GetDouble(8);
                            break;
                        case 2:
                            scanResult.ItsGuardInterval = ResourceAccessor.GetDouble(9);
                            break;
                    }
                }

                // Codes 0 to 3 set a full channel width. Codes 4 to 10 instead choose an RU
                // allocation and raise isRuAllocation. Any other code changes neither.
                if ((heData1 & ResourceAccessor.GetInt(57)) > ResourceAccessor.GetInt(3))
                {
                    bool isRuAllocation = (byte)ResourceAccessor.GetInt(3) != 0;
                    RuAllocation ruAllocation = (RuAllocation)ResourceAccessor.GetInt(3);
                    switch (heData5 & ResourceAccessor.GetInt(63))
                    {
                        case 0:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(3);
                            break;
                        case 1:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(4);
                            break;
                        case 2:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(5);
                            break;
                        case 3:
                            scanResult.ItsChannelWidth = (ChannelWidth)ResourceAccessor.GetInt(10);
                            break;
                        case 4:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(3);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 5:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(4);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 6:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(5);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 7:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(10);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 8:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(11);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 9:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(2);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                        case 10:
                            ruAllocation = (RuAllocation)ResourceAccessor.GetInt(22);
                            isRuAllocation = (byte)ResourceAccessor.GetInt(4) != 0;
                            break;
                    }

                    // An RU data rate is computed only when the MCS index and stream count are
                    // known; otherwise the general calculation after the header may fill in the
                    // rate.
                    if (isRuAllocation && scanResult.ItsMcsIndex.HasValue && scanResult.ItsSpatialStreams.HasValue)
                    {
                        scanResult.ItsDataRate = DataRateCalculator.GetHeRuDataRate(scanResult.ItsMcsIndex.Value, scanResult.ItsSpatialStreams.Value, ruAllocation, scanResult.ItsGuardInterval);
                    }
                }
            }

            if ((present & (uint)ResourceAccessor.GetInt(68)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadByte();
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(69)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadByte();
            }

            if ((present & (uint)ResourceAccessor.GetInt(70)) > (uint)ResourceAccessor.GetInt(3))
            {
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
                _itsStreamReader.ReadAlignedBytes(ResourceAccessor.GetInt(5));
            }

            // The record is rejected when its header length exceeds posOffset, or when header plus
            // FCS does. For example, a header length of 36 with posOffset 30 is skipped.
            if (lengthHeaderCache > posOffset ||
                (scanResult.ItsHasFcs && lengthHeaderCache + ResourceAccessor.GetInt(11) > posOffset))
            {
                _itsStreamReader.Seek(tempPacketHeaderCachePos + posOffset);
                return null;
            }

            // Jump past the radiotap header to the frame
            _itsStreamReader.Seek(tempPacketHeaderCachePos + lengthHeaderCache);

            // When the rate is below the threshold, it is computed from MCS, streams, width and
            // guard interval, using ItsGuardInterval for HE. This runs after the RU calculation,
            // so an RU rate at or above the threshold is kept.
            if (scanResult.ItsDataRate < ResourceAccessor.GetDouble(0))
            {
                if (scanResult.ItsMcsIndex.HasValue && scanResult.ItsSpatialStreams.HasValue)
                {
                    double guardInterval = scanResult.ItsShortGuardInterval ? ResourceAccessor.GetDouble(5) : ResourceAccessor.GetDouble(4);
                    if ((int)scanResult.ItsPhyType == ResourceAccessor.GetInt(44))
                    {
                        guardInterval = scanResult.ItsGuardInterval;
                    }
                    scanResult.ItsDataRate = DataRateCalculator.GetDataRate(scanResult.ItsMcsIndex.Value, scanResult.ItsSpatialStreams.Value, scanResult.ItsChannelWidth, guardInterval, scanResult.ItsPhyType);
                }
            }

            // With an FCS, the trailing bytes go into ItsFcs and the payload is what lies between
            // them and the header. For example, posOffset 120 with a 36-byte header gives an
            // 84-byte payload when there is no FCS.
            if (scanResult.ItsHasFcs)
            {
                scanResult.ItsPayload = _itsStreamReader.ReadBytes((int)posOffset - lengthHeaderCache - ResourceAccessor.GetInt(11));
                scanResult.ItsFcs = _itsStreamReader.ReadBytes(ResourceAccessor.GetInt(11));
            }
            else
            {
                scanResult.ItsPayload = _itsStreamReader.ReadBytes((int)posOffset - lengthHeaderCache);
            }
            scanResult.ItsPayloadLength = scanResult.ItsPayload.Length;

            return scanResult;
        }
        #endregion Private Method

        /// <summary>
        /// Per-record index entry. The position and captured length are readonly, so they are fixed
        /// once the entry is built; the radiotap version, SSID and source MAC are not readonly.
        /// </summary>
        internal class PacketEntry
        {
            private readonly uint _itsPacketPosition; // File location
            private readonly uint _itsPacketIncLen; // Length of data captured
            private byte _itsRadiotapVersion; // Version of radiotap header
            private string _itsOriginalSSID; // Original SSID of the packet
            private string _itsSourceMac; // Source mac address from the packet
        }
    }
}
