using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DeviceFinderStoppedEvent : BaseEvent<EventArgs> { }
}
