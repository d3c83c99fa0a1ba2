/*
 * Holds the identifier strings for the group table's columns as constants, so code that finds
 * columns by identifier shares one spelling.
 */
namespace RalnoVan.NetworksPresenter.Mac
{
   public static class GroupTable
   {
      public static class ColumnIdentifiers
      {
         public const string SWATCH = "SwatchColumn";
         public const string RADIO_MAC = "RadioMacColumn";
         /// <summary>
         /// The value is "SSIDsColumn", not the "SSIDColumn" used by GroupMembersTable, so each
         /// table must use its own constants.
         /// </summary>
         public const string SSID = "SSIDsColumn";
         public const string CHANNEL = "ChannelColumn";
         public const string SECURITY = "SecurityTypesColumn";
         public const string SIGNAL = "SignalColumn";
         public const string BSSID_COUNT = "BSSIDCountColumn";
         public const string PHYTYPE = "PHYTypeColumn";
         public const string MIN_DATA_RATE = "MinDataRateColumn";
         public const string MAX_DATA_RATE = "MaxDataRateColumn";
         public const string CLIENTS = "ClientCountColumn";
      }
   }
}
