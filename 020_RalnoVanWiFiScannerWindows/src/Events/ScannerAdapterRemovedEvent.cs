/*
 * Event type built on BaseEvent with ScanAdapterInfo as its type argument.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiScanner.Windows.Models;

namespace RalnoVan.WiFiScanner.Windows.Events
{
    public class ScannerAdapterRemovedEvent : BaseEvent<ScanAdapterInfo> { }
}
