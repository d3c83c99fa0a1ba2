/*
 * Event class typed on string over BaseEvent; it declares no members of its own.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.ReportBuilder.Event
{
    public class AddNewReportBlockEvent : BaseEvent<string> { }
}
