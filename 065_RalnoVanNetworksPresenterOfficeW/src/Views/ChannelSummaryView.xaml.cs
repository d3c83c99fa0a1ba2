/*
 * Exported channel summary view. MEF sets its view model through a private import setter that
 * assigns it as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class ChannelSummaryView : IReportControlsHost
    {
        [Import]
        private ChannelSummaryViewModel ItsChannelSummaryViewModel { set { DataContext = value; } }
    }
}
