using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    /// <summary>
    /// One radio of a snapshot access point and the BSSIDs it serves.
    /// </summary>
    public class FileRadio
    {
        [JsonProperty("bssids")]
        public List<FileBssid> Bssids { get; set; } = new List<FileBssid>();

        [JsonProperty("primarychannel")]
        public uint Primarychannel { get; set; }

        [JsonProperty("centerchannel")]
        public uint? Centerchannel { get; set; }

        [JsonProperty("channelwidth")]
        public string Channelwidth { get; set; }

        [JsonProperty("timestamp")]
        public DateTime? Timestamp { get; set; }
    }
}
