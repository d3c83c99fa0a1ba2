/*
 * Event type with an INetworkDataGroup payload; it adds nothing to BaseEvent.
 */
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class EditNetworkDataGroupAliasEvent : BaseEvent<INetworkDataGroup>
    { }
}
