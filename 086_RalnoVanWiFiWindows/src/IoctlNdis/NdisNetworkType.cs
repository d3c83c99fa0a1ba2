namespace RalnoVan.WiFi.Windows.IoctlNdis
{
    /// <summary>
    /// The physical layer an NDIS 802.11 driver reports a network on (NDIS_802_11_NETWORK_TYPE).
    /// </summary>
    public enum NdisNetworkType
    {
        Ndis80211Fh = 0,
        Ndis80211Ds = 1,
        Ndis80211Ofdm5 = 2,
        Ndis80211Ofdm24 = 3,
        Ndis80211Automode = 4,
        Ndis80211NetworkTypeMax = 5
    }
}
