using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Office.Events
{
    /// <summary>
    /// Event that indicates that the UI should show the channels table.
    /// </summary>
    public class LinkToChannlesTableEvent : BaseEvent<uint> { }
}
