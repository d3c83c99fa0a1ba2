namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    using WiSpy.Interfaces;

    /// <summary>
    /// Sent when a reader is switched on
    /// </summary>
    public class SweepDeviceActivatedEvent : BaseEvent<ISweepDevice> { }
}
