using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class TwoGhzBandToggleEvent : BaseEvent<bool> { }
}
