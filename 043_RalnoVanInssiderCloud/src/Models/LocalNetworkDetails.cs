/*
 * Groups the public IPv4 address with nested gateway details; either one is left out of the JSON
 * when null rather than written as null.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class LocalNetworkDetails
    {
        [JsonProperty("public_ipv4_address", NullValueHandling = NullValueHandling.Ignore)] public string ItsPublicIpV4Address { get; set; }
        [JsonProperty("gateway", NullValueHandling = NullValueHandling.Ignore)] public GatewayDetails ItsGatewayDetails { get; set; }
    }
}
