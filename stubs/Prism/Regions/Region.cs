// Stand-in for Prism 4 (not served by any registry here): a region that holds, activates and removes views.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds views in the order they were added. Activating a view marks it active (and tells an
    /// <see cref="IActiveAware"/> view so); removing a view deactivates it first. A region that shows one view at a
    /// time deactivates the others when it activates one.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();
        private readonly ViewsCollection activeViews = new ViewsCollection();
        private readonly bool singleActive;

        public Region(string name) : this(name, false)
        {
        }

        internal Region(string name, bool singleActive)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A region needs a name.", "name");
            Name = name;
            this.singleActive = singleActive;
        }

        /// <summary>Raised after the views or the active views change (the host of the region follows it).</summary>
        internal event EventHandler Changed;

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
            OnChanged();
        }

        public void Remove(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", "view");
            SetInactive(view);
            views.Items.Remove(view);
            OnChanged();
        }

        public void Activate(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", "view");
            if (activeViews.Contains(view))
                return;
            if (singleActive)
            {
                foreach (object other in activeViews)
                    SetInactive(other);
            }
            activeViews.Items.Add(view);
            SetActive(view, true);
            OnChanged();
        }

        public void Deactivate(object view)
        {
            if (SetInactive(view))
                OnChanged();
        }

        private bool SetInactive(object view)
        {
            if (!activeViews.Items.Remove(view))
                return false;
            SetActive(view, false);
            return true;
        }

        private void OnChanged()
        {
            var changed = Changed;
            if (changed != null)
                changed(this, EventArgs.Empty);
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
