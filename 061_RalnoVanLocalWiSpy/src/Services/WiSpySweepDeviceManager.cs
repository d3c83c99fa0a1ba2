/*
 * Manages WiSpy sweep devices on SweepDeviceManagerBase and is exported to MEF as
 * IAppDataCollector and as itself. It keeps the device list, int-keyed SweepLogger instances, an
 * event aggregator, app settings and the bundled filter, monitors and store, and reports the first
 * device as active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Ninject;
using RalnoVan.Model.Interface;
using RalnoVan.Model.WiSpy;
using RalnoVan.WiSpy.Configs;
using RalnoVan.SweepDeviceBase;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.UnilyticsLogger.Models;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.WiSpy.Interface;
using RalnoVan.Local.WiSpy.Models;
using RalnoVan.Local.WiSpy.Devices;
using RalnoVan.Resources;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IAppDataCollector))]
    [Export(typeof(WiSpySweepDeviceManager))]
    public class WiSpySweepDeviceManager : SweepDeviceManagerBase, IAppDataCollector, IDisposable
    {
#pragma warning disable IDE0044 // Add readonly modifier
        /// <summary>
        /// Left writable for disposal.
        /// </summary>
        private bool _disposed = false;
#pragma warning restore IDE0044 // Add readonly modifier
        protected int _activeSweepLoggerIndex;
        protected readonly IList<ISweepDevice> _devices;
        protected readonly IStickyEventAggregator _eventAggregator;
        protected Dictionary<int, SweepLogger> _loggerDictionary;
        private readonly IWiSpyServicesContainer _servicesContainer;
        private IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors;
        private IDeviceFilter _deviceFilter;
        private IWiSpyDeviceStore _deviceStore;
        private bool _isMostRecentSweepBackgroundArchive;
        private readonly IAppSettingsAccessor _appAppSettingsAccessor;

        /// <summary>
        /// First entry of the device list, or NullSweepDevice.ItsNullDevice when the list is empty
        /// or its first entry is null; for example a list of null then a real device yields the
        /// null device, not the second one.
        /// </summary>
        public ISweepDevice ItsActiveSweepDevice
        {
            get
            {
                if (_devices.Any())
                {
                    var firstDevice = _devices.FirstOrDefault();
                    if (firstDevice != null)
                        return firstDevice;
                }
                // Callers therefore never receive null.
                return NullSweepDevice.ItsNullDevice;
            }
        }
    }
} // namespace RalnoVan.Local.WiSpy.Services
