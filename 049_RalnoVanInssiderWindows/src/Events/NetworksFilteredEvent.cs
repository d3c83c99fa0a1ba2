/*
 * Declares an event type carrying a NetworkViewFilters payload, adding nothing to BaseEvent.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    public class NetworksFilteredEvent : BaseEvent<NetworkViewFilters>
    {
    }
}
