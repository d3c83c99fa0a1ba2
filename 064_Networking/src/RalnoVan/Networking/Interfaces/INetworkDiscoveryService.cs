using System;

namespace RalnoVan.Networking.Interfaces
{
    /// <summary>
    /// A discovery of the devices on the local network (049 PingService, ZeroConfService), which
    /// the client list turns on and off.
    /// </summary>
    public interface INetworkDiscoveryService : IDisposable
    {
        void StartDiscoveringLocalNetworkDevices();

        void StopDiscoveringLocalNetworkDevices();
    }
}
