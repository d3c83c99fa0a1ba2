/*
 * Sorts menu items by descending Index, with a null item placed ahead of any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Infrastructure.Windows.MenuManager
{
    public class MenuItemSortComparator : IComparer<MGMenuItem>
    {
        #region IComparer<MGMenuItem> Members

        public int Compare(MGMenuItem x, MGMenuItem y)
        {
            if (x == null) return -1;
            if (y == null) return 1;
            // Negating the result reverses the order: for Index 3 against 1, CompareTo gives 1, so
            // -1 puts 3 first.
            return -1 * x.Index.CompareTo(y.Index);
        }

        #endregion
    }
}
