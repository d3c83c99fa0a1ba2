using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// Logs the sweeps of one device into one session: the session is created in the data model (when
    /// one is set) as the logger starts, and every sweep the device store publishes for this device is
    /// counted in the session and handed to the data model.
    /// </summary>
    public partial class SweepLogger
    {
        public void Start(ISweepDevice sweepDevice, SweepDeviceSessionInfo sessionInfo)
        {
            lock (_syncLock)
            {
                if (_runningFlag == true)
                {
                    return;
                }

                _sweepDevice = sweepDevice;
                _sweepDeviceSessionInfo = sessionInfo;
                _sessionId = sessionInfo.ItsKey;
                // A device configured in its own handshake (a WiPry) has no sweep settings yet: its
                // session is created with them at its first sweep.
                if (sessionInfo.ItsReadingsPerSweep > 0)
                {
                    _dataModel?.CreateSession(sessionInfo);
                }
                _subscriptionToken = _eventAggregator.GetEvent<SweepDataAvailableEvent>().Subscribe(OnSweepDataAvailable);
                _runningFlag = true;
            }
        }

        public void Stop()
        {
            lock (_syncLock)
            {
                if (_runningFlag != true)
                {
                    return;
                }

                _eventAggregator.GetEvent<SweepDataAvailableEvent>().Unsubscribe(_subscriptionToken);
                _runningFlag = false;
                _sweepDeviceSessionInfo.ItsLiveFlag = false;
                _sweepDeviceSessionInfo.ItsEndTime = DateTime.Now;
            }

            _dataModel?.FinalizeSession(_sessionId, true);
        }

        public void Dispose()
        {
            Stop();
        }

        private void OnSweepDataAvailable(SweepDataEventArgs e)
        {
            SweepData sweep = e.ItsSweepData;
            SweepDataElement element;
            bool configured = false;
            lock (_syncLock)
            {
                // Sweeps of other devices pass by, as do those that arrive after Stop.
                if (_runningFlag != true || !Equals(sweep.ItsSweepDataSource, _sweepDevice.ItsDeviceIdentifier))
                {
                    return;
                }

                element = new SweepDataElement(sweep.ItsPayload, sweep.ItsTimestamp);
                if (_sweepDeviceSessionInfo.ItsSweepCount == 0)
                {
                    _sweepDeviceSessionInfo.ItsStartTime = sweep.ItsTimestamp;
                }
                if (_sweepDeviceSessionInfo.ItsReadingsPerSweep == 0)
                {
                    _sweepDeviceSessionInfo.ItsStartingFrequencyKhz = e.ItsDeviceConfig.ItsStartFreqKhz;
                    _sweepDeviceSessionInfo.ItsStepSizeHz = e.ItsDeviceConfig.ItsStepSizeHz;
                    _sweepDeviceSessionInfo.ItsReadingsPerSweep = e.ItsDeviceConfig.ItsPointsPerSweep;
                    _sweepDeviceSessionInfo.ItsAmplitudeOffsetDbm = _sweepDevice.ItsAmplitudeOffsetDbm;
                    _sweepDeviceSessionInfo.ItsAmplitudeResolutionDbm = _sweepDevice.ItsAmplitudeResolutionDbm;
                    _sweepDeviceSessionInfo.Initialize();
                    configured = true;
                }
                _sweepDeviceSessionInfo.ItsSweepCount++;
            }

            if (configured)
            {
                _dataModel?.CreateSession(_sweepDeviceSessionInfo);
            }
            _dataModel?.InsertDataElements(_sweepDeviceSessionInfo, new[] { element });
        }
    }
}
