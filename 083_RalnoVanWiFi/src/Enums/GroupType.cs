namespace RalnoVan.WiFi.Enums
{
	/// <summary>
	/// Channels is never stored by NetworkDataProvider.ItsSelectedGroupType.
	/// </summary>
	public enum GroupType
	{
		Radio = 0,
		Essid = 1,
		Channels = 2,
		Unknown = 3,
		NonWiFi = 4,
		Samples = 5,
		// Names the Mac callers use: an access point is grouped by radio, an SSID by ESSID;
		// the physical view lists radios, the logical view networks.
		Accesspoint = Radio,
		Ssid = Essid,
		Physical = Radio,
		Logical = Essid,
		ChannelGroup = Channels
	}
}
