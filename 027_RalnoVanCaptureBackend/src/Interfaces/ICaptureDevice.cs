/*
 * Contract for a capture adapter exposing its adapter details, supported channels and an
 * observable stream of packet metadata, with monitoring start, stop, channel tuning and a
 * disconnect event.
 */
namespace RalnoVan.Capture.Backend.Interfaces
{
    using System;
    using System.Collections.Generic;
    using RalnoVan.WiFi.Core.Models;

    public interface ICaptureDevice
    {
        AdapterInfo ItsAdapterInfo { get; }

        HashSet<Channel> ItsSupportedChannels { get; }

        IObservable<PacketMetaData> ItsPacketStream { get; }

        event Action<ICaptureDevice> OnDisconnect;

        void StartMonitor();

        void MonitorChannel(Channel channel);

        void StopMonitor();

        void Disconnect();
    }
}
