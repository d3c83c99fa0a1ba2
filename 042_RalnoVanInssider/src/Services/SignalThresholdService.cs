/*
 * Keeps one integer signal threshold, loads it from app settings at construction, and routes every
 * change through Sync. Sync ignores values that are repeated or out of range. An accepted value is
 * stored, published as SignalThresholdChangedEvent and written back under the same settings key,
 * so the setting and subscribers stay in step.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Services
{
    [Export]
    public class SignalThresholdService
    {
        /// <summary>
        /// Valid thresholds run from MIN_VALUE inclusive up to, but not including, MAX_VALUE, so
        /// -95 to -26; MAX_VALUE - 1 (-26) is the default, and a stored -20 is replaced by -26.
        /// </summary>
        public const int MAX_VALUE = -25;
        public const int MIN_VALUE = -95;
        private const string SIGNAL_THRESHOLD_KEY = "signalThreshold";

        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _appSettingsAccessor;

        public int ItsSignalThreshold { get; private set; }

        [ImportingConstructor]
        public SignalThresholdService(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            _eventAggregator = eventAggregator;
            _appSettingsAccessor = appSettingsAccessor;
            // The property starts at 0, which is outside the range, so any valid stored value
            // passes Sync's equality check; construction therefore publishes the event and
            // rewrites the setting.
            UpdateSignalThresholdFromAppSettings();
        }

        private void UpdateSignalThresholdFromAppSettings()
        {
            var signalThreshold = _appSettingsAccessor.ReadDefaultSetting<int>(SIGNAL_THRESHOLD_KEY);
            var threshold =  IsSignalThresholdWithinBounds(signalThreshold)
                ? signalThreshold
                : MAX_VALUE - 1; // Set it to the default value if it is OutOfBounds
            Sync(threshold);
        }

        private bool IsSignalThresholdWithinBounds(int signalThreshold) => signalThreshold >= MIN_VALUE && signalThreshold < MAX_VALUE;

        public void Sync(int signal)
        {
            var itsSignalThreshold = ItsSignalThreshold;
            if (signal == itsSignalThreshold) return;
            if(!IsSignalThresholdWithinBounds(signal)) return;
            
            ItsSignalThreshold = signal;
            _eventAggregator.GetEvent<SignalThresholdChangedEvent>().Publish(signal);
            _appSettingsAccessor.WriteDefaultSetting(SIGNAL_THRESHOLD_KEY, signal);
        }
        
        public void ResetToDefault()
        {
            Sync(MAX_VALUE - 1);
        }
    }
}
