// Stand-in for Prism 4 (not served by any registry here): regions, the named places that hold views.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>The views of a region; enumerating takes a copy, so a caller may remove views while it walks them.</summary>
    public interface IViewsCollection : IEnumerable<object>
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        void Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);
    }

    /// <summary>The regions of a region manager, by name; an unknown name throws KeyNotFoundException.</summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool ContainsRegionWithName(string regionName);
    }
}
