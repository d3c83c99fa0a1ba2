/*
 * Exposes the application's persisted settings as static properties that forward every read and
 * write to the one shared Default instance of the generated settings class under
 * RalnoVan.Settings.Properties. Setters change only that in-memory instance; SaveAllSettings is
 * the single call that asks it to save, so a caller that changes values and wants them kept must
 * call it afterwards. Five of the stored settings have getters only, so this wrapper gives no way
 * to change them. Three folder paths are not stored at all but built from the operating system's
 * temp and application-data locations, two of them from one cached temp root.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RalnoVan.Settings
{
    /// <summary>
    /// Keeps no setting values itself; apart from the cached temp root, every member reaches the
    /// same shared Default instance, so a value written by one caller is what any other caller
    /// reads next, whether or not it has been saved.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Computed once, when the class is first used, so a change to the temp folder later in the
        /// process is not picked up. Path.GetTempPath already ends with a separator, which is why
        /// "RalnoVan" is appended directly. The result also ends with one, so the subfolder
        /// properties can append their names straight on. For example, a temp path of C:\Temp\
        /// gives C:\Temp\RalnoVan\.
        /// </summary>
        static string RalnoVanTempPath = Path.GetTempPath() + "RalnoVan" + Path.DirectorySeparatorChar;

        /// <summary>
        /// Assigning replaces the stored collection as a whole, and null is passed through here
        /// unchecked.
        /// </summary>
        public static StringCollection ActiveSignatures
        {
            // The generated class is also named Settings, so it is reached through its full
            // namespace; inside this static class a bare Settings.Default would resolve to this
            // class, which has no such member. Every accessor below follows the same pattern.
            get { return RalnoVan.Settings.Properties.Settings.Default.ActiveSignatures; }
            set { RalnoVan.Settings.Properties.Settings.Default.ActiveSignatures = value; }
        }

        /// <summary>
        /// Stored exactly as given, with no range check or rounding; it is a separate value from
        /// UtilizationAmplitudeThreshold and BluetoothThreshold, so changing one leaves the others
        /// as they were.
        /// </summary>
        public static int AmplitudeThreshold
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.AmplitudeThreshold; }
            set { RalnoVan.Settings.Properties.Settings.Default.AmplitudeThreshold = value; }
        }

        public static string ApplicationDisplayName
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ApplicationDisplayName; }
            set { RalnoVan.Settings.Properties.Settings.Default.ApplicationDisplayName = value; }
        }

        public static string ApplicationName
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ApplicationName; }
            set { RalnoVan.Settings.Properties.Settings.Default.ApplicationName = value; }
        }

        public static bool AutoStartWiFi
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.AutoStartWiFi; }
            set { RalnoVan.Settings.Properties.Settings.Default.AutoStartWiFi = value; }
        }

        /// <summary>
        /// Color is a struct, so the getter hands back a value; to change the stored color a caller
        /// must assign a new Color through the setter, and the same holds for CurrentLineColor and
        /// MaxLineColor.
        /// </summary>
        public static Color AverageLineColor
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.AverageLineColor; }
            set { RalnoVan.Settings.Properties.Settings.Default.AverageLineColor = value; }
        }

        public static bool BluetoothEnabled
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.BluetoothEnabled; }
            set { RalnoVan.Settings.Properties.Settings.Default.BluetoothEnabled = value; }
        }

        public static string BluetoothName
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.BluetoothName; }
            set { RalnoVan.Settings.Properties.Settings.Default.BluetoothName = value; }
        }

        public static int BluetoothThreshold
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.BluetoothThreshold; }
            set { RalnoVan.Settings.Properties.Settings.Default.BluetoothThreshold = value; }
        }

        public static string ChannelGridContext
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ChannelGridContext; }
            set { RalnoVan.Settings.Properties.Settings.Default.ChannelGridContext = value; }
        }

        public static string ChannelsTableUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ChannelsTableUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.ChannelsTableUserDescription = value; }
        }

        /// <summary>
        /// Kept as a plain int; this wrapper knows nothing about the table, so a negative or
        /// too-large column number is stored and returned as is, and WifiTableSortColumn is kept
        /// apart from it.
        /// </summary>
        public static int ChannelTableSortColumn
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ChannelTableSortColumn; }
            set { RalnoVan.Settings.Properties.Settings.Default.ChannelTableSortColumn = value; }
        }

        public static Color CurrentLineColor
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.CurrentLineColor; }
            set { RalnoVan.Settings.Properties.Settings.Default.CurrentLineColor = value; }
        }

        public static int CurrentPlaybackTab
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.CurrentPlaybackTab; }
            set { RalnoVan.Settings.Properties.Settings.Default.CurrentPlaybackTab = value; }
        }

        public static string CurrentTabName
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.CurrentTabName; }
            set { RalnoVan.Settings.Properties.Settings.Default.CurrentTabName = value; }
        }

        /// <summary>
        /// Getter only, so the value can be changed only outside this wrapper; being a double, it
        /// can hold a fractional value such as 0.5.
        /// </summary>
        public static double DaysBetweenUpdateReminders
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DaysBetweenUpdateReminders; }
        }

        /// <summary>
        /// Rebuilt on every read, and the folder is not created here. GetFolderPath returns no
        /// trailing separator, so one is inserted before the name. Unlike the temp paths, the
        /// result has no separator at the end: C:\Data gives C:\Data\RalnoVan. Callers must add a
        /// separator before appending a file name.
        /// </summary>
        public static string DefaultAppDataDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "RalnoVan";
            }
        }

        /// <summary>
        /// Ends with a separator, so a file name can be appended directly, as in
        /// C:\Temp\RalnoVan\Temp\. The folder is not created here.
        /// </summary>
        public static string DefaultTempDirectory
        {
            get
            {
                // Only the root was fixed once; this suffix is appended on each read, giving an
                // equal string every time.
                return RalnoVanTempPath + "Temp" + Path.DirectorySeparatorChar;

            }
        }

        /// <summary>
        /// Typed int rather than the DensityColorStyle enum, so callers cast and nothing checks the
        /// range: casting 2 gives ColorByUtilization, while 7 gives an undefined enum value with no
        /// exception. Inside this class an expression like DensityColorStyle.ColorByDensity binds
        /// to this property, not the enum, so the enum has to be qualified there.
        /// </summary>
        public static int DensityColorStyle
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityColorStyle; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityColorStyle = value; }
        }

        /// <summary>
        /// Each density display switch is stored on its own, separate from the
        /// ShowAverageTraceOverlay, ShowCurrentTraceOverlay and ShowMaxTraceOverlay values further
        /// down; setting one never changes its counterpart.
        /// </summary>
        public static bool DensityDisplayAverage
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayAverage; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayAverage = value; }
        }

        public static bool DensityDisplayCurrent
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayCurrent; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayCurrent = value; }
        }

        public static bool DensityDisplayDensity
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayDensity; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayDensity = value; }
        }

        public static bool DensityDisplayMax
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayMax; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayMax = value; }
        }

        public static bool DensityDisplayNetworks
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayNetworks; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayNetworks = value; }
        }

        public static bool DensityDisplayOutline
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayOutline; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayOutline = value; }
        }

        public static bool DensityDisplayTransmitters
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityDisplayTransmitters; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityDisplayTransmitters = value; }
        }

        public static string DensityViewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DensityViewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.DensityViewUserDescription = value; }
        }

        public static bool DisplayInspectorData
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.DisplayInspectorData; }
            set { RalnoVan.Settings.Properties.Settings.Default.DisplayInspectorData = value; }
        }

        public static string FiveGhzOverviewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.FiveGhzOverviewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.FiveGhzOverviewUserDescription = value; }
        }

        /// <summary>
        /// Plain int with no range check; nothing in this wrapper ties it to an enum, so any caller
        /// that converts it must handle values it does not expect.
        /// </summary>
        public static int HeaderCheckboxCheckState
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.HeaderCheckboxCheckState; }
            set { RalnoVan.Settings.Properties.Settings.Default.HeaderCheckboxCheckState = value; }
        }

        /// <summary>
        /// This wrapper passes any string, including null or empty, straight through; no version
        /// parsing or comparison happens here.
        /// </summary>
        public static string IgnoreUpdateVersion
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.IgnoreUpdateVersion; }
            set { RalnoVan.Settings.Properties.Settings.Default.IgnoreUpdateVersion = value; }
        }

        public static int InActiveNetworksDeleteTime
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.InActiveNetworksDeleteTime; }
            set { RalnoVan.Settings.Properties.Settings.Default.InActiveNetworksDeleteTime = value; }
        }

        /// <summary>
        /// A write here only lasts across runs once SaveAllSettings has run: setting false and
        /// exiting without saving leaves the next start reading the previously saved value.
        /// </summary>
        public static bool IsFirstRun
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.IsFirstRun; }
            set { RalnoVan.Settings.Properties.Settings.Default.IsFirstRun = value; }
        }

        public static bool LabPanelVisible
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.LabPanelVisible; }
            set { RalnoVan.Settings.Properties.Settings.Default.LabPanelVisible = value; }
        }

        public static float MasterSliderValue
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.MasterSliderValue; }
            set { RalnoVan.Settings.Properties.Settings.Default.MasterSliderValue = value; }
        }

        public static int MaxClassifiersToDisplay
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.MaxClassifiersToDisplay; }
            set { RalnoVan.Settings.Properties.Settings.Default.MaxClassifiersToDisplay = value; }
        }

        public static Color MaxLineColor
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.MaxLineColor; }
            set { RalnoVan.Settings.Properties.Settings.Default.MaxLineColor = value; }
        }

        public static int NetworkScanRate
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.NetworkScanRate; }
            set { RalnoVan.Settings.Properties.Settings.Default.NetworkScanRate = value; }
        }

        /// <summary>
        /// Getter only, like DaysBetweenUpdateReminders, yet an independent value; changing either
        /// must happen outside this wrapper.
        /// </summary>
        public static double NewsUpdateDays
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.NewsUpdateDays; }
        }

        /// <summary>
        /// The DateTime is stored as passed and its Kind is not converted here, so a caller
        /// comparing it with DateTime.Now or DateTime.UtcNow must use the same kind it was written
        /// with.
        /// </summary>
        public static DateTime NextUpdateCheck
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.NextUpdateCheck; }
            set { RalnoVan.Settings.Properties.Settings.Default.NextUpdateCheck = value; }
        }

        public static int OutlineNoiseFloorGap
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.OutlineNoiseFloorGap; }
            set { RalnoVan.Settings.Properties.Settings.Default.OutlineNoiseFloorGap = value; }
        }

        public static float OutlineRedDensityLevel
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.OutlineRedDensityLevel; }
            set { RalnoVan.Settings.Properties.Settings.Default.OutlineRedDensityLevel = value; }
        }

        /// <summary>
        /// Stored unclamped, so any float, including a negative value or NaN, passes through; it is
        /// separate from SplitterTopPanelRatio.
        /// </summary>
        public static float OverviewSplitterTopPanelRatio
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.OverviewSplitterTopPanelRatio; }
            set { RalnoVan.Settings.Properties.Settings.Default.OverviewSplitterTopPanelRatio = value; }
        }

        /// <summary>
        /// The wrapper does not trim this list to RecentFilesCount; that count is a separate
        /// getter-only value, so any limit on the list has to be applied by the code that adds
        /// entries.
        /// </summary>
        public static StringCollection RecentFiles
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RecentFiles; }
            set { RalnoVan.Settings.Properties.Settings.Default.RecentFiles = value; }
        }

        public static int RecentFilesCount
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RecentFilesCount; }
        }

        /// <summary>
        /// Same pairing as RecentFiles: any cap against RecentReportsCount is left to callers.
        /// </summary>
        public static StringCollection RecentReportFiles
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RecentReportFiles; }
            set { RalnoVan.Settings.Properties.Settings.Default.RecentReportFiles = value; }
        }

        public static int RecentReportsCount
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RecentReportsCount; }
        }

        /// <summary>
        /// Entries are plain strings; no address format check or duplicate removal happens here.
        /// </summary>
        public static StringCollection RecentSputnikIPs
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RecentSputnikIPs; }
            set { RalnoVan.Settings.Properties.Settings.Default.RecentSputnikIPs = value; }
        }

        public static string ReportBuilderCompanyLogo
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ReportBuilderCompanyLogo; }
            set { RalnoVan.Settings.Properties.Settings.Default.ReportBuilderCompanyLogo = value; }
        }

        public static string ReportBuilderPreparedByText
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ReportBuilderPreparedByText; }
            set { RalnoVan.Settings.Properties.Settings.Default.ReportBuilderPreparedByText = value; }
        }

        /// <summary>
        /// Sibling of DefaultTempDirectory under the same RalnoVan temp root, so removing that root
        /// removes both. Like the other temp paths, it ends with a separator.
        /// </summary>
        public static string ReportBuilderTempDirectory
        {
            get
            {
                return RalnoVanTempPath+ "ReportBuilder" + Path.DirectorySeparatorChar;

            }
        }

        public static bool ReportBuilderVisible
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ReportBuilderVisible; }
            set { RalnoVan.Settings.Properties.Settings.Default.ReportBuilderVisible = value; }
        }

        /// <summary>
        /// Getter only; the string is returned unchanged, with no check that it is well formed.
        /// </summary>
        public static string RssRemotePath
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.RssRemotePath; }
        }

        public static int SeismicLines
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.SeismicLines; }
            set { RalnoVan.Settings.Properties.Settings.Default.SeismicLines = value; }
        }

        public static bool ShowAverageTraceOverlay
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ShowAverageTraceOverlay; }
            set { RalnoVan.Settings.Properties.Settings.Default.ShowAverageTraceOverlay = value; }
        }

        public static bool ShowCurrentTraceOverlay
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ShowCurrentTraceOverlay; }
            set { RalnoVan.Settings.Properties.Settings.Default.ShowCurrentTraceOverlay = value; }
        }

        public static bool ShowMaxTraceOverlay
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ShowMaxTraceOverlay; }
            set { RalnoVan.Settings.Properties.Settings.Default.ShowMaxTraceOverlay = value; }
        }

        public static bool ShowNewsTab
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ShowNewsTab; }
            set { RalnoVan.Settings.Properties.Settings.Default.ShowNewsTab = value; }
        }

        public static bool ShowRegistrationForm
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.ShowRegistrationForm; }
            set { RalnoVan.Settings.Properties.Settings.Default.ShowRegistrationForm = value; }
        }

        public static string SpectrumAnalysisOverviewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.SpectrumAnalysisOverviewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.SpectrumAnalysisOverviewUserDescription = value; }
        }

        /// <summary>
        /// Separate from OverviewSplitterTopPanelRatio; writing one leaves the other as it was.
        /// </summary>
        public static float SplitterTopPanelRatio
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.SplitterTopPanelRatio; }
            set { RalnoVan.Settings.Properties.Settings.Default.SplitterTopPanelRatio = value; }
        }

        /// <summary>
        /// Named after its own type; because the property's type is TimeSpan, C# still lets
        /// TimeSpan.FromSeconds and similar static members resolve to the type inside this class.
        /// </summary>
        public static TimeSpan TimeSpan
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.TimeSpan; }
            set { RalnoVan.Settings.Properties.Settings.Default.TimeSpan = value; }
        }

        public static string TwoFourGhzOverviewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.TwoFourGhzOverviewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.TwoFourGhzOverviewUserDescription = value; }
        }

        public static int UtilizationAmplitudeThreshold
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.UtilizationAmplitudeThreshold; }
            set { RalnoVan.Settings.Properties.Settings.Default.UtilizationAmplitudeThreshold = value; }
        }

        /// <summary>
        /// Backed by the setting named PlaybackWaterfallVisible, with the words in the other order;
        /// a rename on either side has to keep this pairing.
        /// </summary>
        public static bool WaterfallPlaybackVisible
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.PlaybackWaterfallVisible; }
            set { RalnoVan.Settings.Properties.Settings.Default.PlaybackWaterfallVisible = value; }
        }

        public static string WaterfallViewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WaterfallViewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.WaterfallViewUserDescription = value; }
        }

        public static string WifiGraphViewUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WifiGraphViewUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.WifiGraphViewUserDescription = value; }
        }

        public static int WifiTableSortColumn
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WifiTableSortColumn; }
            set { RalnoVan.Settings.Properties.Settings.Default.WifiTableSortColumn = value; }
        }

        public static string WifiTableUserDescription
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WifiTableUserDescription; }
            set { RalnoVan.Settings.Properties.Settings.Default.WifiTableUserDescription = value; }
        }

        /// <summary>
        /// Point and Size are structs handed back by value; nothing here checks that a saved
        /// location is still on a visible screen or that a saved size is positive.
        /// </summary>
        public static Point WindowLocation
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WindowLocation; }
            set { RalnoVan.Settings.Properties.Settings.Default.WindowLocation = value; }

        }

        public static Size WindowSize
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WindowSize; }
            set { RalnoVan.Settings.Properties.Settings.Default.WindowSize = value; }
        }

        /// <summary>
        /// Any FormWindowState value, including Minimized, is stored and returned unchanged; this
        /// wrapper does not filter it.
        /// </summary>
        public static FormWindowState WindowState
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.WindowState; }
            set { RalnoVan.Settings.Properties.Settings.Default.WindowState = value; }
        }

        /// <summary>
        /// Typed as the XAxisStyles enum, unlike DensityColorStyle above, so callers need no cast;
        /// an undefined number cast into the enum is still passed through.
        /// </summary>
        public static XAxisStyles XAxisStyle
        {
            get { return RalnoVan.Settings.Properties.Settings.Default.XAxisStyle; }
            set { RalnoVan.Settings.Properties.Settings.Default.XAxisStyle = value; }
        }

        /// <summary>
        /// Saves all changes to the settings.
        /// </summary>
        public static void SaveAllSettings()
        {
            // The setters above change only the shared Default instance; this call hands those
            // values to its Save, while the three path properties and the temp root are computed
            // rather than stored and so are unaffected.
            RalnoVan.Settings.Properties.Settings.Default.Save();

        }

    }
}
