using System;
using System.Diagnostics;

namespace RalnoVan.Infrastructure.Helpers
{
    /// <summary>
    /// Starts other programs for the views: a link in the default browser.
    /// </summary>
    public static class ProcessUtility
    {
        /// <summary>
        /// Opens the link in the default browser, tagged with the place it was opened from (as its
        /// utm_source query value).
        /// </summary>
        public static void OpenInDefaultBrowser(string url, string source)
        {
            var link = new UriBuilder(url);
            string tag = "utm_source=" + Uri.EscapeDataString(source);
            link.Query = string.IsNullOrEmpty(link.Query) ? tag : link.Query.Substring(1) + "&" + tag;
            Process.Start(new ProcessStartInfo(link.Uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
