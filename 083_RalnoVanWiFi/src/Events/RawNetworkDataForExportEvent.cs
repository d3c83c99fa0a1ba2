/*
 * Declares an event type over BaseEvent carrying a list of IRawNetworkData for export.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataForExportEvent : BaseEvent<List<IRawNetworkData>> { }
}
