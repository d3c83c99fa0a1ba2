using RalnoVan.Infrastructure.Events;
using RalnoVan.Monolith.Windows.Enums;

namespace RalnoVan.Monolith.Windows.Events {
    /// <summary>
    /// Published when the program's macro state (scanners, adapters, data) changes.
    /// </summary>
    public class AppStateChangedEvent : BaseEvent<TonicAppState> { }
}
