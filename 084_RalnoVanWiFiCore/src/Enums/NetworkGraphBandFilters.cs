/*
 * Names three band filters, with default underlying values 0, 1 and 2.
 */
namespace RalnoVan.WiFi.Core.Enums
{
	public enum NetworkGraphBandFilters
	{
		TwoGhz,
		FiveGhz,
		SixGhz
	}
}
