namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// The session's frequency span under the names the main form reads (MHz).
    /// </summary>
    public partial class SweepDeviceSessionInfo
    {
        public float StartFrequency => ItsMinFrequencyMhz;

        public float StopFrequency => ItsMaxFrequencyMhz;
    }
}
