/*
 * Exported view model behind a report table of the access points on one channel. It keeps those
 * access points in an observable collection exposed through a view source, holds the channel, and
 * offers commands that link to radio and ESSID groupings. The group details synchronizer and the
 * drill-down helper are imported as Lazy, so each is created only when its Value is first read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.WiFi.Interfaces;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Inssider.Office.Services;
using System;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public class ChannelNetworksTableViewModel : NotificationObject, IReportDelegate
    {
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;
        private ObservableCollection<AccessPointDecorator> m_ItsAccessPointsCollection;
        public CollectionViewSource ItsAccessPointsCollectionViewSource { get; private set; }
        private CollectionViewSource m_ItsAccessPointsCollectionViewSource;
        private NetworkChannel m_ItsNetworkChannel;
        private readonly IAccessPointStore itsAccessPointStore;
        private ICommand m_ItsLinkToRadioGroupCommand;
        public ICommand ItsLinkToRadioGroupCommand { get; private set; }
        private ICommand m_ItsLinkToEssidGroupCommand;
        public ICommand ItsLinkToEssidGroupCommand { get; private set; }
        /// <summary>
        /// A constant report name, identical for every instance, returned for the IReportDelegate
        /// contract.
        /// </summary>
        public string ItsReportName
        {
            get { return "ChannelNetworksTableReport"; }
        }
        [Import]
        internal Lazy<IGroupDetailsSynchronizer> groupDetailsSynchronizer;
        [Import]
        private Lazy<DrillDownHelper> itsDrillDownHelper;
    }
}
