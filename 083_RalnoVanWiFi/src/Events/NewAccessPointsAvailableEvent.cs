/*
 * Declares an event type over BaseEvent whose payload is a list of IAccessPoint.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
    public class NewAccessPointsAvailableEvent : BaseEvent<List<IAccessPoint>> { }
}
