/*
 * Plain settable record of one network's channel, type, security, SSID and vendor used as test
 * data.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Filters.UnitTests
{
    public class NetworkData
    {
        public int Channel { get; set; }

        public NetworkType NetworkType { get; set; }

        public string Security { get; set; }

        public string Ssid { get; set; }

        public string Vendor { get; set; }
    }
}
