/*
 * Settable record of a server's address, host name, port, protocol version and timestamp.
 */
using System;

namespace Ralnovan.WiSpy
{
    public interface IServerInfo
    {
        System.Net.IPAddress Address { get; set; }
        string HostName { get; set; }
        int Port { get; set; }
        int ProtocolVersion { get; set; }
        DateTime Timestamp { get; set; }
    }
}
