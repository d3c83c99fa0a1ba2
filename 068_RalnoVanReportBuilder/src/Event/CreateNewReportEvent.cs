/*
 * Event class typed on plain EventArgs over BaseEvent, adding no members.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.ReportBuilder.Event
{
    public class CreateNewReportEvent : BaseEvent<EventArgs> { }
}
