/*
 * Event data that hands handlers a sortable binding list of Wi-Fi table rows. The list is fixed in
 * the constructor and read-only afterward.
 */
using System;

namespace RalnoVan.View
{
    public partial class WifiTableRowListEventArgs : EventArgs
    {
        SortableBindingList<WifiTableRow> m_ws;

        public WifiTableRowListEventArgs( SortableBindingList<WifiTableRow> list )
        {
            ItsWifiTableRows = list;
        }

        public SortableBindingList<WifiTableRow> ItsWifiTableRows
        {
            get
            {
                return m_ws;
            }
            private set
            {
                m_ws = value;
            }
        }
    }
}
