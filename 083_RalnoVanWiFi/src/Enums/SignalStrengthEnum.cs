namespace RalnoVan.WiFi.Enums
{
	public enum SignalStrengthEnum
	{
		/// <summary>
		/// Ordered from weakest to strongest, so the values can be compared.
		/// </summary>
		None = 0,
		Low = 1,
		Medium = 2,
		High = 3,
		Full = 4
	}
}
