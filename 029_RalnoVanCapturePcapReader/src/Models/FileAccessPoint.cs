using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    public class FileAccessPoint
    {
        [JsonProperty("ssid")]
        public string Ssid { get; set; }

        [JsonProperty("rawchannels")]
        public List<FileRadio> Rawchannels { get; set; } = new List<FileRadio>();
    }
}
