using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Windows.Events
{
    public class ApplicationLoadedEvent : BaseEvent<EventArgs> { }
}
