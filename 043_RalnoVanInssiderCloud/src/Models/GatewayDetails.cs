/*
 * Describes the gateway by an IPv4 address string, which is omitted when null, and a MAC address
 * packed into a ulong.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class GatewayDetails
    {
        [JsonProperty("ipv4_address", NullValueHandling = NullValueHandling.Ignore)] public string ItsIpV4Address { get; set; }
        [JsonProperty("mac_address")] public ulong ItsMacAddressUlongValue { get; set; }
    }
}
