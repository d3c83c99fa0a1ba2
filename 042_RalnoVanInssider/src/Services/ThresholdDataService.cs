/*
 * Holds five signal, airtime and retry thresholds, seeded from stored default settings when the
 * service is built. Each stored string is used only if it passes the matching range check;
 * otherwise a value from EmbeddedData.GetInt takes its place. SyncData later overwrites all five
 * thresholds, stores them back as strings and publishes a change event for the primary signal
 * threshold. The channel airtime value is also copied into a static property, so it can be read
 * without an instance.
 */
namespace RalnoVan.Inssider.Services
{
    using System.ComponentModel.Composition;

    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Interfaces;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Models;
    using RalnoVan.WiFi.Core.Interfaces;

    [Export(typeof(IThresholdDataService))]
    public class ThresholdDataService : IThresholdDataService
    {
        private readonly IEventAggregator _ea;
        private readonly IAppSettingsAccessor _settingsAccessor;

        public int ItsPrimarySignalThreshold { get; private set; }

        public int ItsSecondarySignalThreshold { get; private set; }

        /// <summary>
        /// Shared by all instances: whichever instance last ran SetDefaultValues or SyncData sets
        /// this value.
        /// </summary>
        public static int ItsChannelAirtimeThresholdStatic { get; private set; }

        public int ItsNonEssidAirtimeThreshold { get; private set; }

        public int ItsRetryThreshold { get; private set; }

        public int ItsChannelAirtimeThreshold { get; private set; }

        [ImportingConstructor]
        public ThresholdDataService(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            this._ea = eventAggregator;
            this._settingsAccessor = appSettingsAccessor;
            this.SetDefaultValues();
        }

        /// <summary>
        /// Signal strengths go through IsValidSignalStrength, and the airtime and retry values go
        /// through IsValidPercentage. So a stored "-50" signal value is kept, while "-10" or "abc"
        /// falls back to the embedded value. The channel and non-ESSID airtime thresholds share the
        /// same fallback index.
        /// </summary>
        private void SetDefaultValues()
        {
            var primarySignal = this._settingsAccessor.ReadDefaultSetting<string>(AppSettings.LayerOnePrimarySignalThreshold);
            var secondarySignal = this._settingsAccessor.ReadDefaultSetting<string>(AppSettings.LayerOneSecondarySignalThreshold);
            var channelAirtime = this._settingsAccessor.ReadDefaultSetting<string>(AppSettings.LayerTwoChannelAirtimeThreshold);
            var nonEssidAirtime = this._settingsAccessor.ReadDefaultSetting<string>(AppSettings.LayerTwoNonEssidAirtimeThreshold);
            var retry = this._settingsAccessor.ReadDefaultSetting<string>(AppSettings.ThresholdRetry);

            this.ItsPrimarySignalThreshold = this.IsValidSignalStrength(primarySignal) ? int.Parse(primarySignal) : EmbeddedData.GetInt(18);
            this.ItsSecondarySignalThreshold = this.IsValidSignalStrength(secondarySignal) ? int.Parse(secondarySignal) : EmbeddedData.GetInt(19);
            this.ItsChannelAirtimeThreshold = this.IsValidPercentage(channelAirtime) ? int.Parse(channelAirtime) : EmbeddedData.GetInt(20);
            this.ItsNonEssidAirtimeThreshold = this.IsValidPercentage(nonEssidAirtime) ? int.Parse(nonEssidAirtime) : EmbeddedData.GetInt(20);
            this.ItsRetryThreshold = this.IsValidPercentage(retry) ? int.Parse(retry) : EmbeddedData.GetInt(21);

            // This must follow the instance assignment above, or the static copy would hold the
            // previous value.
            ItsChannelAirtimeThresholdStatic = this.ItsChannelAirtimeThreshold;
        }

        /// <summary>
        /// No validation is done here, and int.Parse throws on text that is not an integer. A bad
        /// primary value throws before anything is stored. A bad later value throws after all five
        /// settings are written and the event is published, leaving the remaining properties and
        /// the static copy at their old values.
        /// </summary>
        public void SyncData(string primarySignal, string secondarySignal, string channelAirtime, string nonEssidAirtime, string retry)
        {
            this.ItsPrimarySignalThreshold = int.Parse(primarySignal);
            this._settingsAccessor.WriteDefaultSetting(AppSettings.LayerOnePrimarySignalThreshold, primarySignal);
            this._settingsAccessor.WriteDefaultSetting(AppSettings.LayerOneSecondarySignalThreshold, secondarySignal);
            this._settingsAccessor.WriteDefaultSetting(AppSettings.LayerTwoChannelAirtimeThreshold, channelAirtime);
            this._settingsAccessor.WriteDefaultSetting(AppSettings.LayerTwoNonEssidAirtimeThreshold, nonEssidAirtime);
            this._settingsAccessor.WriteDefaultSetting(AppSettings.ThresholdRetry, retry);

            // Subscribers run before the four assignments below, so while handling this event they
            // still see the previous secondary, airtime and retry thresholds.
            this._ea.GetEvent<PrimarySignalThresholdChangedEvent>().Publish(this.ItsPrimarySignalThreshold);

            this.ItsSecondarySignalThreshold = int.Parse(secondarySignal);
            this.ItsChannelAirtimeThreshold = int.Parse(channelAirtime);
            this.ItsNonEssidAirtimeThreshold = int.Parse(nonEssidAirtime);
            this.ItsRetryThreshold = int.Parse(retry);

            ItsChannelAirtimeThresholdStatic = this.ItsChannelAirtimeThreshold;
        }

        /// <summary>
        /// Accepts zero, or an integer from -100 to -20 inclusive. "-20" and "-100" pass, while
        /// "-19", "-101", "5" and any non-integer text, null included, fail.
        /// </summary>
        public bool IsValidSignalStrength(string value)
        {
            var isInteger = int.TryParse(value, out var intvalue);

            if (!isInteger)
            {
                return false;
            }

            if (intvalue == 0)
            {
                return true;
            }

            if (intvalue > -20)
            {
                return false;
            }

            if (intvalue < -100)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts an integer from 0 to 100 inclusive. "0" and "100" pass, while "101", "-1" and
        /// non-integer text fail.
        /// </summary>
        public bool IsValidPercentage(string value)
        {
            var isInteger = int.TryParse(value, out var intvalue);

            if (!isInteger)
            {
                return false;
            }

            if (intvalue <= 100)
            {
                return intvalue >= 0;
            }

            return false;
        }
    }
}
