using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// Makes a client's metadata from the values a row of the client files holds: the address in its
    /// shifted form, then the alias, the make and the three numbers in the file's column order.
    /// </summary>
    public static partial class ClientDetailsHelper
    {
        public static ClientMetaData CreateClientMetaData(ulong macAddress)
        {
            return new ClientMetaData(new MacAddress(macAddress));
        }

        public static ClientMetaData CreateClientMetaData(ulong macAddress, string alias, string deviceMake, uint deviceType, uint deviceOsType, double deviceOsVersion)
        {
            ClientMetaData metaData = CreateClientMetaData(macAddress);
            metaData.Alias = alias;
            metaData.DeviceMake = deviceMake;
            metaData.DeviceType = deviceType;
            metaData.DeviceOsType = deviceOsType;
            metaData.DeviceOsVersion = deviceOsVersion;
            return metaData;
        }
    }
}
