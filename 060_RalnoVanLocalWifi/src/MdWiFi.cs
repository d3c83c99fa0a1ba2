// The Wi-Fi settings of the spectrum program that its classes read. SelectedGroupType has no default
// in any settings file of the suite; it starts as Radio, the grouping WifiController falls back to.
namespace RalnoVan.WiFi.Device.Chanalyzer
{
	internal sealed class MdWiFi : global::System.Configuration.ApplicationSettingsBase
	{
		private static MdWiFi defaultInstance = ((MdWiFi)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MdWiFi())));
		public static MdWiFi Default
		{
			get
			{
				return MdWiFi.defaultInstance;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Radio")]
		public global::RalnoVan.WiFi.Enums.GroupType SelectedGroupType
		{
			get
			{
				return (global::RalnoVan.WiFi.Enums.GroupType)this["SelectedGroupType"];
			}
			set
			{
				this["SelectedGroupType"] = value;
			}
		}
	}
}
