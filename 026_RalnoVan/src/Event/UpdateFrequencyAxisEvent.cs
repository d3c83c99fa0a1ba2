using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class UpdateFrequencyAxisEvent : BaseEvent<FrequencyAxisRedrawEventArgs> { }
}
