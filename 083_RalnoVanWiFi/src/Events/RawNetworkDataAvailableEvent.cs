/*
 * Event whose payload is a list of raw network data items.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataAvailableEvent : BaseEvent<List<IRawNetworkData>>
    { }
}
