/*
 * Makes a MEF-exported subclass of GroupTableViewModel that also implements IReportDelegate,
 * adding no members.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// With no contract given, the export is keyed to OfficeGroupTableViewModel itself, so imports
    /// must request that type.
    /// </summary>
    [Export]
    public class OfficeGroupTableViewModel : GroupTableViewModel, IReportDelegate
    {
    }

}
