using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Events
{
    public class ConnectedMacAddressEvent : BaseEvent<IMacAddress> { }
}
