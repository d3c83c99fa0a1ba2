using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Capture.PcapReader.Models
{
    public class FileBssid
    {
        [JsonProperty("mac")]
        public string ItsMacText { get; set; }

        [JsonIgnore]
        public MacAddress Mac
        {
            get { return new MacAddress(ItsMacText); }
        }

        [JsonProperty("ssid")]
        public string Ssid { get; set; }

        [JsonProperty("rssi")]
        public int? Rssi { get; set; }

        [JsonProperty("rssirange")]
        public int? Rssirange { get; set; }

        [JsonProperty("noisefloor")]
        public double? Noisefloor { get; set; }

        [JsonProperty("firsttimestamp")]
        public DateTime? Firsttimestamp { get; set; }

        [JsonProperty("latesttimestamp")]
        public DateTime? Latesttimestamp { get; set; }

        [JsonProperty("timestamp")]
        public DateTime? Timestamp { get; set; }

        [JsonProperty("phytypes")]
        public List<string> Phytypes { get; set; } = new List<string>();
    }
}
