/*
 * A binding list that sorts itself when the grid asks. A column click picks a PropertyComparer for
 * that column, sorts the underlying list in place and raises a reset notification. Clicking the
 * same column again flips the direction. Descending order comes from an ascending sort followed by
 * a reverse.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace RalnoVan.Controller
{
    public class SortableBindingList<T> : BindingList<T>
    {
        bool _isSortedCore;
        PropertyComparer<T> _comparer;
        string itsSortColumn;
        ListSortDirection itsSortDirection;

        protected override bool IsSortedCore { get { return _isSortedCore; } }

        /// <summary>
        /// Setting the column also rebuilds the comparer, so a later Sort call uses it even outside
        /// ApplySortCore.
        /// </summary>
        public string ItsSortColumn
        {
            get
            {
                return itsSortColumn;
            }
            set
            {
                SetupPropertyComparer(value);
                itsSortColumn = value;
            }
        }

        public ListSortDirection ItsSortDirection
        {
            get { return itsSortDirection; }
            set { itsSortDirection = value; }
        }
        public bool RaiseListChangedEvents
        {
            get { return true; }
        }
        protected override bool SupportsSortingCore { get { return true; } }

        public SortableBindingList() : base()
        {
        }

        public SortableBindingList(IList<T> list) : base(list)
        {
        }

        /// <summary>
        /// Sorts only when the backing Items is a List&lt;T&gt;. Any other IList&lt;T&gt; given to
        /// the second constructor is left as it is, with IsSortedCore false. With no comparer set,
        /// the order is kept and only reversed for descending.
        /// </summary>
        public void Sort()
        {
            List<T> itemsList = this.Items as List<T>;
            if (itemsList != null)
            {
                if (_comparer != null)
                    itemsList.Sort(_comparer);
                if (ItsSortDirection == ListSortDirection.Descending)
                    itemsList.Reverse();
                _isSortedCore = true;
            }
            else
                _isSortedCore = false;
        }

        /// <summary>
        /// Example: clicking column A while it is sorted ascending flips it to descending. Clicking
        /// column B then starts again at ascending.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // If sorting is already setup on the same property that was just clicked, just invert the sort direction
            if (ItsSortColumn == prop.Name)
            {
                ItsSortDirection = (ItsSortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
            else
            {
                string tmpPropName = prop.Name;
                ItsSortColumn = tmpPropName;
                ItsSortDirection = ListSortDirection.Ascending;  /*reset direction to ascending when changing columns*/
            }
            SetupPropertyComparer(prop.Name);

            Sort();
            // A reset with index -1 tells bound views to reread the whole list, because any
            // position may have moved.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Only clears the flag; the items keep their current order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            // Remove the sort
            _isSortedCore = false;
        }

        /// <summary>
        /// A null name keeps the previous comparer. Address sorts by AddressPrefix, and every other
        /// column sorts by its own name. Each choice breaks ties with PrimaryChannel.
        /// </summary>
        void SetupPropertyComparer(string propertyName)
        {
            if (propertyName == null)
                return;

            if (propertyName == Fw.AccessPoint.Address)
            {
                _comparer = new PropertyComparer<T>(Fw.AccessPoint.AddressPrefix, Fw.AccessPoint.PrimaryChannel);
            }
            else if (propertyName == Fw.AccessPoint.Ssid)
            { //SSID: Sort by name first, then channel
                _comparer = new PropertyComparer<T>(Fw.AccessPoint.Ssid, Fw.AccessPoint.PrimaryChannel);
            }
            else if (propertyName == Fw.RssiPower.RSSI)
            {
                _comparer = new PropertyComparer<T>(Fw.RssiPower.RSSI, Fw.AccessPoint.PrimaryChannel);
            }
            else if (propertyName == Fw.AccessPoint.Channel)
            {
                _comparer = new PropertyComparer<T>(Fw.AccessPoint.Channel, Fw.AccessPoint.PrimaryChannel);
            }
            else
                _comparer = new PropertyComparer<T>(propertyName, Fw.AccessPoint.PrimaryChannel);
        }
    }
}
