namespace RalnoVan.View
{
	/// <summary>
	/// This enumeration stores the type of document that is being generated
	/// </summary>
	public enum ReportType
	{
		/// <summary>
		/// None means no report document is being generated.
		/// </summary>
		None = 0,
		Table = 1,
		Graph = 2
	}
}
