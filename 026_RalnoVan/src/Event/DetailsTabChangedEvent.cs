using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DetailsTabChangedEvent : BaseEvent<DetailsTabChangedEventArgs> { }
}
