using RalnoVan.Infrastructure.Events;
using RalnoVan.View;

namespace RalnoVan.Event
{
    /// <summary>
    /// Published by the Wi-Fi table when a row's graph box is ticked or cleared.
    /// </summary>
    public class ApCheckedEvent : BaseEvent<ApCheckedEventArgs> { }
}
