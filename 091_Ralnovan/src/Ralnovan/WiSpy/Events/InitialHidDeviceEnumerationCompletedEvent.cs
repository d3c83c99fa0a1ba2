/*
 * Defines an event whose payload is a List of ISweepDevice objects.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Events
{
    public class InitialHidDeviceEnumerationCompletedEvent
        : BaseEvent<List<ISweepDevice>>
    {
    }
}
