using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// What is known about a client beyond what it transmits: the name it announces, its make,
    /// device and OS, and a user-given alias. Kept per client address.
    /// </summary>
    public class ClientMetaData
    {
        public IMacAddress MacAddress { get; set; }

        public string Alias { get; set; }

        public string BroadcastName { get; set; }

        public string DeviceMake { get; set; }

        /// <summary>
        /// The three numbers the client metadata file keeps per client (zero or null: not known).
        /// </summary>
        public uint? DeviceType { get; set; }

        public uint? DeviceOsType { get; set; }

        public double? DeviceOsVersion { get; set; }

        public ClientMetaData()
        {
        }

        public ClientMetaData(IMacAddress macAddress)
        {
            MacAddress = macAddress;
        }
    }
}
