using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class BaseRadioGroupsMenuLoaderService
    {
        [ImportingConstructor]
        public BaseRadioGroupsMenuLoaderService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public int ItsTopLevelPreferredPosition => 3;

        /// <summary>
        /// Puts the grouping items (by network, by radio) under View and, after a separator, one item per band; a
        /// checked band is shown, and the last band shown cannot be turned off.
        /// </summary>
        public virtual void Load()
        {
            _groupByEssidMenuItem = CreateGroupTypeMenuItem("Group by _Network", 40, GroupType.Essid);
            _groupByRadioMenuItem = CreateGroupTypeMenuItem("Group by _Radio", 39, GroupType.Radio);
            _bandFilterSeparator = _menuService.ItsMenuFactory.CreateSeparator(38);
            _twoGhzBandMenuItem = new MGMenuItem("2.4 GHz Band", 37) { ItsCheckableFlag = true, ItsCheckedFlag = true };
            _fiveGhzBandMenuItem = new MGMenuItem("5 GHz Band", 36) { ItsCheckableFlag = true, ItsCheckedFlag = true };
            _twoGhzBandMenuItem.ItsCommand = new MGCommand(() => ToggleBand(_twoGhzBandMenuItem, _fiveGhzBandMenuItem, ChannelBand.TwoGhz));
            _fiveGhzBandMenuItem.ItsCommand = new MGCommand(() => ToggleBand(_fiveGhzBandMenuItem, _twoGhzBandMenuItem, ChannelBand.FiveGhz));

            MGMenuItem viewMenu = _menuService.ItsMenuFactory.ViewMenuItem;
            foreach (MGMenuItem item in new[] { _groupByEssidMenuItem, _groupByRadioMenuItem, _bandFilterSeparator, _twoGhzBandMenuItem, _fiveGhzBandMenuItem })
            {
                _menuService.AddMenuItem(item, viewMenu);
            }

            CheckGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(info => CheckGroupType(info.ItsGroupType));
            EnableGroupingInAppState(_itsWiFiAppStateViewModel.ItsState);
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(EnableGroupingInAppState);
        }

        protected MGMenuItem CreateGroupTypeMenuItem(string text, int weight, GroupType groupType)
        {
            var item = new MGMenuItem(text, weight) { ItsCheckableFlag = true, ItsCommandParameter = groupType };
            item.ItsCommand = new MGCommand(() =>
            {
                CheckGroupType(groupType);
                _selectedGroupTypeSynchronizer.SynchronizeWithGroupType(groupType, GroupTypeSelectionSourceType.ViewMenu);
            });
            return item;
        }

        /// <summary>
        /// Checks the grouping item of the group type and unchecks the others; an unknown type leaves all unchecked.
        /// </summary>
        protected virtual void CheckGroupType(GroupType groupType)
        {
            foreach (MGMenuItem item in new[] { _groupByEssidMenuItem, _groupByRadioMenuItem })
            {
                item.ItsCheckedFlag = (GroupType)item.ItsCommandParameter == groupType;
            }
        }

        /// <summary>
        /// The grouping items apply while networks are shown: they are turned off in any other app state.
        /// </summary>
        protected virtual void EnableGroupingInAppState(WiFiAppStateType appState)
        {
            _itsWiFiAppState = appState;
            _groupByEssidMenuItem.ItsEnabledFlag = _itsWiFiAppState == WiFiAppStateType.Normal;
            _groupByRadioMenuItem.ItsEnabledFlag = _itsWiFiAppState == WiFiAppStateType.Normal;
        }

        /// <summary>
        /// Runs after the menu has toggled the item's check: unchecked hides the band (refused while the other band is
        /// hidden, or by the filter service, which re-checks it), checked shows it again. The band's toggle event
        /// carries whether it is shown.
        /// </summary>
        private void ToggleBand(MGMenuItem bandMenuItem, MGMenuItem otherBandMenuItem, ChannelBand band)
        {
            if (!bandMenuItem.ItsCheckedFlag)
            {
                string error;
                if (!otherBandMenuItem.ItsCheckedFlag || !_itsNetworkDataGroupFilterService.TryAddingBandFilter(band.ToString(), out error))
                {
                    bandMenuItem.ItsCheckedFlag = true;
                    return;
                }
            }
            else
            {
                _itsNetworkDataGroupFilterService.RemoveBandFilter(band.ToString());
            }

            if (band == ChannelBand.TwoGhz)
            {
                _eventAggregator.GetEvent<TwoGhzBandToggleEvent>().Publish(bandMenuItem.ItsCheckedFlag);
            }
            else
            {
                _eventAggregator.GetEvent<FiveGhzBandToggleEvent>().Publish(bandMenuItem.ItsCheckedFlag);
            }
        }
    }
}
