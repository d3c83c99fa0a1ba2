/*
 * Keeps a bindable list of capture adapter info and two flags a view can read: whether any adapter
 * is present and whether the adapter status is shown. The constructor builds the list and its view
 * source, subscribes to four aggregator events, then fills the list from the capture handler's
 * current devices. Each event handler is an overload of BindAdapterStatus, and each one hides the
 * status, shows it, or clears and refills the shared collection. Adapter list updates in open or
 * live scanner modes also show or close a disconnection banner.
 */
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism;
using System;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RalnoVan.Inssider.Models;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class NetworkAdapterStatusViewModel : NotificationObject
    {
        #region Members

        private readonly IEventAggregator _eventAggregator;
        private readonly ICaptureHandler _captureHandler;

        /// <summary>
        /// Created once and afterwards only cleared and refilled, so the view source keeps pointing
        /// at this same instance.
        /// </summary>
        private ObservableCollection<AdapterInfo> _cAdapterInfoList;
        private bool _itsIsHasAdapter;
        private bool _itsIsAdapterStatusVisible;
        /// <summary>
        /// Filled by a MEF property import, so it is not set while the constructor runs.
        /// </summary>
        [Import] private IAuthService _authService;
        private CollectionViewSource _cAdapterViewSource;

        #endregion

        #region Properties
        public bool ItsAdapterStatusVisibilityFlag
        {
            get
            {
                return _itsIsAdapterStatusVisible;
            }
            set
            {
                _itsIsAdapterStatusVisible = value;
                this.RaisePropertyChanged(() => ItsAdapterStatusVisibilityFlag);
            }
        }

        public bool ItsHasAdapterFlag
        {
            get
            {
                return _itsIsHasAdapter;
            }
            set
            {
                _itsIsHasAdapter = value;
                this.RaisePropertyChanged(() => ItsHasAdapterFlag);
            }
        }

        public CollectionViewSource ItsAdapterViewSource
        {
            get
            {
                return _cAdapterViewSource;
            }
            private set
            {
                _cAdapterViewSource = value;
            }
        }
        #endregion

        #region Constructor

        [ImportingConstructor]
        public NetworkAdapterStatusViewModel(IEventAggregator eventAggregator, ICaptureHandler captureHandler)
        {
            _eventAggregator = eventAggregator;
            _captureHandler = captureHandler;
            // InitializeProperties must run before any bind, because the list overload reads
            // _cAdapterInfoList.Count without a null check.
            InitializeProperties();
            InitializeEvents();
            // With a null device collection the comparison is null > 0, which is false, so nothing
            // is bound.
            if (_captureHandler.CaptureDevices?.Count > 0)
            {
                BindAdapterStatus(_captureHandler.CaptureDevices.Select(device => device.AdapterInfo).ToList());
            }
        }

        #endregion

        #region Methods
        private void InitializeProperties()
        {
            _cAdapterInfoList = new ObservableCollection<AdapterInfo>();
            CollectionViewSource adaptersSource = new CollectionViewSource();
            adaptersSource.Source = _cAdapterInfoList;
            ItsAdapterViewSource = adaptersSource;
            ItsAdapterStatusVisibilityFlag = false;
            // Always false here, since the list was just created empty.
            ItsHasAdapterFlag = _cAdapterInfoList.Count > 0;
        }

        private void InitializeEvents()
        {
            // The payload type of each event selects which BindAdapterStatus overload handles it.
            // The false argument asks Prism to hold the subscriber by a weak reference.
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Subscribe(BindAdapterStatus, false);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(BindAdapterStatus);
            _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Subscribe(BindAdapterStatus, false);
            _eventAggregator.GetEvent<RequestDefaultAppViewEvent>().Subscribe(BindAdapterStatus, false);
        }
        private void BindAdapterStatus(EventArgs a)
        {
            ItsAdapterStatusVisibilityFlag = false;
        }

        private void BindAdapterStatus(RequestDefaultAppViewEventArgs a)
        {
            // Only the Open capture type turns the status on. Any other type leaves the flag as it
            // was.
            if (a.TonicCaptureType == TonicCaptureType.Open)
                ItsAdapterStatusVisibilityFlag = true;
        }

        /// <summary>
        /// Clears the list and hides the status first. A true value then rebinds from the current
        /// devices. A false value leaves the list empty but does not touch ItsHasAdapterFlag.
        /// </summary>
        private void BindAdapterStatus(bool a)
        {
            _cAdapterInfoList?.Clear();
            ItsAdapterStatusVisibilityFlag = false;

            if (a)
            {
                BindAdapterStatus(_captureHandler.CaptureDevices?.Select(device => device.AdapterInfo).ToList());
            }
        }
        private void BindAdapterStatus(AdapterInfoList adapterInfo)
        {
            //Show an adapter disconnection warning and display live mode banner in the event if there's a USB
            //disconnection while using live mode
            if (adapterInfo.Scanner == ScannerTypes.OpenLive || adapterInfo.Scanner == ScannerTypes.Open)
            {
                // With zero adapters the banner is shown. Otherwise a close request is published
                // that carries the same text the show request used.
                if (adapterInfo.AdapterInfos.Count == 0)
                {
                    var args = new BannerDetails("\uE95C", "Oops, the last adapter was disconnected. Please reconnect to resume capturing packets.", new BannerPriority());

                    _eventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(args);
                }
                else
                {
                    _eventAggregator.GetEvent<CloseBannerRequestEvent>().Publish("Oops, the last adapter was disconnected. Please reconnect to resume capturing packets.");
                }

                // Rebinding happens in both branches. Scanner types other than Open and OpenLive
                // are ignored entirely.
                BindAdapterStatus(adapterInfo.AdapterInfos);
            }
        }

        private void BindAdapterStatus(IEnumerable<AdapterInfo> a)
        {
            // A null input leaves the list and both flags unchanged. For example, three adapters
            // give a count of 3, a has-adapter flag of true and a visible status. An empty list
            // gives a has-adapter flag of false but still a visible status.
            if (a != null)
            {
                _cAdapterInfoList?.Clear();
                var items = a.ToList();

                _cAdapterInfoList?.AddRange(items);
                ItsHasAdapterFlag = _cAdapterInfoList.Count > 0;
                ItsAdapterStatusVisibilityFlag = true;
            }
        }

        internal void ShowSubscriptionWarning()
        {
            // The warning is published when the service is null or does not report a subscription.
            if (_authService?.IsSubscribed != true)
                _eventAggregator.GetEvent<TonicSubscriptionWarningEvent>().Publish(EventArgs.Empty);
        }
        #endregion
    }
}
