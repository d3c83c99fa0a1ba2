using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Interface that defines the method to get devices.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Raised when a device is registered
        /// </summary>
        event EventHandler<DeviceEventArgs> DeviceRegistered;

        /// <summary>
        /// Raised when a device is unregistered
        /// </summary>
        event EventHandler<DeviceEventArgs> DeviceUnregistered;

        /// <summary>
        /// Raised when a server is registered
        /// </summary>
        event EventHandler<ServerInfoEventArgs> ServerRegistered;

        /// <summary>
        /// Raised when a server is unregistered
        /// </summary>
        event EventHandler<ServerInfoEventArgs> ServerUnregistered;

        /// <summary>
        /// This method finds a specified dervice
        /// </summary>
        /// <param name="matchFunction"></param>
        /// <returns></returns>
        Device FindDevice(Predicate<Device> matchFunction);

        /// <summary>
        /// Construct network monitor
        /// </summary>
        /// <param name="broadcastPort">broadcast port for the monitor to listen on.</param>
        void ConstructNetworkMonitor(int broadcastPort);

        /// <summary>
        /// Stop the network monitor
        /// </summary>
        void StopNetworkMonitor();

        /// <summary>
        /// Register a device with the manager
        /// </summary>
        /// <param name="device">device to register</param>
        void RegisterDevice(Device device);

        /// <summary>
        /// Starts all registered devices.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops all registered devices.
        /// </summary>
        void Stop();

        /// <summary>
        /// Unregisters a device from the manager
        /// </summary>
        /// <param name="device">device to unregister</param>
        void UnregisterDevice(Device device);

        /// <summary>
        /// Register a server with the manager
        /// </summary>
        /// <param name="server">server to register</param>
        void RegisterServer(IServerInfo server);

        /// <summary>
        /// Unregister a server from the manager
        /// </summary>
        /// <param name="server">server to unregister</param>
        void UnregisterServer(IServerInfo server);

        /// <summary>
        /// Stores a list of servers the manager knows about
        /// </summary>
        List<IServerInfo> Servers { get; }

        /// <summary>
        /// Connects to a known server; the server is one of the Servers entries or one passed to
        /// RegisterServer.
        /// </summary>
        void ServerConnect(IServerInfo server);
    }
}
