/*
 * Aggregator event that CtrlTabWidget publishes when its popup closes on a tab.
 */
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.View
{
    public class TabSelectedEvent : BaseEvent<TabSelectedEventArgs>
    {
    }
}
