/*
 * Defines an event whose payload is a single ISweepDevice instance.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Events
{
    public class SweepDeviceConfigFailEvent 
        : BaseEvent<ISweepDevice>
    {
    }
}
