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

        public string DeviceType { get; set; }

        public string DeviceOsType { get; set; }

        public string DeviceOsVersion { get; set; }

        public ClientMetaData()
        {
        }

        public ClientMetaData(IMacAddress macAddress)
        {
            MacAddress = macAddress;
        }
    }
}
