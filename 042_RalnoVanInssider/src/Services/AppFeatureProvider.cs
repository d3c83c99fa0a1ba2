/*
 * An empty subclass, so every member it has comes from BaseAppFeatureProvider.
 */
using RalnoVan.WiFi;

namespace RalnoVan.Inssider.Services
{
    public class AppFeatureProvider : BaseAppFeatureProvider
    {
    }
}
