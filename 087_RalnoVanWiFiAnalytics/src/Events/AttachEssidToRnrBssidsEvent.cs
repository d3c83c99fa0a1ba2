using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class AttachEssidToRnrBssidsEvent : BaseEvent<IEssidDetails> { }
}
