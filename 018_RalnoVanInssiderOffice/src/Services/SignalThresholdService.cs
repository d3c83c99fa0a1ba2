/*
 * Holds a signal threshold and is exported through MEF, with an event aggregator and an app
 * settings accessor beside it; SignalThresholdKey is the name of the setting key.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Office.Events;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services
{
    [Export]
    public class SignalThresholdService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _itsAppSettingsAccessor;
        private const string SignalThresholdKey = "signalThreshold";
        /// <summary>
        /// Stays at -80 until this class assigns another value, since the setter is private.
        /// </summary>
        private int _itsSignalThreshold = -80;

        public int ItsSignalThreshold
        {
            get
            {
                return _itsSignalThreshold;
            }
            private set
            {
                _itsSignalThreshold = value;
            }
        }
    }
}
