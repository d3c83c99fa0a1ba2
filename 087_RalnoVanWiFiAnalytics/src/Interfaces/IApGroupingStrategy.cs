using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Decides whether two BSSID addresses are radios of one access point.
    /// </summary>
    public interface IApGroupingStrategy
    {
        bool AreMacsInSameAccessPoint(IMacAddress firstMacAddress, IMacAddress secondMacAddress);
    }
}
