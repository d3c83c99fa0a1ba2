namespace RalnoVan.Wifi.Filters.View
{
    using System.Windows.Forms;

    /// <summary>
    /// The filter bar docked above the Wi-Fi table (WifiView lays it out). Its filter controls and
    /// tabs, which WifiFiltersController reads, rest on the 038 filter views that are not built yet.
    /// </summary>
    public class WifiFiltersView : UserControl
    {
    }
}
