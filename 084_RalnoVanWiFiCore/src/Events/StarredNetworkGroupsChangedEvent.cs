using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    /// <summary>
    /// A network group was starred, unstarred, merged or emptied: the starred list changed.
    /// </summary>
    public class StarredNetworkGroupsChangedEvent : BaseEvent<NetworkGroup> { }
}
