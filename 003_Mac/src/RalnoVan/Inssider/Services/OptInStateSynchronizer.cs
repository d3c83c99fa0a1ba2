using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Holds the user's choice to send usage data, kept in the settings so the next start reads
    /// it back. Built with the Mac parts only: the Windows files that import this namespace also
    /// import Chanalyzer.Infrastructure, whose class of this name they use.
    /// </summary>
    [Export]
    public class OptInStateSynchronizer
    {
        /// <summary>
        /// Settings key under which the choice is stored.
        /// </summary>
        public const string METRICS_COLLECTION_ENABLED_SETTINGS_KEY = "MetricsCollectionEnabled";
        private readonly IAppSettingsAccessor _settingsAccessor;

        [ImportingConstructor]
        public OptInStateSynchronizer(IAppSettingsAccessor settingsAccessor)
        {
            _settingsAccessor = settingsAccessor;
            ItsOptInFlag = settingsAccessor.ReadDefaultSetting<bool>(METRICS_COLLECTION_ENABLED_SETTINGS_KEY);
        }

        public bool ItsOptInFlag { get; private set; }

        /// <summary>
        /// Takes the user's answer and stores it.
        /// </summary>
        public void Sync(bool optInFlag)
        {
            ItsOptInFlag = optInFlag;
            _settingsAccessor.WriteDefaultSetting(METRICS_COLLECTION_ENABLED_SETTINGS_KEY, optInFlag);
        }
    }
}
