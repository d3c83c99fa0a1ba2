/*
 * Extension methods on IRegionManager that add, activate and remove views in named Prism regions.
 * Each checks the region's Views first, so repeated calls neither add a view twice nor try to
 * remove one that is absent.
 */
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace RalnoVan.Infrastructure.Windows.UI
{
    /// <summary>
    /// Provides PRISM support to simplify code and keep code bases small
    /// </summary>
    public static class ViewManager
    {
        public static void SetUpView(
            this IRegionManager regionManager, 
            string regionName, 
            IFrameworkInputElement viewToBeInjected, 
            bool doActivate = false)
        {
            IRegion region = regionManager.Regions[regionName];

            // If the view is already present, the method returns without activating it, even when
            // doActivate is true.
            if (region.Views.Contains(viewToBeInjected))
                return;
            
            region.Add(viewToBeInjected);

            if (doActivate)
                region.Activate(viewToBeInjected);
        }

        public static void TryRemovingView(
            this IRegionManager regionManager,
            string regionName,
            UserControl view)
        {
            // Removal happens only when the view is present, so calling this for a view that was
            // never added does nothing.
            if (regionManager.Regions[regionName].Views.Contains(view))
            {
                regionManager.Regions[regionName].Remove(view);
            }
        }

        public static void TrySettingUpView(
            this IRegionManager regionManager, 
            string regionName, 
            UserControl view)
        {
            bool containsView =
                regionManager.Regions[regionName].Views.Contains(view);

            // SetUpView repeats the same membership check; here a newly added view is always
            // activated.
            if (!containsView)
                regionManager.SetUpView(regionName, view, true);
        }
    }
}
