namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The search box's text as the lists filter by it.
    /// </summary>
    internal static class SearchHelper
    {
        /// <summary>
        /// The text without surrounding white space; none gives an empty string.
        /// </summary>
        public static string SanitizeSearchString(string searchString)
        {
            return searchString == null ? string.Empty : searchString.Trim();
        }
    }
}
