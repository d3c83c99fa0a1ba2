/*
 * Keeps a snapshot of the filtered network groups for a graph view and tells listeners when that
 * snapshot changes. The constructor subscribes to the aggregator's group-available event. Each
 * publication replaces the list with a copy of the filtered collection and then raises
 * DataSourceUpdatedEvent from the base class. Dispose unsubscribes with the stored token. It has
 * to run before the view model is dropped, because the subscription holds the subscriber strongly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    [Export]
    public class BottomNetworkViewModel : BaseGraphViewModel, IDisposable
    {
        readonly IEventAggregator _eventAggregator;
        private SubscriptionToken _subscriptionToken;
        private List<INetworkDataGroup> _networkGroups;
        private INetworkDataProvider _networkDataProvider;

        /// <summary>
        /// Null until the first group-available event arrives, so readers must handle a missing
        /// list.
        /// </summary>
        public List<INetworkDataGroup> ItsNetworkGroups
        {
            get { return _networkGroups; }
            private set { _networkGroups = value; }
        }

        public INetworkDataProvider ItsNetworkDataProvider
        {
            get { return _networkDataProvider; }
            private set { _networkDataProvider = value; }
        }

        [ImportingConstructor]
        public BottomNetworkViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider)
        {
            _eventAggregator = eventAggregator;
            ItsNetworkDataProvider = networkDataProvider;
            InitializeCallbacks();
        }

        void InitializeCallbacks()
        {
            // keepSubscriberReferenceAlive makes the event hold a strong reference, so until
            // Dispose runs this instance stays reachable and keeps receiving updates.
            _subscriptionToken = _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Subscribe(OnDataSourceUpdate, keepSubscriberReferenceAlive: true);
        }

        void OnDataSourceUpdate(NetworkDataGroupCollectionInfo networkCollectionInfo)
        {
            ItsNetworkGroups = new List<INetworkDataGroup>(networkCollectionInfo.ItsFilteredCollection);
            RaiseDataSourceUpdatedEvent();
        }

        public void Dispose()
        {
            dettachHandler();
        }

        void dettachHandler()
        {
            _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(_subscriptionToken);
        }
    }

    public class BaseGraphViewModel
    {
        public event EventHandler DataSourceUpdatedEvent;

        protected virtual void RaiseDataSourceUpdatedEvent()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            var handler = DataSourceUpdatedEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
