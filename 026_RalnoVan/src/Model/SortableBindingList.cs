/*
 * Extends BindingList so bound views can sort by column. ApplySortCore chooses the column and the
 * direction. SetComparer builds a PropertyComparer for that column, with SignalValue as the
 * tie-break. Sort then reorders the underlying list in place, and a single Reset notification
 * tells listeners to reload every row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RalnoVan.Model.Utils;

namespace RalnoVan.Model
{
    public sealed class SortableBindingList<T> : BindingList<T>
    {
        private string mySortColumn = null;
        private PropertyComparer<T> myComparer = null;
        private bool myIsSorted = false;
        private ListSortDirection mySortDirection;

        public SortableBindingList()
            : base() { }

        public ListSortDirection MySortDirection
        {
            get { return mySortDirection; }
            set { mySortDirection = value; }
        }

        /// <summary>
        /// Setting the column also builds its comparer. A null name leaves the previous comparer in
        /// place.
        /// </summary>
        public string MySortColumn
        {
            get { return mySortColumn; }
            set
            {
                SetComparer(value);
                mySortColumn = value;
            }
        }

        protected override bool IsSortedCore { get { return myIsSorted; } }

        public bool RaiseListChangedEvents { get { return true; } }

        protected override bool SupportsSortingCore { get { return true; } }

        /// <summary>
        /// A BindingList made with the parameterless constructor stores its items in a
        /// List&lt;T&gt;, so the cast succeeds. Without a comparer nothing moves and IsSortedCore
        /// reports false. Descending order is made by reversing the ascending sort.
        /// </summary>
        public void Sort()
        {
            List<T> items = this.Items as List<T>;
            if (items != null && myComparer != null) {
                // do sorting
                items.Sort(myComparer);

                // Assume that all sorts are either ascending or backwards
                if (MySortDirection == ListSortDirection.Descending) {
                    items.Reverse();
                }

                myIsSorted = true;
            } else {
                myIsSorted = false;
            }
        }

        /// <summary>
        /// Sorting again on the current column flips the direction, and a new column starts
        /// ascending. For example, sorting by SSID twice gives ascending, then descending.
        /// Listeners get one Reset event with index -1, not one event per moved item.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            if (MySortColumn == prop.Name) {
                // reverse sort order
                MySortDirection = (MySortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
            } else {
                MySortColumn = prop.Name;
                MySortDirection = ListSortDirection.Ascending;
            }

            SetComparer(prop.Name);

            Sort();

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Maps two display column names to the properties behind them and uses every other name
        /// directly as the property name.
        /// </summary>
        private void SetComparer(string propName)
        {
            if (propName == null)
                return;

            if (propName == "Modulation") {
                myComparer = new PropertyComparer<T>("Phy", "SignalValue");
                return;
            }

            if (propName == "Coding Rate") {
                myComparer = new PropertyComparer<T>("EncodingRatePair", "SignalValue");
                return;
            }

            myComparer = new PropertyComparer<T>(propName, "SignalValue");
        }

        /// <summary>
        /// Only clears the flag, so the items keep their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            myIsSorted = false;
        }

    }
}
