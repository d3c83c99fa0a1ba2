namespace RalnoVan.View
{
	/// <summary>
	/// This enumeration stores what type of Icon to put in the left corner of the sectional tab
	/// </summary>
	public enum TabIconType
	{
		/// <summary>
		/// Members 2 and 3 stand apart from News and Showcase; existing numbers should stay fixed.
		/// </summary>
		Table = 0,
		Graph = 1,
		OldNews = 2,
		OldShowcase = 3,
		Channel = 4,
		NetworkTable = 5,
		NetworkGraph = 6,
		News = 7,
		Showcase = 8,
		Signatures = 9,
		Utilization = 10
	}
}
