namespace RalnoVan.ReportBuilder.Models
{
	/// <summary>
	/// Marks a view or view model that offers a report to the report builder
	/// (IReportBuilderService.AddReportProvider). Most implementers name their report through an
	/// ItsReportName property, but the group tables inherit none, and no caller reads a member
	/// through this interface, so it declares none.
	/// </summary>
	public interface IReportDelegate
	{
	}
}
