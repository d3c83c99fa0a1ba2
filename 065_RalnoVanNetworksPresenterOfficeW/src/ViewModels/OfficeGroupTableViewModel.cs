using System.ComponentModel.Composition;
using System.Linq.Expressions;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Office;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism.PubSubEvents;
using RalnoVan.WiFi;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// Exported under its own concrete type, so importers must ask for OfficeGroupTableViewModel.
    /// All table behaviour comes from GroupTableViewModel; the empty body adds only the
    /// IReportDelegate contract.
    /// </summary>
    [Export]
    public partial class OfficeGroupTableViewModel : GroupTableViewModel, IReportDelegate
    {

    }
}
