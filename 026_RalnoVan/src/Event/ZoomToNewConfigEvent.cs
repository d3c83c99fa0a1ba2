using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class ZoomToNewConfigEvent : BaseEvent<FrequencyRangeEventArgs> { }
}
