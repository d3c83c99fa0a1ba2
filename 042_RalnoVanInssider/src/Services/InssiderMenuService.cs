namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider;

    #endregion

    /// <summary>
    /// Runs the application menu loaders
    /// </summary>
    [Export]
    public class InssiderMenuService : IPartImportsSatisfiedNotification
    {
        [ImportMany]
        internal IEnumerable<IMenuLoaderService> menuLoaders = default;
        public virtual void OnImportsSatisfied()
        {
            // The descending comparer makes the ordering yield the highest priority first, e.g.
            // priorities 1, 10, 5 run as 10, 5, 1.
            List<IMenuLoaderService> orderedLoaders = new List<IMenuLoaderService>();
            List<IMenuLoaderService> unorderedLoaders = new List<IMenuLoaderService>();

            foreach (var loader in menuLoaders)
            {
                if (loader.ItsTopLevelPreferredPosition > 0)
                {
                    // A preferred position may be shared (049's View and File are both at 2): loaders
                    // of one position keep the order in which menuLoaders enumerates them.
                    orderedLoaders.Add(loader);
                }
                else
                {
                    // Zero and negative priorities keep the order in which menuLoaders enumerates
                    // them.
                    unorderedLoaders.Add(loader);
                }
            }

            foreach (var orderedLoader in orderedLoaders.OrderBy(loader => loader.ItsTopLevelPreferredPosition, new DescendingComparer()))
            {
                orderedLoader.Load();
            }

            // These run only after every positive-priority loader has finished.
            foreach (var unorderedLoader in unorderedLoaders)
            {
                unorderedLoader.Load();
            }
        }

        /// <summary>
        /// Comparer for the constructor of the SortedDictionary.  Makes it descending.
        /// </summary>
        internal class DescendingComparer : IComparer<int>
        {
            public int Compare(int x, int y)
            {
                // Int32.CompareTo returns only -1, 0 or 1, so negating it cannot overflow.
                return -1 * x.CompareTo(y);
            }
        }
    }
}
