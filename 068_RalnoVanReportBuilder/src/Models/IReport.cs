namespace RalnoVan.ReportBuilder.Models
{
	/// <summary>
	/// A report the builder can take in; its type tells which kind of content it carries.
	/// </summary>
	public interface IReport
	{
		ReportType ItsReportType { get; }
	}
}
