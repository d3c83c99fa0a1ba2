using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// A form of Dependency injection: RalnoVan.ReportBuilder should NEVER depend on any library directly, instead must use
    /// a ReportBuilder Service provided by the library at runtime. The library does this through Dependency Injection
    /// </summary>
    public interface IReportBuilderService
    {

        #region public methods

        /// <summary>
        /// Add ReportDelgate and HistoryPanel(usually from a library class), and ButtonRegion to ReportBuilder.
        /// </summary>
        /// <param name="reportDelegate">(required): An interface describing a report and how to make it.</param>
        /// <param name="reportControlsHost">(optional): Controls for report provider. ex: Spectrum Live: device configuration</param>
        void AddReportProvider(IReportDelegate reportDelegate, IReportControlsHost reportControlsHost = null);

        #endregion
    }
}
