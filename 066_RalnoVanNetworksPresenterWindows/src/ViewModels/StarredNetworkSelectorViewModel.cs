/*
 * Keeps a list of starred networks and steps through them in turn each time the jump command runs.
 * The list is loaded once from StarredNetworkManager, then kept in step by
 * StarredNetworkChangedEvent, where an entry with a null MAC is removed and any other entry is
 * appended. Each jump publishes a switch to the Visualizer view and then requests a scan of the
 * next starred network. While the starred-network view is selected, ViewTypeSelectedEvent hides
 * the jump control.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Enums;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.UnilyticsLogger;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class StarredNetworkSelectorViewModel : NotificationObject
    {
        #region "private properties"

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Holds the manager's networks in their original order, followed by networks appended from
        /// change events in the order they arrive.
        /// </summary>
        private List<IEssidDetails> _starredNetworks;
        private bool _itsHasStarredNetworkFlag;
        private bool _itsShowStarredNetworkFlag;
        /// <summary>
        /// Round-robin cursor. It is incremented after each jump and wrapped by modulo before use.
        /// </summary>
        private int _nextStarredNetworkIndex;
        private Microsoft.Practices.Prism.Commands.DelegateCommand _itsJumpToStarredNetworkCommand;

        #endregion

        #region "public properties"

        public bool ItsHasStarredNetworkFlag
        {
            get
            {
                return _itsHasStarredNetworkFlag;
            }
            set
            {
                if (value == _itsHasStarredNetworkFlag)
                    return;

                _itsHasStarredNetworkFlag = value;
                RaisePropertyChanged(() => ItsHasStarredNetworkFlag);
            }
        }

        public bool ItsShowStarredNetworkFlag
        {
            get
            {
                return _itsShowStarredNetworkFlag;
            }
            set
            {
                if (value == _itsShowStarredNetworkFlag)
                    return;

                _itsShowStarredNetworkFlag = value;
                RaisePropertyChanged(() => ItsShowStarredNetworkFlag);
            }
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand ItsJumpToStarredNetworkCommand
        {
            get
            {
                return _itsJumpToStarredNetworkCommand;
            }
            private set
            {
                _itsJumpToStarredNetworkCommand = value;
            }
        }

        #endregion

        [ImportingConstructor]
        public StarredNetworkSelectorViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            CreateCommands();
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Subscribe(StarredNetworkOnChanged);
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(args => ViewTypeOnSelected(args.ItsViewType));
        }

        private void StarredNetworkOnChanged(IEssidDetails starredNetwork)
        {
            // A null MAC address signals removal. Remove matches using the list's default equality
            // and does nothing if no entry matches. Add does not check for an existing copy.
            if (starredNetwork.ItsMacAddress == null)
            {
                _starredNetworks.Remove(starredNetwork);
            }
            else
            {
                _starredNetworks.Add(starredNetwork);
            }
            
            ItsHasStarredNetworkFlag = _starredNetworks.Count > 0;
        }

        private void ViewTypeOnSelected(ViewType viewType)
        {
            // The jump control is hidden only while the StarredNetwork view is selected; every
            // other view shows it.
            ItsShowStarredNetworkFlag = !(viewType == ViewType.StarredNetwork);
        }

        private void CreateCommands()
        {
            // The list is loaded here, before the flags are computed from it and before
            // SubscribeToEvents lets change events modify it.
            _starredNetworks = StarredNetworkManager.GetStarredNetworks();
            
            ItsJumpToStarredNetworkCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(TryJumpToStarredNetworkMac, CanJumpToStarredNetworkMac);

            ItsShowStarredNetworkFlag = true;
            ItsHasStarredNetworkFlag = _starredNetworks.Count > 0;
        }

        private bool CanJumpToStarredNetworkMac()
        {
            // The command is always enabled, and RaiseCanExecuteChanged is never called for it.
            return true;
        }

        private void TryJumpToStarredNetworkMac()
        {
            // With 3 networks and the cursor at 3, the cursor wraps to 0, network 0 is requested
            // and the cursor becomes 1. Wrapping before use also keeps the index in range after
            // removals shrink the list.
            _nextStarredNetworkIndex = _nextStarredNetworkIndex % _starredNetworks.Count;

            // The view switches to the Visualizer first, then a scan is requested for the chosen
            // starred network.
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.Visualizer);
            _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(_starredNetworks.ElementAt(_nextStarredNetworkIndex++));
        }
    }
}
