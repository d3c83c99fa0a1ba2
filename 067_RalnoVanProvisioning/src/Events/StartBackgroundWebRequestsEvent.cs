using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Provisioning.Events
{
    public class StartBackgroundWebRequestsEvent : BaseEvent<EventArgs> { }
}
