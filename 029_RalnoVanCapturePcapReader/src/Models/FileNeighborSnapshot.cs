using System;
using Newtonsoft.Json;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Capture.PcapReader.Models
{
    /// <summary>
    /// A BSSID another access point reported as its neighbour.
    /// </summary>
    public class FileNeighborSnapshot
    {
        [JsonProperty("mac")]
        public string ItsMacText { get; set; }

        [JsonIgnore]
        public MacAddress Mac
        {
            get { return new MacAddress(ItsMacText); }
        }

        /// <summary>
        /// The neighbour's address as a number, the key of FileJsonModel.MakeNmiDict.
        /// </summary>
        [JsonIgnore]
        public ulong Bssid
        {
            get { return Mac.Value; }
        }

        [JsonProperty("noisefloor")]
        public double? Noisefloor { get; set; }

        [JsonProperty("primarychannel")]
        public uint Primarychannel { get; set; }

        [JsonProperty("centerchannel")]
        public uint? Centerchannel { get; set; }

        [JsonProperty("channelwidth")]
        public string Channelwidth { get; set; }

        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }
    }
}
