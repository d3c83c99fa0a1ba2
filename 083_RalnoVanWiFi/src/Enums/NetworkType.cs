namespace RalnoVan.WiFi.Enums
{
	public enum NetworkType
	{
		/// <summary>
		/// Any is a query value rather than a type reported for a network.
		/// </summary>
		Infrastructure = 0,
		Independent = 1,
		Any = 2,
		// The classes NetworkTypeConverter reads from a network's mode string (its "ad", "AD" with
		// "11a", "11A", else any other).
		ThreeSixty = 3,
		Limited = 4,
		Full = 5
	}
}
