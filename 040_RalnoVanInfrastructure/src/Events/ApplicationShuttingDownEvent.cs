using System;

namespace RalnoVan.Infrastructure.Events
{
    public class ApplicationShuttingDownEvent : BaseEvent<EventArgs> { }
}
