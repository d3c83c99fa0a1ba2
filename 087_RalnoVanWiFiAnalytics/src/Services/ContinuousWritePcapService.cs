using System.ComponentModel.Composition;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Imported by the Monolith's ProUIComposers beside <see cref="PcapWriterService"/>; no caller
    /// uses a member of it, so it declares none (no continuous writing is written here).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ContinuousWritePcapService
    {
    }
}
