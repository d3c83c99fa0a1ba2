/*
 * Backs a navigation sidebar, tracking the current view, live versus snapshot mode, whether a
 * starred network exists and the network observation count, all kept up to date from
 * event-aggregator events. The constructor sets the pro-feature flag from the subscription tier,
 * makes Visualizer the current view, builds the view-selection command and then subscribes. When
 * the command runs, it asks for a scan of all networks if scanning is not already under way, then
 * publishes ViewTypeSelectedEvent. This class receives that event too, so it records the new view
 * and re-queries the command, which disables the control for whichever view is already showing.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class NavigationSidebarViewModel : NotificationObject
    {
        #region "private properties"

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The view currently shown. It drives CanExecuteShowViewCommand, starts as Visualizer and
        /// is reset to Visualizer whenever the live status changes.
        /// </summary>
        private ViewType _viewType;
        /// <summary>
        /// The latest starred network received from StarredNetworkChangedEvent; whether it is null
        /// sets ItsHasStarredNetworkFlag.
        /// </summary>
        private IEssidDetails _starredNetwork;
        private bool _itsShowProFeaturesFlag;
        private int _itsObservationCount;
        private bool _itsHasStarredNetworkFlag;
        private Microsoft.Practices.Prism.Commands.DelegateCommand<object> _itsViewTypeSelectedCommand;

        #endregion

        public bool ItsShowProFeaturesFlag
        {
            get
            {
                return _itsShowProFeaturesFlag;
            }
            set
            {
                // The equality guard stops bound views from being notified when nothing has
                // changed; the other setters use the same pattern.
                if (value == _itsShowProFeaturesFlag)
                {
                    return;
                }

                _itsShowProFeaturesFlag = value;
                RaisePropertyChanged(() => ItsShowProFeaturesFlag);
            }
        }

        public bool ItsShowSnapshotSidebarFlag
        {
            get
            {
                // This is computed rather than stored, so nothing notifies on its own behalf; the
                // ItsIsLiveFlag setter raises its change. For example, a non-Free tier in live
                // mode gives true, and leaving live mode gives false.
                return UtilityFunctions.SubscriptionTier != SubscriptionTier.Free && ItsIsLiveFlag;
            }
        }

        public bool ItsHasStarredNetworkFlag
        {
            get
            {
                return _itsHasStarredNetworkFlag;
            }
            set
            {
                if (value == _itsHasStarredNetworkFlag)
                {
                    return;
                }

                _itsHasStarredNetworkFlag = value;
                RaisePropertyChanged(() => ItsHasStarredNetworkFlag);
            }
        }

        public bool ItsIsLiveFlag
        {
            get
            {
                return _itsIsLiveFlag;
            }
            set
            {
                if (value == _itsIsLiveFlag)
                {
                    return;
                }

                _itsIsLiveFlag = value;
                RaisePropertyChanged(() => ItsIsLiveFlag);
                // The derived snapshot flag depends on ItsIsLiveFlag, so bindings to it must be
                // told to re-read it here.
                RaisePropertyChanged(() => ItsShowSnapshotSidebarFlag);
            }
        }

        public int ItsObservationCount
        {
            get
            {
                return _itsObservationCount;
            }
            set
            {
                if (value == _itsObservationCount)
                {
                    return;
                }

                _itsObservationCount = value;
                RaisePropertyChanged(() => ItsObservationCount);
            }
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> ItsViewTypeSelectedCommand
        {
            get
            {
                return _itsViewTypeSelectedCommand;
            }
            private set
            {
                _itsViewTypeSelectedCommand = value;
            }
        }

        /// <summary>
        /// Starts true, so a non-Free tier shows the snapshot sidebar until a
        /// LiveStatusChangedEvent reports otherwise. Field initializers run before the constructor
        /// body.
        /// </summary>
        private bool _itsIsLiveFlag = true;

        private readonly ScanningStateModel _scanningStateModel;

        [ImportingConstructor]
        public NavigationSidebarViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
        {
            _eventAggregator = eventAggregator;

            // The flag is set once here and is not re-evaluated if the tier changes later. Tiers
            // ordered at or above Business enable it.
            ItsShowProFeaturesFlag = UtilityFunctions.SubscriptionTier >= SubscriptionTier.Business;

            _scanningStateModel = scanningStateModel;

            // The command must exist before SubscribeToEvents runs, because every view and live
            // handler calls RaiseCanExecuteChanged on it.
            SetDefaultViewType();

            SubscribeToEvents();
        }

        private void SetDefaultViewType()
        {
            _viewType = ViewType.Visualizer;

            ItsViewTypeSelectedCommand =
                new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(ExecuteShowViewCommand, CanExecuteShowViewCommand);
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(args => ViewTypeSelectedOnEvent(args.ItsViewType));
            _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Subscribe(StarredNetworkChangedOnEvent);
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Subscribe(NetworkObservationCountChangedOnEvent);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveModeChangedHandler);
        }

        private void LiveModeChangedHandler(bool itsIsLiveFlag)
        {
            ItsIsLiveFlag = itsIsLiveFlag;

            // Switching between live and snapshot forces the Visualizer as the current view for
            // CanExecute purposes, but no view event is published from here.
            _viewType = ViewType.Visualizer;

            // Makes bound controls call CanExecuteShowViewCommand again, so they update which view
            // button is enabled.
            ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();
        }

        private void StarredNetworkChangedOnEvent(IEssidDetails starredNetwork)
        {
            _starredNetwork = starredNetwork;
            ItsHasStarredNetworkFlag = _starredNetwork != null;
        }

        private void ViewTypeSelectedOnEvent(ViewType viewType)
        {
            _viewType = viewType;
            ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteShowViewCommand(object param)
        {
            ViewType selectedViewType;

            // The parameter is parsed from its string form. For example, "Networks" while
            // _viewType is Networks returns false. A value that does not parse, or a ViewType not
            // listed below, falls through and returns true.
            if (System.Enum.TryParse(param.ToString(), out selectedViewType))
            {
                switch (selectedViewType)
                {
                    case ViewType.Channels:
                        return _viewType != ViewType.Channels;
                    case ViewType.Visualizer:
                        return _viewType != ViewType.Visualizer;
                    case ViewType.Networks:
                        return _viewType != ViewType.Networks;
                    case ViewType.Select:
                        return _viewType != ViewType.Select;
                    case ViewType.StarredNetwork:
                        return _viewType != ViewType.StarredNetwork;
                }
            }

            return true;
        }

        private void ExecuteShowViewCommand(object param)
        {
            ViewType selectedViewType;
            var parsable = System.Enum.TryParse(param.ToString(), out selectedViewType);

            if (parsable)
            {
                // Ensures a scan of all networks is requested before the view switches, unless a
                // scan is already running.
                if (UtilityFunctions.GetScanningState(_scanningStateModel) != ScanningState.Scanning)
                {
                    _eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
                }

                // This event also comes back to ViewTypeSelectedOnEvent in this class, which is
                // how _viewType gets updated after the command runs.
                _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(selectedViewType);
            }
        }

        private void NetworkObservationCountChangedOnEvent(int observationCount)
        {
            ItsObservationCount = observationCount;
        }
    }
}
