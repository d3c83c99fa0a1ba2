/*
 * Event type deriving from BaseEvent with string as its type argument.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Cloud.Events;

public class SiteOnrampartUrlAvailableEvent : BaseEvent<string>
{
    public SiteOnrampartUrlAvailableEvent() { }
}
