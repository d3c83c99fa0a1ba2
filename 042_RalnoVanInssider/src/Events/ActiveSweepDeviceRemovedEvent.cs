namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    using WiSpy.Interfaces;

    /// <summary>
    /// Sent when the active device has to be removed
    /// </summary>
    public class ActiveSweepDeviceRemovedEvent : BaseEvent<ISweepDevice> { }
}
