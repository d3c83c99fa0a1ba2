using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels
{
	/// <summary>
	/// Exported with no creation policy, so MEF's default applies. FileMenuLoaderService imports it
	/// lazily, so it is built only when first needed.
	/// </summary>
	[Export]
	public class PreferencesWindowViewModel : NotificationObject
	{

		/// <summary>
		/// Signal bounds run from -80 to -45 dBm. The stored defaults, -67 primary and -70
		/// secondary, both fall inside.
		/// </summary>
		private const string PRIMARY_ERROR_MESSAGE = "Signal strength measurements must be between -45 and -80 dBm";
		/// <summary>
		/// Airtime and retry are percentages from 0 to 100. The stored defaults of 20, 20 and 30
		/// fall inside.
		/// </summary>
		private const string SECONDARY_ERROR_MESSAGE = "Airtime percentage measurements must be between 0 and 100";
		private const string TERTIARY_ERROR_MESSAGE = "Retry percentage measurements must be between 0 and 100";
		/// <summary>
		/// Spelled the same as the Settings property of that name; keep the two identical if either
		/// is renamed.
		/// </summary>
		private const string DEFAULT_CAPTURE_DIRECTORY = "defaultCaptureDirectory";
		private IAppSettingsAccessor _ltmAppSettings;
		private IPcapWriterService _pcapWriterService;
		private IEventAggregator _eventAggregator;
		private IThresholdDataService _thresholdDataService;

		private string _defaultDirectory;
		private string _preferredSettingsDataKey;
		private string _networkSecurityDataKey;
		/// <summary>
		/// Thresholds stay strings, like their Settings entries, so the text must be parsed to a
		/// number before any range check.
		/// </summary>
		private string _primaryThreshold;
		private string _secondaryThreshold;
		private string _channelAirtimeThreshold;
		private string _nonEssidAirtimeThreshold;
		private string _retryThreshold;
		private long _driveFreeSpacePercentage;
		private bool _warningMessageVisibilityFlag;
		private DelegateCommand _chooseDefaultCaptureDirectory;
		private DelegateCommand<Window> _saveCommand;
		private DelegateCommand<Window> _exitCommand;

        public DelegateCommand ItsChooseDefaultCaptureDirectory { get; protected set; }
        public DelegateCommand<Window> ItsSaveCommand { get; protected set; }
        public DelegateCommand<Window> ItsExitCommand { get; protected set; }

		public string ItsDefaultCaptureDirectory
		{
			get; set;
		}

		/// <summary>
		/// Message to specify the warnings for invalid threshold values
		/// </summary>
		public string ItsWarningMessage
		{
			get; set;
		}

		/// <summary>
		/// The preferred primary threshold value
		/// </summary>
		public string ItsPrimarySignalThreshold
		{
			get; set;
		}

		/// <summary>
		/// The preferred secondary threshold value
		/// </summary>
		public string ItsSecondarySignalThreshold
		{
			get; set;
		}

		/// <summary>
		/// The preferred Medium Airtime threshold value
		/// </summary>
		public string ItsChannelAirtimeThreshold
		{
			get; set;
		}

		/// <summary>
		/// The preferred Low Airtime threshold value
		/// </summary>
		public string ItsNonEssidAirtimeThreshold
		{
			get; set;
		}

		/// <summary>
		/// The preferred Retry threshold value
		/// </summary>
		public string ItsRetryThreshold
		{
			get; set;
		}

		/// <summary>
		/// Free space on the drive that the application is installed on
		/// </summary>
		public long ItsDriveFreeSpacePercentage
		{
			get; set;
		}

		/// <summary>
		/// A boolean flag to determine if the warning is visible or hidden
		/// </summary>
		public bool ItsWarningMessageVisibilityFlag
		{
			get; set;
		}
	}
}
