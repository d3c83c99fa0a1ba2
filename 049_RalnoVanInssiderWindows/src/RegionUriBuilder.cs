using System;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Turns a link clicked in a view into the address a region navigates to.
    /// </summary>
    public static class RegionUriBuilder
    {
        public static Uri Build(Uri link)
        {
            if (link == null)
            {
                throw new ArgumentNullException(nameof(link));
            }

            return link.IsAbsoluteUri ? link : new Uri(link.OriginalString, UriKind.Relative);
        }
    }
}
