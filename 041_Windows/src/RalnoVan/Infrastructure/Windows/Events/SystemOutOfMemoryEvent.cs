using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Windows.Events
{
    public class SystemOutOfMemoryEvent : BaseEvent<Exception> { }
}
