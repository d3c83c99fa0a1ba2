/*
 * Defines an event type over a list of IAccessPoint values, adding no members of its own.
 */
using RalnoVan.WiFi.Interfaces;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
    public class OldAccessPointsRemovedEvent : BaseEvent<List<IAccessPoint>>
    {
    }
}
