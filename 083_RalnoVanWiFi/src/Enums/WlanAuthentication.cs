namespace RalnoVan.WiFi.Enums
{
	public enum WlanAuthentication
	{
		/// <summary>
		/// Zero means the authentication type was not recognized.
		/// </summary>
		Unknown = 0,
		Open = 1,
		SharedKey = 2,
		WPA = 3,
		WPA_PSK = 4,
		WPA2 = 5,
		WPA2_PSK = 6,
		WEP = 7,
		WPA2Personal = WPA2_PSK,
		// Names the converters use. They get values of their own, because the store and the
		// privacy strings print these names with ToString.
		Shared = 8,
		WPAPSK = 9,
		WPA2PSK = 10,
		RSNA = 11,
		RSNAPSK = 12,
		Other = 13,
		WPANone = 14,
		WPA2None = 15,
		IHVStart = 16,
		IHVEnd = 17,
		WPAIHVStart = 18,
		WPAIHVEnd = 19,
		RSNAIHVStart = 20,
		RSNAIHVEnd = 21
	}
}
