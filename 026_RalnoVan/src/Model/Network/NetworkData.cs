/*
 * Holds the details of one discovered wireless network: its timestamp, hardware address, SSID,
 * channel, signal figures, privacy text, supported rates and network type. It can be filled by the
 * full constructor, which parses a rate string, or field by field after the address-only
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// Stores data about an 802.11 Network that was discovered by WiSpy.
    /// </summary>
    public sealed class NetworkData : AbstractNetworkData
    {
        public NetworkData()
        {
            this.MyTimestamp = DateTime.Now;
        }

        public NetworkData(DateTime timestamp, byte[] macAddress, string privacy, string ssid, uint channel, int rssi, uint signalQuality, string supportedRates, string mode)
        {
            this.MyTimestamp = timestamp;
            this.MyMacAddress = new MacAddress(macAddress);
            this.Privacy = privacy;
            this.Ssid = ssid;
            this.Channel = channel;
            this.Rssi = rssi;
            this.SignalQuality = signalQuality;

            List<string> stringRates = new List<string>(supportedRates.Split('/'));
            this.Rates = stringRates.ConvertAll(x => Convert.ToDouble(x));

            this.NetworkType = mode;
        }

        public NetworkData(byte[] macAddress)
            : this()
        {
            this.MyMacAddress = new MacAddress(macAddress);
        }

        public override NetworkData MyNetworkData
        {
            get { return this; }
        }
    }
}
