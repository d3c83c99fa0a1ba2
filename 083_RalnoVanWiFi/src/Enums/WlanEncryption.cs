/*
 * Encryption kinds; the names the converters use get distinct values rather than aliases, so each
 * prints its own name through ToString.
 */
namespace RalnoVan.WiFi.Enums
{
	public enum WlanEncryption
	{
		Unknown = 0,
		Open = 1,
		WEP = 2,
		TKIP = 3,
		CCMP = 4,
		// Names the converters use.
		None = 5,
		Other = 6,
		WEP40 = 7,
		WEP104 = 8,
		TKIP160 = 9,
		CCMP256 = 10,
		GCMP = 11,
		GCMP256 = 12,
		IHVStart = 13,
		IHVEnd = 14,
		WPA = 15,
		WPA2 = 16,
	}
}
