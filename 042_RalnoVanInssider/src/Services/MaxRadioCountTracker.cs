/*
 * A data collector exported through MEF under both IAppDataCollector and its own type. It holds a
 * readonly radio store and an integer radio count.
 */
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(IAppDataCollector)),
        Export]
    public partial class MaxRadioCountTracker : IAppDataCollector
    {
        #region ivars

        private readonly RadioStore _radioStore;
        private int _itsMaxRadioCount;

        #endregion

    }
}
