/*
 * Event data that passes one WifiTableRow to handlers; the row is set once in the constructor and
 * is read-only afterwards because its setter is private.
 */
using System;

namespace RalnoVan.View
{
    public class ApCheckedEventArgs : EventArgs
    {
        #region class variables
        private WifiTableRow wifiTableRow;
        #endregion


        #region Constructors

        public ApCheckedEventArgs(WifiTableRow wifiTableRow)
        {
            // Null is not rejected and is stored as given.
            ItsWifiTableRow = wifiTableRow;
        }
        #endregion

        #region ApCheckedEventArgs Members

        public WifiTableRow ItsWifiTableRow
        {
            get { return wifiTableRow; }
            private set { wifiTableRow = value; }
        }

        #endregion
    }
}
