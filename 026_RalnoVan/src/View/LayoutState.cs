// ReSharper disable once CheckNamespace
namespace RalnoVan.View
{
    /// <summary>
    /// The three layouts SmartOverflowToolStrip steps through as it gets narrower: labels shown,
    /// labels removed, items overflowing. The first is the default, so a new strip starts with its
    /// labels shown.
    /// </summary>
    public enum LayoutState
    {
        VisibleLabels,
        TextRemoved,
        Overflowing
    }
}
