using System;
using System.Collections.Generic;

namespace RalnoVan.Infrastructure.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item, in order, at once.
        /// </summary>
        public static void Do<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
