/*
 * Holds per-session state for a sweep device: the device, a session id and session info, a running
 * flag, and a data model supplied by Ninject property injection.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Interfaces;
using System;
using RalnoVan.WiSpy.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Local.SweepDevice.Services;
using Ninject;
using Ninject.Extensions.Conventions;
using Ninject.Parameters;
using RalnoVan.Model.Interface;

namespace RalnoVan.Local.SweepDevice.Models
{
    public partial class SweepLogger : IDisposable
    {
        private readonly object _syncLock = new object();
        /// <summary>
        /// Read from the application-wide controller when the logger is constructed, not injected.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ApplicationController.ItsInstance.ItsEventAggregator;
        private ISweepDevice _sweepDevice = null;
        private SubscriptionToken _subscriptionToken = null;
        /// <summary>
        /// Starts at -1 until a caller assigns a session id.
        /// </summary>
        private int _sessionId = -1;
        private IDataModel _dataModel;
        /// <summary>
        /// Null until set. SweepDeviceManager counts a logger as running only when this is exactly
        /// true, so null and false both mean not running.
        /// </summary>
        private bool? _runningFlag;
        private SweepDeviceSessionInfo _sweepDeviceSessionInfo = null;

        public int ItsSessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                _sessionId = value;
            }
        }

        /// <summary>
        /// Ninject property injection: the kernel fills this with the IDataModel binding named
        /// "Sweep" when it activates the logger.
        /// </summary>
        [Inject]
        [Named("Sweep")]
        public IDataModel ItsDataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                _dataModel = value;
            }
        }

        public bool? ItsRunningFlag
        {
            get
            {
                return _runningFlag;
            }
            // Only SweepLogger itself can change the running state.
            private set
            {
                _runningFlag = value;
            }
        }

        public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo
        {
            get
            {
                return _sweepDeviceSessionInfo;
            }
            set
            {
                _sweepDeviceSessionInfo = value;
            }
        }

        public ISweepDevice ItsSweepDevice
        {
            get
            {
                return _sweepDevice;
            }
            set
            {
                _sweepDevice = value;
            }
        }
    }
}
