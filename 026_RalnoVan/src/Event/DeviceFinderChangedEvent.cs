using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DeviceFinderChangedEvent : BaseEvent<FrequencyRangeEventArgs> { }
}
