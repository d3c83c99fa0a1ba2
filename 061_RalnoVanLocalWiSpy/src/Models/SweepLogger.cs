/*
 * Carries per-session state for logging sweeps from one device: session id and info, data model, a
 * nullable running flag and an event subscription token, plus a lock object.
 */
using System;
using Ninject;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase;
using RalnoVan.Model.WiSpy;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Configs;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Local.WiSpy.Models
{
    public class SweepLogger : IDisposable
    {
        private readonly object _lockObject;
        private readonly IEventAggregator _eventAggregator;
        private ISweepDevice _wiSpyDevice;
        private SubscriptionToken _subscriptionToken;
        private int _sessionId;
        private IDataModel _dataModel;
        private bool? _runningFlag;
        private SweepDeviceSessionInfo _sweepDeviceSessionInfo;

        public int ItsSessionId { get; set; }

        /// <summary>
        /// Ninject sets this by property injection using the binding named WiSpy, after
        /// construction.
        /// </summary>
        [Inject, Named("WiSpy")]
        public IDataModel ItsDataModel { get; set; }

        /// <summary>
        /// Three-state flag that only this class can set.
        /// </summary>
        public bool? ItsRunningFlag { get; private set; }

        public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo { get; set; }

        public ISweepDevice ItsWiSpyDevice { get; set; }
    }
}
