namespace RalnoVan.inSSIDer.View.Properties
{
    /// <summary>
    /// The texts of the views. Column titles must stay distinct: the network table keys its
    /// columns and their saved order by them.
    /// </summary>
    internal static class Resources
    {
        internal static string SsidColumnTitle { get { return "SSID"; } }
        internal static string MacAddressColumnTitle { get { return "MAC Address"; } }
        internal static string RssiColumnTitle { get { return "RSSI"; } }
        internal static string ChannelColumnTitle { get { return "Channel"; } }
        internal static string VendorColumnTitle { get { return "Vendor"; } }
        internal static string MaxRateColumnTitle { get { return "Max Rate"; } }
        internal static string NetworkTypeColumnTitle { get { return "Network Type"; } }
        internal static string WPASecurityColumnTitle { get { return "WPA"; } }
        internal static string RSNSecurityColumnTitle { get { return "RSN"; } }
        internal static string FirstSeenColumnTitle { get { return "First Seen"; } }
        internal static string LastSeenColumnTitle { get { return "Last Seen"; } }
    }
}
