using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Makes the banners the services ask the banner region to show.
    /// </summary>
    internal static class BannerHelper
    {
        internal static BannerDetails CreateBanner(string icon, string message, int priority, bool autoCloseFlag, bool warningBannerFlag)
        {
            return new BannerDetails(icon, message, new BannerPriority(priority), autoCloseFlag, warningBannerFlag);
        }
    }
}
