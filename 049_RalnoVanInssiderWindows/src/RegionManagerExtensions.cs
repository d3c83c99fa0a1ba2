using System;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Navigation in the form the views call it: the address first, then the region's name.
    /// </summary>
    public static class RegionManagerExtensions
    {
        public static void Navigate(this IRegionManager regionManager, Uri source, string regionName)
        {
            regionManager.RequestNavigate(regionName, source);
        }
    }
}
