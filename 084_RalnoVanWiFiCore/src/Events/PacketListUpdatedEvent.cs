using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Core.Events
{
    public class PacketListUpdatedEvent : BaseEvent<EventArgs> { }
}
