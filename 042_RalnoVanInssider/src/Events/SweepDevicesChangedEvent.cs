namespace RalnoVan.Inssider.Events
{
    using System.Collections.Generic;

    using Infrastructure.Events;

    using WiSpy.Interfaces;

    /// <summary>
    /// Raised when the available <see cref="ISweepDevice"/>s changes
    /// </summary>
    public class SweepDevicesChangedEvent : BaseEvent<IList<ISweepDevice>> { }
}
