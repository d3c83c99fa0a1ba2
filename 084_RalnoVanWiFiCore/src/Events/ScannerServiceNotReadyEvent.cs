using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Events
{
    public class ScannerServiceNotReadyEvent : BaseEvent<ScannerTypes> { }
}
