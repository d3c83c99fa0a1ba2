/*
 * JSON models for session snapshot data, plus one shared Newtonsoft settings object. Most
 * properties skip nulls on write, so unset nullable values leave their keys out of the payload.
 * Several models take their main values through the constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalnoVan.Local.Cloud.Models
{
    internal static class SnapshotSessionConverter
    {
        /// <summary>
        /// Settings stop Newtonsoft from acting on "$id", "$type" and similar keys, so they are
        /// read as ordinary properties. Date-like strings stay strings in untyped tokens. DateTime
        /// members are parsed in ISO form with the invariant culture, and values without a zone are
        /// read as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter
                {
                    Culture = CultureInfo.InvariantCulture, DateTimeStyles = DateTimeStyles.AssumeUniversal
                }
            }
        };
    }

    /// <summary>
    /// Both members are optional and are omitted from output when null.
    /// </summary>
    public class UserNetworkActivities
    {
        [JsonProperty("minimum_required_bandwidth", NullValueHandling = NullValueHandling.Ignore)]
        public Bandwidth? ItsMinimumBandwidth { get; set; }

        [JsonProperty("activity_levels", NullValueHandling = NullValueHandling.Ignore)]
        public List<string>? ItsActivityLevels { get; set; }
    }

    public class Bandwidth
    {
        [JsonProperty("upload", NullValueHandling = NullValueHandling.Ignore)]
        public double? ItsUploadSpeed { get; set; }

        [JsonProperty("download", NullValueHandling = NullValueHandling.Ignore)]
        public double? ItsDownloadSpeed { get; set; }
    }

    public class SpeedTestResults
    {
        /// <summary>
        /// Sets both speeds, so an object built here writes both keys. Latency, retry rate and
        /// server stay null until assigned, and are omitted until then.
        /// </summary>
        public SpeedTestResults(double uploadSpeed, double downloadSpeed)
        {
            ItsUploadSpeed = uploadSpeed;
            ItsDownloadSpeed = downloadSpeed;
        }

        [JsonProperty("download", NullValueHandling = NullValueHandling.Ignore)]
        public double? ItsDownloadSpeed { get; set; }

        [JsonProperty("upload", NullValueHandling = NullValueHandling.Ignore)]
        public double? ItsUploadSpeed { get; set; }

        [JsonProperty("latency", NullValueHandling = NullValueHandling.Ignore)]
        public int? ItsLatency { get; set; }

        [JsonProperty("retry_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double? ItsRetryRate { get; set; }

        [JsonProperty("server", NullValueHandling = NullValueHandling.Ignore)]
        public string? ItsServer { get; set; }
    }

    public class LocalNetworkDetails
    {
        /// <summary>
        /// Stores both values as given. Passing null still compiles under nullable warnings, and
        /// the key is then skipped on write.
        /// </summary>
        public LocalNetworkDetails(GatewayDetails gatewayDetails, string publicIpV4Address)
        {
            ItsGatewayDetails = gatewayDetails;
            ItsPublicIpV4Address = publicIpV4Address;
        }

        [JsonProperty("public_ipv4_address", NullValueHandling = NullValueHandling.Ignore)]
        public string? ItsPublicIpV4Address { get; set; }

        [JsonProperty("gateway", NullValueHandling = NullValueHandling.Ignore)]
        public GatewayDetails? ItsGatewayDetails { get; set; }
    }

    public class GatewayDetails
    {
        public GatewayDetails(string ipV4Address, ulong macAddressUlongValue)
        {
            ItsIpV4Address = ipV4Address;
            ItsMacAddressUlongValue = macAddressUlongValue;
        }

        [JsonProperty("ipv4_address", NullValueHandling = NullValueHandling.Ignore)]
        public string? ItsIpV4Address { get; set; }

        /// <summary>
        /// Not nullable and has no null handling, so this key is always written, as 0 when never
        /// set.
        /// </summary>
        [JsonProperty("mac_address")] public ulong ItsMacAddressUlongValue { get; set; }
    }

    public class PingResult
    {
        public PingResult(string? domain, long? roundTripTime, System.Net.NetworkInformation.IPStatus status,
            bool allSuccessFlag)
        {
            ItsDomain = domain;
            ItsRoundTripTime = roundTripTime;
            ItsStatus = status;
            ItsAllSuccessFlag = allSuccessFlag;
        }

        [JsonProperty("domain", NullValueHandling = NullValueHandling.Ignore)]
        public string? ItsDomain { get; set; }

        [JsonProperty("roundtrip_time", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItsRoundTripTime { get; set; }

        /// <summary>
        /// The type is not nullable, so NullValueHandling has no effect here. Without a
        /// StringEnumConverter, Newtonsoft writes the IPStatus as its numeric value.
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public System.Net.NetworkInformation.IPStatus ItsStatus { get; set; }

        /// <summary>
        /// Kept only in memory. It is never written to or read from JSON.
        /// </summary>
        [JsonIgnore]
        public bool ItsAllSuccessFlag { get; set; }
    }
}
