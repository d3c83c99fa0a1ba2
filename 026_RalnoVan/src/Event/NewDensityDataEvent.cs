using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    /// <summary>
    /// Published by the sweep-device density processor each time its tallies change.
    /// </summary>
    public class NewDensityDataEvent : BaseEvent<NewDensityDataEventArgs> { }
}
