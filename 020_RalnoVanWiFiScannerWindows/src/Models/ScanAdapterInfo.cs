/*
 * Adapter info type whose single constructor hands the given name straight to BaseAdapterInfo and
 * adds nothing else.
 */
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiScanner.Windows.Models
{
    public class ScanAdapterInfo : BaseAdapterInfo
    {
        public ScanAdapterInfo(string name) : base(name) { }
    }
}
