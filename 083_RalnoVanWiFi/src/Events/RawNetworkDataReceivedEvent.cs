/*
 * Declares an event type over BaseEvent carrying the received list of IRawNetworkData items.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataReceivedEvent : BaseEvent<List<IRawNetworkData>> { }
}
