/*
 * Declares an event type whose payload is an ISweepDevice, adding no members.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Events
{
    public class ActiveDeviceWillSwapEvent : BaseEvent<ISweepDevice>
    {
    }
}
