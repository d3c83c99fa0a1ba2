namespace RalnoVan.ReportBuilder.Models
{
	/// <summary>
	/// The kinds of content a report carries (the members its reports name).
	/// </summary>
	public enum ReportType
	{
		IMAGE,
		Table,
		Text
	}
}
