/*
 * Aggregator event that CustomTabControl publishes for right-clicks on a tab header.
 */
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.View
{
    public class TabHeaderRightClickedEvent : BaseEvent<TabHeaderRightClickedEventArgs>
    {
    }
}
