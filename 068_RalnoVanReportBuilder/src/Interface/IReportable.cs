using RalnoVan.Infrastructure;
using System.Drawing;

namespace RalnoVan.ReportBuilder.Interface
{
    /// <summary>
    /// Specifies that a given class is able to be added to a Report
    /// </summary>
    public interface IReportable
    {
        /// <summary>
        /// If true, show the "Add To Report" button, otherwise hide it
        /// </summary>
        bool ItsShowInAddToReportFlag { get; }

        /// <summary>
        /// Data that should be added to the report
        /// </summary>
        ReportData ItsReportData { get; }

        /// <summary>
        /// Return a snapshot of the current object representation
        /// image that will be added to a report
        /// </summary>
        Image GetCurrentViewSnapshotForReport(int width, int height);

        /// <summary>
        /// Update the report item description with userDescription
        /// </summary>
        void UpdateReportDescription(string userDescription);
    }
}
