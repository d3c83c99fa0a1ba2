using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Imported by the module definitions only so that MEF creates it with them; it sends nothing
    /// anywhere.
    /// </summary>
    [Export]
    public class NetworkAdaptersAnalyticsService
    {
    }
}
