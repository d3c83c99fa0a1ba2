/*
 * Declares a memberless event type whose payload is an ISweepDevice instance.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Events
{
    public class SweepDeviceRemovedEvent : BaseEvent<ISweepDevice>
    {
    }
}
