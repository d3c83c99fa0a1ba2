/*
 * Writes pcap capture files of 802.11 frames, with a radiotap header in front of each frame, in
 * three ways. The first is a one-shot dump of a packet array. The second is a streaming file that
 * is opened, appended to and closed across calls. The third is a summary file that turns the
 * tracked BSSIDs and clients into synthesized beacons and association requests. Every path writes
 * the file header first, then for each frame a record header, a radio header and the frame bytes.
 * The streaming path keeps its open writer in a field between calls, so StartPacketCaptureFile
 * must come before AppendPacketCaptureFile and ClosePacketCaptureFile, and Dispose closes whatever
 * is still open.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(IPcapWriterService))]
    public partial class PcapWriterService : IPcapWriterService, IDisposable
    {
        private bool _isDisposed;
        /// <summary>
        /// Unix epoch in UTC. WriteTimestamp subtracts it from each DateTime to get the seconds and
        /// microseconds that the pcap record and radiotap TSFT fields carry.
        /// </summary>
        private readonly DateTime _beginningOfWinMillisCounter;
        private IEventAggregator _eventAggregator;
        private IWiFiCollections _wiFiCollections;
        /// <summary>
        /// Address written as the destination of every synthesized beacon.
        /// </summary>
        private IMacAddress _macAddress;
        /// <summary>
        /// Writer for the streaming capture. It is null when no file is open, which is how Append
        /// and Close detect that Start was never called or that the file is already closed.
        /// </summary>
        private BinaryWriter _pcapFileArchive;

        private string _ItsPacketCaptureFolder;
        /// <summary>
        /// CreateCaptureFilename combines this folder with the description, so it must be set
        /// first, because Path.Combine throws on a null path.
        /// </summary>
        public string ItsPacketCaptureFolder
        {
            get => _ItsPacketCaptureFolder;
            set => _ItsPacketCaptureFolder = value;
        }

        #region Constructors

        [ImportingConstructor]
        public PcapWriterService(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollections = wiFiCollections;
            _beginningOfWinMillisCounter = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            _macAddress = MacAddressFactory.NewMacAddress();
            // Subscribing here means a summary export event is handled without any further setup
            // call.
            SubscribeToEvents();
        }

        #endregion

        #region Subscription

        private void SubscribeToEvents()
        {
            _eventAggregator
                .GetEvent<ExportSummaryRequestEvent>()
                .Subscribe(OnExportSummaryRequested);
        }

        /// <summary>
        /// The returned task is not awaited, so the handler returns before the file is written.
        /// </summary>
        private void OnExportSummaryRequested(string fileName)
        {
            WriteSummaryPcapFileAsync(fileName);
        }

        public async Task WriteSummaryPcapFileAsync(string fileName)
        {
            // With no BSSIDs, no file is created at all, not even a header-only one.
            if (_wiFiCollections.AllBssids.Count == 0) return;

            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                var cancellationToken = cancellationTokenSource.Token;

                try
                {
                    // FileMode.Create overwrites an existing file. An IOException from opening or
                    // writing is swallowed, so a failed export gives the caller no signal.
                    using (var pcapFileArchive = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                    {
                        await Task.Run(() => WriteSummary(pcapFileArchive), cancellationToken)
                            .ConfigureAwait(false);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// All beacons are written first, then the association requests, each group sorted by
        /// LastHeard. Timestamps therefore ascend within each group but may jump back where the two
        /// groups meet.
        /// </summary>
        private void WriteSummary(BinaryWriter pcapFileArchive)
        {
            // write file header
            WriteFileHeader(pcapFileArchive);

            foreach (var bssid in _wiFiCollections.AllBssids.Values.OrderBy(x => x.LastHeard))
            {
                // beacon header and fixed parameters are 36 bytes
                var length = 36 + bssid.InformationElementBytes.Length;
                // The 24 is the legacy radiotap size, which the record header adds to the frame
                // length. A BSSID with 10 bytes of information elements gives a stored length of
                // 36 + 10 + 24 = 70.
                WritePacketRecordHeader(pcapFileArchive, bssid.LastHeard, length, 24);

                // -100 dBm is written when a signal or noise reading is absent, because the legacy
                // header always includes both fields.
                var rssi = bssid.RssiAmplitudeDbm.GetValueOrDefault(-100);
                var noise = bssid.NoiseFloorDbm.GetValueOrDefault(-100);
                WriteLegacyRadioTapHeader(pcapFileArchive, bssid.LastHeard, bssid.Channel.Number, rssi, noise);

                WriteBeaconHeader(pcapFileArchive, bssid);
                WriteBeaconBody(pcapFileArchive, bssid);
            }

            // Only clients whose ConnectionStatus value has bit 0 set are exported. Each one's
            // AssociatedBssid supplies the channel and the addresses of its request.
            var associatedClients = _wiFiCollections.AllClients.Values
                .Where(x => ((int) x.ConnectionStatus & 1) == 1)
                .OrderBy(x => x.LastHeard);

            foreach (var client in associatedClients)
            {
                // association request header and fixed parameters are 28 bytes
                var length = 28 + client.InformationElementBytes.Length;
                WritePacketRecordHeader(pcapFileArchive, client.LastHeard, length, 24);

                var rssi = client.RssiAmplitudeDbm.GetValueOrDefault(-100);
                var noise = client.NoiseFloorDbm.GetValueOrDefault(-100);
                WriteLegacyRadioTapHeader(
                    pcapFileArchive, client.LastHeard, client.AssociatedBssid.Channel.Number, rssi, noise);

                WriteAssociationRequestHeader(pcapFileArchive, client);
                WriteAssociationRequestBody(pcapFileArchive, client);
            }

            pcapFileArchive.Flush();
            pcapFileArchive.Close();
        }

        #endregion

        #region IPcapWriterService implementation

        /// <param name="packets">array of <see cref="PacketMetaData"/></param>
        /// <param name="fileName">absolute file path and name, with or without extension</param>
        /// <returns>true if file created</returns>
        public bool WritePacketCaptureFile(PacketMetaData[] packets, string fileName)
        {
            // A null array returns false without touching the disk, while an empty array produces
            // a header-only file and returns true.
            if (packets == null) return false;

            try
            {
                // Only IOException and UnauthorizedAccessException become false. Other exceptions,
                // such as an ArgumentException from a malformed path, propagate to the caller.
                using (var pcapFileArchive = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    // write file header
                    WriteFileHeader(pcapFileArchive);

                    var numPackets = packets.Length;
                    var progressPacketsCounter = 0;

                    // write packets
                    foreach (var packet in packets)
                    {
                        // The size is chosen per packet (36 when an MCS index is present, 24
                        // otherwise) and must match what WriteRadioTapHeaderBssid writes next, or
                        // the record lengths will be wrong.
                        var headerSize = GetRadioTapHeaderSize(packet);
                        WritePacketRecordHeader(pcapFileArchive, packet.LastReceived, packet.CapturedLength,
                            packet.OriginalLength, headerSize);

                        WriteRadioTapHeaderBssid(pcapFileArchive, packet);
                        WritePacketData(pcapFileArchive, packet);

                        // Progress is published as a fraction every 1000 packets. With 2500
                        // packets it publishes 0.4 and 0.8, never 1.0, and then 0 once the file is
                        // closed.
                        if ((progressPacketsCounter += 1) % 1000 == 0)
                        {
                            _eventAggregator
                                .GetEvent<PcapSaveProgressEvent>()
                                .Publish(progressPacketsCounter / (double) numPackets);
                        }
                    }

                    pcapFileArchive.Flush();
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            // The final 0 is published only on success, because the failure paths return before
            // this point.
            _eventAggregator
                .GetEvent<PcapSaveProgressEvent>()
                .Publish(0);
            return true;
        }

        /// <summary>
        /// Opens the file that later Append calls write to and writes its header. If the open
        /// fails, the method returns false and the field keeps its previous value.
        /// </summary>
        public bool StartPacketCaptureFile(string fileName)
        {
            try
            {
                _pcapFileArchive = new BinaryWriter(File.Open(fileName, FileMode.Create));
                // write file header
                WriteFileHeader(_pcapFileArchive);
            }
            catch(ArgumentException)
            {
                return false;
            }
            catch(IOException)
            {
                return false;
            }
            catch(UnauthorizedAccessException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends records to the file opened by StartPacketCaptureFile, without flushing or
        /// reporting progress. It returns false for a null array or when no file is open, and write
        /// errors are not caught here.
        /// </summary>
        public bool AppendPacketCaptureFile(PacketMetaData[] packets)
        {
            if (packets == null) return false;
            if (_pcapFileArchive == null) return false;

            foreach (var packet in packets)
            {
                var headerSize = GetRadioTapHeaderSize(packet);
                WritePacketRecordHeader(_pcapFileArchive, packet.LastReceived, packet.CapturedLength,
                    packet.OriginalLength, headerSize);

                WriteRadioTapHeaderBssid(_pcapFileArchive, packet);
                WritePacketData(_pcapFileArchive, packet);
            }

            return true;
        }

        /// <summary>
        /// Flushes and closes the streaming file, or returns false if none is open, so a second
        /// call does nothing.
        /// </summary>
        public bool ClosePacketCaptureFile()
        {
            if (_pcapFileArchive == null) return false;

            _pcapFileArchive.Flush();
            _pcapFileArchive.Close();
            _pcapFileArchive = null;
            return true;
        }

        #endregion

        #region PacketMetaData

        /// <summary>
        /// FrameData must be exactly as long as the CapturedLength already written to the record
        /// header, or readers lose their place in the file.
        /// </summary>
        private void WritePacketData(BinaryWriter writer, PacketMetaData packet)
        {
            writer.Write(packet.FrameData);
        }

        #endregion

        #region Beacons and association requests

        /// <summary>
        /// Builds the beacon MAC header. The uint 0x80 is stored little-endian as bytes 80 00 00
        /// 00, which gives the beacon frame control and a zero duration, and three addresses and a
        /// zero sequence control follow.
        /// </summary>
        private void WriteBeaconHeader(BinaryWriter writer, IBssidDetails bssid)
        {
            var bssidBytes = bssid.MacAddress.GetBytes();

            // frame control (beacon) and duration
            writer.Write((uint) 0x80);
            // destination
            writer.Write(_macAddress.GetBytes());
            // source
            writer.Write(bssidBytes);
            // bssid
            writer.Write(bssidBytes);
            // sequence
            writer.Write((ushort) 0);
        }

        /// <summary>
        /// The 8-byte timestamp here holds seconds then microseconds from WriteTimestamp, not a raw
        /// TSF counter. Interval, capabilities and the stored information elements follow it.
        /// </summary>
        private void WriteBeaconBody(BinaryWriter writer, IBssidDetails bssid)
        {
            WriteTimestamp(writer, bssid.LastHeard);
            writer.Write(bssid.Interval);
            writer.Write(bssid.Capabilities);
            writer.Write(bssid.InformationElementBytes);
        }

        /// <summary>
        /// Same layout as the beacon header, but frame control 0 marks an association request, the
        /// BSSID is the destination and the client is the source.
        /// </summary>
        private void WriteAssociationRequestHeader(BinaryWriter writer, IClientDetails client)
        {
            var bssidBytes = client.AssociatedBssid.MacAddress.GetBytes();

            // frame control (association request) and duration
            writer.Write((uint) 0);
            // destination
            writer.Write(bssidBytes);
            // source
            writer.Write(client.MacAddress.GetBytes());
            // bssid
            writer.Write(bssidBytes);
            // sequence
            writer.Write((ushort) 0);
        }

        /// <summary>
        /// The fixed fields are capabilities then Interval, the reverse of the beacon order, and
        /// there is no timestamp.
        /// </summary>
        private void WriteAssociationRequestBody(BinaryWriter writer, IClientDetails client)
        {
            writer.Write(client.Capabilities);
            writer.Write(client.Interval);
            writer.Write(client.InformationElementBytes);
        }

        #endregion

        #region Radio Information capture header aka PPI header

        /// <summary>
        /// Builds a 32-byte PPI header: 8 bytes that name DLT 105, then one 20-byte 802.11-Common
        /// field. That field holds TSF (8), flags (2), rate (2), frequency (2), channel flags (2),
        /// FHSS (2), signal (1) and noise (1).
        /// </summary>
        public void WritePpiHeader(
            BinaryWriter writer, ulong timestamp, uint channel, int rssi, int noise, double rateMbps = 0)
        {
            byte version = 0, pad = 0;

            // PPI Version
            writer.Write(version);

            // PPI Flags
            writer.Write(pad);

            // PPI header length
            writer.Write((ushort) 32);

            // DLT (IEEE 802.11)
            writer.Write((uint) 105);

            // field type 802.11-Common
            writer.Write((ushort) 2);

            // field length
            writer.Write((ushort) 20);

            // TSF
            WriteTsf(writer, timestamp);

            // Flags
            writer.Write((ushort) 0);

            // Rate in 500 kbps units
            var rate = (int) (rateMbps * 2);
            // A zero rate is replaced by the lowest mandatory rate of the band: 2 (1 Mbps) below
            // channel 36, 12 (6 Mbps) otherwise. A given 54 Mbps becomes 108.
            if (rateMbps == 0)
            {
                rate = channel < 36 ? 2 : 12;
            }

            writer.Write((ushort) rate);

            // Channel Frequency
            writer.Write(GetChannelFrequencyInMhz(channel));

            // Channel Flags
            if (channel > 14)
            {
                // 0x140 combines the 5 GHz flag 0x100 with the OFDM flag 0x40.
                writer.Write((ushort) 0x140);
            }
            else
            {
                var channelFlags = 0xC0;
                // The rate is in 500 kbps units here, so 2, 4, 11 and 22 mean 1, 2, 5.5 and 11
                // Mbps, and those rates get the 2 GHz flag without OFDM.
                if (rate == 2 || rate == 4 || rate == 11 || rate == 22)
                {
                    channelFlags = 0x80;
                }

                writer.Write((ushort) channelFlags);
            }

            // FHSS Hop Set and Pattern
            writer.Write((ushort) 0);

            // SSI Signal
            writer.Write((sbyte) rssi);

            // SSI Noise
            writer.Write((sbyte) noise);
        }

        #endregion

        #region RadioTapHeader

        private int GetRadioTapHeaderSize(PacketMetaData x)
        {
            // Must agree with WriteRadioTapHeaderBssid, which writes the 36-byte annotated header
            // only when McsIndex is above zero.
            return x.McsIndex <= 0 ? 24 : 36;
        }

        private void WriteRadioTapHeaderBssid(BinaryWriter writer, PacketMetaData packet)
        {
            if (packet.McsIndex > 0)
            {
                WriteAnnotatedRadioTapHeader(writer, packet);
            }
            else
            {
                WriteLegacyRadioTapHeader(
                    writer, packet.LastReceived, packet.Channel, packet.Signal, packet.Noise, packet.Rate);
            }
        }

        /// <summary>
        /// Present flags 0x6F plus bit 21 (0x200000) add a VHT field. Its 12 bytes start at offset
        /// 24, which is already aligned, so no padding is needed. The rate byte stays 0 because the
        /// MCS describes the rate.
        /// </summary>
        private void WriteAnnotatedRadioTapHeader(BinaryWriter writer, PacketMetaData packet)
        {
            // version and pad
            writer.Write((ushort) 0);

            // header length
            writer.Write((ushort) 36);

            // present flags: TSFT, Flags, Rate, Channel, Signal, Noise, VHT
            writer.Write((uint) 0x20006F);

            // TSFT
            WriteTimestamp(writer, packet.LastReceived);

            // Flags
            writer.Write((byte) 0);

            // Rate
            writer.Write((byte) 0);

            // Channel
            WriteChannel(writer, packet.Channel, packet.Rate);

            // SSI
            writer.Write((sbyte) packet.Signal);

            // SSI noise
            writer.Write((sbyte) packet.Noise);

            // VHT known: guard interval and bandwidth
            writer.Write((ushort) 0x44);

            // VHT flags
            var vhtFlags = packet.IsShortGuardInterval ? 4 : 0;
            // 0x04 is the VHT short guard interval flag, which matches the guard interval bit set
            // in the known mask 0x44.
            writer.Write((byte) vhtFlags);

            // VHT bandwidth
            writer.Write(GetRadioTapChannelFlags(packet.Channel, packet.ChannelWidth));

            // VHT mcs and nss for the first user
            var mcsNss = packet.McsIndex << 4 | packet.SpatialStreams;
            // The MCS goes in the upper nibble and the stream count in the lower, so MCS 9 with 2
            // streams gives 0x92. Only the first of the four user slots is filled.
            writer.Write((byte) mcsNss);
            writer.Write((byte) 0);
            writer.Write((ushort) 0);

            // coding, group id and partial aid
            writer.Write((uint) 0);
        }

        /// <summary>
        /// Writes 24 bytes: version and pad (2), length (2), present flags 0x6F (4), TSFT (8),
        /// flags (1), rate (1), channel (4), signal (1) and noise (1). Every field falls on its
        /// natural alignment, so no padding is needed.
        /// </summary>
        public void WriteLegacyRadioTapHeader(
            BinaryWriter writer, DateTime dateTime, uint channel, int rssi, int noise, double rateMbps = 0)
        {
            // version and pad
            writer.Write((ushort) 0);

            // header length
            writer.Write((ushort) 24);

            // present flags: TSFT, Flags, Rate, Channel, Signal, Noise
            writer.Write((uint) 0x6F);

            // TSFT
            WriteTimestamp(writer, dateTime);

            // Flags
            writer.Write((byte) 0);

            // Rate in 500 kbps units
            var rate = (int)(rateMbps * 2);
            // Same rule as the PPI header: 5.5 Mbps becomes 11, and a zero rate becomes 2 or 12
            // depending on the band.
            if (rateMbps == 0)
            {
                rate = channel < 36 ? 2 : 12;
            }

            writer.Write((byte) rate);

            // Channel
            WriteChannel(writer, channel, rateMbps);

            // SSI
            writer.Write((sbyte) rssi);

            // SSI noise
            writer.Write((sbyte) noise);
        }

        /// <summary>
        /// Channels above 14 get only the 5 GHz flag 0x100, unlike the 0x140 that the PPI path
        /// writes.
        /// </summary>
        private void WriteChannel(BinaryWriter writer, uint channel, double rateMbps)
        {
            // Channel Frequency
            writer.Write(GetChannelFrequencyInMhz(channel));

            // Channel Flags
            if (channel > 14)
            {
                writer.Write((ushort) 0x100);
                return;
            }

            var channelFlags = 0xC0;
            // Unlike WritePpiHeader, this compares the rate in Mbps, not in 500 kbps units.
            if (rateMbps == 2.0 || rateMbps == 1.0 || rateMbps == 5.5 || rateMbps == 11.0)
            {
                channelFlags = 0x80;
            }

            writer.Write((ushort) channelFlags);
        }

        /// <summary>
        /// Maps the width to the VHT bandwidth byte: 20, 40, 80 and 160 MHz become 0, 1, 4 and 11.
        /// 80+80 shares the 160 value, and any other width gives 0.
        /// </summary>
        private byte GetRadioTapChannelFlags(uint channel, ChannelWidth channelWidth)
        {
            switch (channelWidth)
            {
                case ChannelWidth.Is20MHz:
                    return 0;

                case ChannelWidth.Is40MHz:
                    return 1;

                case ChannelWidth.Is80MHz:
                    return 4;

                case ChannelWidth.Is160MHz:
                case ChannelWidth.Is80Plus80MHz:
                    return 11;

                default: return 0;
            }
        }

        #endregion

        #region Timestamps and packet records

        private void WriteTimestamp(BinaryWriter writer, DateTime dateTime)
        {
            // DateTime subtraction does not convert between kinds, so the value is measured from
            // the epoch exactly as it stands.
            var sinceEpoch = dateTime - _beginningOfWinMillisCounter;
            var seconds = (uint) Math.Floor(sinceEpoch.TotalSeconds);
            // A tick is 100 ns, so the remainder within the second divided by 10 gives
            // microseconds. For example, 1.2345678 s is 12345678 ticks, the remainder is 2345678,
            // and the result is 234567 µs.
            var microseconds = (uint) (sinceEpoch.Ticks % TimeSpan.TicksPerSecond / 10);

            writer.Write(seconds);
            writer.Write(microseconds);
        }

        private void WriteTsf(BinaryWriter writer, ulong timestamp)
        {
            // The high 32-bit word is written before the low one, so 0x0000000100000002 becomes 1
            // followed by 2.
            var upper = (uint) (timestamp >> 32);
            var lower = (uint) (timestamp & uint.MaxValue);

            writer.Write(upper);
            writer.Write(lower);
        }

        private void WritePacketRecordHeader(BinaryWriter writer, DateTime timestamp, int length, int headerLength)
        {
            WritePacketRecordHeader(writer, timestamp, length, length, headerLength);
        }

        private void WritePacketRecordHeader(
            BinaryWriter writer, DateTime timestamp, int capturedLength, int originalLength, int headerLength)
        {
            WriteTimestamp(writer, timestamp);
            // Both stored lengths include the radio header size, because that header sits in front
            // of the frame in every record.
            writer.Write((uint) (capturedLength + headerLength));

            // The original length is raised to at least the captured length. Captured 100 and
            // original 80 with a 24-byte header write 124 twice.
            var actualLength = originalLength < capturedLength ? capturedLength : originalLength;
            writer.Write((uint) (actualLength + headerLength));
        }

        /// <summary>
        /// Channels below 14 map to 2407 + 5n (channel 6 gives 2437), channel 14 maps to 2484, and
        /// anything higher maps to 5000 + 5n (channel 36 gives 5180).
        /// </summary>
        private ushort GetChannelFrequencyInMhz(uint channel)
        {
            if (channel < 14)
                return (ushort) (channel * 5 + 2407);

            if (channel == 14)
                return (ushort) 2484;

            return (ushort) (channel * 5 + 5000);
        }

        #endregion

        public string CreateCaptureFilename(string description)
        {
            var startTime = DateTime.Now;
            // The short date and time formats come from the current culture. Only slashes, colons
            // and spaces are replaced, so other separators a culture uses stay in the name.
            var datePart = startTime.ToShortDateString().Replace("/", ".");
            var minutePart = startTime.ToShortTimeString().Replace(":", ".").Replace(" ", "_");
            var capturePath = Path.Combine(ItsPacketCaptureFolder, description);
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}{3}", capturePath, datePart, minutePart,
                ".pcap");
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once, because a second call returns immediately, and the only thing it
        /// releases is the streaming writer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed) return;

            if (disposing)
            {
                // The other writing paths close their files in their own using blocks, so only a
                // streaming capture can still be open here.
                ClosePacketCaptureFile();
            }

            _isDisposed = true;
        }

        #endregion
    }
}
