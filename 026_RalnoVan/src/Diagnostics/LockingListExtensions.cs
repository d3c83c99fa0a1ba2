using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    public static class LockingListExtensions
    {
        public static LockingList<T> ToLockingList<T>(this IEnumerable<T> items)
        {
            return new LockingList<T>(items);
        }
    }
}
