/*
 * Declares a memberless event type whose BaseEvent payload is a ChannelBand.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Tonic.Common.Events
{
    public class CaptureFileChannelBandUpdatedEvent : BaseEvent<ChannelBand>
    {
    }
}
