using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.WiFiFrontend.Events
{
    public class WiFiAppStateChangedEvent : BaseEvent<WiFiAppStateType> { }
}
