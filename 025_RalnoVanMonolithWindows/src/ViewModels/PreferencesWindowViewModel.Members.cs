using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    public partial class PreferencesWindowViewModel {
        /// <summary>
        /// The window (File > Preferences) opens on the thresholds in force and the capture folder the settings keep.
        /// </summary>
        [ImportingConstructor]
        public PreferencesWindowViewModel(IAppSettingsAccessor appSettingsAccessor, IPcapWriterService pcapWriterService, IThresholdDataService thresholdDataService) {
            _appSettingsAccessor = appSettingsAccessor;
            _pcapWriterService = pcapWriterService;
            _thresholdDataService = thresholdDataService;
            ItsPrimarySignalThreshold = thresholdDataService.ItsPrimarySignalThreshold.ToString();
            ItsSecondarySignalThreshold = thresholdDataService.ItsSecondarySignalThreshold.ToString();
            ItsChannelAirtimeThreshold = thresholdDataService.ItsChannelAirtimeThreshold.ToString();
            ItsNonEssidAirtimeThreshold = thresholdDataService.ItsNonEssidAirtimeThreshold.ToString();
            ItsRetryThreshold = thresholdDataService.ItsRetryThreshold.ToString();
            ItsDefaultCaptureDirectory = appSettingsAccessor.ReadDefaultSetting<string>(DEFAULT_CAPTURE_DIRECTORY_KEY);
            ItsChooseDefaultCaptureDirectory = new DelegateCommand(ChooseDefaultCaptureDirectory);
            ItsSaveCommand = new DelegateCommand<Window>(Save);
            ItsExitCommand = new DelegateCommand<Window>(window => window?.Close());
        }

        private void ChooseDefaultCaptureDirectory() {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = ItsDefaultCaptureDirectory ?? string.Empty }) {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    ItsDefaultCaptureDirectory = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// A threshold out of its range is not saved: the window stays open with the range it must keep to. Otherwise the
        /// thresholds and the capture folder are kept and the window closes.
        /// </summary>
        private void Save(Window window) {
            ItsWarningMessage = WarningFor(ItsPrimarySignalThreshold, ItsSecondarySignalThreshold, ItsChannelAirtimeThreshold, ItsNonEssidAirtimeThreshold, ItsRetryThreshold);
            ItsWarningMessageVisibilityFlag = ItsWarningMessage != null;
            if (ItsWarningMessageVisibilityFlag) {
                return;
            }
            _thresholdDataService.SyncData(ItsPrimarySignalThreshold, ItsSecondarySignalThreshold, ItsChannelAirtimeThreshold, ItsNonEssidAirtimeThreshold, ItsRetryThreshold);
            _appSettingsAccessor.WriteDefaultSetting(DEFAULT_CAPTURE_DIRECTORY_KEY, ItsDefaultCaptureDirectory);
            _pcapWriterService.ItsPacketCaptureFolder = ItsDefaultCaptureDirectory;
            window?.Close();
        }

        private string WarningFor(string primary, string secondary, string channelAirtime, string nonEssidAirtime, string retry) {
            if (!_thresholdDataService.IsValidSignalStrength(primary) || !_thresholdDataService.IsValidSignalStrength(secondary)) {
                return SIGNAL_RANGE_WARNING;
            }
            if (!_thresholdDataService.IsValidPercentage(channelAirtime) || !_thresholdDataService.IsValidPercentage(nonEssidAirtime)) {
                return AIRTIME_RANGE_WARNING;
            }
            return _thresholdDataService.IsValidPercentage(retry) ? null : RETRY_RANGE_WARNING;
        }
    }
}
