/*
 * Declares an event type carrying a long payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    public class CentralTimerElapsedEvent : BaseEvent<long>
    {
    }
}
