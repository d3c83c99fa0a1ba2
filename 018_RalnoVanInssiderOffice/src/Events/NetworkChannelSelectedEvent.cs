using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Office.Events
{
    /// <summary>
    /// Event that indicates that a channel was selected in a channel table (null when the
    /// selection is cleared).
    /// </summary>
    public class NetworkChannelSelectedEvent : BaseEvent<NetworkChannel> { }
}
