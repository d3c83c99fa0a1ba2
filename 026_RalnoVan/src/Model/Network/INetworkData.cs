using System;
using System.Collections.Generic;
using ManagedWifi;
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

        uint SignalQuality { get; }

        List<double> Rates { get; }

        string NetworkType { get; }

        string Mode { get; }

        bool IsTypeN { get; }

        IeParser.TypeNSettings NSettings { get; }

        /// <summary>The concrete data behind this sighting.</summary>
        NetworkData MyNetworkData { get; }
    }
}
