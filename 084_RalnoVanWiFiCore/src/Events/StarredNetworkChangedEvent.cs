using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Events
{
    public class StarredNetworkChangedEvent : BaseEvent<IEssidDetails> { }
}
