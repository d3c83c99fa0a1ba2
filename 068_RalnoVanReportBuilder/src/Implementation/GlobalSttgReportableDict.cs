using System.Collections.Generic;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder.Implementation
{
    /// <summary>
    /// The views that can render a graph block, by the block's base name: the reportables the report builder was
    /// given (<see cref="AbstractReportBlockViewModel.ItsReportableItems" />), or none before it was given any.
    /// </summary>
    public static class GlobalSttgReportableDict
    {
        public static Dictionary<string, IReportable> graphDict
        {
            get { return AbstractReportBlockViewModel.ItsReportableItems ?? new Dictionary<string, IReportable>(); }
        }
    }
}
