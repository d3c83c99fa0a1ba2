namespace RalnoVan.WiFi.Enums
{
	public enum NetworkType
	{
		/// <summary>
		/// Any is a query value rather than a type reported for a network.
		/// </summary>
		Infrastructure = 0,
		Independent = 1,
		Any = 2
	}
}
