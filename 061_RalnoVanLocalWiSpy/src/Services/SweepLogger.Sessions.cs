using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.WiSpy.Services
{
    /// <summary>
    /// One live session per band a config sweeps, in the recording: the band's own session id (1, 2, 3)
    /// and label, under the band code (4, 7, 8) the sweeps of that band are looked up by. Once started, each
    /// sweep the program publishes is logged into its band's session.
    /// </summary>
    public partial class SweepLogger
    {
        [ImportingConstructor]
        public SweepLogger(IEventAggregator eventService, IWsxDataModel wsxDataModel)
        {
            itsEventService = eventService;
            itsWsxDataModel = wsxDataModel;
            _syncObject = new object();
        }

        public void InitializeNewSessionForConfig(IDeviceConfig deviceConfig, DeviceIdentifier deviceIdentifier)
        {
            float startMhz = deviceConfig.ItsStartFreqKhz / 1000f;
            int id = startMhz < TwoPointFourBandStopMhz ? TWO_POINT_FOUR : startMhz < FiveBandStopMhz ? FIVE : SIX;
            var session = new TonicSweepDeviceSessionInfo(id, BandCode(deviceConfig))
            {
                ItsLiveFlag = true,
                ItsStartTime = DateTime.Now,
                ItsHardwareVersion = deviceIdentifier.ItsHardwareVersion,
                ItsSerialNumber = deviceIdentifier.ItsSerialNumber,
                ItsDeviceName = deviceIdentifier.ItsProductString,
                ItsSettingName = id == TWO_POINT_FOUR ? TWO_POINT_FOUR_STRING : id == FIVE ? FIVE_STRING : SIX_STRING,
                ItsDeviceConfig = deviceConfig,
                ItsReadingsPerSweep = deviceConfig.ItsPointsPerSweep,
                ItsStartingFrequencyKhz = deviceConfig.ItsStartFreqKhz,
                ItsStepSizeHz = deviceConfig.ItsStepSizeHz
            };

            lock (_syncObject)
            {
                itsWsxDataModel.CreateNewSession(session);
                CreateNewSession(session);
            }
        }

        public void StartSweepLogger()
        {
            if (_sweepStorageSubscription == null)
            {
                _sweepStorageSubscription = itsEventService.GetEvent<SweepDataAvailableEvent>().Subscribe(LogSweep);
            }
        }

        private void LogSweep(SweepDataEventArgs sweep)
        {
            ISessionInfo session;
            lock (_syncObject)
            {
                session = LookUpSession(BandCode(sweep.ItsDeviceConfig));
            }

            if (session != null)
            {
                itsWsxDataModel.LogNewSweepData(session, new List<SweepDataElement>
                {
                    new SweepDataElement(sweep.ItsSweepData.ItsPayload, sweep.ItsSweepData.ItsTimestamp, WsxDataElementType.SweepDataCompressedV1)
                });
            }
        }

        /// <summary>
        /// The band a config sweeps, told by where it starts (the WiPry device splits its bands at the same
        /// frequencies): 4 for 2.4 GHz, 7 for 5 GHz, 8 for 6 GHz.
        /// </summary>
        private static uint BandCode(IDeviceConfig deviceConfig)
        {
            float startMhz = deviceConfig.ItsStartFreqKhz / 1000f;
            return startMhz < TwoPointFourBandStopMhz ? 4u : startMhz < FiveBandStopMhz ? 7u : 8u;
        }

        private const float TwoPointFourBandStopMhz = 3000f;
        private const float FiveBandStopMhz = 5925f;
    }
}
