using RalnoVan.Infrastructure.Events;
using RalnoVan.View;

namespace RalnoVan.Event
{
    /// <summary>
    /// Published by WifiController when new table rows are ready.
    /// </summary>
    public class WifiDataAvailableEvent : BaseEvent<WifiTableRowListEventArgs> { }
}
