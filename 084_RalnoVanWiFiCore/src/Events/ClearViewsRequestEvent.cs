using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Core.Events
{
    public class ClearViewsRequestEvent : BaseEvent<EventArgs> { }
}
