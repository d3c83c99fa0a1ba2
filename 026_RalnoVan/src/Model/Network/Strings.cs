namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The network model's texts, each the short wording its key names (the logger names are the
    /// classes' names).
    /// </summary>
    internal static class Strings
    {
        internal static string NetworkManager_NetworkManager_ { get { return "NetworkManager"; } }
        internal static string NetworkManager_Mutiple_NetworkManagers_Exist { get { return "Multiple NetworkManagers exist"; } }
        internal static string NetworkManager_NetworkManager_Exception_raised_ { get { return "NetworkManager: exception raised: "; } }
        internal static string NetworkManager_Check_that_the____Local_Area_Wireless____is_running_ { get { return " Check that the \"Local Area Wireless\" service is running."; } }
        internal static string NetworkManager_Initialize_Missing_NDIS_Library { get { return "Missing NDIS library"; } }
        internal static string NetworkScanner_NetworkScanner_ { get { return "NetworkScanner"; } }
        internal static string NetworkScanner_GetNetworkData_Error_reading_network_data_ { get { return "Error reading network data."; } }
        internal static string NetworkScanner_Start_NetworkScanner_is_already_running_ { get { return "NetworkScanner is already running."; } }
        internal static string NetworkScanner_Start_Network_scanner_thread_still_exists_ { get { return "Network scanner thread still exists."; } }
        internal static string NetworkScanner_Stop_Forcefully_terminating_thread_ { get { return "Forcefully terminating thread."; } }
        internal static string RalnoVan_Software_Library_Error { get { return "RalnoVan Software Library Error"; } }
    }
}
