/*
 * Defines an event whose payload is a ChannelSweepData, adding nothing beyond BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.WiSpy.Events
{
    public class DensityDataProcessor_NewChannelDataAvailableEvent 
        : BaseEvent<ChannelSweepData>
    {
    }
}
