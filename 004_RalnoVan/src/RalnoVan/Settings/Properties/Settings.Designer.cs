namespace RalnoVan.Settings.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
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
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("100, 100, 100"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Drawing.Color AverageLineColor
		{
			get
			{
				return (global::System.Drawing.Color)this["AverageLineColor"];
			}
			set
			{
				this["AverageLineColor"] = (global::System.Drawing.Color)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("229, 198, 45"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Drawing.Color CurrentLineColor
		{
			get
			{
				return (global::System.Drawing.Color)this["CurrentLineColor"];
			}
			set
			{
				this["CurrentLineColor"] = (global::System.Drawing.Color)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayAverage
		{
			get
			{
				return (bool)this["DensityDisplayAverage"];
			}
			set
			{
				this["DensityDisplayAverage"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayCurrent
		{
			get
			{
				return (bool)this["DensityDisplayCurrent"];
			}
			set
			{
				this["DensityDisplayCurrent"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayDensity
		{
			get
			{
				return (bool)this["DensityDisplayDensity"];
			}
			set
			{
				this["DensityDisplayDensity"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayMax
		{
			get
			{
				return (bool)this["DensityDisplayMax"];
			}
			set
			{
				this["DensityDisplayMax"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayNetworks
		{
			get
			{
				return (bool)this["DensityDisplayNetworks"];
			}
			set
			{
				this["DensityDisplayNetworks"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayOutline
		{
			get
			{
				return (bool)this["DensityDisplayOutline"];
			}
			set
			{
				this["DensityDisplayOutline"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DensityDisplayTransmitters
		{
			get
			{
				return (bool)this["DensityDisplayTransmitters"];
			}
			set
			{
				this["DensityDisplayTransmitters"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DisplayInspectorData
		{
			get
			{
				return (bool)this["DisplayInspectorData"];
			}
			set
			{
				this["DisplayInspectorData"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int HeaderCheckboxCheckState
		{
			get
			{
				return (int)this["HeaderCheckboxCheckState"];
			}
			set
			{
				this["HeaderCheckboxCheckState"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("50, 50, 50"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Drawing.Color MaxLineColor
		{
			get
			{
				return (global::System.Drawing.Color)this["MaxLineColor"];
			}
			set
			{
				this["MaxLineColor"] = (global::System.Drawing.Color)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.2"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public float OutlineRedDensityLevel
		{
			get
			{
				return (float)this["OutlineRedDensityLevel"];
			}
			set
			{
				this["OutlineRedDensityLevel"] = (float)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.5"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public float OverviewSplitterTopPanelRatio
		{
			get
			{
				return (float)this["OverviewSplitterTopPanelRatio"];
			}
			set
			{
				this["OverviewSplitterTopPanelRatio"] = (float)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ShowAverageTraceOverlay
		{
			get
			{
				return (bool)this["ShowAverageTraceOverlay"];
			}
			set
			{
				this["ShowAverageTraceOverlay"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ShowCurrentTraceOverlay
		{
			get
			{
				return (bool)this["ShowCurrentTraceOverlay"];
			}
			set
			{
				this["ShowCurrentTraceOverlay"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ShowMaxTraceOverlay
		{
			get
			{
				return (bool)this["ShowMaxTraceOverlay"];
			}
			set
			{
				this["ShowMaxTraceOverlay"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection ActiveSignatures
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["ActiveSignatures"];
			}
			set
			{
				this["ActiveSignatures"] = (global::System.Collections.Specialized.StringCollection)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ApplicationName
		{
			get
			{
				return (string)this["ApplicationName"];
			}
			set
			{
				this["ApplicationName"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool AutoMode
		{
			get
			{
				return (bool)this["AutoMode"];
			}
			set
			{
				this["AutoMode"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool AutoStartWiFi
		{
			get
			{
				return (bool)this["AutoStartWiFi"];
			}
			set
			{
				this["AutoStartWiFi"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ChannelGridContext
		{
			get
			{
				return (string)this["ChannelGridContext"];
			}
			set
			{
				this["ChannelGridContext"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ChannelsTableUserDescription
		{
			get
			{
				return (string)this["ChannelsTableUserDescription"];
			}
			set
			{
				this["ChannelsTableUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1.1"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string DBVersion
		{
			get
			{
				return (string)this["DBVersion"];
			}
			set
			{
				this["DBVersion"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string DensityViewUserDescription
		{
			get
			{
				return (string)this["DensityViewUserDescription"];
			}
			set
			{
				this["DensityViewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string DeviceFinderViewUserDescription
		{
			get
			{
				return (string)this["DeviceFinderViewUserDescription"];
			}
			set
			{
				this["DeviceFinderViewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool DisplayTimeAsAbsoluteTime
		{
			get
			{
				return (bool)this["DisplayTimeAsAbsoluteTime"];
			}
			set
			{
				this["DisplayTimeAsAbsoluteTime"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool LogWiSpyData
		{
			get
			{
				return (bool)this["LogWiSpyData"];
			}
			set
			{
				this["LogWiSpyData"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("3"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int MaxClassifiersToDisplay
		{
			get
			{
				return (int)this["MaxClassifiersToDisplay"];
			}
			set
			{
				this["MaxClassifiersToDisplay"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1.1"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public double MinDBVersionSupported
		{
			get
			{
				return (double)this["MinDBVersionSupported"];
			}
			set
			{
				this["MinDBVersionSupported"] = (double)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string WifiGraphViewUserDescription
		{
			get
			{
				return (string)this["WifiGraphViewUserDescription"];
			}
			set
			{
				this["WifiGraphViewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string WifiTableUserDescription
		{
			get
			{
				return (string)this["WifiTableUserDescription"];
			}
			set
			{
				this["WifiTableUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("10"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int OutlineNoiseFloorGap
		{
			get
			{
				return (int)this["OutlineNoiseFloorGap"];
			}
			set
			{
				this["OutlineNoiseFloorGap"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("30"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int SeismicLines
		{
			get
			{
				return (int)this["SeismicLines"];
			}
			set
			{
				this["SeismicLines"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("00:01:00"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.TimeSpan TimeSpan
		{
			get
			{
				return (global::System.TimeSpan)this["TimeSpan"];
			}
			set
			{
				this["TimeSpan"] = (global::System.TimeSpan)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("-80"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int UtilizationAmplitudeThreshold
		{
			get
			{
				return (int)this["UtilizationAmplitudeThreshold"];
			}
			set
			{
				this["UtilizationAmplitudeThreshold"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string WaterfallViewUserDescription
		{
			get
			{
				return (string)this["WaterfallViewUserDescription"];
			}
			set
			{
				this["WaterfallViewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("False"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ReportBuilderVisible
		{
			get
			{
				return (bool)this["ReportBuilderVisible"];
			}
			set
			{
				this["ReportBuilderVisible"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool PlaybackWaterfallVisible
		{
			get
			{
				return (bool)this["PlaybackWaterfallVisible"];
			}
			set
			{
				this["PlaybackWaterfallVisible"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ShowNewsTab
		{
			get
			{
				return (bool)this["ShowNewsTab"];
			}
			set
			{
				this["ShowNewsTab"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ShowRegistrationForm
		{
			get
			{
				return (bool)this["ShowRegistrationForm"];
			}
			set
			{
				this["ShowRegistrationForm"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool LabPanelVisible
		{
			get
			{
				return (bool)this["LabPanelVisible"];
			}
			set
			{
				this["LabPanelVisible"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.4"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public float SplitterTopPanelRatio
		{
			get
			{
				return (float)this["SplitterTopPanelRatio"];
			}
			set
			{
				this["SplitterTopPanelRatio"] = (float)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("5"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int DaysBetweenUpdateReminders
		{
			get
			{
				return (int)this["DaysBetweenUpdateReminders"];
			}
			set
			{
				this["DaysBetweenUpdateReminders"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("60000"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int InActiveNetworksDeleteTime
		{
			get
			{
				return (int)this["InActiveNetworksDeleteTime"];
			}
			set
			{
				this["InActiveNetworksDeleteTime"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("3000"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int NetworkScanRate
		{
			get
			{
				return (int)this["NetworkScanRate"];
			}
			set
			{
				this["NetworkScanRate"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("6"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int RecentFilesCount
		{
			get
			{
				return (int)this["RecentFilesCount"];
			}
			set
			{
				this["RecentFilesCount"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("-80"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int AmplitudeThreshold
		{
			get
			{
				return (int)this["AmplitudeThreshold"];
			}
			set
			{
				this["AmplitudeThreshold"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int DensityColorStyle
		{
			get
			{
				return (int)this["DensityColorStyle"];
			}
			set
			{
				this["DensityColorStyle"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Frequency"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::RalnoVan.Settings.XAxisStyles XAxisStyle
		{
			get
			{
				return (global::RalnoVan.Settings.XAxisStyles)this["XAxisStyle"];
			}
			set
			{
				this["XAxisStyle"] = (global::RalnoVan.Settings.XAxisStyles)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Showcase"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string CurrentTabName
		{
			get
			{
				return (string)this["CurrentTabName"];
			}
			set
			{
				this["CurrentTabName"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string IgnoreUpdateVersion
		{
			get
			{
				return (string)this["IgnoreUpdateVersion"];
			}
			set
			{
				this["IgnoreUpdateVersion"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Amplitude"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string DensityColor
		{
			get
			{
				return (string)this["DensityColor"];
			}
			set
			{
				this["DensityColor"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("HTML\\Style\\rss2html.xsl"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string RssStyleSheetPath
		{
			get
			{
				return (string)this["RssStyleSheetPath"];
			}
			set
			{
				this["RssStyleSheetPath"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1 Minute"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string TimeSpanText
		{
			get
			{
				return (string)this["TimeSpanText"];
			}
			set
			{
				this["TimeSpanText"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection RecentFiles
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["RecentFiles"];
			}
			set
			{
				this["RecentFiles"] = (global::System.Collections.Specialized.StringCollection)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("2010-05-01"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.DateTime NextUpdateCheck
		{
			get
			{
				return (global::System.DateTime)this["NextUpdateCheck"];
			}
			set
			{
				this["NextUpdateCheck"] = (global::System.DateTime)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("200, 200"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Drawing.Point WindowLocation
		{
			get
			{
				return (global::System.Drawing.Point)this["WindowLocation"];
			}
			set
			{
				this["WindowLocation"] = (global::System.Drawing.Point)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1000, 750"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Drawing.Size WindowSize
		{
			get
			{
				return (global::System.Drawing.Size)this["WindowSize"];
			}
			set
			{
				this["WindowSize"] = (global::System.Drawing.Size)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Maximized"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Windows.Forms.FormWindowState WindowState
		{
			get
			{
				return (global::System.Windows.Forms.FormWindowState)this["WindowState"];
			}
			set
			{
				this["WindowState"] = (global::System.Windows.Forms.FormWindowState)value;
			}
		}
		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0.001"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public float NewsUpdateDays
		{
			get
			{
				return (float)this["NewsUpdateDays"];
			}
		}
		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/feed/"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string RssRemotePath
		{
			get
			{
				return (string)this["RssRemotePath"];
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection RecentReportFiles
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["RecentReportFiles"];
			}
			set
			{
				this["RecentReportFiles"] = (global::System.Collections.Specialized.StringCollection)value;
			}
		}
		[global::System.Configuration.ApplicationScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("5"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int RecentReportsCount
		{
			get
			{
				return (int)this["RecentReportsCount"];
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ReportBuilderCompanyLogo
		{
			get
			{
				return (string)this["ReportBuilderCompanyLogo"];
			}
			set
			{
				this["ReportBuilderCompanyLogo"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ReportBuilderPreparedByText
		{
			get
			{
				return (string)this["ReportBuilderPreparedByText"];
			}
			set
			{
				this["ReportBuilderPreparedByText"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string SpectrumAnalysisOverviewUserDescription
		{
			get
			{
				return (string)this["SpectrumAnalysisOverviewUserDescription"];
			}
			set
			{
				this["SpectrumAnalysisOverviewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string TwoFourGhzOverviewUserDescription
		{
			get
			{
				return (string)this["TwoFourGhzOverviewUserDescription"];
			}
			set
			{
				this["TwoFourGhzOverviewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string FiveGhzOverviewUserDescription
		{
			get
			{
				return (string)this["FiveGhzOverviewUserDescription"];
			}
			set
			{
				this["FiveGhzOverviewUserDescription"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>http://www.vendor.example/category/content-tags/news/feed|HTML\\Content\\news.rss|0.005</string>\r\n</ArrayOfString>"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection FilesToUpdate
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["FilesToUpdate"];
			}
			set
			{
				this["FilesToUpdate"] = (global::System.Collections.Specialized.StringCollection)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int CurrentPlaybackTab
		{
			get
			{
				return (int)this["CurrentPlaybackTab"];
			}
			set
			{
				this["CurrentPlaybackTab"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string WaterfallPlaybackVisible
		{
			get
			{
				return (string)this["WaterfallPlaybackVisible"];
			}
			set
			{
				this["WaterfallPlaybackVisible"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute(""), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ApplicationDisplayName
		{
			get
			{
				return (string)this["ApplicationDisplayName"];
			}
			set
			{
				this["ApplicationDisplayName"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection RecentSputnikIPs
		{
			get
			{
				return (global::System.Collections.Specialized.StringCollection)this["RecentSputnikIPs"];
			}
			set
			{
				this["RecentSputnikIPs"] = (global::System.Collections.Specialized.StringCollection)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool IsFirstRun
		{
			get
			{
				return (bool)this["IsFirstRun"];
			}
			set
			{
				this["IsFirstRun"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("1.25"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public float MasterSliderValue
		{
			get
			{
				return (float)this["MasterSliderValue"];
			}
			set
			{
				this["MasterSliderValue"] = (float)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("70"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int BluetoothThreshold
		{
			get
			{
				return (int)this["BluetoothThreshold"];
			}
			set
			{
				this["BluetoothThreshold"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("Bluetooth"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string BluetoothName
		{
			get
			{
				return (string)this["BluetoothName"];
			}
			set
			{
				this["BluetoothName"] = (string)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("True"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool BluetoothEnabled
		{
			get
			{
				return (bool)this["BluetoothEnabled"];
			}
			set
			{
				this["BluetoothEnabled"] = (bool)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int WifiTableSortColumn
		{
			get
			{
				return (int)this["WifiTableSortColumn"];
			}
			set
			{
				this["WifiTableSortColumn"] = (int)value;
			}
		}
		[global::System.Configuration.UserScopedSettingAttribute(), global::System.Configuration.DefaultSettingValueAttribute("0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int ChannelTableSortColumn
		{
			get
			{
				return (int)this["ChannelTableSortColumn"];
			}
			set
			{
				this["ChannelTableSortColumn"] = (int)value;
			}
		}
	}
}
