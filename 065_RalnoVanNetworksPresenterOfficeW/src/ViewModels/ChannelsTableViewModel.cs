/*
 * Exported, disposable view model for the channels report table. It holds the channel list and a
 * view source for binding, the selected grouping, a details-closed flag, an object reserved for
 * locking during refreshes, and the token of a drill-down event subscription. The group details
 * synchronizer and the IUnilyticsLogger are imported as Lazy, so each is built on first use.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public partial class ChannelsTableViewModel : NotificationObject, 
                                           IReportDelegate, IDisposable
    {
        #region Field
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;
        
        private GroupType itsGroupType;

        private ObservableCollection<NetworkChannel> m_Channels;
        /// <summary>
        /// Prism's event aggregator removes a subscription when given its token, which is why the
        /// token is kept.
        /// </summary>
        private SubscriptionToken m_DrilldownEventSubToken;
        private bool m_ItsDetailsClosedFlag;
        /// <summary>
        /// Being readonly, the same lock object stays in place for the instance's whole life, so
        /// every lock on it synchronizes with every other.
        /// </summary>
        private readonly object itsRefreshLock;
        private readonly IChannelDataProvider itsChannelDataProvider;
        #endregion

        #region Properties
        /// <summary>
        /// Plain auto-properties: assigning them raises no change notification.
        /// </summary>
        public GroupType ItsSelectedGroupType { get; set; }
        public bool ItsDetailsClosedFlag { get; set; }
        public System.Windows.Data.CollectionViewSource ItsChannelCollectionViewSource { get; private set; }
        public string ItsReportName
        {
            get { return "ChannelsTableReport"; }
        }
        #endregion

        [Import]
        internal Lazy<IGroupDetailsSynchronizer> groupDetailsSynchronizer;
        [Import]
        internal Lazy<IUnilyticsLogger> unilyticsLogger;
        private CollectionViewSource m_ItsChannelResultCollectionViewSource;
    }
}
