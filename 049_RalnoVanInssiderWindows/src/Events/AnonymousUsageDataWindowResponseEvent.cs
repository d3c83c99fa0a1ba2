/*
 * Declares an event type carrying a bool payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    public class AnonymousUsageDataWindowResponseEvent : BaseEvent<bool>
    {
    }
}
