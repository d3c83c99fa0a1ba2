using System;
using System.Diagnostics;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Opens a link clicked in a view with the program the system has for it (the default browser).
    /// </summary>
    public static class ExternalLinkOpener
    {
        public static void Open(Uri link)
        {
            if (link == null)
            {
                throw new ArgumentNullException(nameof(link));
            }

            Process.Start(new ProcessStartInfo(link.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
