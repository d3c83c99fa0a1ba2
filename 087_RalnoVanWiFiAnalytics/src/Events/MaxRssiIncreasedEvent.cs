/*
 * Declares an event type whose payload is an integer value.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class MaxRssiIncreasedEvent : BaseEvent<int> { }
}
