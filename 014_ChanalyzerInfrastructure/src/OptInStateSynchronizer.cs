/*
 * Holds the state for a MEF-exported metrics opt-in component: a settings key, event and settings
 * services, a flag and the current opt-in value.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;

namespace Chanalyzer.Infrastructure
{
    [Export]
    public partial class OptInStateSynchronizer
    {
        public const string METRICS_COLLECTION_ENABLED_SETTINGS_KEY = "MetricsCollectionEnabled";
        private readonly IEventAggregator eventAggregator;
        private readonly IAppSettingsAccessor appSettingsAccessor;
        private bool isSynchronizing;

        public bool ItsOptInFlag
        {
            get;
            // Private setter: only this class can change the opt-in value, while other code can
            // only read it.
            private set;
        }
    }
}
