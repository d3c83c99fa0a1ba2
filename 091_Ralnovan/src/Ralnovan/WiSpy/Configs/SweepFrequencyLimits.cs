namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Limits, in MHz, of a sweep on a two-object device; the start and stop limits are the ones
    /// the messages of DeviceConfigFactory name (1519 MHz and 1534 MHz). The stop maximum is not
    /// part of this code base and leaves the range open.
    /// </summary>
    public enum SweepFrequencyLimits
    {
        MinTwoObjectSweepStart = 1519,
        MinTwoObjectSweepStop = 1534,
        MaxTwoObjectSweepStop = int.MaxValue
    }
}
