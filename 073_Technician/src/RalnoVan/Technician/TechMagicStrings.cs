/*
 * Defines the texts used as keys in the report dictionaries, plus two fallback values. The key
 * strings become the entry names in the collected data, so changing one renames that entry in the
 * output. NO_WISPY_MESSAGE is reported as the channel RF utilization when no score is available,
 * and INVALID_CHANNEL_RECOMMENDATION as the recommended channel when the recommender returns none.
 */
using System;

namespace RalnoVan.Technician
{
  public class TechMagicStrings
  {
    public const string DATA_DICTIONARY_KEY = "Data";
    public const string TEST_DATE_KEY = "Test Date";
    public const string TEST_DURATION_KEY = "Test Duration";
    public const string OS_VERSION_KEY = "OS Version";
    public const string APP_VERSION_KEY = "App Version";
    public const string TECH_ID_KEY = "Technician ID";
    public const string CUSTOMER_ID_KEY = "Customer ID";
    public const string LOCATION_KEY = "Location";
    public const string MAC_KEY = "MAC";
    public const string SSID_KEY = "SSID";
    public const string CHANNEL_KEY = "Current Channel";
    public const string SECURITY_KEY = "Security";
    public const string SIGNAL_STRENGTH_KEY = "Signal Strength";
    public const string RECOMMENDED_CHANNEL_KEY = "Recommended Channel";
    public const string OVERLAPPING_COUNT_KEY = "Overlapping Count";
    public const string COCHANNEL_COUNT_KEY = "Co-Channel Count";
    public const string RF_UTILIZATION_KEY = "Channel RF Utilization";
    public const string VENDOR_KEY = "Vendor";
    public const string WIFI_ADAPTER_KEY = "Wi-Fi Adapter";

    public const string NO_WISPY_MESSAGE = "No Wi-Spy";
    public const string INVALID_CHANNEL_RECOMMENDATION = "Move closer to the AP for channel recommendation.";

    public const string TECH_ROOM_PRESETS_KEY = "TechRoomPresetsKey";
  }
}
