/*
 * Holds the rows of a Wi-Fi table in two lists, one of ESSID rows and one of radio rows. Both
 * lists start out empty.
 */
namespace RalnoVan.View
{
    public class WifiTableData
    {
        private System.Collections.Generic.IList<RalnoVan.Interface.IWifiTableRow> _essidRows;
        private System.Collections.Generic.IList<RalnoVan.Interface.IWifiTableRow> _radioRows;
        public System.Collections.Generic.IList<RalnoVan.Interface.IWifiTableRow> ItsEssidRows
        {
            get
            {
                return _essidRows;
            }
            set
            {
                _essidRows = value;
            }
        }
        public System.Collections.Generic.IList<RalnoVan.Interface.IWifiTableRow> ItsRadioRows
        {
            get
            {
                return _radioRows;
            }
            set
            {
                _radioRows = value;
            }
        }
        public WifiTableData()
        {
            ItsEssidRows = new System.Collections.Generic.List<RalnoVan.Interface.IWifiTableRow>();
            ItsRadioRows = new System.Collections.Generic.List<RalnoVan.Interface.IWifiTableRow>();
        }
        /// <summary>
        /// Empties both lists in place rather than replacing them, so any code holding the list
        /// objects sees the rows removed.
        /// </summary>
        public void Clear()
        {
            ItsEssidRows.Clear();
            ItsRadioRows.Clear();
        }
    }
}
