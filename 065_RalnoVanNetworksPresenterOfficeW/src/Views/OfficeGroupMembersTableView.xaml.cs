/*
 * Code-behind for the group members table view, exported through MEF as a report controls host;
 * this part declares only an imported event aggregator.
 */
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Office.Models;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for OfficeGroupMembersTableView.xaml
    /// </summary>
    [Export]
    public partial class OfficeGroupMembersTableView : UserControl, IPartImportsSatisfiedNotification, IReportControlsHost
    {
        /// <summary>
        /// MEF sets this field after the constructor runs, so it is still null inside the
        /// constructor.
        /// </summary>
        [Import]
        private IEventAggregator eventAggregator = null;
    }
}
