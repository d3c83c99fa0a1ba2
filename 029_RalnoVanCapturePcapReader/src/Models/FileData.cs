using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    /// <summary>
    /// The "data" part of a snapshot file: access points, neighbour reports and channel
    /// utilizations.
    /// </summary>
    public class FileData
    {
        [JsonProperty("accesspoints")]
        public List<FileAccessPoint> Accesspoints { get; set; } = new List<FileAccessPoint>();

        [JsonProperty("neighborsnapshots")]
        public List<FileNeighborSnapshot> Neighborsnapshots { get; set; } = new List<FileNeighborSnapshot>();

        [JsonProperty("channelutilizations")]
        public List<FileChannelUtilization> Channelutilizations { get; set; } = new List<FileChannelUtilization>();
    }
}
