using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;

namespace RalnoVan.inSSIDer.Properties
{
    /// <summary>
    /// The user settings SettingsFactory reads and writes, with their default values.
    /// </summary>
    internal sealed partial class Settings
    {
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string ActiveWirelessInterface
        {
            get { return (string)this["ActiveWirelessInterface"]; }
            set { this["ActiveWirelessInterface"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool ScanOnStartup
        {
            get { return (bool)this["ScanOnStartup"]; }
            set { this["ScanOnStartup"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("30")]
        public int MaxSparkPoints
        {
            get { return (int)this["MaxSparkPoints"]; }
            set { this["MaxSparkPoints"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("00:05:00")]
        public TimeSpan NetworkDeadThresholdTimespan
        {
            get { return (TimeSpan)this["NetworkDeadThresholdTimespan"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("00:00:30")]
        public TimeSpan NetworkDyingThresholdTimespan
        {
            get { return (TimeSpan)this["NetworkDyingThresholdTimespan"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("00:05:00")]
        public TimeSpan NetworkDataHistoryRetentionTimespan
        {
            get { return (TimeSpan)this["NetworkDataHistoryRetentionTimespan"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public StringCollection NetworkTableColumnsOrder
        {
            get { return (StringCollection)this["NetworkTableColumnsOrder"]; }
            set { this["NetworkTableColumnsOrder"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string NetworkTableSortedColumn
        {
            get { return (string)this["NetworkTableSortedColumn"]; }
            set { this["NetworkTableSortedColumn"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("0")]
        public int NetworkTableColumnSortType
        {
            get { return (int)this["NetworkTableColumnSortType"]; }
            set { this["NetworkTableColumnSortType"] = value; }
        }
    }
}
