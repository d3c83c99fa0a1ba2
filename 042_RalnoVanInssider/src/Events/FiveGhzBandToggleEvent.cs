using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class FiveGhzBandToggleEvent : BaseEvent<bool> { }
}
