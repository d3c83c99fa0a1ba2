/*
 * Internal analytics service, exported by its own type, that holds the analytics logger and a
 * settable opt-in synchronizer.
 */
using System.ComponentModel.Composition;
using Chanalyzer.Infrastructure;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Winssider.Services
{
    [Export]
    internal sealed class WinssiderAnalyticsService
    {
        private readonly ILeanalyticsLogger _leanalyticsLogger;
        private OptInStateSynchronizer _optInStateSynchronizer;

        public OptInStateSynchronizer OptInStateSynchronizer
        {
            get { return _optInStateSynchronizer; }
            set
            {
                // The value goes through LogAndThrow.IfNull before it is stored, so the field
                // changes only after that check has run.
                LogAndThrow.IfNull(value, "Opt-In State Synchronizer must not be null.");
                _optInStateSynchronizer = value;
            }
        }
    }
}
