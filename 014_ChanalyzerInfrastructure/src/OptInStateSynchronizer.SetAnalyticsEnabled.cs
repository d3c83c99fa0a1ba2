using RalnoVan.UnilyticsLogger.Events;

namespace Chanalyzer.Infrastructure
{
    public partial class OptInStateSynchronizer
    {
        /// <summary>
        /// Takes the user's answer: keeps it, stores it in the settings and tells the collection
        /// status's subscribers.
        /// </summary>
        public void SetAnalyticsEnabled(bool enabled)
        {
            ItsOptInFlag = enabled;
            appSettingsAccessor.WriteDefaultSetting(METRICS_COLLECTION_ENABLED_SETTINGS_KEY, enabled);
            eventAggregator.GetEvent<UnilyticsLoggerCollectionStatusChangeEvent>().Publish(enabled);
        }

        /// <summary>
        /// The customer-feedback dialog's name for <see cref="SetAnalyticsEnabled"/>.
        /// </summary>
        public void Sync(bool optInFlag)
        {
            SetAnalyticsEnabled(optInFlag);
        }

        /// <summary>
        /// The customer-feedback view model's name for <see cref="SetAnalyticsEnabled"/>.
        /// </summary>
        public void UpdateOptInFlag(bool optInFlag)
        {
            SetAnalyticsEnabled(optInFlag);
        }
    }
}
