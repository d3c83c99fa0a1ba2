using System.Diagnostics;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Helpers of the presentation layer.
    /// </summary>
    public static class PresentationHelpers
    {
        /// <summary>
        /// Opens the address with the program the system has for it (the default browser).
        /// </summary>
        public static void LaunchUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
