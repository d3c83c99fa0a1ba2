/*
 * Holds the identifier strings for the channel table's columns as compile-time constants under
 * ColumnIdentifiers, so code that finds or sorts columns by identifier uses one shared spelling.
 */
namespace RalnoVan.NetworksPresenter.Mac
{
   public static class ChannelTable
   {
      public static class ColumnIdentifiers
      {
         /// <summary>
         /// Each value must equal the identifier set on the matching table column, because a column
         /// lookup by identifier compares these strings exactly.
         /// </summary>
         public const string CHANNEL = "ChannelColumn";
         public const string SPECTRUM_UTILIZATION = "SpectrumUtilizationColumn";
         public const string WIFI_UTILIZATION = "WifiUtilizationColumn";
         public const string ON_CHANNEL_NETWORKS = "OnChannelNetworksColumn";
         public const string MAX_SIGNAL = "MaxSignalColumn";
         public const string OVERLAPPING_NETWORKS = "OverlappingNetworksColumn";
         public const string MAX_OVERLAPPING_SIGNAL = "MaxOverlappingSignalColumn";
         public const string B_NETWORKS_PRESENT = "BNetworksPresentColumn";
         public const string BEACON_OVERHEAD = "BeaconOverheadColumn";
      }
   }
}
