using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DeviceFinderEvent : BaseEvent<FrequencyRangeEventArgs> { }
}
