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
		// The Mac link-speed views hide the link speed for these and the Office channel table
		// shows its utilization column for Office; their callers do not show which grouping they
		// are, so they are values of their own that NetworkDataProvider never selects.
		BSSID = 6,
		Office = 7,
		// Chanalyzer's two legend modes: one row per access point, or grouped rows.
		None = 8,
		Group = 9,
		// Names the Mac callers use: an access point is grouped by radio, an SSID by ESSID;
		// the physical view lists radios, the logical view networks.
		Accesspoint = Radio,
		Ssid = Essid,
		Physical = Radio,
		Logical = Essid,
		ChannelGroup = Channels,
		// Drill-downs: from a radio or its MAC address to its radio group, from an SSID to its
		// ESSID group; a co-channel radio's strongest group is a radio group.
		RadioGroup = Radio,
		MacAddress = Radio,
		GroupByBssid = Radio,
		Access = Radio,
		GroupByPhyType = Essid,
		ESSID = Essid,
		// The Office members tables' link columns: the SSID column opens the network's ESSID
		// group, the MAC/BSSID column its radio group.
		SSID = Essid,
		NetworkGroup = Essid,
		MAC = Radio,
		AccessPointGroup = Radio
	}
}
