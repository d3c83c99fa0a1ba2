using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Monolith.Windows.Events {
    /// <summary>
    /// Published by the memory monitor when the program's memory use changes, in megabytes.
    /// </summary>
    public class MemoryUsageChangedEvent : BaseEvent<double> { }
}
