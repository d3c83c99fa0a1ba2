// Stand-in for Prism 4 (not served by any registry here): the elements markup names as regions, made into regions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A named host waits until an element on its way up (logical parents, else visual ones) carries a region manager;
    /// then a region of its name joins that manager. A ContentControl shows its region's active view, one at a time
    /// (the first view added until another is activated); an ItemsControl shows all its region's views.
    /// </summary>
    internal static class RegionHosts
    {
        private static readonly List<WeakReference> waiting = new List<WeakReference>();

        internal static void Wait(DependencyObject host)
        {
            waiting.Add(new WeakReference(host));
        }

        internal static void CreateWaitingRegions()
        {
            if (waiting.Count > 0)
                CreateRegions();
        }

        private static void CreateRegions()
        {
            foreach (WeakReference reference in waiting.ToArray())
            {
                var host = reference.Target as DependencyObject;
                IRegionManager manager = host == null ? null : FindRegionManager(host);
                if (host != null && manager == null)
                    continue;
                waiting.Remove(reference);
                if (host != null)
                    manager.Regions.Add(CreateRegion(host, RegionManager.GetRegionName(host)));
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (DependencyObject e = element; e != null; e = LogicalTreeHelper.GetParent(e) ?? (e is Visual ? VisualTreeHelper.GetParent(e) : null))
            {
                IRegionManager manager = RegionManager.GetRegionManager(e);
                if (manager != null)
                    return manager;
            }
            return null;
        }

        private static IRegion CreateRegion(DependencyObject host, string name)
        {
            // The handlers take the host as a DependencyObject: this assembly's types hold no field of a WPF control
            // type, so that a part catalog over it loads without WPF (as under Mono).
            if (host is ContentControl)
            {
                var region = new Region(name, true);
                region.Changed += (sender, e) => ShowActiveView(region, host);
                return region;
            }
            if (host is ItemsControl)
            {
                var region = new Region(name);
                region.Changed += (sender, e) => ShowAllViews(region, host);
                return region;
            }
            throw new InvalidOperationException("Region '" + name + "' is named on a " + host.GetType().Name + ", which cannot host views.");
        }

        private static void ShowActiveView(IRegion region, DependencyObject host)
        {
            if (!region.ActiveViews.Any() && region.Views.Any())
                region.Activate(region.Views.First());
            ((ContentControl)host).Content = region.ActiveViews.FirstOrDefault();
        }

        private static void ShowAllViews(IRegion region, DependencyObject host)
        {
            ItemCollection items = ((ItemsControl)host).Items;
            foreach (object item in items.Cast<object>().ToList())
            {
                if (!region.Views.Contains(item))
                    items.Remove(item);
            }
            foreach (object view in region.Views)
            {
                if (!items.Contains(view))
                    items.Add(view);
            }
        }
    }
}
