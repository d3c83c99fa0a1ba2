/*
 * Backs a search toolbar, holding the search text, the on/off flags that show or hide the search
 * box, client filters, network filters and local-network area, and the commands the view binds to.
 * It talks to the rest of the app only through the event aggregator. It listens for
 * scanning-state, view-type and live-status events to set those flags, and it publishes the search
 * text, the chosen client or network filter and help requests. Defaults are set before
 * subscribing, and whichever flag-setting event arrives last decides what is shown.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using Enums = RalnoVan.Inssider.Enums;
    /// <summary>
    /// Exported for MEF; the constructor marked with ImportingConstructor supplies the aggregator
    /// and onboarding viewer.
    /// </summary>
    [Export]
    public class SearchViewModel : Infrastructure.ViewModels.NotificationObject
    {
        private readonly IEventAggregator _itsEventAggregator;
        private string _itsSearchText;
        private bool _itsShowSearchBoxFlag;
        /// <summary>
        /// Currently chosen client filter, starting at All; the client command's CanExecute
        /// compares against it so the active choice cannot be picked again.
        /// </summary>
        private Enums.ClientViewFilters _itsClientFiltersSelection;
        private bool _itsShowClientFiltersFlag;
        private bool _itsShowLocalNetworkFlag;
        private readonly OnboardingViewer _itsOnboardingViewer;
        private bool _itsShowNetworkFiltersFlag;
        /// <summary>
        /// Network counterpart of the client filter selection, also starting at All and read by the
        /// network command's CanExecute.
        /// </summary>
        private Enums.NetworkViewFilters _itsNetworkFilterSelection;
        private DelegateCommand<Enums.ClientViewFilters> _itsClientFilterCommand;
        private DelegateCommand _itShowHelpCommand;
        private DelegateCommand _itShowOnboardingCommand;
        private DelegateCommand<Enums.NetworkViewFilters> _itsNetworkFilterCommand;

        #region public properties

        /// <summary>
        /// The setter returns early on an equal value, so PropertyChanged fires only on a real
        /// change; UpdateSearchText writes the field directly and raises no notification.
        /// </summary>
        public string ItsSearchText
        {
            get
            {
                return _itsSearchText;
            }
            set
            {
                if (value == _itsSearchText)
                {
                    return;
                }
                _itsSearchText = value;
                RaisePropertyChanged(() => ItsSearchText);
            }
        }

        public bool ItsShowSearchBoxFlag
        {
            get { return _itsShowSearchBoxFlag; }
            set
            {
                if (value == _itsShowSearchBoxFlag)
                {
                    return;
                }
                _itsShowSearchBoxFlag = value;
                RaisePropertyChanged(() => ItsShowSearchBoxFlag);
            }
        }

        public bool ItsShowClientFiltersFlag
        {
            get { return _itsShowClientFiltersFlag; }
            set
            {
                if (value == _itsShowClientFiltersFlag)
                {
                    return;
                }
                _itsShowClientFiltersFlag = value;
                RaisePropertyChanged(() => ItsShowClientFiltersFlag);
            }
        }
        public bool ItsShowLocalNetworkFlag
        {
            get { return _itsShowLocalNetworkFlag; }
            set
            {
                if (value == _itsShowLocalNetworkFlag)
                {
                    return;
                }
                _itsShowLocalNetworkFlag = value;
                RaisePropertyChanged(() => ItsShowLocalNetworkFlag);
            }
        }

        public bool ItsShowNetworkFiltersFlag
        {
            get { return _itsShowNetworkFiltersFlag; }
            set
            {
                if (value == _itsShowNetworkFiltersFlag)
                {
                    return;
                }
                _itsShowNetworkFiltersFlag = value;
                RaisePropertyChanged(() => ItsShowNetworkFiltersFlag);
            }
        }

        /// <summary>
        /// The command properties are assigned once in SetupCommands and never replaced, so
        /// bindings can read them once.
        /// </summary>
        public DelegateCommand<Enums.ClientViewFilters> ItsClientFilterCommand
        {
            get { return _itsClientFilterCommand; }
            private set { _itsClientFilterCommand = value; }
        }

        public DelegateCommand ItShowHelpCommand
        {
            get { return _itShowHelpCommand; }
            private set { _itShowHelpCommand = value; }
        }

        public DelegateCommand ItShowOnboardingCommand
        {
            get { return _itShowOnboardingCommand; }
            private set { _itShowOnboardingCommand = value; }
        }

        public DelegateCommand<Enums.NetworkViewFilters> ItsNetworkFilterCommand
        {
            get { return _itsNetworkFilterCommand; }
            private set { _itsNetworkFilterCommand = value; }
        }

        #endregion

        [ImportingConstructor]
        public SearchViewModel(IEventAggregator eventAggregator, OnboardingViewer onboardingViewer)
        {
            _itsEventAggregator = eventAggregator;
            _itsOnboardingViewer = onboardingViewer;
            // Defaults and commands are in place before any subscribed handler can run and
            // overwrite the flags.
            SetupCommands();
            SubscribeToEvents();
        }

        private void SetupCommands()
        {
            // The field starts as null, so assigning an empty string passes the equality check and
            // raises one PropertyChanged; the getter then never returns null until
            // UpdateSearchText is given null.
            ItsSearchText = "";
            _itsClientFiltersSelection = Enums.ClientViewFilters.All;
            ItsClientFilterCommand = new DelegateCommand<Enums.ClientViewFilters>(ClientFilterCommandHandler,
                ClientFilterCommandCanExecuteFunct);
            _itShowHelpCommand = new DelegateCommand(ShowHelpCommandHandler);
            _itsNetworkFilterCommand = new DelegateCommand<Enums.NetworkViewFilters>(NetworkFilterCommandHandler,
                NetworkFilterCommandCanExecuteFunct);
            _itsNetworkFilterSelection = Enums.NetworkViewFilters.All;

            _itShowOnboardingCommand = new DelegateCommand(ShowOnboardingCommandHandler);
            // The local-network area and network filters start visible until a live-status,
            // view-type or scanning event changes them.
            ItsShowLocalNetworkFlag = true;
            ItsShowNetworkFiltersFlag = true;
        }

        private void ShowOnboardingCommandHandler()
        {
            _itsOnboardingViewer.ShowOnboardingDialog("toolbar");
        }

        private void ShowHelpCommandHandler()
        {
            // Help is not shown here; a request with payload true is published for whoever
            // subscribes.
            _itsEventAggregator.GetEvent<ShowHelpRequestedEvent>().Publish(true);
        }

        private void SubscribeToEvents()
        {
            // Without these subscriptions, none of the visibility flags would change after
            // construction.
            _itsEventAggregator.GetEvent<ScanningStateChangedEvent>()
                .Subscribe(ScanningStateChangedHandler);
            _itsEventAggregator.GetEvent<ViewTypeSelectedEvent>()
                .Subscribe(ViewTypeSelectedHandler);
            _itsEventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusChangedHandler);
        }

        private void ClientFilterCommandHandler(Enums.ClientViewFilters selectedFilter)
        {
            _itsClientFiltersSelection = selectedFilter;
            // The selection is stored first so that, when the UI re-queries CanExecute, the new
            // choice is disabled and the previous one re-enabled. Example: going from All to
            // another filter enables All and disables the new one.
            ItsClientFilterCommand.RaiseCanExecuteChanged();
            _itsEventAggregator.GetEvent<ClientsFilteredEvent>().Publish(selectedFilter);
        }

        private bool ClientFilterCommandCanExecuteFunct(Enums.ClientViewFilters selectedFilter)
        {
            // Returns false only for the filter already selected, so re-selecting it does nothing
            // and publishes nothing.
            return _itsClientFiltersSelection != selectedFilter;
        }


        private void ViewTypeSelectedHandler(ViewTypeSelectedEventArgs viewTypeSelected)
        {
            // Null arguments and sub-view selections are ignored, leaving the toolbar as the last
            // top-level view set it.
            if(viewTypeSelected is null || viewTypeSelected.IsSubView) return; 

            // The search box is shown only for the access points, stations and channels views;
            // network filters are shown only for access points and client filters only for
            // stations.
            ItsShowSearchBoxFlag = (viewTypeSelected.Type == Enums.ViewType.Access_Points ||
                               viewTypeSelected.Type == Enums.ViewType.Stations ||
                               viewTypeSelected.Type == Enums.ViewType.Channels);

            ItsShowNetworkFiltersFlag = (viewTypeSelected.Type == Enums.ViewType.Access_Points);
            ItsShowClientFiltersFlag = (viewTypeSelected.Type == Enums.ViewType.Stations);
        }

        private void ScanningStateChangedHandler(ScanningState state)
        {
            // The search box stays visible for these four scanning states and is hidden for any
            // other state.
            ItsShowSearchBoxFlag = (state == ScanningState.Scanning ||
                                    state == ScanningState.ScanningLimited ||
                                    state == ScanningState.Available ||
                                    state == ScanningState.SignalLost);

            // Network filters show only while fully scanning. Client filters are always hidden
            // here, even if the stations view is selected, until a later view-type event shows
            // them again.
            ItsShowNetworkFiltersFlag = (state == ScanningState.Scanning);

            ItsShowClientFiltersFlag = false;
        }

        public void UpdateSearchText(string searchText)
        {
            // Publishes on every call, even when the text is unchanged, and skips the property
            // setter, so bindings to ItsSearchText are not notified.
            _itsSearchText = searchText;
            _itsEventAggregator.GetEvent<SearchUpdatedEvent>().Publish(_itsSearchText);
        }

        public void NetworkFilterCommandHandler(Enums.NetworkViewFilters selectedFilter)
        {
            // Same sequence as the client filter handler: store the choice, refresh CanExecute,
            // then publish the chosen filter.
            _itsNetworkFilterSelection = selectedFilter;
            ItsNetworkFilterCommand.RaiseCanExecuteChanged();
            _itsEventAggregator.GetEvent<NetworksFilteredEvent>().Publish(selectedFilter);
        }

        private bool NetworkFilterCommandCanExecuteFunct(Enums.NetworkViewFilters selectedFilter)
        {
            return _itsNetworkFilterSelection != selectedFilter;
        }

        private void LiveStatusChangedHandler(bool isLive)
        {
            // The local-network area follows the live status directly, whether true or false.
            ItsShowLocalNetworkFlag = isLive;
        }
    }
}
