using System;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// One sighting of an 802.11 network, as the scanner hands it on and the access points hold it.
    /// </summary>
    public interface INetworkData
    {
        DateTime MyTimestamp { get; }

        MacAddress MyMacAddress { get; }

        string Ssid { get; }

        uint Channel { get; }

        int Rssi { get; }

        string Privacy { get; }

        string NetworkType { get; }

        string Mode { get; }
    }
}
