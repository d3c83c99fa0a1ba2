using RalnoVan.Infrastructure.Events;

namespace RalnoVan.UnilyticsLogger.Events
{
    public class UnilyticsLoggerCollectionStatusChangeEvent : BaseEvent<bool> { }
}
