/*
 * Declares an event type over BaseEvent whose payload is AliasModifiedEventArgs.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class AliasModifiedEvent : BaseEvent<AliasModifiedEventArgs> {}
}
