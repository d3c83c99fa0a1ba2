namespace RalnoVan.WiFi.Enums
{
	/// <summary>
	/// Channels is never stored by NetworkDataProvider.ItsSelectedGroupType.
	/// </summary>
	public enum GroupType
	{
		Radio = 0,
		Essid = 1,
		Channels = 2
	}
}
