namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    using WiSpy.Interfaces;

    /// <summary>
    /// Raised when the active device will switch providing the new <see cref="ISweepDevice"/>
    /// </summary>
    public class ActiveDeviceWillSwapEvent : BaseEvent<ISweepDevice>
    {
    }
}
