/*
 * Declares an event type over BaseEvent carrying a SelectedNetworkDataGroupViewModel as payload.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class NetworkGroupViewModelSelectedEvent : BaseEvent<SelectedNetworkDataGroupViewModel> { }
}
