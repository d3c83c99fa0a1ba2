/*
 * Keeps the selected group type in two places, this object's property and MdWiFi.Default: the
 * constructor reads the current value from MdWiFi.Default, and SynchronizeWithGroupType writes a
 * new value to both and then announces it.
 */
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.WiFi.Device.Chanalyzer;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Local.Wifi
{
    public class SelectedGroupTypeSynchronizer
    {
        private readonly IEventAggregator _eventAggregator;

        public GroupType ItsSelectedGroupType { get; private set; }

        public SelectedGroupTypeSynchronizer(IEventAggregator eventAggregator)
        {
            ItsSelectedGroupType = MdWiFi.Default.SelectedGroupType;
            _eventAggregator = eventAggregator;
        }

        public void SynchronizeWithGroupType(GroupType groupType)
        {
            ItsSelectedGroupType = groupType;
            MdWiFi.Default.SelectedGroupType = groupType;
            // Published only after both stores are updated, so a subscriber reading either one
            // sees the new value; there is no equality check, so the event fires even when the
            // value is unchanged.
            _eventAggregator.GetEvent<GroupTypeChangedEvent>().Publish(new SingleEventArgs<GroupType>(ItsSelectedGroupType));
        }
    }
}
