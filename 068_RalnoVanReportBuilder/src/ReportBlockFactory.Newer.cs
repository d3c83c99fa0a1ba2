using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.View;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// The side bar's way to make blocks: a view model from a reportable view or a text style, and the block
    /// view that shows a view model in the side bar.
    /// </summary>
    public static partial class ReportBlockFactory
    {
        public static TableReportBlockViewModel GetViewModelByReportType(IReportable reportable)
        {
            return new TableReportBlockViewModel(reportable);
        }

        /// <summary>
        /// A picture of the view, made when the block is made.
        /// </summary>
        public static GraphReportBlockViewModel GetImageBlockViewModelByType(IReportable reportable)
        {
            return new GraphReportBlockViewModel(reportable);
        }

        public static TextReportBlockViewModel CreateTextBlockViewModel(TextPanelType type)
        {
            return new TextReportBlockViewModel(type);
        }

        public static ReportBlockView GetReportBlockViewOfMatchingType(ReportBuilderSideBarView sideBar,
            AbstractReportBlockViewModel viewModel, bool enableDragDrop)
        {
            return new ReportBlockView(sideBar, viewModel, enableDragDrop);
        }
    }

    /// <summary>
    /// The text dialog's way to make the block it was opened for.
    /// </summary>
    public static class TextReportBlockFactory
    {
        public static TextReportBlockViewModel Create(TextPanelType type)
        {
            return ReportBlockFactory.CreateTextBlockViewModel(type);
        }
    }
}
