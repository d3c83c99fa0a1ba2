/*
 * Adds column sorting to a BindingList<T>. Calls to IBindingList.ApplySort reach ApplySortCore. It
 * chooses the direction from the last sorted column and builds a PropertyComparer<T> through
 * mSetSortDelegate. It then sorts the underlying list in place and raises a Reset, so bound
 * controls reload every row. Sort can also be called directly after setting ItsSortColumn and
 * ItsSortDirection, but until a comparer exists it only clears the sorted flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalnoVan.View
{
    public class SortableBindingList<T> : BindingList<T>
    {
        #region Local Variables
        private bool mIsSorted;
        private PropertyComparer<T> mSortComp;
        private string mSortColumn;
        private ListSortDirection mSortDirection;
        #endregion

        #region Constructors / Destructors
        public SortableBindingList() { }
        #endregion

        protected override bool IsSortedCore { get { return mIsSorted; } }
        /// <summary>
        /// Setting the column also rebuilds the comparer before the name is stored.
        /// </summary>
        public string ItsSortColumn
        {
            get
            {
                return mSortColumn;
            }
            set
            {
                mSetSortDelegate(value);
                mSortColumn = value;
            }
        }
        public ListSortDirection ItsSortDirection { get { return mSortDirection; } set { mSortDirection = value; } }
        public bool RaiseListChangedEvents { get { return true; } }
        protected override bool SupportsSortingCore { get { return true; } }

        /// <summary>
        /// Sorts ascending with the comparer, then reverses the list for Descending. This works
        /// only when Items is a List&lt;T&gt;. Otherwise, or with no comparer, IsSortedCore reports
        /// false. No ListChanged event is raised here.
        /// </summary>
        public void Sort()
        {
            var aList = this.Items as List<T>;
            if ((null != aList) && (null != mSortComp))
            {
                aList.Sort(mSortComp);
                if (ListSortDirection.Descending == ItsSortDirection)
                    aList.Reverse();
                mIsSorted = true;
                return;
            }
            mIsSorted = false;
        }
        /// <summary>
        /// The direction argument is not read. Sorting the same column again flips the stored
        /// direction, and a new column starts Ascending. Example: sorting column X gives Ascending,
        /// X again gives Descending, and then Y gives Ascending.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            if (ItsSortColumn == prop.Name)
                ItsSortDirection = ItsSortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            else
            {
                ItsSortColumn = prop.Name;
                ItsSortDirection = ListSortDirection.Ascending;
            }
            mSetSortDelegate(prop.Name);
            Sort();

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        protected override void RemoveSortCore() { mIsSorted = false; }

        /// <summary>
        /// Two particular column values get a comparer built from different arguments, and any
        /// other non-null name is passed on as given. A null name keeps the previous comparer.
        /// </summary>
        private void mSetSortDelegate(string sortColumn)
        {
            if (sortColumn == a.c.ag(4566))
                mSortComp = new PropertyComparer<T>(a.c.ag(9667), a.c.ag(9690));
            else if (sortColumn == a.c.ag(4497))
                mSortComp = new PropertyComparer<T>(a.c.ag(4524), a.c.ag(9690));
            else if (sortColumn != null)
                mSortComp = new PropertyComparer<T>(sortColumn, a.c.ag(9690));
        }
    }
}
