using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiScanner.Windows.Events
{
    public class AirplaneModeEvent : BaseEvent<bool> { }
}
