/*
 * Defines an event whose payload is a SweepDataEventArgs; it adds no members.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Events
{
    public class SweepDataAvailableEvent 
        : BaseEvent<SweepDataEventArgs>
    {
    }
}
