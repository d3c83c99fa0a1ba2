/*
 * Maps one JSON entry that pairs an unsigned channel number with its utilization value.
 */
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class FileChannelUtilization
    {
        #region Properties
        [JsonProperty("channel")]
        public uint ItsChannelNumber { get; set; }

        [JsonProperty("utilization")]
        public double ItsUtilization { get; set; }
        #endregion
    }
}
