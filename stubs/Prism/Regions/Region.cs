// Stand-in for Prism 4 (not served by any registry here): a region that holds, activates and removes views.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds views in the order they were added. Activating a view marks it active (and tells an
    /// <see cref="IActiveAware"/> view so); removing a view deactivates it first.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();
        private readonly ViewsCollection activeViews = new ViewsCollection();

        public Region(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A region needs a name.", "name");
            Name = name;
        }

        public string Name { get; private set; }

        public IViewsCollection Views
        {
            get { return views; }
        }

        public IViewsCollection ActiveViews
        {
            get { return activeViews; }
        }

        public void Add(object view)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (views.Contains(view))
                throw new InvalidOperationException("The view is already in region '" + Name + "'.");
            views.Items.Add(view);
        }

        public void Remove(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", "view");
            Deactivate(view);
            views.Items.Remove(view);
        }

        public void Activate(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", "view");
            if (activeViews.Contains(view))
                return;
            activeViews.Items.Add(view);
            SetActive(view, true);
        }

        public void Deactivate(object view)
        {
            if (activeViews.Items.Remove(view))
                SetActive(view, false);
        }

        private static void SetActive(object view, bool isActive)
        {
            var activeAware = view as IActiveAware;
            if (activeAware != null)
                activeAware.IsActive = isActive;
        }

        private sealed class ViewsCollection : IViewsCollection
        {
            internal readonly List<object> Items = new List<object>();

            public bool Contains(object value)
            {
                return Items.Contains(value);
            }

            public IEnumerator<object> GetEnumerator()
            {
                return ((IEnumerable<object>)Items.ToArray()).GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
