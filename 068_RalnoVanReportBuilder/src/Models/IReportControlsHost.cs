namespace RalnoVan.ReportBuilder.Models
{
	/// <summary>
	/// Marks a view that hosts the controls of a report provider (see IReportBuilderService.AddReportProvider).
	/// </summary>
	public interface IReportControlsHost
	{
	}
}
