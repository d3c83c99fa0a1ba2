// The settings of the spectrum program's core (026) that its classes read, with the defaults the
// suite's other settings file (004 Settings.Designer.cs) gives the same names; SweepsInClassifySweepCollection
// and CheckedWifi have no default there (100 sweeps; no checked networks), nor the Wi-Fi table's saved sort
// (_wifiTableSortProperty/_wifiTableSortDirection: none, ascending); the overview's
// DensityDisplayUtilization and DisplayNetworksData take 004's DensityDisplayDensity and DensityDisplayNetworks defaults;
// the oldest views' DensityClassicColorStyle has none there (false: their aggressive colours, 004's DensityColorStyle 0).
namespace RalnoVan.Properties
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
		[global::System.Configuration.UserScopedSettingAttribute()]
		public global::System.Collections.Specialized.StringCollection ActiveSignatures
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["ActiveSignatures"];
			}
			set
			{
				this["ActiveSignatures"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool AutoMode
		{
			get
			{
				return (bool)this["AutoMode"];
			}
			set
			{
				this["AutoMode"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool AutoStartWiFi
		{
			get
			{
				return (bool)this["AutoStartWiFi"];
			}
			set
			{
				this["AutoStartWiFi"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute()]
		public global::System.Collections.Generic.HashSet<long> CheckedWifi
		{
			get
			{
				return (global::System.Collections.Generic.HashSet<long>)this["CheckedWifi"];
			}
			set
			{
				this["CheckedWifi"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1.1")]
		public string DBVersion
		{
			get
			{
				return (string)this["DBVersion"];
			}
			set
			{
				this["DBVersion"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool DensityDisplayTransmitters
		{
			get
			{
				return (bool)this["DensityDisplayTransmitters"];
			}
			set
			{
				this["DensityDisplayTransmitters"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string HardwareConfigurationUserDescription
		{
			get
			{
				return (string)this["HardwareConfigurationUserDescription"];
			}
			set
			{
				this["HardwareConfigurationUserDescription"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int HeaderCheckboxCheckState
		{
			get
			{
				return (int)this["HeaderCheckboxCheckState"];
			}
			set
			{
				this["HeaderCheckboxCheckState"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool LogWiSpyData
		{
			get
			{
				return (bool)this["LogWiSpyData"];
			}
			set
			{
				this["LogWiSpyData"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("3")]
		public int MaxClassifiersToDisplay
		{
			get
			{
				return (int)this["MaxClassifiersToDisplay"];
			}
			set
			{
				this["MaxClassifiersToDisplay"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1.1")]
		public double MinDBVersionSupported
		{
			get
			{
				return (double)this["MinDBVersionSupported"];
			}
			set
			{
				this["MinDBVersionSupported"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string NetworkGraphViewUserDescription
		{
			get
			{
				return (string)this["NetworkGraphViewUserDescription"];
			}
			set
			{
				this["NetworkGraphViewUserDescription"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string NetworksTableUserDescription
		{
			get
			{
				return (string)this["NetworksTableUserDescription"];
			}
			set
			{
				this["NetworksTableUserDescription"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("10")]
		public int OutlineNoiseFloorGap
		{
			get
			{
				return (int)this["OutlineNoiseFloorGap"];
			}
			set
			{
				this["OutlineNoiseFloorGap"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.2")]
		public float OutlineRedDensityLevel
		{
			get
			{
				return (float)this["OutlineRedDensityLevel"];
			}
			set
			{
				this["OutlineRedDensityLevel"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100")]
		public int SweepsInClassifySweepCollection
		{
			get
			{
				return (int)this["SweepsInClassifySweepCollection"];
			}
			set
			{
				this["SweepsInClassifySweepCollection"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
		public global::System.TimeSpan TimeSpan
		{
			get
			{
				return (global::System.TimeSpan)this["TimeSpan"];
			}
			set
			{
				this["TimeSpan"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool DensityDisplayAverage
		{
			get
			{
				return (bool)this["DensityDisplayAverage"];
			}
			set
			{
				this["DensityDisplayAverage"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool DensityDisplayCurrent
		{
			get
			{
				return (bool)this["DensityDisplayCurrent"];
			}
			set
			{
				this["DensityDisplayCurrent"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool DensityDisplayMax
		{
			get
			{
				return (bool)this["DensityDisplayMax"];
			}
			set
			{
				this["DensityDisplayMax"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool DensityClassicColorStyle
		{
			get
			{
				return (bool)this["DensityClassicColorStyle"];
			}
			set
			{
				this["DensityClassicColorStyle"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool DensityDisplayUtilization
		{
			get
			{
				return (bool)this["DensityDisplayUtilization"];
			}
			set
			{
				this["DensityDisplayUtilization"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool DisplayInspectorData
		{
			get
			{
				return (bool)this["DisplayInspectorData"];
			}
			set
			{
				this["DisplayInspectorData"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool DisplayNetworksData
		{
			get
			{
				return (bool)this["DisplayNetworksData"];
			}
			set
			{
				this["DisplayNetworksData"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.5")]
		public float OverviewSplitterTopPanelRatio
		{
			get
			{
				return (float)this["OverviewSplitterTopPanelRatio"];
			}
			set
			{
				this["OverviewSplitterTopPanelRatio"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool ShowAverageTraceOverlay
		{
			get
			{
				return (bool)this["ShowAverageTraceOverlay"];
			}
			set
			{
				this["ShowAverageTraceOverlay"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool ShowCurrentTraceOverlay
		{
			get
			{
				return (bool)this["ShowCurrentTraceOverlay"];
			}
			set
			{
				this["ShowCurrentTraceOverlay"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool ShowMaxTraceOverlay
		{
			get
			{
				return (bool)this["ShowMaxTraceOverlay"];
			}
			set
			{
				this["ShowMaxTraceOverlay"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("")]
		public string _wifiTableSortProperty
		{
			get
			{
				return (string)this["_wifiTableSortProperty"];
			}
			set
			{
				this["_wifiTableSortProperty"] = value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Ascending")]
		public global::System.ComponentModel.ListSortDirection _wifiTableSortDirection
		{
			get
			{
				return (global::System.ComponentModel.ListSortDirection)this["_wifiTableSortDirection"];
			}
			set
			{
				this["_wifiTableSortDirection"] = value;
			}
		}
	}
}
