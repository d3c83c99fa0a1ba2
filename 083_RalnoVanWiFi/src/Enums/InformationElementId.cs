/*
 * Values are IEEE 802.11 information element ID octets, so an element ID byte read from an access
 * point's ItsInformationElements casts straight to this enum, and an unlisted ID gives an unnamed
 * value.
 */
namespace RalnoVan.WiFi.Enums
{
	public enum InformationElementId
	{
		SupportedRates = 1,
		DssParameterSet = 3,
		Tim = 5,
		ErpParameter = 42,
		HtCapabilities = 45,
		RSN = 48,
		ExtendedRates = 50,
		HtInformation = 61,
		CiscoDeviceName = 133,
		VHtCapabilities = 191,
		VHtOperation = 192,
		VendorSpecific = 221
	}
}
