namespace RalnoVan.Html
{
    public static partial class LinkHelper
    {
        /// <summary>
        /// Opens the link with only the medium of the action named; no source page is passed on.
        /// </summary>
        public static void OpenLink(string url, string medium)
        {
            OpenLink(url, medium, string.Empty);
        }
    }
}
