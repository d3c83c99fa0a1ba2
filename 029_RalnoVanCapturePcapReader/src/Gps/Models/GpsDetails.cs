using System;
using Newtonsoft.Json;

namespace RalnoVan.Gps.Models
{
    /// <summary>
    /// A GPS entry of a snapshot file's summary.
    /// </summary>
    public class GpsDetails
    {
        [JsonProperty("lastupdated")]
        public DateTime LastUpdated { get; set; }
    }
}
