/*
 * Event class with a ChannelBand payload and an empty body, so every member comes from BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Inssider.Events
{
    public class ChannelBandVisibilityEvent : BaseEvent<ChannelBand> { }
}
