/*
 * Defines an event typed on plain EventArgs, so it carries no specific data.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiSpy.Events
{
    public class DensityDataProcessor_ResetEvent : BaseEvent<EventArgs>
    {

    }
}
