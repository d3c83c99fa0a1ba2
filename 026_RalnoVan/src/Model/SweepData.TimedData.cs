namespace RalnoVan.Model
{
    /// <summary>
    /// A sweep is timed data (its MyTimestamp), so 091's incoming sweep collection of the oldest views keeps each
    /// device's sweeps in a time-capped list.
    /// </summary>
    public sealed partial class SweepData : ITimedData
    {
    }
}
