using System.Collections.Generic;
using Newtonsoft.Json;
using RalnoVan.Gps.Models;

namespace RalnoVan.Capture.PcapReader.Models
{
    public class FileSummary
    {
        [JsonProperty("gpsdetails")]
        public List<GpsDetails> Gpsdetails { get; set; } = new List<GpsDetails>();
    }
}
