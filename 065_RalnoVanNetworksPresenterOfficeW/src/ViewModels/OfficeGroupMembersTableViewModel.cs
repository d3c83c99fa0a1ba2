/*
 * Provides, for MEF composition, a group-members table view model that reuses all of
 * GroupMembersTableViewModel's behavior and also declares IReportDelegate, so the report builder
 * can take it as a delegate.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Resources;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.ReportBuilder;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public class OfficeGroupMembersTableViewModel : GroupMembersTableViewModel, IReportDelegate { 
        /// <summary>
        /// MEF builds the instance through this constructor, resolving all three dependencies from
        /// the container and passing them unchanged to the base class.
        /// </summary>
        [ImportingConstructor]
        public OfficeGroupMembersTableViewModel(IEventAggregator eventAggregator, WiFi.Services.NetworkDataProvider networkDataProvider,
            Inssider.Services.AccessPointColorProvider apColorProvider)
            : base(eventAggregator, networkDataProvider, apColorProvider)
        {
        }
    }
}
