namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// Base of the renderers that draw a Wi-Fi graph's parts (the axes drawer); the network and
    /// data-over-time view models hold one as their axes drawer.
    /// </summary>
    public class WifiDrawingVisualRenderer
    {
    }
}
