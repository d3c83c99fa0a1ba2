/*
 * Backs the preferences window: exported to MEF, it keeps the default capture directory, the
 * signal, airtime and retry thresholds, a coverage SSID, a drive free-space figure, the region
 * list and selection, and a warning message with its visibility, and each property notifies on
 * set. Its commands choose the capture directory and save or exit, and the last two take a Window.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export]
    public partial class PreferencesWindowViewModel : NotificationObject {
        /// <summary>
        /// The Settings defaults of -67 and -70 dBm for signal, 20 percent for both airtimes and 30
        /// for retry all fall inside these ranges.
        /// </summary>
        private const string SIGNAL_RANGE_WARNING = "Signal strength measurements must be between -45 and -80 dBm";
        private const string AIRTIME_RANGE_WARNING = "Airtime percentage measurements must be between 0 and 100";
        private const string RETRY_RANGE_WARNING = "Retry percentage measurements must be between 0 and 100";
        /// <summary>
        /// Matches the defaultCaptureDirectory name in Settings, so a lookup by this key reaches
        /// the same user-scoped value, whose default is empty.
        /// </summary>
        private const string DEFAULT_CAPTURE_DIRECTORY_KEY = "defaultCaptureDirectory";

        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IPcapWriterService _pcapWriterService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IThresholdDataService _thresholdDataService;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IRalnoVanAppUIStringsProvider _uiStringsProvider;
        private string _defaultCaptureDirectory;
        private string _warningMessage;
        /// <summary>
        /// Thresholds are kept as strings, as Settings stores them, so a value like "-67" stays
        /// text until something parses it.
        /// </summary>
        private string _primarySignalThreshold;
        private string _secondarySignalThreshold;
        private string _channelAirtimeThreshold;
        private string _nonEssidAirtimeThreshold;
        private string _retryThreshold;
        private string _coverageThresholdSsid;
        private string _driveName;
        /// <summary>
        /// Kept as a whole-number long, so any fractional percentage is lost before it reaches the
        /// view.
        /// </summary>
        private long _driveFreeSpacePercentage;
        private bool _warningMessageVisibilityFlag;
        private string _selectedRegion;
        private bool _regionSelectionEnableFlag;
        private DelegateCommand _chooseDefaultCaptureDirectoryCommand;
        /// <summary>
        /// Typed DelegateCommand&lt;Window&gt;, so each invocation receives a Window as its
        /// parameter.
        /// </summary>
        private DelegateCommand<Window> _saveCommand;
        private DelegateCommand<Window> _exitCommand;
        private ObservableCollection<string> _regionCollection;

        /// <summary>
        /// Setters are protected: only this class or one derived from it replaces the commands, and
        /// the view is notified when that happens.
        /// </summary>
        public DelegateCommand ItsChooseDefaultCaptureDirectory { get { return _chooseDefaultCaptureDirectoryCommand; } protected set { _chooseDefaultCaptureDirectoryCommand = value; NotifyPropertyChanged(); } }
        public DelegateCommand<Window> ItsSaveCommand { get { return _saveCommand; } protected set { _saveCommand = value; NotifyPropertyChanged(); } }
        public DelegateCommand<Window> ItsExitCommand { get { return _exitCommand; } protected set { _exitCommand = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Replacing the region collection notifies; adding or removing regions is signalled by
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<string> ItsRegionCollection { get { return _regionCollection; } set { _regionCollection = value; NotifyPropertyChanged(); } }
        public string ItsDefaultCaptureDirectory { get { return _defaultCaptureDirectory; } set { _defaultCaptureDirectory = value; NotifyPropertyChanged(); } }
        public string ItsWarningMessage { get { return _warningMessage; } set { _warningMessage = value; NotifyPropertyChanged(); } }
        public string ItsPrimarySignalThreshold { get { return _primarySignalThreshold; } set { _primarySignalThreshold = value; NotifyPropertyChanged(); } }
        public string ItsSecondarySignalThreshold { get { return _secondarySignalThreshold; } set { _secondarySignalThreshold = value; NotifyPropertyChanged(); } }
        public string ItsChannelAirtimeThreshold { get { return _channelAirtimeThreshold; } set { _channelAirtimeThreshold = value; NotifyPropertyChanged(); } }
        public string ItsNonEssidAirtimeThreshold { get { return _nonEssidAirtimeThreshold; } set { _nonEssidAirtimeThreshold = value; NotifyPropertyChanged(); } }
        public string ItsRetryThreshold { get { return _retryThreshold; } set { _retryThreshold = value; NotifyPropertyChanged(); } }
        public long ItsDriveFreeSpacePercentage { get { return _driveFreeSpacePercentage; } set { _driveFreeSpacePercentage = value; NotifyPropertyChanged(); } }
        public bool ItsWarningMessageVisibilityFlag { get { return _warningMessageVisibilityFlag; } set { _warningMessageVisibilityFlag = value; NotifyPropertyChanged(); } }
        public string ItsSelectedRegion { get { return _selectedRegion; } set { _selectedRegion = value; NotifyPropertyChanged(); } }
        public bool ItsRegionSelectionEnableFlag { get { return _regionSelectionEnableFlag; } set { _regionSelectionEnableFlag = value; NotifyPropertyChanged(); } }
    }
}
