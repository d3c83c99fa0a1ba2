/*
 * JSON body of server messages. Every field is a string; DownloadTest reads msg as a port and
 * parses ThroughputValue as a number.
 */
using Newtonsoft.Json;

namespace RalnoVan.Throughput.Models
{
    internal class NetworkDiagnosticTestMessageContent
    {
        [JsonProperty("msg")]
        public string ItsMessage { get; set; }

        [JsonProperty("ThroughputValue")]
        public string ItsThroughputValue { get; set; }

        [JsonProperty("TotalSentByte")]
        public string ItsTotalSentByte { get; set; }
    
        [JsonProperty("UnsentDataAmount")]
        public string ItsUnsentDataAmount { get; set; }
    }
}
