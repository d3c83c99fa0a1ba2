using RalnoVan.ReportBuilder.Interface;

namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    /// Finds the view a report block was made from among the reportables the report builder was given.
    /// </summary>
    public sealed class ReportBuilderWorkspaceViewModel
    {
        private static readonly ReportBuilderWorkspaceViewModel TheInstance = new ReportBuilderWorkspaceViewModel();

        private ReportBuilderWorkspaceViewModel()
        {
        }

        public static ReportBuilderWorkspaceViewModel Instance
        {
            get { return TheInstance; }
        }

        /// <summary>
        /// False for a null name or when no reportables were given yet.
        /// </summary>
        public bool TryGetReportable(string name, out IReportable reportable)
        {
            reportable = null;
            if (name == null || AbstractReportBlockViewModel.ItsReportableItems == null)
                return false;
            return AbstractReportBlockViewModel.ItsReportableItems.TryGetValue(name, out reportable);
        }
    }
}
