using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Event
{
    public class StarredNetworkChangeRequestEvent : BaseEvent<INetworkDataGroup> { }
}
