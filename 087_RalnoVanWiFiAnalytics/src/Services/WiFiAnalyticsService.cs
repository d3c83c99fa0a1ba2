using System.ComponentModel.Composition;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Imported by the ProUIComposers so that composition creates it with them; no caller uses a
    /// member of it, so it declares none.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WiFiAnalyticsService
    {
    }
}
