using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using RalnoVan.AdapterData.Services.Snapshot;
using RalnoVan.Capture.PcapReader.Services;
using RalnoVan.Capture.PcapScanner.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using Xunit;

namespace RalnoVan.Tests.Capture
{
    /// <summary>
    /// Opening a .json snapshot through the pcap scanner, which hands it to the snapshot reader.
    /// </summary>
    public class SnapshotFileJobTests : IDisposable
    {
        private const string Snapshot = @"{
  ""summary"": { ""gpsdetails"": [ { ""lastupdated"": ""2026-03-04T05:06:07Z"" } ] },
  ""data"": {
    ""accesspoints"": [ { ""ssid"": ""Office"", ""rawchannels"": [ {
        ""primarychannel"": 36, ""centerchannel"": 42, ""channelwidth"": ""Eighty"", ""timestamp"": ""2026-03-04T05:06:08Z"",
        ""bssids"": [ { ""mac"": ""00:11:22:33:44:55"", ""ssid"": ""Office-5"", ""rssi"": -48, ""phytypes"": [ ""ac"", ""n"" ] } ] } ] } ],
    ""neighborsnapshots"": [
      { ""mac"": ""00:11:22:33:44:66"", ""primarychannel"": 6, ""channelwidth"": ""Twenty"", ""timestamp"": ""2026-03-04T05:06:09Z"" } ]
  }
}";

        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        private readonly IEventAggregator _events = new EventAggregator();
        private readonly BssidOnlyCollections _collections = new BssidOnlyCollections();
        private readonly CompositionContainer _container;

        public SnapshotFileJobTests()
        {
            _container = new CompositionContainer(new TypeCatalog(typeof(PcapScannerService), typeof(SnapshotReaderService)));
            _container.ComposeExportedValue<IEventAggregator>(_events);
            _container.ComposeExportedValue<IWiFiCollections>(_collections);
            _container.ComposeExportedValue<IUnilyticsLogger>(null);
        }

        public void Dispose()
        {
            _container.Dispose();
            File.Delete(_file);
        }

        [Fact]
        public void OpeningASnapshotFillsTheCollectionsWithItsBssidsAndNeighbours()
        {
            File.WriteAllText(_file, Snapshot);
            var done = new ManualResetEventSlim();
            CurrentSnapshotDate date = null;
            _events.GetEvent<BaseEvent<CurrentSnapshotDate>>().Subscribe(d => date = d, true);
            _events.GetEvent<ChannelSetScanCompletedEvent>().Subscribe(a => done.Set(), true);

            _container.GetExportedValues<IScannerService>().Single().ReadFile(_file);

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            var bssids = _collections.ItsBssidCollection.Values.Cast<BssidDetails>().OrderBy(b => b.ItsMacAddress.Value).ToList();
            Assert.Equal(2, bssids.Count);

            // The BSSID's own SSID wins over the access point's; its radio's primary channel puts
            // the centre channel in 5 GHz.
            BssidDetails office = bssids[0];
            Assert.Equal("Office-5", office.Ssid);
            Assert.Equal(36u, office.ChannelInfo.PrimaryChannel);
            Assert.Equal(42u, office.ChannelInfo.CenterChannel);
            Assert.Equal(ChannelBand.FiveGHz, office.ChannelInfo.ItsBand);
            Assert.Equal(ChannelWidth.Eighty, office.ChannelInfo.ChannelWidth);
            Assert.Equal(-48, office.ItsRssi);
            Assert.Equal(1, office.ItsPacketCount);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 8, DateTimeKind.Utc), office.LastHeard.ToUniversalTime());

            // A neighbour whose address no access point lists keeps no SSID.
            BssidDetails neighbour = bssids[1];
            Assert.Null(neighbour.Ssid);
            Assert.Equal(6u, neighbour.ChannelInfo.PrimaryChannel);
            Assert.Equal(ChannelBand.TwoPointFourGHz, neighbour.ChannelInfo.ItsBand);

            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc), date.ItsSnapshotDate.ToUniversalTime());
        }

        [Fact]
        public void ARadiosCentreChannelIsInTheBandOfItsPrimaryChannelWhateverPhyTypesItsBssidsList()
        {
            File.WriteAllText(_file, @"{ ""summary"": { ""gpsdetails"": [] }, ""data"": { ""accesspoints"": [ { ""ssid"": ""Lab"", ""rawchannels"": [
  { ""primarychannel"": 36, ""centerchannel"": 38, ""channelwidth"": ""Forty"", ""timestamp"": ""2026-03-04T05:06:08Z"",
    ""bssids"": [ { ""mac"": ""00:11:22:33:44:01"", ""phytypes"": [ ""a"", ""n"" ] } ] },
  { ""primarychannel"": 1, ""centerchannel"": 3, ""channelwidth"": ""Forty"", ""timestamp"": ""2026-03-04T05:06:08Z"",
    ""bssids"": [ { ""mac"": ""00:11:22:33:44:02"", ""phytypes"": [ ""ax"" ] }, { ""mac"": ""00:11:22:33:44:03"" } ] } ] } ] } }");

            _container.GetExportedValue<SnapshotReaderService>().ReadFile(_file);

            var channels = _collections.ItsBssidCollection.Values.Cast<BssidDetails>().OrderBy(b => b.ItsMacAddress.Value).Select(b => b.ChannelInfo).ToList();
            Assert.Equal(new uint[] { 38, 3, 3 }, channels.Select(c => c.CenterChannel));
            Assert.Equal(new[] { ChannelBand.FiveGHz, ChannelBand.TwoPointFourGHz, ChannelBand.TwoPointFourGHz }, channels.Select(c => c.ItsBand).ToArray());
        }

        [Fact]
        public void ASnapshotWithoutDataChangesNothing()
        {
            File.WriteAllText(_file, @"{ ""summary"": { ""gpsdetails"": [] } }");
            var reader = _container.GetExportedValue<SnapshotReaderService>();
            bool published = false;
            _events.GetEvent<BaseEvent<CurrentSnapshotDate>>().Subscribe(d => published = true, true);

            reader.ReadFile(_file);
            reader.ReadFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));

            Assert.Empty(_collections.ItsBssidCollection);
            Assert.False(published);
        }
    }
}
