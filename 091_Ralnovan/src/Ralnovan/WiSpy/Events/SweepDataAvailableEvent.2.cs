using RalnoVan.WiSpy.Models;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiSpy.Events
{
    /// <summary>
    /// Event that is raised when the sweep data is available
    /// </summary>
    public class SweepDataAvailableEvent : BaseEvent<SweepDataEventArgs>
    {
    }
}
