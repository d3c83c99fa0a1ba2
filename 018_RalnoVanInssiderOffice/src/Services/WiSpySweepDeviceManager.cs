/*
 * Tracks sweep devices: it holds a device monitor for ISweepDevice, a set of device identifiers, a
 * list of active devices and a scan-completed subscription token. It is exported under three
 * contracts, one of them IAppDataCollector.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiFi;
using RalnoVan.Inssider.Office.Events;
using IWiSpySweepDeviceManager = RalnoVan.Inssider.Interfaces.IWiSpySweepDeviceManager;

namespace RalnoVan.Inssider.Office.Services
{
    [Export(typeof(IWiSpySweepDeviceManager))]
    [Export(typeof(IAppDataCollector))]
    [Export(typeof(WiSpySweepDeviceManager))]
    public partial class WiSpySweepDeviceManager : IAppDataCollector, IDisposable, IWiSpySweepDeviceManager
    {
        private readonly IDeviceMonitor<ISweepDevice> _itsDeviceMonitor;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// A HashSet keeps each DeviceIdentifier once; adding one that is already present changes
        /// nothing.
        /// </summary>
        private readonly HashSet<DeviceIdentifier> _deviceIdentifiers;
        private SubscriptionToken _itsScanCompletedToken;
        private readonly IList<ISweepDevice> _itsActiveDevices;
    }
}
