// Stand-in for Prism 4 (not served by any registry here): the region manager and its navigation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>Shows the view that <paramref name="source"/> names in the region, making it the region's only active view.</summary>
        void RequestNavigate(string regionName, Uri source);
    }

    /// <summary>
    /// Markup names a region on the element that hosts it (<see cref="RegionNameProperty"/>); the bootstrapper hands
    /// its shell the region manager (<see cref="RegionManagerProperty"/>). A named host becomes a region of the manager
    /// found on it or above it once it stands in such a tree, at the latest when the manager's regions are next asked
    /// for (so a view placed into a region brings its own named hosts).
    /// </summary>
    [Export(typeof(IRegionManager))]
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, (host, e) => RegionHosts.Wait(host)));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private readonly RegionCollection regions = new RegionCollection();

        public static string GetRegionName(DependencyObject host)
        {
            return (string)host.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject host, string regionName)
        {
            host.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(DependencyObject element)
        {
            return (IRegionManager)element.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject element, IRegionManager regionManager)
        {
            element.SetValue(RegionManagerProperty, regionManager);
        }

        public IRegionCollection Regions
        {
            get { return regions; }
        }

        /// <summary>
        /// The view is the one in the region whose type is named by the path, or else the part exported under that
        /// contract name, asked from <see cref="ServiceLocator.Current"/> and added to the region.
        /// </summary>
        public void RequestNavigate(string regionName, Uri source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            IRegion region = Regions[regionName];
            string viewName = source.OriginalString.Split('?')[0];

            object view = region.Views.FirstOrDefault(v => v.GetType().Name == viewName || v.GetType().FullName == viewName);
            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<object>(viewName);
                if (!region.Views.Contains(view))
                    region.Add(view);
            }
            foreach (object active in region.ActiveViews)
            {
                if (active != view)
                    region.Deactivate(active);
            }
            region.Activate(view);
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> byName = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    RegionHosts.CreateWaitingRegions();
                    IRegion region;
                    if (regionName == null || !byName.TryGetValue(regionName, out region))
                        throw new KeyNotFoundException("The region manager has no region named '" + regionName + "'.");
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                if (region == null)
                    throw new ArgumentNullException("region");
                if (byName.ContainsKey(region.Name))
                    throw new ArgumentException("A region named '" + region.Name + "' is already registered.", "region");
                byName.Add(region.Name, region);
            }

            public bool ContainsRegionWithName(string regionName)
            {
                RegionHosts.CreateWaitingRegions();
                return regionName != null && byName.ContainsKey(regionName);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                RegionHosts.CreateWaitingRegions();
                return byName.Values.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
