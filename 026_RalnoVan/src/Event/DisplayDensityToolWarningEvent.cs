using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DisplayDensityToolWarningEvent : BaseEvent<bool> { }
}
