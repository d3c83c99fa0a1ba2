namespace RalnoVan.WiFi.Enums
{
	// these are mutually exclusive states all individual access points can point into:
	public enum HarmonyState
	{
		/// <summary>
		/// An access point holds exactly one of these at a time.
		/// </summary>
		None = 0,
		CoChannel = 1,
		SelfStomping = 2,
		Overlapping = 3,
		Selected = 4,
		// States the Mac graph illustrators group access points by.
		SAFE = 5,
		COMPLIANCE_HOLE = 6,
		POTENTIAL_INTERFERENCE = 7,
		CONFIRMED_INTERFERENCE = 8,
		UNHARMONIZED = 9,
		Bluetooth = 10,
		Interferer = 11,
		Neighbor = 12,
		Noise = 13,
		Microwave = 14
	}
}
