/*
 * Non-generic IComparer plus a read-write ListSortDirection, so one comparer object also carries
 * ascending or descending order.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces
{
    public interface ICustomSorter : IComparer
    {
        ListSortDirection SortDirection { get; set; }
    }
}
