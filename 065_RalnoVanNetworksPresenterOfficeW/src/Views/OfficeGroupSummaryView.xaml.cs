/*
 * Code-behind for the group summary view, exported through MEF as a report controls host; this
 * part declares two row index strings and a stored row height.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for OfficeGroupSummaryView.xaml
    /// </summary>
    [Export]
    public partial class OfficeGroupSummaryView : UserControl, IPartImportsSatisfiedNotification, IReportControlsHost
    {
        private const string CO_CHANNEL_ROW_INDEX = "5";
        private const string OVERLAPPING_ROW_INDEX = "6";
        /// <summary>
        /// Being readonly, this can be assigned only in an initializer or a constructor.
        /// </summary>
        private readonly GridLength originalRowHeight;
    }
}
