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
		Full = 4,
		// The icon converter's bar names for the same five levels.
		NoSignal = None, OneBar = Low, TwoBars = Medium, ThreeBars = High, FourBars = Full,
		// SignalToRelativeStrengthConverter's names for the same levels.
		Weak = Low, Strong = High, Amazing = Full
	}
}
