using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class CreateInterfererIdentifierEvent : BaseEvent<FrequencyRangeEventArgs> { }
}
