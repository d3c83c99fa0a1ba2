/*
 * Declares another memberless event type with a ChannelBand payload, distinct from
 * CaptureFileChannelBandUpdatedEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Tonic.Common.Events
{
    public class ChannelBandChangedEvent : BaseEvent<ChannelBand>
    {
    }
}
