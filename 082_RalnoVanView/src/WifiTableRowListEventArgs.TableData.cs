namespace RalnoVan.View
{
    /// <summary>
    /// The form WifiController publishes with WifiDataAvailableEvent: both row lists of the table
    /// (by network name and by radio) and whether a Wi-Fi adapter is selected.
    /// </summary>
    public partial class WifiTableRowListEventArgs
    {
        public WifiTableRowListEventArgs(WifiTableData tableData, bool wifiAdapterSelectedFlag)
        {
            ItsWifiTableData = tableData;
            ItsWifiAdapterSelectedFlag = wifiAdapterSelectedFlag;
        }

        public WifiTableData ItsWifiTableData { get; private set; }

        public bool ItsWifiAdapterSelectedFlag { get; private set; }
    }
}
