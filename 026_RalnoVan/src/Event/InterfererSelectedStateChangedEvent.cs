using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class InterfererSelectedStateChangedEvent : BaseEvent<InterfererIdentifierChangedEventArgs> { }
}
