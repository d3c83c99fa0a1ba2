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
                _dataModel?.CreateSession(sessionInfo);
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
                _sweepDeviceSessionInfo.ItsSweepCount++;
            }

            _dataModel?.InsertDataElements(_sweepDeviceSessionInfo, new[] { element });
        }
    }
}
