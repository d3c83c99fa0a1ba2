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
		Selected = 4
	}
}
