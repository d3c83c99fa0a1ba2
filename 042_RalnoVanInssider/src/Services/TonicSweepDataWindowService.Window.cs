using System;

namespace RalnoVan.Inssider.Services
{
    public partial class TonicSweepDataWindowService
    {
        /// <summary>
        /// The selected time span the window keeps (the timeframe synchronizer sets it).
        /// </summary>
        public TimeSpan TimeFrame
        {
            get { return _selectedTimeSpan; }
            set { UpdateSelectedTimeSpan(value); }
        }

        /// <summary>
        /// Drops the sweeps the window holds, under the lock the polling thread takes, as a clear-all request does.
        /// </summary>
        public void ClearProcessedSweepData()
        {
            OnClearAllData(EventArgs.Empty);
        }

        /// <summary>
        /// Stops following live sweeps and drops those held.
        /// </summary>
        public void Reset()
        {
            StopCollectLiveData();
            ClearProcessedSweepData();
        }

        /// <summary>
        /// A sweep device started or stopped: the window follows its live sweeps while it runs, and takes time range
        /// changes from then on.
        /// </summary>
        private void OnSweepDeviceStateChanged(bool isActive)
        {
            _setupComplete = true;
            if (isActive)
            {
                StartCollectLiveData();
            }
            else
            {
                StopCollectLiveData();
            }
        }

        /// <summary>
        /// Live data or a recording: a recording's sweeps come through the time range, so live collecting stops.
        /// </summary>
        private void OnLiveStatusChanged(bool isLive)
        {
            _setupComplete = true;
            if (!isLive)
            {
                StopCollectLiveData();
            }
        }
    }
}
