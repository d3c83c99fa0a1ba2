using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Capture.PcapScanner.Services;
using RalnoVan.Capture.PcapReader.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Services;
using RalnoVan.UnilyticsLogger.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Capture
{
    public class CaptureFileJobTests : IDisposable
    {
        private static readonly DateTime T0 = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc).AddTicks(1234560);
        private readonly List<string> _files = new List<string>();
        private readonly CompositionContainer _container;
        private readonly IEventAggregator _events = new EventAggregator();

        public CaptureFileJobTests()
        {
            _container = new CompositionContainer(new TypeCatalog(typeof(PcapScannerService), typeof(SnapshotReaderService), typeof(PcapWriterService)));
            _container.ComposeExportedValue<IEventAggregator>(_events);
            _container.ComposeExportedValue<IWiFiCollections>(new BssidOnlyCollections());
            _container.ComposeExportedValue<IUnilyticsLogger>(new QuietLogger());
        }

        public void Dispose()
        {
            _container.Dispose();
            _files.ForEach(File.Delete);
        }

        [Theory]
        [InlineData("pcap-le")]
        [InlineData("pcap-le-adapter-clock")]
        [InlineData("pcap-be-ppi")]
        [InlineData("pcapng")]
        [InlineData("pcapng-be")]
        public void OpeningACaptureFileFillsTheCollectionsFromItsBeacons(string kind)
        {
            string file = Temp(kind.StartsWith("pcapng") ? ".pcapng" : ".pcap");
            File.WriteAllBytes(file, kind.StartsWith("pcap-le") ? PcapRadiotap(kind.EndsWith("clock")) : kind == "pcapng" ? PcapNgRadiotap() : kind == "pcapng-be" ? PcapNgRadiotap(true) : PcapBigEndianPpi());

            ChannelScanInfo scan = Read(file);

            var bssids = _container.GetExportedValue<IWiFiCollections>().ItsBssidCollection.Values.OrderBy(b => b.ItsMacAddress.Value).ToList();
            Assert.Equal(new[] { "Office", "Lab" }, bssids.Select(b => ((BssidDetails)b).ItsSsid));
            Assert.Equal(kind == "pcap-be-ppi" ? new uint[] { 11 } : new uint[] { 6, 36 }, scan.Channels.OrderBy(c => c));
            Assert.Equal(T0.AddSeconds(1), scan.TimeStamp + scan.Duration);
            // The scanner is the program's capture file reader too: the View menu and the event graph read the
            // opened capture's first and last packet times from it.
            var reader = _container.GetExportedValue<IPcapReaderService>();
            Assert.Equal(T0, reader.ItsPacketStartTime);
            Assert.Equal(T0.AddSeconds(1), reader.ItsPacketEndTime);
        }

        [Theory]
        [InlineData("pcap-le")]
        [InlineData("pcapng")]
        public void ACaptureWhoseLastRecordCannotBeReadStillFinishesOpening(string kind)
        {
            string file = Temp(kind == "pcapng" ? ".pcapng" : ".pcap");
            // pcap: a radiotap record whose header is shorter than its fixed part; pcapng: a packet block from an
            // interface the file never described.
            byte[] last = kind == "pcapng"
                ? new byte[] { 6, 0, 0, 0, 32, 0, 0, 0, 9, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 32, 0, 0, 0 }
                : new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0, 8, 0, 0, 0, 0, 0, 4, 0, 0, 0, 0, 0 };
            File.WriteAllBytes(file, (kind == "pcapng" ? PcapNgRadiotap() : PcapRadiotap()).Concat(last).ToArray());

            ChannelScanInfo scan = Read(file);

            Assert.Equal(new uint[] { 6, 36 }, scan.Channels.OrderBy(c => c));
            Assert.Equal(T0.AddSeconds(1), scan.TimeStamp + scan.Duration);
        }

        [Fact]
        public void ASavedCaptureOpensAgainWithItsFrameTimes()
        {
            var writer = _container.GetExportedValue<IPcapWriterService>();
            string file = Temp(".pcap");
            var packets = new[] { Packet(T0, 6, CaptureFrames.Beacon(0x10, "Office")), Packet(T0.AddSeconds(2), 36, CaptureFrames.Beacon(0x20, "Lab")) };

            Assert.True(writer.WritePacketCaptureFile(packets, file));
            ChannelScanInfo scan = Read(file);

            Assert.Equal(T0.AddSeconds(2), scan.TimeStamp + scan.Duration);
        }

        private ChannelScanInfo Read(string file)
        {
            var done = new ManualResetEventSlim();
            var scans = new List<ChannelScanInfo>();
            var failures = new List<string>();
            _events.GetEvent<ChannelScanCompletedEvent>().Subscribe(scans.Add, true);
            _events.GetEvent<ScannerFailureEvent>().Subscribe(failures.Add, true);
            _events.GetEvent<PcapOpenProgressEvent>().Subscribe(p => done.Set(), true);
            _container.GetExportedValues<IScannerService>().Single().ReadFile(file);
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Empty(failures);
            return scans.Last();
        }

        internal static PacketMetaData Packet(DateTime time, uint channel, byte[] frame)
        {
            return new PacketMetaData { Timestamp = time, ChannelNumber = channel, Rssi = -50, Noise = -95, Payload = frame, PacketLength = frame.Length };
        }

        // Radiotap: TSFT (seconds, microseconds, as the pcap writer puts them), channel, signal.
        // The channel field holds the channel number itself.
        private static byte[] Radiotap(DateTime time, ushort channel, byte[] frame)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write((ushort)0); w.Write((ushort)21); w.Write(0x29u);
            TimeSpan t = time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            w.Write((uint)t.TotalSeconds); w.Write((uint)(t.Ticks % TimeSpan.TicksPerSecond / 10));
            w.Write(channel); w.Write((ushort)0xA0); w.Write((sbyte)-40);
            w.Write(frame);
            return m.ToArray();
        }

        // The record header holds the capture time; an adapter's own TSFT counts from the adapter's start.
        internal static byte[] PcapRadiotap(bool adapterClock = false)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(0xA1B2C3D4u); w.Write((ushort)2); w.Write((ushort)4); w.Write(0); w.Write(0u); w.Write(65535u); w.Write(127u);
            foreach (var p in new[] { Tuple.Create(T0, (ushort)6, CaptureFrames.Beacon(0x10, "Office")), Tuple.Create(T0.AddSeconds(1), (ushort)36, CaptureFrames.Beacon(0x20, "Lab")) })
            {
                TimeSpan t = p.Item1 - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                byte[] r = Radiotap(adapterClock ? new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) + (p.Item1 - T0) : p.Item1, p.Item2, p.Item3);
                w.Write((uint)t.TotalSeconds); w.Write((uint)(t.Ticks % TimeSpan.TicksPerSecond / 10)); w.Write((uint)r.Length); w.Write((uint)r.Length); w.Write(r);
            }
            return m.ToArray();
        }

        private static byte[] PcapBigEndianPpi()
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            Action<uint> be = v => w.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
            be(0xA1B2C3D4u); w.Write(new byte[] { 0, 2, 0, 4 }); be(0); be(0); be(65535u); be(192u);
            foreach (var p in new[] { Tuple.Create(T0, CaptureFrames.Beacon(0x10, "Office")), Tuple.Create(T0.AddSeconds(1), CaptureFrames.Beacon(0x20, "Lab")) })
            {
                var r = new MemoryStream();
                var rw = new BinaryWriter(r);
                rw.Write((byte)0); rw.Write((byte)0); rw.Write((ushort)32); rw.Write(105u);
                rw.Write((ushort)2); rw.Write((ushort)20); rw.Write(0UL); rw.Write((ushort)0); rw.Write((ushort)12);
                rw.Write((ushort)11); rw.Write((ushort)0x140); rw.Write((ushort)0); rw.Write((sbyte)-40); rw.Write((sbyte)-95);
                rw.Write(p.Item2);
                TimeSpan t = p.Item1 - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                be((uint)t.TotalSeconds); be((uint)(t.Ticks % TimeSpan.TicksPerSecond / 10)); be((uint)r.Length); be((uint)r.Length);
                w.Write(r.ToArray());
            }
            return m.ToArray();
        }

        // A big-endian file writes each block field high byte first; the radiotap header stays little-endian.
        private static byte[] PcapNgRadiotap(bool bigEndian = false)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            Action<byte[]> field = b => w.Write(bigEndian ? Enumerable.Reverse(b).ToArray() : b);
            Action<uint> u32 = v => field(BitConverter.GetBytes(v));
            Action<ushort> u16 = v => field(BitConverter.GetBytes(v));
            u32(0x0A0D0D0Au); u32(28u); u32(0x1A2B3C4Du); u16(1); u16(0); w.Write(ulong.MaxValue); u32(28u);
            u32(1u); u32(20u); u16(127); u16(0); u32(65535u); u32(20u);
            foreach (var p in new[] { Tuple.Create(T0, (ushort)6, CaptureFrames.Beacon(0x10, "Office")), Tuple.Create(T0.AddSeconds(1), (ushort)36, CaptureFrames.Beacon(0x20, "Lab")) })
            {
                byte[] r = Radiotap(p.Item1, p.Item2, p.Item3);
                int padded = (r.Length + 3) / 4 * 4;
                ulong micros = (ulong)((p.Item1 - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10);
                u32(6u); u32((uint)(32 + padded)); u32(0u); u32((uint)(micros >> 32)); u32((uint)micros);
                u32((uint)r.Length); u32((uint)r.Length); w.Write(r); w.Write(new byte[padded - r.Length]); u32((uint)(32 + padded));
            }
            return m.ToArray();
        }

        private string Temp(string extension)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            _files.Add(file);
            return file;
        }

        private class QuietLogger : IUnilyticsLogger
        {
            public System.Threading.Tasks.Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null) { return System.Threading.Tasks.Task.FromResult(0); }
            public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null) { }
            public System.Threading.Tasks.Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null) { return System.Threading.Tasks.Task.FromResult(false); }
        }
    }
}
