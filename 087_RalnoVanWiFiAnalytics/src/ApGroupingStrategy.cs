/*
 * Decides whether two MAC addresses belong to one access point by comparing their 64-bit values
 * with the lowest bit cleared; a null address never matches.
 */
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFi.Interfaces;

internal sealed class ApGroupingStrategy : IApGroupingStrategy
{
    public bool AreMacsInSameAccessPoint(IMacAddress x, IMacAddress y)
    {
        if (x is null || y is null)
        {
            return false;
        }
        ulong xValue = x.ToUInt64();
        ulong yValue = y.ToUInt64();
        ulong deltaMask = 1u;
        return (xValue & ~deltaMask) == (yValue & ~deltaMask);
    }
}
