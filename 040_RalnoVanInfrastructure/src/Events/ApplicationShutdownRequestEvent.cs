using System;

namespace RalnoVan.Infrastructure.Events
{
    public class ApplicationShutdownRequestEvent : BaseEvent<EventArgs> { }
}
