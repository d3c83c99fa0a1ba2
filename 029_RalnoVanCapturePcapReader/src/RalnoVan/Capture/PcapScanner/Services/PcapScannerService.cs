/*
 * Reads a capture file off the calling thread and turns each 802.11 frame it can decode into
 * PacketMetaData, which it feeds to one shared PacketMetaDataProcessor while publishing
 * channel-scan events. ReadFile schedules DoPcapScan on a worker task. DoPcapScan sends .rampart
 * and .json files to SnapshotReaderService and every other file to ReadPcapFromCapture, which
 * sniffs the first four bytes to choose the classic pcap scanner (either byte order) or the pcapng
 * block scanner. Both scanners share one PcapStreamReader and the static stopProcessing flag, and
 * hand each frame to an Ethernet-encapsulated, PPI or radiotap decoder chosen by link type. Every
 * 5000 accepted packets an interim channel-scan, progress and channel-set event goes out, and a
 * final set follows once the file is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Capture.PcapReader.Services;
using RalnoVan.Capture.Pcap.Services;
using RalnoVan.WiFiAnalytics.Services;
using Logger = RalnoVan.UnilyticsLogger.Interfaces.IUnilyticsLogger;

namespace RalnoVan.Capture.PcapScanner.Services
{
    /// <summary>
    /// Pcap file "scanner"
    /// </summary>
    [Export(typeof(IScannerService))]
    public partial class PcapScannerService : IScannerService
    {
        /// <summary>
        /// Carries every event this scanner publishes: interim and final channel-scan results,
        /// progress and failures.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private IWiFiCollections _wifiCollections;

        /// <summary>
        /// Checked for null before use in ReadPcapFromCapture, so a scan still runs when
        /// composition supplies no logger.
        /// </summary>
        [Import]
        internal Lazy<Logger> unilyticsLogger;

        /// <summary>
        /// Handles the snapshot formats chosen by extension in DoPcapScan; it is filled by MEF
        /// import rather than by the constructor, so it is only usable after composition.
        /// </summary>
        [Import]
        private SnapshotReaderService _snapshotReaderService;

        private string _fileName;

        /// <summary>
        /// Static, so every instance shares it. It is set when a record header is cut short or a
        /// pcapng block length is invalid, and cleared at the start of each ReadPcapFromCapture;
        /// both scan loops test it before each record.
        /// </summary>
        private static bool stopProcessing = false;
        /// <summary>
        /// Built once in the constructor, so the same instance receives the packets of every file
        /// this service reads.
        /// </summary>
        private PacketMetaDataProcessor _packetMetaDataProcessor;
        /// <summary>
        /// Created on the first pcap read and reused afterwards; Open and Close bracket each file.
        /// </summary>
        private PcapStreamReader _pcapStreamReader;
        private long _fileSize;
        /// <summary>
        /// Passed unchanged into every ChannelScanInfo and channel-set event; null until
        /// SetDataSourceInfo is called.
        /// </summary>
        private DataSourceInfo _dsi;
        /// <summary>
        /// Maps a pcapng interface id, assigned in the order interface description blocks appear,
        /// to that interface's link type and timestamp resolution; each section header block
        /// replaces it.
        /// </summary>
        private Dictionary<uint, PcapBlockInfo> _pcapNgInterfaceInfo;
        /// <summary>
        /// Byte order of the current pcapng section, set by ReadSectionHeaderBlock from its
        /// byte-order magic and used for every later field read in that section.
        /// </summary>
        private bool _isBigEndianFlag = false;

        #region Constructor
        /// <summary>
        /// PcapScannerService
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="wiFiCollections"></param>
        [ImportingConstructor]
        public PcapScannerService(IEventAggregator eventAggregator,
                                IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wifiCollections = wiFiCollections;
            InitializePacketMetaDataProcessor();
        }

        private void InitializePacketMetaDataProcessor()
        {
            _packetMetaDataProcessor = new PacketMetaDataProcessor(_eventAggregator, _wifiCollections);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Gets or sets the name of the file to read.
        /// </summary>
        /// <value>The name of the file.</value>
        public string ItsFileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Gets to the status of initialized flag. For the backend, this just means if the services are up and running.
        /// </summary>
        /// <value>The its initialized flag.</value>
        public bool ItsInitializedFlag { get { return true; } }

        /// <summary>
        /// Gets the type of the its scanner.
        /// </summary>
        /// <value>The type of the its scanner.</value>
        public ScannerTypes ItsScannerType { get { return ScannerTypes.Pcap; } }

        /// <summary>
        /// Sets the data source information for use with filtering packets from a pcap file.
        /// </summary>
        public void SetDataSourceInfo(DataSourceInfo dataSourceInfo)
        {
            // _dsi is read each time an event is published, so a value set while a scan is running
            // affects the events that follow.
            _dsi = dataSourceInfo;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// unused
        /// </summary>
        public void ScanAllChannels()
        {
        }

        /// <summary>
        /// unused
        /// </summary>
        /// <param name="essid"></param>
        /// <returns></returns>
        public bool ScanEssid(IEssidDetails essid)
        {
            return false;
        }

        /// <summary>
        /// unused
        /// </summary>
        /// <param name="bssid"></param>
        /// <returns></returns>
        public bool MonitorBssid(IBssidDetails bssid)
        {
            return false;
        }

        /// <summary>
        /// unused
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public bool MonitorClient(IClientDetails client)
        {
            return false;
        }

        /// <summary>
        /// unused
        /// </summary>
        public void StopScanning()
        {
        }

        /// <summary>
        /// unused
        /// </summary>
        /// <param name="host"></param>
        public void ConnectToWlanPi(string host)
        {
        }

        /// <summary>
        /// Sets the properties to start the pcap file scan
        /// </summary>
        /// <param name="fileName">The name of the file to read.</param>
        public void ReadFile(string fileName)
        {
            // Returns at once; the scan runs on a thread-pool task after a delay taken from
            // ArrayLoader, and the task is not awaited, so exceptions that DoPcapScan does not
            // catch never reach the caller.
            Task.Run(() =>
            {
                Thread.Sleep(ArrayLoader.IntAt(101));
                DoPcapScan(fileName);
            }).ConfigureAwait(false);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Routes the file by extension to the snapshot reader or to the pcap/pcapng parser, and
        /// logs the two exception types it expects from the extension check.
        /// </summary>
        private void DoPcapScan(string fileName)
        {
            try
            {
                // Path.GetExtension returns null for a null name, so ToLower then throws the
                // NullReferenceException caught below; lower-casing also routes ".JSON" the same
                // way as ".json".
                string extension = Path.GetExtension(fileName).ToLower();

                if (extension == ".rampart" || extension == ".json")
                {
                    _snapshotReaderService.ReadFile(fileName);
                    // Snapshot files produce only the channel-set event, with no per-channel scan
                    // or progress events.
                    _eventAggregator.GetEvent<ChannelSetScanCompletedEvent>().Publish(_snapshotReaderService.Channels.GetChannelSetScanInfo(ScannerTypes.Pcap, _dsi, false));
                }
                else
                {
                    // Files with any other extension, or none, are identified by content rather
                    // than by name.
                    ReadPcapFromCapture(fileName);
                }
            }
            catch (ArgumentException e)
            {
                // These handlers also catch exceptions of the same two types thrown from inside
                // the snapshot or pcap readers, and log them under the extension-check message.
                DebugLog.e("Exception while determining extension of file: {0}. {1}", fileName, e.ToString());
            }
            catch (NullReferenceException e)
            {
                DebugLog.e("Null Reference Exception while determining extension of file: {0}. {1}", fileName, e.ToString());
            }
        }

        /// <summary>
        /// Opens the file, identifies the format by its magic number, runs the matching scanner and
        /// publishes the final results. If Open fails it returns without publishing anything.
        /// </summary>
        internal void ReadPcapFromCapture(string fileName)
        {
            _pcapStreamReader = _pcapStreamReader ?? new PcapStreamReader();
            if (!_pcapStreamReader.Open(fileName))
            {
                return;
            }
            if (unilyticsLogger != null)
            {
                unilyticsLogger.Value.LogAsync("pcap_info", new Dictionary<string, string>
                {
                    { "file_size", _pcapStreamReader.ItsFileSize.ToString() },
                    { "timestamp", _pcapStreamReader.ItsTimestamp.ToString() }
                }, null);
            }
            // Reset because the flag is static and may still be true from an earlier file that
            // ended early.
            stopProcessing = false;
            // Cleared before KeepPacketTime is called for this file's packets.
            ItsPacketStartTime = ItsPacketEndTime = DateTime.MinValue;

            PacketMetaData packetMetaData = null;
            DateTime lastScanTimestamp = DateTime.MinValue;
            List<uint> channels = new List<uint>();
            // Read little-endian: a little-endian pcap stores D4 C3 B2 A1, which reads back as
            // 0xA1B2C3D4, while a big-endian one reads as 0xD4C3B2A1. The pcapng section header
            // type 0x0A0D0D0A is a palindrome, so it matches in either byte order.
            uint pcapMagicNumber = _pcapStreamReader.ReadUInt32(false);
            // Rewinds the four magic bytes so each scanner reads its header from the start of the
            // file.
            _pcapStreamReader.Skip(-4);

            if (pcapMagicNumber == 0xA1B2C3D4)
            {
                DebugLog.llog("PcapScannerService: Detected little-endian PCAP file");
                lastScanTimestamp = StartPcapScan(out packetMetaData, out channels, true);
            }
            else if (pcapMagicNumber == 0xD4C3B2A1)
            {
                DebugLog.llog("PcapScannerService: Detected big-endian PCAP file");
                lastScanTimestamp = StartPcapScan(out packetMetaData, out channels, false);
            }
            else if (pcapMagicNumber == 0x0A0D0D0A)
            {
                DebugLog.llog("PcapScannerService: Detected PCAPNG file");
                lastScanTimestamp = StartPcapNgScan(out packetMetaData, out channels);
            }

            // A file whose magic matches none of the three forms falls through with packetMetaData
            // still null, so it is closed and the method returns without publishing anything.
            _pcapStreamReader.Close();
            // packetMetaData is also null here when the scanner rejected the link type or decoded
            // no packet at all.
            if (packetMetaData == null)
            {
                return;
            }
            // lastScanTimestamp is the start of the last 5000-packet batch, so this span covers
            // only the packets since the last interim report. With 12,000 accepted packets, for
            // example, it runs from the 10,000th accepted packet to the last decoded one.
            TimeSpan totalTimespan = packetMetaData.Timestamp.Subtract(lastScanTimestamp);
            ChannelScanInfo channelScanInfo = new ChannelScanInfo(channels, lastScanTimestamp, totalTimespan, ScanningState.ScanAllChannels, _dsi);
            _eventAggregator.GetEvent<ChannelScanCompletedEvent>().Publish(channelScanInfo);
            _eventAggregator.GetEvent<ChannelSetScanCompletedEvent>().Publish(channelScanInfo.Channels.GetChannelSetScanInfo(ScannerTypes.Pcap, _dsi, false));
            // The progress value published here is a fixed ArrayLoader constant, not the reader's
            // progress.
            _eventAggregator.GetEvent<PcapOpenProgressEvent>().Publish(ArrayLoader.DoubleAt(3));
        }
        #endregion

        #region Pcap file reader stuff
        /// <summary>
        /// Scans a classic pcap file. It validates the link type from the 24-byte global header,
        /// then reads records until the data runs out or stopProcessing is set, decoding each one
        /// with the reader for that link type. It returns the timestamp at which the current
        /// reporting batch began and, through packetMetaData, the last packet that decoded at all.
        /// </summary>
        private DateTime StartPcapScan(out PacketMetaData packetMetaData, out List<uint> channels, bool littleEndian)
        {
            DateTime lastTimeStamp = DateTime.MinValue;
            packetMetaData = null;
            PacketMetaData lastPacket = null;
            channels = new List<uint>();
            int packetCount = 0;
            int bytesRead = 0;
            DateTime timestamp = DateTime.MinValue;
            long fileSize = _pcapStreamReader.ItsFileSize;
            byte[] fileHeader = _pcapStreamReader.ReadBytes(24);
            // The link-type field is the last word of the global header, at offset 20, decoded in
            // the file's byte order.
            uint linkType = EnhancedByteArrayToUInt32(littleEndian, fileHeader, 20);

            // Only Ethernet (1), radiotap (127) and PPI (192) can be decoded; any other value
            // publishes a failure and returns MinValue with no packets.
            if (linkType != 1 && linkType != 127 && linkType != 192)
            {
                _eventAggregator.GetEvent<ScannerFailureEvent>().Publish(string.Format("Invalid Pcap Magic Number or Unknown Pcap Link Type of {0}", linkType));
                return lastTimeStamp;
            }

            try
            {
                // The loop needs more than 20 bytes past ItsPosition, so a trailing fragment
                // shorter than that is ignored.
                while (!stopProcessing && _pcapStreamReader.ItsPosition + 20 < fileSize)
                {
                    // Marks the record start; as used in this loop and in the decoders, Position
                    // assignments count from this mark.
                    _pcapStreamReader.StartRecord();
                    uint packetLength = ReadPcapPacket(littleEndian, out timestamp);
                    try
                    {
                        // Zero comes back both for an empty record and for a header that was cut
                        // short; in the second case stopProcessing ends the loop.
                        if (packetLength > 0)
                        {
                            packetMetaData = null;
                            switch (linkType)
                            {
                                case 1:
                                    packetMetaData = ReadEthernetPacket(packetLength);
                                    if (packetMetaData != null)
                                    {
                                        packetMetaData.Timestamp = timestamp;
                                    }
                                    break;

                                case 192:
                                    packetMetaData = ReadPpiPacket(packetLength);
                                    if (packetMetaData != null)
                                    {
                                        packetMetaData.Timestamp = timestamp;
                                    }
                                    break;

                                case 127:
                                    packetMetaData = ReadRadiotapPacket(packetLength);
                                    if (packetMetaData != null)
                                    {
                                        packetMetaData.Timestamp = timestamp;
                                    }
                                    break;

                                default:
                                    throw new Exception(string.Format("Unrecognizable link type of {0} at packet #{1}", linkType, packetCount));
                            }
                            // Keeps the last packet that decoded, even one the channel filter
                            // below rejects, so the final time span ends at it.
                            lastPacket = packetMetaData ?? lastPacket;
                            // A packet on a channel above the ArrayLoader limit is not processed,
                            // adds no channel and does not advance the packet count.
                            if (packetMetaData != null && packetMetaData.ChannelNumber <= (uint)ArrayLoader.IntAt(48))
                            {
                                // Raises a missing or low rate to the ArrayLoader floor before the
                                // processor sees it.
                                if (packetMetaData.DataRate < ArrayLoader.DoubleAt(3))
                                    packetMetaData.DataRate = ArrayLoader.DoubleAt(3);

                                _packetMetaDataProcessor.ProcessPacket(packetMetaData);
                                KeepPacketTime(packetMetaData.Timestamp);
                                uint channel = packetMetaData.ChannelNumber;
                                // Keeps the channels in first-seen order without duplicates, at
                                // most one entry per accepted channel number.
                                if (!channels.Contains(channel))
                                {
                                    channels.Add(channel);
                                }
                                // The first accepted packet opens the first reporting batch.
                                if (packetCount == 0)
                                {
                                    lastTimeStamp = packetMetaData.Timestamp;
                                }
                                // Every 5000th accepted packet publishes interim results for the
                                // batch and starts the next batch at its own timestamp; the
                                // 5000th, 10,000th and 15,000th packets each trigger a report.
                                if (++packetCount % 5000 == 0)
                                {
                                    StartScanCompletedNetworkCount(channels, lastTimeStamp, packetMetaData.Timestamp);
                                    lastTimeStamp = packetMetaData.Timestamp;
                                }
                            }
                            else
                            {
                                bytesRead += 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any decode failure skips to the next record, 16 header bytes plus the
                        // captured length from the record mark, and parsing continues instead of
                        // aborting the file.
                        _pcapStreamReader.Position = 16u + packetLength;
                    }
                }
            }
            catch (ArgumentException e)
            {
                // Only exceptions raised outside the per-packet handler, for example while reading
                // the record header, reach here; the loop ends and the packets gathered so far are
                // still returned.
                _eventAggregator.GetEvent<ScannerFailureEvent>().Publish(e.ToString());
            }
            packetMetaData = lastPacket;
            return lastTimeStamp;
        }

        /// <summary>
        /// Scans a pcapng file block by block. Section header blocks reset the byte order and the
        /// interface table, and interface description blocks register interfaces. Enhanced packet
        /// blocks are decoded and filtered as in StartPcapScan, and any other block is skipped
        /// using its own length fields.
        /// </summary>
        private DateTime StartPcapNgScan(out PacketMetaData packetMetaData, out List<uint> channels)
        {
            DateTime lastTimeStamp = DateTime.MinValue;
            int packetCount = 0;
            channels = new List<uint>();
            packetMetaData = null;
            PacketMetaData lastPacket = null;
            // Starts as little-endian so the first block type can be read; the section header's
            // type is the same in either order, and its byte-order magic then sets the flag.
            _isBigEndianFlag = false;
            int bytesRead = 0;
            long fileSize = _pcapStreamReader.ItsFileSize;
            try
            {
                while (!stopProcessing && _pcapStreamReader.ItsPosition + 20 < fileSize)
                {
                    _pcapStreamReader.StartRecord();
                    uint blockType = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);

                    // Interface description, section header and enhanced packet blocks are the
                    // only types decoded, and each helper leaves the reader at the end of its
                    // block.
                    if (blockType == 1)
                    {
                        ReadInterfaceDescriptionBlock();
                        continue;
                    }
                    if (blockType == 0x0A0D0D0A)
                    {
                        ReadSectionHeaderBlock();
                        continue;
                    }
                    if (blockType == 6)
                    {
                        // Null when the block was invalid, named an unknown interface, or carried
                        // a link type or encapsulation that could not be decoded.
                        packetMetaData = ReadEnhancedPacketBlock();
                        lastPacket = packetMetaData ?? lastPacket;
                        // No rate floor is applied here because ReadEnhancedPacketBlock has
                        // already applied it.
                        if (packetMetaData != null && packetMetaData.ChannelNumber <= (uint)ArrayLoader.IntAt(48))
                        {
                            _packetMetaDataProcessor.ProcessPacket(packetMetaData);
                            KeepPacketTime(packetMetaData.Timestamp);
                            if (!channels.Contains(packetMetaData.ChannelNumber))
                            {
                                channels.Add(packetMetaData.ChannelNumber);
                            }
                            if (packetCount == 0)
                            {
                                lastTimeStamp = packetMetaData.Timestamp;
                            }
                            if (++packetCount % 5000 == 0)
                            {
                                StartScanCompletedNetworkCount(channels, lastTimeStamp, packetMetaData.Timestamp);
                                lastTimeStamp = packetMetaData.Timestamp;
                            }
                            continue;
                        }
                        bytesRead += 1;
                        continue;
                    }

                    // Other block types are skipped by their own length so they do not stop the
                    // scan.
                    DebugLog.w("PcapScannerService: Unknown pcapng block type: 0x{0:X8}. Skipping block.", blockType);
                    uint blockTotalLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
                    // A length below 12 (type, length and trailing length) or larger than the file
                    // cannot be trusted to find the next block, so parsing stops and keeps what
                    // has been gathered.
                    if (blockTotalLength < 12 || blockTotalLength > fileSize)
                    {
                        DebugLog.e("PcapScannerService: Invalid block length {0} for unknown block type 0x{1:X8}. Stopping parse.", blockTotalLength, blockType);
                        stopProcessing = true;
                        continue;
                    }
                    // Jumps to the trailing copy of the length, 4 bytes before the block end
                    // counted from the record mark; reading it leaves the reader at the next
                    // block.
                    _pcapStreamReader.Position = blockTotalLength - 4;
                    uint closingBlockLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
                    // A mismatch only produces a warning, and the scan moves on from the end given
                    // by the opening length.
                    if (closingBlockLength != blockTotalLength)
                    {
                        DebugLog.w("PcapScannerService: Block length mismatch for unknown block: opening={0}, closing={1}. Continuing anyway.", blockTotalLength, closingBlockLength);
                    }
                }
            }
            catch (ArgumentException e)
            {
                _eventAggregator.GetEvent<ScannerFailureEvent>().Publish(e.ToString());
            }
            packetMetaData = lastPacket;
            return lastTimeStamp;
        }

        /// <summary>
        /// Publishes interim results for one 5000-packet batch: the channel-scan event with the
        /// batch's span, the reader's progress, and the channel-set event. The channels list has
        /// been growing since the file began, so it covers every channel seen so far, not just
        /// those in this batch.
        /// </summary>
        private void StartScanCompletedNetworkCount(List<uint> channels, DateTime lastTimeStamp, DateTime currentTimestamp)
        {
            ChannelScanInfo channelScanInfo;
            TimeSpan timespan = currentTimestamp.Subtract(lastTimeStamp);
            channelScanInfo = new ChannelScanInfo(channels, lastTimeStamp, timespan, ScanningState.ScanAllChannels, _dsi);
            _eventAggregator.GetEvent<ChannelScanCompletedEvent>().Publish(channelScanInfo);
            _eventAggregator.GetEvent<PcapOpenProgressEvent>().Publish(_pcapStreamReader.ItsProgress);
            _eventAggregator.GetEvent<ChannelSetScanCompletedEvent>().Publish(channelScanInfo.Channels.GetChannelSetScanInfo(ScannerTypes.Pcap, _dsi, false));
        }

        /// <summary>
        /// Reads the 16-byte pcap record header in the file's byte order: seconds, sub-second
        /// fraction, captured length, and the original length at offset 12, which is read and
        /// discarded. It returns the captured length, the number of bytes that follow in the
        /// record.
        /// </summary>
        private uint ReadPcapPacket(bool littleEndian, out DateTime timestamp)
        {
            timestamp = DateTime.MinValue;
            byte[] recordHeader = _pcapStreamReader.ReadBytes(16);
            // A short read means the file ended mid-header; stopProcessing ends the scan loop, and
            // returning zero makes the caller skip decoding.
            if (recordHeader.Length < 16)
            {
                stopProcessing = true;
                return 0;
            }
            uint seconds = EnhancedByteArrayToUInt32(littleEndian, recordHeader, 0);
            uint fraction = EnhancedByteArrayToUInt32(littleEndian, recordHeader, 4);
            uint includedLength = EnhancedByteArrayToUInt32(littleEndian, recordHeader, 8);
            EnhancedByteArrayToUInt32(littleEndian, recordHeader, 12);
            timestamp = PacketServices.ConvertTimestamp(seconds, fraction);
            return includedLength;
        }

        /// <summary>
        /// Decodes four bytes at arrayStartPoint in the requested byte order, building the value
        /// with shifts only when that order differs from the host's; otherwise BitConverter reads
        /// in host order, which is then correct. For bytes 01 00 00 00, little-endian gives 1 and
        /// big-endian gives 0x01000000.
        /// </summary>
        private static uint EnhancedByteArrayToUInt32(bool littleEndian, byte[] array, int arrayStartPoint)
        {
            if (littleEndian)
            {
                if (!BitConverter.IsLittleEndian)
                {
                    return array[arrayStartPoint] | ((uint)array[arrayStartPoint + 1] << 8) | ((uint)array[arrayStartPoint + 2] << 16) | ((uint)array[arrayStartPoint + 3] << 24);
                }
            }
            else if (BitConverter.IsLittleEndian)
            {
                return ((uint)array[arrayStartPoint] << 24) | ((uint)array[arrayStartPoint + 1] << 16) | ((uint)array[arrayStartPoint + 2] << 8) | array[arrayStartPoint + 3];
            }
            return BitConverter.ToUInt32(array, arrayStartPoint);
        }

        /// <summary>
        /// Decodes a PPI record: an 8-byte header whose length at bytes 2-3 covers the header and
        /// its fields, then type-length-value fields, then the 802.11 frame. Only the 802.11-common
        /// field (type 2) is read, and the others are skipped by length. A header length below 8 or
        /// larger than the record skips the record and returns null.
        /// </summary>
        private PacketMetaData ReadPpiPacket(uint length)
        {
            PacketMetaData packetMetaData = new PacketMetaData();
            uint startingPosition = (uint)_pcapStreamReader.Position;
            byte[] header = _pcapStreamReader.ReadBytes(8);
            ushort headerLength = BitConverter.ToUInt16(header, 2);
            if (headerLength < 8 || headerLength > length)
            {
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            byte[] fields = _pcapStreamReader.ReadBytes(headerLength - 8);
            int offset = 0;

            // Each field is a 4-byte type and length followed by its data, so the offset advances
            // by 4 plus the length; a field of length 20 at offset 0 puts the next field at offset
            // 24.
            while (offset < fields.Length)
            {
                ushort fieldType = BitConverter.ToUInt16(fields, offset);
                ushort fieldLength = BitConverter.ToUInt16(fields, offset + 2);
                offset += 4;
                if (fieldType == 2)
                {
                    ReadPpi80211Common(packetMetaData, fields, offset);
                }
                offset += fieldLength;
            }
            // The payload is whatever remains of the record after the PPI header; a 300-byte
            // record with a 32-byte header yields 268 payload bytes.
            packetMetaData.Payload = _pcapStreamReader.ReadBytes((int)length - headerLength);
            packetMetaData.PacketLength = packetMetaData.Payload.Length;
            return packetMetaData;
        }

        /// <summary>
        /// Reads the fixed layout of the 802.11-common field, starting right after its type and
        /// length: TSF as two 32-bit halves, flags, rate, channel frequency, then two skipped
        /// 16-bit values before the signal and noise bytes. The rate is in half-megabit units, so
        /// 108 gives 54.
        /// </summary>
        private void ReadPpi80211Common(PacketMetaData packetMetaData, byte[] buffer, int offset)
        {
            uint timestampLow = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            uint timestampHigh = BitConverter.ToUInt32(buffer, offset);
            offset += 4;
            ushort flags = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            ushort rate = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            ushort frequency = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            offset += 2;
            offset += 2;
            sbyte signal = (sbyte)buffer[offset];
            offset += 1;
            sbyte noise = (sbyte)buffer[offset];
            // When flag bit 1 is set, the high word is scaled by an ArrayLoader factor before
            // conversion.
            if ((flags & 2) != 0)
            {
                timestampHigh *= (uint)ArrayLoader.IntAt(92);
            }
            // Both callers later overwrite Timestamp with the record or enhanced-packet-block
            // timestamp, so this value does not reach the processor.
            packetMetaData.Timestamp = PacketServices.ConvertTimestamp(timestampLow, timestampHigh);
            packetMetaData.DataRate = rate / 2.0;
            packetMetaData.ChannelNumber = VerifyChannel(frequency);
            packetMetaData.Rssi = signal;
            packetMetaData.Noise = noise;
        }

        /// <summary>
        /// Turns a frequency in MHz into a channel number; values at or below the ArrayLoader
        /// channel limit are taken to be channel numbers already. Each band branch divides the
        /// offset from its base by 5, so 2437 in the 2407 branch gives 6 and 5180 in the 5000
        /// branch gives 36. One exact frequency maps straight to a fixed channel.
        /// </summary>
        private uint VerifyChannel(ushort freq)
        {
            if (freq <= ArrayLoader.IntAt(48))
            {
                return freq;
            }
            if (freq < ArrayLoader.IntAt(49))
            {
                return (uint)((freq - 2407) / 5);
            }
            if (freq == ArrayLoader.IntAt(51))
            {
                return (uint)ArrayLoader.IntAt(25);
            }
            if (freq < ArrayLoader.IntAt(52))
            {
                return (uint)((freq - 5000) / 5);
            }
            return (uint)((freq - ArrayLoader.IntAt(53)) / 5);
        }

        /// <summary>
        /// Decodes a frame carried in UDP over IPv4 on Ethernet. It checks the EtherType after the
        /// two 6-byte MAC addresses and the IP protocol byte, skips to a 24-byte header, and tries
        /// five layouts in order, each recognised by fields of that header. A record that is too
        /// short, is not IPv4/UDP, or matches no layout is skipped and null returned.
        /// </summary>
        private PacketMetaData ReadEthernetPacket(uint length)
        {
            PacketMetaData packetMetaData = new PacketMetaData();
            uint startingPosition = (uint)_pcapStreamReader.Position;
            if (length < (uint)ArrayLoader.IntAt(62))
            {
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            _pcapStreamReader.Skip(12);
            // Read little-endian, the EtherType bytes 08 00 give 8, which is IPv4; any other value
            // is not decoded.
            if (_pcapStreamReader.ReadUInt16(false) != 8)
            {
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            // Nine bytes past the EtherType reach the IPv4 protocol field, where 17 means UDP.
            _pcapStreamReader.Skip(9);
            if (_pcapStreamReader.ReadByte() != 17)
            {
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            _pcapStreamReader.Skip(ArrayLoader.IntAt(94));
            byte[] header = _pcapStreamReader.ReadBytes(24);
            // The fields below are read from the header copy at fixed offsets, while the stream
            // stays just past these 24 bytes, where each layout continues reading.
            uint headerId = BitConverter.ToUInt32(header, 0);
            uint encapsulationId = BitConverter.ToUInt32(header, 20);
            ushort firstLength = MtrReaderUtils.BytesToUInt16(header, 2);
            ushort secondLength = MtrReaderUtils.BytesToUInt16(header, 4);
            uint capturedLength = MtrReaderUtils.BytesToUInt32(header, 8);
            uint reportedLength = MtrReaderUtils.BytesToUInt32(header, 12);

            // First layout: a header identifier plus type byte 2 introduce a block with rate,
            // channel, channel flags, signal, noise and payload length.
            if (headerId == (uint)ArrayLoader.IntAt(95) && header[4] == 2)
            {
                _pcapStreamReader.Skip(5);
                _pcapStreamReader.ReadUInt32(true);
                _pcapStreamReader.ReadUInt32(true);
                ushort rate = _pcapStreamReader.ReadUInt16(true);
                packetMetaData.ChannelNumber = _pcapStreamReader.ReadUInt16(true);
                _pcapStreamReader.ReadUInt32(true);
                _pcapStreamReader.ReadUInt32(true);
                uint channelFlags = _pcapStreamReader.ReadUInt32(true);
                _pcapStreamReader.Skip(2);
                packetMetaData.Rssi = (sbyte)_pcapStreamReader.ReadByte();
                packetMetaData.Noise = (sbyte)_pcapStreamReader.ReadByte();
                _pcapStreamReader.Skip(8);
                _pcapStreamReader.ReadUInt16(true);
                ushort payloadLength = _pcapStreamReader.ReadUInt16(true);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.Skip(8);

                // Bit 0x80 marks VHT; without it the frame is HT and the rate field holds an HT
                // MCS index.
                bool isVht = (channelFlags & 0x80) != 0;
                // Flag 0x200 means 80 MHz, otherwise 0x4 means 40 MHz, otherwise 20 MHz.
                packetMetaData.ChannelWidth = (channelFlags & 0x200) != 0 ? ChannelWidth.Channel80MHz : ((channelFlags & 4) != 0 ? ChannelWidth.Channel40MHz : ChannelWidth.Channel20MHz);
                packetMetaData.IsShortGuardInterval = (channelFlags & 8) != 0;
                packetMetaData.SpatialStreams = (ushort)(((channelFlags >> ArrayLoader.IntAt(25)) & 7) + 1);
                if (!isVht)
                {
                    packetMetaData.PhyType = PhyTypes.Ht;
                    // An HT index packs the stream count and the per-stream MCS: index 15 gives
                    // MCS 7 with 2 streams, replacing the stream count taken from the flags.
                    packetMetaData.Mcs = (ushort)(rate % 8);
                    packetMetaData.SpatialStreams = (ushort)(rate / 8 + 1);
                }
                else
                {
                    packetMetaData.PhyType = PhyTypes.Vht;
                    packetMetaData.Mcs = rate;
                }
                // A short guard interval means 0.4 µs and a long one 0.8 µs; the rate is then
                // computed from MCS, streams, width and guard interval.
                double guardInterval = packetMetaData.IsShortGuardInterval ? 0.4 : 0.8;
                if (packetMetaData.PhyType == PhyTypes.He || packetMetaData.PhyType == PhyTypes.Eht)
                {
                    guardInterval = packetMetaData.GuardInterval;
                }
                packetMetaData.DataRate = PacketServices.CalculateDataRate(packetMetaData.Mcs, packetMetaData.SpatialStreams, packetMetaData.ChannelWidth, guardInterval, packetMetaData.PhyType);
                // The payload size comes from the block's own length field, not from the record
                // length.
                packetMetaData.Payload = _pcapStreamReader.ReadBytes(payloadLength);
                packetMetaData.PacketLength = packetMetaData.Payload.Length;
            }
            else if (headerId == (uint)ArrayLoader.IntAt(96))
            {
                _pcapStreamReader.Skip(ArrayLoader.IntAt(25));
                ushort payloadLength = _pcapStreamReader.ReadUInt16(true);
                _pcapStreamReader.Skip(1);
                packetMetaData.ChannelNumber = _pcapStreamReader.ReadByte();
                byte rate = _pcapStreamReader.ReadByte();
                packetMetaData.DataRate = rate / ArrayLoader.DoubleAt(9);
                _pcapStreamReader.Skip(5);
                packetMetaData.Payload = _pcapStreamReader.ReadBytes(payloadLength);
                packetMetaData.PacketLength = packetMetaData.Payload.Length;
            }
            else if (encapsulationId == (uint)ArrayLoader.IntAt(91) && header[16] == 0)
            {
                _pcapStreamReader.Skip(8);
                _pcapStreamReader.ReadUInt32(true);
                uint innerLength = _pcapStreamReader.ReadUInt32(true);
                packetMetaData = ReadRadiotapPacket(innerLength);
            }
            else if (firstLength == secondLength && (uint)(ArrayLoader.IntAt(97) + firstLength) <= length)
            {
                byte signal = _pcapStreamReader.ReadByte();
                // Signal and noise bytes of 128 or more are treated as signed dBm and smaller ones
                // as magnitudes to negate: 200 gives -56 and 60 gives -60.
                packetMetaData.Rssi = signal >= 128 ? (sbyte)signal : signal * -1;
                byte noise = _pcapStreamReader.ReadByte();
                packetMetaData.Noise = noise >= 128 ? (sbyte)noise : noise * -1;
                // This length is overwritten by the payload length below.
                packetMetaData.PacketLength = _pcapStreamReader.ReadUInt16(true);
                _pcapStreamReader.Skip(2);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.Skip(8);
                // The rate byte is halved, so 108 gives 54.
                packetMetaData.DataRate = _pcapStreamReader.ReadByte() / 2.0;
                packetMetaData.ChannelNumber = _pcapStreamReader.ReadByte();
                _pcapStreamReader.Skip(2);
                // The payload is the rest of the record after a fixed overhead of an ArrayLoader
                // value plus 20 bytes.
                packetMetaData.Payload = _pcapStreamReader.ReadBytes((int)length - ArrayLoader.IntAt(98) - 20);
                packetMetaData.PacketLength = packetMetaData.Payload.Length;
            }
            else if (reportedLength == capturedLength && ArrayLoader.IntAt(4) + (int)reportedLength == (int)length)
            {
                double rate = MtrReaderUtils.BytesToUInt16(header, 16) / ArrayLoader.DoubleAt(9);
                byte channelNumber = header[ArrayLoader.IntAt(94)];
                byte signal = header[ArrayLoader.IntAt(99)];
                int errorFlags = header[20] & 3;
                // Rate, channel, signal and the two low error bits of byte 20 must all be within
                // bounds for the metadata to be used; otherwise channel 1 and the ArrayLoader
                // floor rate are used. The two cases skip a different number of bytes before the
                // payload.
                if (rate > ArrayLoader.DoubleAt(10) && rate <= ArrayLoader.DoubleAt(11) && channelNumber <= ArrayLoader.IntAt(48) && signal <= ArrayLoader.IntAt(64) && errorFlags == 0)
                {
                    packetMetaData.ChannelNumber = channelNumber;
                    packetMetaData.DataRate = rate;
                    packetMetaData.Rssi = signal;
                    _pcapStreamReader.Skip(20);
                }
                else
                {
                    packetMetaData.ChannelNumber = 1;
                    packetMetaData.DataRate = ArrayLoader.DoubleAt(3);
                    _pcapStreamReader.Skip(16);
                }
                packetMetaData.Payload = _pcapStreamReader.ReadBytes((int)capturedLength);
                packetMetaData.PacketLength = packetMetaData.Payload.Length;
            }
            else
            {
                // None of the layouts matched, so the rest of the record is skipped.
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            return packetMetaData;
        }

        /// <summary>
        /// Decodes a radiotap header. It reads the header length and walks the present bitmap in
        /// field order, reading the timestamp, flags, rate, channel, signal, noise, HT, VHT and HE
        /// fields and skipping the others by size. It then jumps to the end of the header, so the
        /// payload start depends only on the header length, and computes a missing rate from MCS,
        /// streams, width and guard interval.
        /// </summary>
        private PacketMetaData ReadRadiotapPacket(uint length)
        {
            PacketMetaData packetMetaData = new PacketMetaData();
            byte[] packetByteArray = null;
            uint startingPosition = (uint)_pcapStreamReader.Position;
            _pcapStreamReader.StartRadiotapHeader();
            // Skips the version and pad bytes that come before the 16-bit header length.
            _pcapStreamReader.ReadByte();
            _pcapStreamReader.ReadByte();
            packetByteArray = _pcapStreamReader.ReadBytes(2);
            ushort headerLength = BitConverter.ToUInt16(packetByteArray, 0);
            // A header shorter than its own fixed 8 bytes or longer than the record is rejected
            // and the record skipped.
            if (headerLength < 8 || headerLength > length)
            {
                _pcapStreamReader.Position = startingPosition + length;
                return null;
            }
            packetByteArray = _pcapStreamReader.ReadBytes(4);
            uint flags = BitConverter.ToUInt32(packetByteArray, 0);
            // Bit 31 chains further present words; they are read and dropped until one lacks the
            // bit, so the fields they announce are not decoded.
            if ((flags & 0x80000000) != 0)
            {
                do
                {
                    packetByteArray = _pcapStreamReader.ReadBytes(4);
                } while ((BitConverter.ToUInt32(packetByteArray, 0) & 0x80000000) != 0);
            }
            // Fields follow in bit order, and each block reads its field only when that bit is set
            // in the first present word.
            if ((flags & 0x1) != 0)
            {
                packetByteArray = _pcapStreamReader.ReadBytes(8);
                uint timestampLow = BitConverter.ToUInt32(packetByteArray, 0);
                uint timestampHigh = BitConverter.ToUInt32(packetByteArray, 4);
                packetMetaData.Timestamp = PacketServices.ConvertTimestamp(timestampLow, timestampHigh);
            }
            // In the flags byte, 0x80 marks a short guard interval.
            if ((flags & 0x2) != 0)
            {
                byte frameFlags = _pcapStreamReader.ReadByte();
                packetMetaData.IsShortGuardInterval = (frameFlags & 0x80) != 0;
            }
            if ((flags & 0x4) != 0)
            {
                byte rate = _pcapStreamReader.ReadByte();
                // The rate is in half-megabit units, so 12 gives 6.
                packetMetaData.DataRate = rate / 2f;
            }
            if ((flags & 0x8) != 0)
            {
                // Channel frequency comes first, then channel flags; the flags are read but not
                // used.
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                packetMetaData.ChannelNumber = VerifyChannel(BitConverter.ToUInt16(packetByteArray, 0));
                packetByteArray = _pcapStreamReader.ReadBytes(2);
            }
            if ((flags & 0x10) != 0)
            {
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x20) != 0)
            {
                packetMetaData.Rssi = (sbyte)_pcapStreamReader.ReadByte();
            }
            if ((flags & 0x40) != 0)
            {
                packetMetaData.Noise = (sbyte)_pcapStreamReader.ReadByte();
            }
            // Bits 7 to 14 name fields this decoder has no use for; each is consumed by its size
            // so the stream stays lined up with the next field.
            if ((flags & 0x80) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
            }
            if ((flags & 0x100) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
            }
            if ((flags & 0x200) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
            }
            if ((flags & 0x400) != 0)
            {
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x800) != 0)
            {
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x1000) != 0)
            {
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x2000) != 0)
            {
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x4000) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
            }
            // The bit 18 field, 8 bytes, is consumed and ignored.
            if ((flags & 0x40000) != 0)
            {
                _pcapStreamReader.ReadBytes(4);
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
            }
            // HT MCS field: known, flags and index bytes. For index 13, MCS is 13 & 7 = 5 and the
            // stream count is 13 / 8 + 1 = 2; a bandwidth value of 1 in the flags means 40 MHz,
            // and any other value 20 MHz.
            if ((flags & 0x80000) != 0)
            {
                packetMetaData.PhyType = PhyTypes.Ht;
                byte mcsKnown = _pcapStreamReader.ReadByte();
                byte mcsFlags = _pcapStreamReader.ReadByte();
                byte mcsIndex = _pcapStreamReader.ReadByte();
                if ((mcsKnown & 1) != 0)
                {
                    packetMetaData.ChannelWidth = (mcsFlags & 3) == 1 ? ChannelWidth.Channel40MHz : ChannelWidth.Channel20MHz;
                }
                if ((mcsKnown & 4) != 0)
                {
                    packetMetaData.IsShortGuardInterval = (mcsFlags & 4) != 0;
                }
                if ((mcsKnown & 1) != 0)
                {
                    packetMetaData.Mcs = (ushort)(mcsIndex & 7);
                    packetMetaData.SpatialStreams = (ushort)(mcsIndex / 8 + 1);
                }
            }
            // The bit 20 field, 8 bytes, is consumed and ignored.
            if ((flags & 0x100000) != 0)
            {
                _pcapStreamReader.ReadBytes(4);
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
            }
            // VHT field: a known mask, flags and bandwidth, then four per-user MCS/NSS bytes of
            // which only the first is used, then coding, group id and a 16-bit value.
            if ((flags & 0x200000) != 0)
            {
                byte[] vhtKnownBytes = _pcapStreamReader.ReadBytes(2);
                byte vhtFlags = _pcapStreamReader.ReadByte();
                byte vhtBandwidth = _pcapStreamReader.ReadByte();
                byte vhtMcsNss = _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadBytes(2);
                ushort vhtKnown = BitConverter.ToUInt16(vhtKnownBytes, 0);
                if ((vhtKnown & 4) != 0)
                {
                    packetMetaData.IsShortGuardInterval = (vhtFlags & 4) != 0;
                }
                if ((vhtKnown & 0x40) != 0)
                {
                    // The low five bits hold the bandwidth code. The switch groups codes by the
                    // channel width they imply, and a code not listed leaves the width unchanged.
                    vhtBandwidth = (byte)(vhtBandwidth & 0x1F);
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
                            packetMetaData.ChannelWidth = ChannelWidth.Channel20MHz;
                            break;
                        case 1:
                        case 5:
                        case 6:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel40MHz;
                            break;
                        case 4:
                        case 12:
                        case 13:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel80MHz;
                            break;
                        case 11:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel160MHz;
                            break;
                    }
                }
                packetMetaData.PhyType = PhyTypes.Vht;
                // MCS is in the high nibble and the stream count in the low nibble, so 0x92 gives
                // MCS 9 with 2 streams.
                packetMetaData.Mcs = (ushort)(vhtMcsNss >> 4);
                packetMetaData.SpatialStreams = (ushort)(vhtMcsNss & 0xF);
            }
            // The bit 22 field, 12 bytes, is consumed and ignored.
            if ((flags & 0x400000) != 0)
            {
                _pcapStreamReader.ReadBytes(8);
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x800000) != 0)
            {
                // HE field: six 16-bit words kept raw in HeData; words 1 and 2 say which values in
                // the other words are known.
                packetMetaData.PhyType = PhyTypes.He;
                packetMetaData.HeData = new ushort[6];
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData1 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[0] = heData1;
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData2 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[1] = heData2;
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData3 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[2] = heData3;
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData4 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[3] = heData4;
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData5 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[4] = heData5;
                packetByteArray = _pcapStreamReader.ReadBytes(2);
                ushort heData6 = BitConverter.ToUInt16(packetByteArray, 0);
                packetMetaData.HeData[5] = heData6;
                // When the data-MCS-known bit is set, MCS is bits 8-11 of word 3 and the stream
                // count is the low nibble of word 6.
                if ((heData1 & 0x20) != 0)
                {
                    packetMetaData.Mcs = (ushort)((heData3 & 0xF00) >> 8);
                    packetMetaData.SpatialStreams = (ushort)(heData6 & 0xF);
                }
                // Guard interval codes 0, 1 and 2 give 0.8, 1.6 and 3.2 µs; code 3 leaves the
                // earlier value.
                if ((heData2 & 2) != 0)
                {
                    switch ((heData5 & 0x30) >> 4)
                    {
                        case 0:
                            packetMetaData.GuardInterval = 0.8;
                            break;
                        case 1:
                            packetMetaData.GuardInterval = 1.6;
                            break;
                        case 2:
                            packetMetaData.GuardInterval = 3.2;
                            break;
                    }
                }
                // When bandwidth is known, codes 0-3 set a full channel width and codes 4-10 name
                // a resource-unit size. Only the resource-unit codes compute the rate here, from
                // the RU size instead of the width.
                if ((heData1 & 0x4000) != 0)
                {
                    bool isResourceUnit = false;
                    RuAllocation ruAllocation = RuAllocation.TwentySixTone;
                    switch (heData5 & 0xF)
                    {
                        case 0:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel20MHz;
                            break;
                        case 1:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel40MHz;
                            break;
                        case 2:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel80MHz;
                            break;
                        case 3:
                            packetMetaData.ChannelWidth = ChannelWidth.Channel160MHz;
                            break;
                        case 4:
                            ruAllocation = RuAllocation.TwentySixTone;
                            isResourceUnit = true;
                            break;
                        case 5:
                            ruAllocation = RuAllocation.FiftyTwoTone;
                            isResourceUnit = true;
                            break;
                        case 6:
                            ruAllocation = RuAllocation.OneZeroSixTone;
                            isResourceUnit = true;
                            break;
                        case 7:
                            ruAllocation = RuAllocation.TwoFortyTwoTone;
                            isResourceUnit = true;
                            break;
                        case 8:
                            ruAllocation = RuAllocation.FourEightyFourTone;
                            isResourceUnit = true;
                            break;
                        case 9:
                            ruAllocation = RuAllocation.NineNinetySixTone;
                            isResourceUnit = true;
                            break;
                        case 10:
                            ruAllocation = RuAllocation.TwoTimesNineNinetySixTone;
                            isResourceUnit = true;
                            break;
                    }
                    if (isResourceUnit)
                    {
                        packetMetaData.DataRate = PacketServices.CalculateHeRuDataRate(packetMetaData.Mcs, packetMetaData.SpatialStreams, ruAllocation, packetMetaData.GuardInterval);
                    }
                }
            }
            // Bits 25 to 27 are consumed by size and ignored.
            if ((flags & 0x2000000) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadByte();
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x4000000) != 0)
            {
                _pcapStreamReader.ReadByte();
            }
            if ((flags & 0x8000000) != 0)
            {
                _pcapStreamReader.ReadBytes(2);
                _pcapStreamReader.ReadBytes(2);
            }
            // Jumping to the header end drops any bytes the field walk did not consume, such as
            // fields announced only in extended present words.
            _pcapStreamReader.Position = startingPosition + headerLength;
            // The rate is computed only when no field supplied one at or above the ArrayLoader
            // floor. HE and EHT frames use the guard interval from the HE field, and others use
            // 0.4 or 0.8 µs.
            if (packetMetaData.DataRate < ArrayLoader.DoubleAt(3))
            {
                double guardInterval = packetMetaData.IsShortGuardInterval ? 0.4 : 0.8;
                if (packetMetaData.PhyType == PhyTypes.He || packetMetaData.PhyType == PhyTypes.Eht)
                {
                    guardInterval = packetMetaData.GuardInterval;
                }
                packetMetaData.DataRate = PacketServices.CalculateDataRate(packetMetaData.Mcs, packetMetaData.SpatialStreams, packetMetaData.ChannelWidth, guardInterval, packetMetaData.PhyType);
            }
            // The payload is the record less the radiotap header, so a 200-byte record with a
            // 36-byte header leaves 164 bytes.
            packetMetaData.Payload = _pcapStreamReader.ReadBytes((int)length - headerLength);
            packetMetaData.PacketLength = packetMetaData.Payload.Length;
            return packetMetaData;
        }
        #endregion

        #region PCAPNGReaderCode
        /// <summary>
        /// Reads a section header block. Its byte-order magic sets the section's byte order, so the
        /// length bytes read first are decoded only after that order is known. The version and
        /// section length are discarded, and the interface table is cleared because interface ids
        /// start again at 0 in each section.
        /// </summary>
        private void ReadSectionHeaderBlock()
        {
            byte[] blockTotalLengthBytes = _pcapStreamReader.ReadBytes(4);
            uint byteOrderMagic = _pcapStreamReader.ReadUInt32(false);
            // Read little-endian, a big-endian section's 0x1A2B3C4D arrives reversed as
            // 0x4D3C2B1A.
            _isBigEndianFlag = byteOrderMagic == 0x4D3C2B1A;
            uint blockTotalLength = EnhancedByteArrayToUInt32(!_isBigEndianFlag, blockTotalLengthBytes, 0);
            _pcapStreamReader.ReadUInt16(_isBigEndianFlag);
            _pcapStreamReader.ReadUInt16(_isBigEndianFlag);
            _pcapStreamReader.ReadUInt64(_isBigEndianFlag);
            // Options are skipped by jumping to the trailing length, and reading it leaves the
            // reader at the next block.
            _pcapStreamReader.Position = blockTotalLength - 4;
            _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            _pcapNgInterfaceInfo = new Dictionary<uint, PcapBlockInfo>();
        }

        /// <summary>
        /// Registers one interface from its link type, reserved bytes, snap length and options. Its
        /// id is the table count before insertion, so the first interface in a section is 0 and the
        /// second 1, matching the ids that enhanced packet blocks cite.
        /// </summary>
        private void ReadInterfaceDescriptionBlock()
        {
            uint blockTotalLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            if (blockTotalLength < 12 || blockTotalLength > _pcapStreamReader.ItsFileSize)
            {
                DebugLog.e("PcapScannerService: Invalid block length {0} for interface description block. Stopping parse.", blockTotalLength);
                stopProcessing = true;
                return;
            }
            ushort linkType = _pcapStreamReader.ReadUInt16(_isBigEndianFlag);
            _pcapStreamReader.Skip(2);
            uint snapLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            // The link type goes into the first slot and is read back through BlockOffset; the
            // snap length goes into the second.
            PcapBlockInfo interfaceInfo = new PcapBlockInfo(linkType, snapLength);
            bool endOfOptions = false;
            _pcapNgInterfaceInfo = _pcapNgInterfaceInfo ?? new Dictionary<uint, PcapBlockInfo>();
            _pcapNgInterfaceInfo.Add((uint)_pcapNgInterfaceInfo.Count, interfaceInfo);

            // The loop stops at end-of-options or at the trailing length field, 4 bytes before the
            // block end.
            while (!endOfOptions && _pcapStreamReader.Position < (long)(uint)((int)blockTotalLength - 4))
            {
                ushort optionCode = _pcapStreamReader.ReadUInt16(_isBigEndianFlag);
                ushort optionLength = _pcapStreamReader.ReadUInt16(_isBigEndianFlag);
                // Option values are padded to 4-byte boundaries: a 5-byte value takes 3 padding
                // bytes and a 4-byte value none.
                int padding = optionLength % 4 == 0 ? 0 : 4 - optionLength % 4;
                switch (optionCode)
                {
                    case 0:
                        endOfOptions = true;
                        break;
                    case 2:
                        byte[] optionValue = _pcapStreamReader.ReadBytes(optionLength);
                        // Interface name, with trailing NUL characters trimmed.
                        interfaceInfo.Label = Encoding.UTF8.GetString(optionValue).TrimEnd(new char[1]);
                        _pcapStreamReader.Skip(padding);
                        break;
                    case 9:
                        // The timestamp resolution byte is later passed to ConvertTimestamp for
                        // this interface's packets; a zero-length option still reads one byte.
                        interfaceInfo.Kind = _pcapStreamReader.ReadByte();
                        if (optionLength > 0)
                        {
                            _pcapStreamReader.Skip(optionLength - 1 + padding);
                        }
                        break;
                    default:
                        _pcapStreamReader.Skip(optionLength + padding);
                        break;
                }
            }
            // The reader always returns to the trailing length, whatever the options loop
            // consumed.
            _pcapStreamReader.Position = blockTotalLength - 4;
            _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
        }

        /// <summary>
        /// Reads an enhanced packet block: interface id, a 64-bit timestamp split into high and low
        /// words, captured and original lengths (the original is discarded), then the packet data
        /// decoded by the interface's link type. It always leaves the reader at the block end, so a
        /// frame decoded short or not at all does not shift the next block.
        /// </summary>
        private PacketMetaData ReadEnhancedPacketBlock()
        {
            uint blockTotalLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            if (blockTotalLength < 12 || blockTotalLength > _pcapStreamReader.ItsFileSize)
            {
                DebugLog.e("PcapScannerService: Invalid block length {0} for enhanced packet block. Stopping parse.", blockTotalLength);
                stopProcessing = true;
                return null;
            }
            uint interfaceId = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            uint timestampUpperBits = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            uint timestampLowerBits = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            uint capturedLength = _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            _pcapStreamReader.ReadUInt32(_isBigEndianFlag);
            PcapBlockInfo interfaceInfo;
            // A packet that names an interface not yet described, or claims more data than its
            // block holds, is skipped.
            if (_pcapNgInterfaceInfo == null || !_pcapNgInterfaceInfo.TryGetValue(interfaceId, out interfaceInfo) || capturedLength > blockTotalLength)
            {
                _pcapStreamReader.Position = blockTotalLength;
                return null;
            }
            // Uses the interface's timestamp resolution, which is microseconds unless an option
            // set another.
            DateTime timestamp = PacketServices.ConvertTimestamp(timestampUpperBits, timestampLowerBits, interfaceInfo.Kind);
            uint linkType = interfaceInfo.BlockOffset;
            PacketMetaData packetMetaData = null;

            // Any other link type leaves the packet null, and it is skipped like an undecodable
            // frame.
            if (linkType == 1)
            {
                packetMetaData = ReadEthernetPacket(capturedLength);
            }
            else if (linkType == 192)
            {
                packetMetaData = ReadPpiPacket(capturedLength);
            }
            else if (linkType == 127)
            {
                packetMetaData = ReadRadiotapPacket(capturedLength);
            }

            if (packetMetaData != null)
            {
                packetMetaData.Timestamp = timestamp;
                // Applies the same ArrayLoader rate floor as the classic pcap scan, so both
                // formats reach the processor with comparable rates.
                if (packetMetaData.DataRate < ArrayLoader.DoubleAt(3))
                {
                    packetMetaData.DataRate = ArrayLoader.DoubleAt(3);
                }
            }
            _pcapStreamReader.Position = blockTotalLength;
            return packetMetaData;
        }
        #endregion

        /// <summary>
        /// Per-interface record for pcapng. Whatever the names say, the constructor's first value
        /// is the interface link type and the second its snap length, both fixed at creation, while
        /// Kind and Label come from options.
        /// </summary>
        internal class PcapBlockInfo
        {
            private readonly uint _blockOffset;
            private readonly uint _blockLength;
            private byte _kind;
            private string _label;
            private string _comment;

            internal uint BlockOffset
            {
                get { return _blockOffset; }
            }

            internal uint BlockLength
            {
                get { return _blockLength; }
            }

            internal byte Kind
            {
                get { return _kind; }
                set { _kind = value; }
            }

            internal string Label
            {
                get { return _label; }
                set { _label = value; }
            }

            internal string Comment
            {
                get { return _comment; }
                set { _comment = value; }
            }

            internal PcapBlockInfo(uint blockOffset, uint blockLength)
            {
                _blockOffset = blockOffset;
                _blockLength = blockLength;
                // Defaults to microsecond resolution, which applies when the interface has no
                // resolution option.
                Kind = (byte)PacketServices.MICROSECOND_RESOLUTION;
            }
        }
    }
}
