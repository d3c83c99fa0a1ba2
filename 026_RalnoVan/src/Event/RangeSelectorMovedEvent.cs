using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class RangeSelectorMovedEvent : BaseEvent<int> { }
}
