/*
 * Exported view for the channel networks report table. MEF sets its view model through a setter
 * that makes it the DataContext, and also imports the event aggregator. MEF calls
 * OnImportsSatisfied once both imports are set.
 */
using RalnoVan.Inssider.Helpers;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class ChannelNetworksTableView : IReportControlsHost, 
                                                    IPartImportsSatisfiedNotification
    {
        [Import]
        private IEventAggregator itsEventAggregator;
        /// <summary>
        /// The import's setter replaces DataContext, so the XAML bindings resolve against the view
        /// model.
        /// </summary>
        [Import]
        internal ChannelNetworksTableViewModel ItsChannelNetworksTableViewModel { set { DataContext = value; } }
    }
}
