using RalnoVan.Html;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The details views' links: opened in the default browser, with the view named as the
    /// medium (039 LinkHelper).
    /// </summary>
    internal static class NavigationHandler
    {
        public static void Navigate(string url, string medium)
        {
            LinkHelper.OpenLink(url, medium);
        }

        public static void OpenLink(string url, string medium)
        {
            LinkHelper.OpenLink(url, medium);
        }
    }
}
