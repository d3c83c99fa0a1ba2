using RalnoVan.WiFi.Enums;

namespace RalnoVan.Filters.UnitTests
{
    /// <summary>
    /// The name the filter tests' networks use for an independent (ad hoc) network.
    /// </summary>
    internal static class NetworkTypeNames
    {
        extension(NetworkType)
        {
            public static NetworkType Adhoc => NetworkType.Independent;
        }
    }
}
