/*
 * Pairs a channel number with its utilization value; neither is nullable, so both are always
 * written.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class ChannelUtilizationSnapshot
    {
        [JsonProperty("channel")] public uint ItsChannel { get; set; }
        [JsonProperty("utilization")] public double ItsUtilization { get; set; }
    }
}
