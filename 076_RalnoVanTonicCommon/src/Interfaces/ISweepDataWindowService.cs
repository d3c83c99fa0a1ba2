using System;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// Keeps the window of sweeps the spectrum views show: the latest sweeps within the selected
    /// time frame, collected while a device captures, cleared on a reset.
    /// </summary>
    public interface ISweepDataWindowService
    {
        /// <summary>
        /// The length of the window (the selected time frame).
        /// </summary>
        TimeSpan TimeFrame { get; set; }

        /// <summary>
        /// Drops the sweeps the window holds.
        /// </summary>
        void ClearProcessedSweepData();

        /// <summary>
        /// Stops following live sweeps and drops those held, before other data is loaded.
        /// </summary>
        void Reset();

        void StartCollectLiveData();

        void StopCollectLiveData();

        void ClearElementCollections();
    }
}
