using System;
using System.Collections.Specialized;

namespace RalnoVan.inSSIDer.Common
{
    using Settings = RalnoVan.inSSIDer.Properties.Settings;

    /// <summary>
    /// The one place the program's parts read and write their settings. Every value lives in the
    /// user settings of Properties.Settings, and SaveAllSettings writes them out.
    /// </summary>
    public static class SettingsFactory
    {
        /// <summary>
        /// The hardware address of the adapter that was scanning when the program last closed, or
        /// an empty string.
        /// </summary>
        public static string ActiveWirelessInterface
        {
            get { return Settings.Default.ActiveWirelessInterface; }
            set { Settings.Default.ActiveWirelessInterface = value; }
        }

        public static bool ScanOnStartup
        {
            get { return Settings.Default.ScanOnStartup; }
            set { Settings.Default.ScanOnStartup = value; }
        }

        /// <summary>
        /// How many of the newest RSSI readings an access point keeps for its spark line.
        /// </summary>
        public static int MaxSparkPoints
        {
            get { return Settings.Default.MaxSparkPoints; }
            set { Settings.Default.MaxSparkPoints = value; }
        }

        public static TimeSpan NetworkDeadThresholdTimespan
        {
            get { return Settings.Default.NetworkDeadThresholdTimespan; }
        }

        public static TimeSpan NetworkDyingThresholdTimespan
        {
            get { return Settings.Default.NetworkDyingThresholdTimespan; }
        }

        public static TimeSpan NetworkDataHistoryRetentionTimespan
        {
            get { return Settings.Default.NetworkDataHistoryRetentionTimespan; }
        }

        /// <summary>
        /// Titles of the network table's columns in their last display order; null before the
        /// table was first closed.
        /// </summary>
        public static StringCollection NetworkTableColumnsOrder
        {
            get { return Settings.Default.NetworkTableColumnsOrder; }
            set { Settings.Default.NetworkTableColumnsOrder = value; }
        }

        public static string NetworkTableSortedColumn
        {
            get { return Settings.Default.NetworkTableSortedColumn; }
            set { Settings.Default.NetworkTableSortedColumn = value; }
        }

        public static int NetworkTableColumnSortType
        {
            get { return Settings.Default.NetworkTableColumnSortType; }
            set { Settings.Default.NetworkTableColumnSortType = value; }
        }

        public static void SaveAllSettings()
        {
            Settings.Default.Save();
        }
    }
}
