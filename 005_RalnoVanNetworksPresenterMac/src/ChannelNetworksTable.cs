/*
 * Holds the identifier strings for the channel networks table's columns as constants, so code that
 * finds a column by identifier shares one spelling.
 */
namespace RalnoVan.NetworksPresenter.Mac
{
   public static class ChannelNetworksTable
   {
      public static class ColumnIdentifiers
      {
         public const string SSID = "SsidColumn";
         public const string RADIO = "RadioColumn";
         public const string SIGNAL = "SignalColumn";
         public const string PHYTYPE = "PhyTypeColumn";
         public const string MIN = "MinColumn";
         public const string MAX = "MaxColumn";
      }
   }
}
