using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.SweepDeviceBase.Events
{
    /// <summary>
    /// A list update event.
    /// </summary>
    public class SweepDeviceListUpdatedEvent : BaseEvent<System.Collections.Generic.IList<ISweepDevice>> { }
}
