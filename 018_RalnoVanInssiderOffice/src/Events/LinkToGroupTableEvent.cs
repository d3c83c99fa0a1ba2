using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Inssider.Office.Events
{
    /// <summary>
    /// Event that indicates that the UI should show the grouped APs table.
    /// </summary>
    public class LinkToGroupTableEvent : BaseEvent<EventArgs> { }
}
