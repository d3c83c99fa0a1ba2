/*
 * Declares an event type carrying an int payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    public class OnboardingRequestedEvent : BaseEvent<int>
    {
    }
}
