/*
 * Disposable scheduler giving the next channels keyed by integer and a dwell time, and watching a
 * packet-metadata stream.
 */
namespace RalnoVan.Capture.Backend.Interfaces
{
    using System;
    using System.Collections.Generic;
    using RalnoVan.WiFi.Core.Models;

    public interface IChannelScheduler : IDisposable
    {
        IReadOnlyDictionary<int, ICaptureDevice> ItsSelectedDevices { get; }

        Dictionary<int, Channel> GetNextChannels();

        TimeSpan GetNextDwell();

        void WatchPackets(IObservable<PacketMetaData> packetStream);
    }
}
