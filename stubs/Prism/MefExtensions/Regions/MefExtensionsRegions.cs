// Stand-in for Prism 4's MEF region namespace (not served by any registry here). The callers import the namespace
// but use none of its types (the region manager is Microsoft.Practices.Prism.Regions.RegionManager), so it only has to exist.
namespace Microsoft.Practices.Prism.MefExtensions.Regions
{
    internal static class NamespaceMarker
    {
    }
}
