// The program's own settings that its start reads: the data-store binding names (AppBindingsModule
// binds each store and model under them; the defaults are the names the controllers resolve by,
// "Wifi" and "Sweep" (062 DataModelType), and a third, distinct name for the interferer store) and
// the saved window and layout state (MainForm.LoadAppSettings).
namespace Chanalyzer.Properties
{
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return Settings.defaultInstance;
			}
		}

		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Wifi")]
		public string DataStoreType
		{
			get
			{
				return (string)this["DataStoreType"];
			}
		}

		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Sweep")]
		public string SweepDeviceDataStoreType
		{
			get
			{
				return (string)this["SweepDeviceDataStoreType"];
			}
		}

		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Interferer")]
		public string InterfererDataStoreType
		{
			get
			{
				return (string)this["InterfererDataStoreType"];
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string ApplicationState
		{
			get
			{
				return (string)this["ApplicationState"];
			}
			set
			{
				this["ApplicationState"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string LayoutState
		{
			get
			{
				return (string)this["LayoutState"];
			}
			set
			{
				this["LayoutState"] = value;
			}
		}

		/// <summary>The saved layout, read through the settings so a broken store raises its ConfigurationException here.</summary>
		public string GetLayoutState()
		{
			return this.LayoutState;
		}
	}
}
