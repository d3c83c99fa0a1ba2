using System;
using System.Collections.Generic;
using ManagedWifi;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The values of one network sighting; NetworkData fills them from a scan or a stored row.
    /// </summary>
    public abstract class AbstractNetworkData : INetworkData
    {
        private List<double> rates = new List<double>();

        public DateTime MyTimestamp { get; set; }

        public MacAddress MyMacAddress { get; set; }

        public string Ssid { get; set; }

        public uint Channel { get; set; }

        public int Rssi { get; set; }

        public string Privacy { get; set; }

        public uint SignalQuality { get; set; }

        public List<double> Rates
        {
            get { return rates; }
            set { rates = value; }
        }

        public string NetworkType { get; set; }

        public string Mode { get; set; }

        public bool IsTypeN { get; set; }

        public IeParser.TypeNSettings NSettings { get; set; }

        public abstract NetworkData MyNetworkData { get; }
    }
}
