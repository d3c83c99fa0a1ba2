using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ExportSummaryRequestEvent : BaseEvent<string> { }
}
