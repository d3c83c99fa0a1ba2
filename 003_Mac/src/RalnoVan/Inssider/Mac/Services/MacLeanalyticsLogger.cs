/*
 * Sets up the macOS analytics session for the shared logger base class. The constructor passes its
 * MEF imports to the base and then calls Initialize, which opens a Session for the licensed
 * product ID, applies the user's current opt-in choice and then hands over to the base
 * initialization.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Leanalytics.Helper.Interfaces;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Mac.Services
{
    [Export(typeof(MacLeanalyticsLogger))]
    [Export(typeof(ILeanalyticsLogger))]
    public class MacLeanalyticsLogger : BaseLeanalyticsLogger, IDisposable
    {
        private const string kMacTrialProdID = "YOUR-TRIAL-PRODUCT-ID";
        private const string kMacLicensedProdID = "YOUR-LICENSED-PRODUCT-ID";

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "MEF Imports are non-null.")]
        [ImportingConstructor]
        public MacLeanalyticsLogger(IEventAggregator eventAggregator,
            IAppSettingsAccessor settingsAccessor,
            OptInStateSynchronizer optInStateSynchronizer,
            ISystemInfoCollector systemInfoCollector,
            IProductInfoCollector productInfoCollector,
            IAnalyticsExceptionLogger analyticsExceptionLogger)
            : base(eventAggregator, settingsAccessor, optInStateSynchronizer, systemInfoCollector, productInfoCollector, analyticsExceptionLogger)
        {
            Initialize();
        }

        /// <summary>
        /// Sealed so no subclass can replace a method this constructor calls; it runs after the
        /// base constructor and reads _optInStateSynchronizer from the base class.
        /// </summary>
        protected sealed override void Initialize() {
            string productID = kMacLicensedProdID;
            // ItsSession is set and opted in or out before base.Initialize runs.
            ItsSession = new Session(productID, false);
            ItsSession.OptIn(_optInStateSynchronizer.ItsOptInFlag);

            base.Initialize();
        }
    }
}
