// Stand-in for Prism's PubSubEvents namespace (not served by any registry here). The callers import the namespace
// but use none of its types (their event aggregator is RalnoVan.Infrastructure.Events), so it only has to exist.
namespace Microsoft.Practices.Prism.PubSubEvents
{
    internal static class NamespaceMarker
    {
    }
}
