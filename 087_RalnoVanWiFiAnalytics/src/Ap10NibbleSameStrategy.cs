/*
 * Treats two MAC addresses as one access point when their numeric values agree on every bit
 * outside a mask read from embedded resource long entry 0. A null address never matches.
 */
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics;

internal sealed class Ap10NibbleSameStrategy : IApGroupingStrategy
{
	public bool AreMacsInSameAccessPoint(IMacAddress firstMacAddress, IMacAddress secondMacAddress)
	{
		if (firstMacAddress == null || secondMacAddress == null)
			return false;

		ulong first = firstMacAddress.NumericValue;
		ulong second = secondMacAddress.NumericValue;
		ulong mask = (ulong)EmbeddedResources.GetLongEntry(0);

		return (first & ~mask) == (second & ~mask);
	}
}
