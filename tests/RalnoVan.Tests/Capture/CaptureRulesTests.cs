using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Models;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Capture.PcapReader.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Capture
{
    /// <summary>
    /// Rules under the capture-file reader (029 PcapScannerService): frame times, 802.11 data
    /// rates, and the frame processor that fills the Wi-Fi collections.
    /// </summary>
    public class CaptureRulesTests
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void PcapRecordTimesAreUnixSecondsAndMicroseconds()
        {
            Assert.Equal(Epoch.AddSeconds(1700000000).AddTicks(1234560), PacketServices.ConvertTimestamp(1700000000u, 123456u));
        }

        [Theory]
        [InlineData(6, 1700000000123456UL)]
        [InlineData(9, 1700000000123456000UL)]
        [InlineData(0x80 | 20, 1700000000UL << 20 | 1UL << 19)]
        public void PcapngTimesFollowTheInterfaceResolution(int resolution, ulong units)
        {
            DateTime expected = resolution == (0x80 | 20) ? Epoch.AddSeconds(1700000000).AddMilliseconds(500) : Epoch.AddSeconds(1700000000).AddTicks(1234560);
            Assert.Equal(expected, PacketServices.ConvertTimestamp((uint)(units >> 32), (uint)units, (byte)resolution));
        }

        [Theory]
        [InlineData(7, 1, ChannelWidth.Twenty, 0.8, PhyTypes.Ht, 65.0)]
        [InlineData(7, 1, ChannelWidth.Twenty, 0.4, PhyTypes.Ht, 72.2)]
        [InlineData(9, 2, ChannelWidth.Eighty, 0.4, PhyTypes.Vht, 866.7)]
        [InlineData(11, 1, ChannelWidth.Eighty, 0.8, PhyTypes.He, 600.5)]
        [InlineData(7, 1, ChannelWidth.Twenty, 0.8, PhyTypes.G, 0.0)]
        [InlineData(14, 1, ChannelWidth.Twenty, 0.8, PhyTypes.He, 0.0)]
        public void DataRatesFollowMcsStreamsWidthAndGuardInterval(int mcs, int streams, ChannelWidth width, double guardInterval, PhyTypes phy, double mbps)
        {
            Assert.Equal(mbps, PacketServices.CalculateDataRate((ushort)mcs, (ushort)streams, width, guardInterval, phy));
        }

        [Fact]
        public void AResourceUnitCarriesOnlyItsOwnSubcarriers()
        {
            Assert.Equal(0.9, PacketServices.CalculateHeRuDataRate(0, 1, RuAllocation.TwentySixTone, 0.8));
            Assert.Equal(PacketServices.CalculateDataRate(11, 2, ChannelWidth.Eighty, 0.8, PhyTypes.He),
                PacketServices.CalculateHeRuDataRate(11, 2, RuAllocation.NineNinetySixTone, 0.8));
        }

        [Fact]
        public void EncapsulationHeaderValuesAreInNetworkOrder()
        {
            byte[] header = { 0xAA, 0x01, 0x02, 0x03, 0x04 };
            Assert.Equal(0x0102, MtrReaderUtils.BytesToUInt16(header, 1));
            Assert.Equal(0x01020304u, MtrReaderUtils.BytesToUInt32(header, 1));
        }

        [Fact]
        public void BeaconsAddTheirBssidOnceWithTheSsidAndCountEveryFrame()
        {
            var events = new EventAggregator();
            var collections = new BssidOnlyCollections();
            var added = new List<IBssidDetails>();
            events.GetEvent<BssidAddedEvent>().Subscribe(added.Add, true);
            var processor = new PacketMetaDataProcessor(events, collections);
            DateTime t = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);

            processor.ProcessPacket(Frame(CaptureFrames.Beacon(0x10, "Office"), t, -48));
            processor.ProcessPacket(Frame(CaptureFrames.Beacon(0x10, "Office"), t.AddSeconds(1), -52));
            byte[] probeResponse = CaptureFrames.Beacon(0x20, "Lab");
            probeResponse[0] = 0x50;
            processor.ProcessPacket(Frame(probeResponse, t, -70));

            var office = (BssidDetails)collections.ItsBssidCollection.Values.Single(b => b.ItsMacAddress.ItsStringValue.EndsWith("10"));
            Assert.Equal("Office", office.ItsSsid);
            Assert.Equal(2, office.ItsPacketCount);
            Assert.Equal(-52, office.ItsRssi);
            Assert.Equal(t.AddSeconds(1), office.ItsLastSeenDateTime);
            Assert.Equal(2, collections.ItsBssidCollection.Count);
            Assert.Equal(2, added.Count);
        }

        [Fact]
        public void OtherFramesAndShortFramesLeaveTheCollectionsAlone()
        {
            var collections = new BssidOnlyCollections();
            var processor = new PacketMetaDataProcessor(new EventAggregator(), collections);
            byte[] data = CaptureFrames.Beacon(0x10, "Office");
            data[0] = 0x08;

            processor.ProcessPacket(Frame(data, DateTime.UtcNow, -40));
            processor.ProcessPacket(Frame(CaptureFrames.Beacon(0x10, "Office").Take(30).ToArray(), DateTime.UtcNow, -40));
            processor.ProcessPacket(new PacketMetaData());

            Assert.Empty(collections.ItsBssidCollection);
        }

        [Fact]
        public void ASsidElementRunningPastTheFrameGivesNoSsid()
        {
            var collections = new BssidOnlyCollections();
            byte[] frame = CaptureFrames.Beacon(0x10, "Office");
            frame[37] = 40;

            new PacketMetaDataProcessor(new EventAggregator(), collections).ProcessPacket(Frame(frame, DateTime.UtcNow, -40));

            Assert.Null(((BssidDetails)collections.ItsBssidCollection.Values.Single()).ItsSsid);
        }

        [Fact]
        public void AChannelSetScanKeepsItsOwnCopyOfTheChannels()
        {
            var channels = new List<uint> { 1, 6 };
            var dataSource = new DataSourceInfo();

            ChannelSetScanCompletedEventArgs args = channels.GetChannelSetScanInfo(ScannerTypes.Pcap, dataSource, false);
            channels.Add(11);

            Assert.Equal(new uint[] { 1, 6 }, args.ItsChannels);
            Assert.Equal(ScannerTypes.Pcap, args.ItsScannerType);
            Assert.Same(dataSource, args.ItsDataSourceInfo);
            Assert.False(args.ItsLiveFlag);
        }

        private static PacketMetaData Frame(byte[] frame, DateTime time, int rssi)
        {
            return new PacketMetaData { Payload = frame, PacketLength = frame.Length, Timestamp = time, Rssi = rssi, ChannelNumber = 6 };
        }

        [Fact]
        public void KnownAdaptersRankByPrecedenceAndAnUnknownOneIsReportedAndRanksLast()
        {
            var logger = new RecordingLogger();
            var container = new CompositionContainer(new TypeCatalog(typeof(AdapterRankProviderService)));
            container.ComposeExportedValue<IUnilyticsLogger>(logger);
            var ranks = container.GetExportedValue<IAdapterRankProviderService>();

            Assert.Equal(0, ranks.GetAdapterRankBasedOnName("ASUS USB-AX56"));
            Assert.Equal(10, ranks.GetAdapterRankBasedOnName(" "));
            Assert.Empty(logger.Events);
            Assert.Equal(10, ranks.GetAdapterRankBasedOnName("Some Adapter"));
            Assert.Equal("Unknown Adapter", Assert.Single(logger.Events));
        }

        [Fact]
        public void AnAdapterSweepsItsHighPriorityChannelsEighteenTimesBeforeEachNormalOne()
        {
            Channel a = new Channel(1, ChannelBand.TwoPointFourGHz), b = new Channel(6, ChannelBand.TwoPointFourGHz), c = new Channel(11, ChannelBand.TwoPointFourGHz);
            var configuration = new AdapterCaptureConfiguration(new List<Channel> { a, b, c }, ChannelSweepState.Channel_Hopping, new List<Channel> { a, b });

            var picks = Enumerable.Range(0, 38).Select(i => configuration.GetNextChannel()).ToList();

            Assert.Equal(Enumerable.Repeat(new[] { a, b }, 18).SelectMany(p => p).Concat(new[] { c, a }), picks);
            Assert.Equal(1, configuration.ItsScanCycleCount);
            Assert.Equal(ChannelSweepState.Channel_Locking, new AdapterCaptureConfiguration(new List<Channel> { a }, ChannelSweepState.Channel_Hopping).ItsChannelSweepState);
        }

        [Fact]
        public void AnAdapterGoesBackToItsHighPriorityChannelsAfterEachNormalOne()
        {
            Channel a = new Channel(1, ChannelBand.TwoPointFourGHz), c = new Channel(6, ChannelBand.TwoPointFourGHz), d = new Channel(11, ChannelBand.TwoPointFourGHz);
            var configuration = new AdapterCaptureConfiguration(new List<Channel> { a, c, d }, ChannelSweepState.Channel_Hopping, new List<Channel> { a });

            var picks = Enumerable.Range(0, 20).Select(i => configuration.GetNextChannel()).ToList();

            Assert.Equal(Enumerable.Repeat(a, 18), picks.Take(18));
            Assert.NotEqual(a, picks[18]);
            Assert.Equal(a, picks[19]);
        }

        private class RecordingLogger : IUnilyticsLogger
        {
            public readonly List<string> Events = new List<string>();
            public System.Threading.Tasks.Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null) { Events.Add(eventType); return System.Threading.Tasks.Task.FromResult(0); }
            public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null) { }
            public System.Threading.Tasks.Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null) { return System.Threading.Tasks.Task.FromResult(false); }
        }
    }
}
