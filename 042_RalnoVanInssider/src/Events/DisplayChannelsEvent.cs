/*
 * Two event classes built on BaseEvent: one takes ChannelGraphDisplayTogglesEventArgs as its type
 * argument and the other takes ChannelBand. Each adds only a parameterless constructor.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Inssider.Events
{
    public class ChannelGraphDisplayTogglesUpdatedEvent : BaseEvent<ChannelGraphDisplayTogglesEventArgs>
    {
        public ChannelGraphDisplayTogglesUpdatedEvent()
            : base()
        {
        }
    }

    public class NetworkGraphBandUpdatedEvent : BaseEvent<ChannelBand>
    {
        public NetworkGraphBandUpdatedEvent()
            : base()
        {
        }
    }
}
