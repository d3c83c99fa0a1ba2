/*
 * Nullable annotations are on so that the channel scheduler property can be declared as possibly
 * null. The handler holds capture devices keyed by integer, a supported-channel set and an adapter
 * count, accepts a packet-processing callback, and scans channels for a data source under a
 * supplied scheduler.
 */
#nullable enable
namespace RalnoVan.Capture.Backend.Interfaces
{
    using System.Collections.Generic;
    using RalnoVan.WiFi.Core.Models;

    public delegate void ProcessPacket(PacketMetaData packetMeta);

    public interface ICaptureHandler
    {
        bool ItsInitializedFlag { get; }

        HashSet<Channel> ItsSupportedChannels { get; }

        IReadOnlyDictionary<int, ICaptureDevice> ItsCaptureDevices { get; }

        int ItsAdapterCount { get; }

        /// <summary>
        /// Declared nullable, so callers must handle a null scheduler before using it.
        /// </summary>
        IChannelScheduler? ItsChannelScheduler { get; }

        void SetPacketProcessor(ProcessPacket packetProcessor);

        void ScanChannels(DataSourceInfo sourceInfo, IChannelScheduler channelScheduler);

        void StopScanning();
    }
}
