using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// The names the access point grouping strategies read an address's numeric value by.
    /// </summary>
    public static class ApGroupingNames
    {
        extension(IMacAddress address)
        {
            public ulong NumericValue => address.ItsUlongValue;

            public ulong ToUInt64() => address.ItsUlongValue;
        }
    }
}
