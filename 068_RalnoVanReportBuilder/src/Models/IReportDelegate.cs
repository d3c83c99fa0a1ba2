namespace RalnoVan.ReportBuilder.Models
{
	/// <summary>
	/// Describes a report a view or view model offers to the report builder.
	/// </summary>
	public interface IReportDelegate
	{
		/// <summary>
		/// The key under which the report is offered.
		/// </summary>
		string ItsReportName { get; }
	}
}
