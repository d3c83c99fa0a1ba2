/*
 * Exported view for the channels report table. MEF imports the event aggregator and the view
 * model, whose setter makes it the DataContext. As an IPartImportsSatisfiedNotification part, the
 * view is notified once both imports are set.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.Inssider.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class ChannelsTableView : IReportControlsHost, IPartImportsSatisfiedNotification
    {
        [Import]
        private IEventAggregator itsEventAggregator;
        [Import]
        internal ChannelsTableViewModel ItsChannelsTableViewModel { set { DataContext = value; } }
    }
}
