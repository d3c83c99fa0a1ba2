/*
 * Tracks sweep devices and their loggers and decides which device counts as active. It also
 * declares a MEF-composed holder of device services and a device store with a bounded sweep queue.
 * SweepDeviceManager keeps loggers in an int-keyed dictionary and remembers a position into its
 * values. ItsActiveSweepDevice tries that position first, then falls back to searching the running
 * loggers. SweepDeviceServicesContainer receives its filter, monitors, selector and store from the
 * MEF container, and its getters return null before composition.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Models;
using RalnoVan.Diagnostics.Extensions;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.WiSpy.Exceptions;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiSpy.Enums;

namespace RalnoVan.Local.SweepDevice.Services
{
    [Export(typeof(IAppDataCollector))]
    [Export(typeof(SweepDeviceManager))]
    public partial class SweepDeviceManager : SweepDeviceManagerBase, IAppDataCollector, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// A position into _loggerDictionary.Values, not a key. The value -1 selects none and sends
        /// ItsActiveSweepDevice straight to its fallback searches.
        /// </summary>
        protected int _activeSweepLoggerIndex = -1;

        protected readonly IList<ISweepDevice> _devices = new EventedList<ISweepDevice>();

        /// <summary>
        /// This and the settings accessor are read from the application controller singleton when
        /// the manager is constructed.
        /// </summary>
        protected readonly IStickyEventAggregator _eventAggregator = ApplicationController.ItsInstance.ItsEventAggregator;
        protected Dictionary<int, SweepLogger> _loggerDictionary = new Dictionary<int, SweepLogger>();
        private readonly ISweepDeviceServicesContainer _servicesContainer;
        private IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors;
        private ISweepDeviceStore _deviceStore;
        private bool _started;
        private readonly IAppSettingsAccessor _appSettingsAccessor = ApplicationController.ItsInstance.ItsAppSettingsAccessor;

        public ISweepDevice ItsActiveSweepDevice
        {
            get
            {
                if (this._loggerDictionary == null || this._loggerDictionary.Values.Count == 0)
                {
                    return null;
                }

                // The remembered position is tried first. It wins only if that logger has a device
                // and its running flag is exactly true.
                if (this._activeSweepLoggerIndex >= 0 && this._activeSweepLoggerIndex < this._loggerDictionary.Values.Count)
                {
                    try
                    {
                        SweepLogger logger = this._loggerDictionary.Values.ElementAt(this._activeSweepLoggerIndex);

                        if (logger != null && logger.ItsSweepDevice != null && logger.ItsRunningFlag == true)
                        {
                            return logger.ItsSweepDevice;
                        }
                    }
                    catch (Exception)
                    {
                        // Reached only if ElementAt throws. Scans the key-value pairs in order for
                        // a running WiSpyDot24X device and, if it finds one, stores that position
                        // as the new active index.
                        int i = 0;

                        while (i <= this._loggerDictionary.Values.Count - 1)
                        {
                            KeyValuePair<int, SweepLogger> logger = this._loggerDictionary.ElementAt(i);

                            if (logger.Value != null && logger.Value.ItsSweepDevice != null && logger.Value.ItsRunningFlag == true && logger.Value.ItsSweepDevice.ItsHardwareVersion == HardwareVersion.WiSpyDot24X)
                            {
                                this._activeSweepLoggerIndex = i;
                                return logger.Value.ItsSweepDevice;
                            }

                            i++;
                        }
                    }
                }

                // Otherwise the first running device whose hardware is not WiSpyDot24X is
                // preferred, then any running device. Example: with loggers A (WiSpyDot24X,
                // running) and B (other hardware, running) and index -1, the result is B. If B is
                // stopped, the second query gives A. With no logger running, the result is null.
                if (this._loggerDictionary.Values.Any(l => l.ItsSweepDevice != null && l.ItsRunningFlag == true && l.ItsSweepDevice.ItsHardwareVersion != HardwareVersion.WiSpyDot24X))
                {
                    return this._loggerDictionary.Values.Where(l => l.ItsSweepDevice != null && l.ItsRunningFlag == true && l.ItsSweepDevice.ItsHardwareVersion != HardwareVersion.WiSpyDot24X).Select(l => l.ItsSweepDevice).FirstOrDefault();
                }

                return this._loggerDictionary.Values.Where(l => l.ItsSweepDevice != null && l.ItsRunningFlag == true).Select(l => l.ItsSweepDevice).FirstOrDefault();
            }
        }
    }

    [Export(typeof(ISweepDeviceServicesContainer))]
    public class SweepDeviceServicesContainer : ISweepDeviceServicesContainer
    {
        /// <summary>
        /// Filled by MEF composition and null until the container composes this object.
        /// </summary>
        [Import]
        private IDeviceFilter _deviceFilter = null;

        /// <summary>
        /// ImportMany collects every exported IDeviceMonitor&lt;ISweepDevice&gt; into one sequence.
        /// </summary>
        [ImportMany(typeof(IDeviceMonitor<ISweepDevice>))]
        private IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors = null;

        [Import]
        private IConfigurableDevicesSelector<ISweepDevice> _devicesSelector = null;

        [Import]
        private ISweepDeviceStore _deviceStore = null;

        public IDeviceFilter ItsDeviceFilter
        {
            get
            {
                return _deviceFilter;
            }
        }

        public IEnumerable<IDeviceMonitor<ISweepDevice>> ItsDeviceMonitors
        {
            get
            {
                return _deviceMonitors;
            }
        }

        public IConfigurableDevicesSelector<ISweepDevice> ItsDevicesSelector
        {
            get
            {
                return _devicesSelector;
            }
        }

        public ISweepDeviceStore ItsDeviceStore
        {
            get
            {
                return _deviceStore;
            }
        }
    }

    [Export(typeof(ISweepDeviceStore))]
    [Export(typeof(SweepDeviceStore))]
    public partial class SweepDeviceStore : IDisposable, ISweepDeviceStore
    {
        /// <summary>
        /// Static, so one lock is shared by all SweepDeviceStore instances.
        /// </summary>
        private static readonly object _powerLineLock = new object();
        private readonly IDeviceFilter _deviceFilter;
        private readonly IEventAggregator _eventAggregator;
        private readonly IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors = new List<IDeviceMonitor<ISweepDevice>>();
        /// <summary>
        /// Bounded to 10 items: BlockingCollection.Add blocks once 10 sweep events are queued,
        /// until a consumer takes one.
        /// </summary>
        protected BlockingCollection<SweepDataEventArgs> _blockingSweepCollection = new BlockingCollection<SweepDataEventArgs>(10);
        private readonly ISweepDeviceConfigStrategy _configStrategy;
        protected List<ISweepDevice> _connectedSweepDevices = new List<ISweepDevice>();
        private CancellationTokenSource _cancellationTokenSource = null;
        private bool _disposed;

        public bool ItsOpenFlag { get; set; }
    }
}
