/*
 * Serves WiSpy sweep devices under three MEF contracts: the device-manager interface, its own type
 * and the app-data collector. It keeps a device monitor, device wrappers, an event aggregator and
 * identifiers to kick out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.AppData;
using RalnoVan.Infrastructure.AppData.V2;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.UnilyticsLogger.AppDataCollecting;
using RalnoVan.WiFi.Utilities;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Model.Sweeping;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(IWiSpySweepDeviceManager))]
    [Export(typeof(WiSpySweepDeviceManager))]
    [Export(typeof(UnilyticsLogger.Interfaces.IAppDataCollector))]
    public class WiSpySweepDeviceManager : IDisposable, IWiSpySweepDeviceManager, UnilyticsLogger.Interfaces.IAppDataCollector
    {
        private readonly IDeviceMonitor<ISweepDevice> _deviceMonitor;
        private readonly IList<ISweepDevice> _deviceWrappers;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// A HashSet, so each identifier is held once and adding a duplicate changes nothing.
        /// </summary>
        private readonly HashSet<DeviceIdentifier> _kickoutSet;
        /// <summary>
        /// Not readonly, so it can be assigned after construction.
        /// </summary>
        private SubscriptionToken _wiSpyArrivedEventSubscriptionToken;
    }
}
