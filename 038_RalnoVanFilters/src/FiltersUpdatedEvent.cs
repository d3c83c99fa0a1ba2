using System;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Filters
{
    /// <summary>
    /// Event published when filters are changed.
    /// </summary>
    public class FiltersUpdatedEvent : RalnoVan.Infrastructure.Events.BaseEvent<EventArgs>
    {
    }
}
