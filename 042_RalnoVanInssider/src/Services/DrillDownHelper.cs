using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Follows the links of the tables and the summary: a link switches the grouping to the one
    /// it names (as chosen from a link) and selects the group of that grouping that holds the
    /// access point; a channel link switches to the channel grouping. Each then asks the UI to show
    /// the table it leads to (LinkToGroupTableEvent, or LinkToChannlesTableEvent with the channel).
    /// </summary>
    [Export]
    public class DrillDownHelper
    {
        private readonly NetworkDataProvider _networkDataProvider;
        private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IEventAggregator _eventAggregator;

        [ImportingConstructor]
        public DrillDownHelper(NetworkDataProvider networkDataProvider, ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, IEventAggregator eventAggregator)
        {
            _networkDataProvider = networkDataProvider;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// A channel link can be followed when it names a channel: no recommendation is null, and
        /// an access point with no known primary channel reports 0.
        /// </summary>
        public bool CanDrillDownToChannelGroup(uint? channel)
        {
            return channel.HasValue && channel.Value != 0;
        }

        public void DrillDownToChannelGroup(uint? channel)
        {
            if (CanDrillDownToChannelGroup(channel))
            {
                _selectedGroupTypeSynchronizer.SynchronizeWithGroupType(GroupType.Channels, GroupTypeSelectionSourceType.Link);
                _eventAggregator.GetEvent<LinkToChannlesTableEvent>().Publish(channel.Value);
            }
        }

        public void DrillDownToChannelGroup(IAccessPoint accessPoint)
        {
            DrillDownToChannelGroup(accessPoint.ItsChannelNumber);
        }

        /// <summary>
        /// Selects the group of <paramref name="groupType"/> that holds the access point; when none
        /// holds it, only the grouping changes and nothing is selected.
        /// </summary>
        public void DrillDownToNetworkDataGroup(IAccessPoint accessPoint, GroupType groupType)
        {
            DrillDownToNetworkDataGroup(GroupsOfType(groupType).FirstOrDefault(group => group.ItsMembers.Contains(accessPoint)), groupType);
        }

        public void DrillDownToNetworkDataGroup(INetworkDataGroup dataGroup, GroupType groupType)
        {
            _selectedGroupTypeSynchronizer.SynchronizeWithGroupType(groupType, GroupTypeSelectionSourceType.Link);
            _networkDataProvider.ItsSelectedGroupType = groupType;
            _networkDataProvider.SetSelectedGroup(dataGroup);
            _eventAggregator.GetEvent<LinkToGroupTableEvent>().Publish(EventArgs.Empty);
        }

        private IEnumerable<INetworkDataGroup> GroupsOfType(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.Essid:
                    return _networkDataProvider.GetAllEssidGroups() ?? Enumerable.Empty<INetworkDataGroup>();
                case GroupType.Radio:
                    return _networkDataProvider.GetAllRadioGroups() ?? Enumerable.Empty<INetworkDataGroup>();
                default:
                    return Enumerable.Empty<INetworkDataGroup>();
            }
        }
    }
}
