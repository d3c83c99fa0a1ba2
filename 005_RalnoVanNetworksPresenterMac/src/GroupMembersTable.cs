/*
 * Holds the identifier strings for the group members table's columns as constants, so code that
 * finds columns by identifier shares one spelling.
 */
namespace RalnoVan.NetworksPresenter.Mac
{
   public static class GroupMembersTable
   {
      public static class ColumnIdentifiers
      {
         public const string SSID = "SSIDColumn";
         public const string MAC_ADDRESS = "MACAddressColumn";
         public const string SECURITY = "SecurityColumn";
         /// <summary>
         /// A second security column with its own identifier, separate from SECURITY, so the two
         /// can be found and configured independently.
         /// </summary>
         public const string ESSID_SECURITY = "EssidTableSecurityColumn";
         public const string SWATCH = "SwatchColumn";
         public const string CHANNEL = "ChannelColumn";
         public const string PHYTYPE = "PHYTypeColumn";
         public const string MAX_DATA_RATE = "MaxDataRateColumn";
         public const string MIN_DATA_RATE = "MinDataRateColumn";
         public const string SIGNAL = "SignalColumn";
         public const string CLIENTS = "ClientCountColumn";
         public const string UTILIZATION = "UtilizationColumn";
         public const string VENDOR = "VendorColumn";
      }
   }
}
