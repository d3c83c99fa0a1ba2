namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// The session's values under the older names the main form reads, each read from the member that holds it.
    /// </summary>
    public partial class SweepDeviceSessionInfo
    {
        public int SessionId => ItsKey;

        public string SessionName => ItsName;

        /// <summary>The width of one step in Hz.</summary>
        public float StepSize => ItsStepSizeHz;

        /// <summary>The readings of one sweep.</summary>
        public int NumberOfSteps => ItsReadingsPerSweep;

        /// <summary>The amplitude (dBm) of each RSSI value.</summary>
        public float[] AmplitudeTable => ItsRssiToAmpLookupTable;

        /// <summary>Whether the session holds at least one sweep.</summary>
        public bool HasData => ItsSweepCount > 0;

        /// <summary>Whether the session is being recorded now (062's older data store's name).</summary>
        public bool ItsIsLiveFlag
        {
            get => ItsLiveFlag;
            set => ItsLiveFlag = value;
        }
    }
}
