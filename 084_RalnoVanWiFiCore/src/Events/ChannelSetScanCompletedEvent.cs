using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Core.Events
{
    public class ChannelSetScanCompletedEvent : BaseEvent<ChannelSetScanCompletedEventArgs> { }
}
