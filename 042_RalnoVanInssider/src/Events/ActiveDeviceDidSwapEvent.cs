namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    using WiSpy.Interfaces;

    /// <summary>
    /// Raised when the active device has switched providing the new <see cref="ISweepDevice"/>
    /// </summary>
    public class ActiveDeviceDidSwapEvent : BaseEvent<ISweepDevice>
    {
    }
}
