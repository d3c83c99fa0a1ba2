/*
 * Treats two MAC addresses as one access point when their numeric values agree on every bit left
 * clear in a mask, which is read from embedded resource int entry 9 and cast to ulong. Null
 * addresses never match.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFiAnalytics.Interfaces;

    public class ApGroupingStrategyFirst10NibbleSame : IApGroupingStrategy
	{
		public bool AreMacsInSameAccessPoint(IMacAddress firstMacAddress, IMacAddress secondMacAddress)
		{
			if (firstMacAddress == null || secondMacAddress == null)
				return false;

			ulong first = firstMacAddress.NumericValue;
			ulong second = secondMacAddress.NumericValue;
			ulong mask = (ulong)EmbeddedResources.GetIntEntry(9);

			return (first & ~mask) == (second & ~mask);
		}
	}
}
