namespace RalnoVan.Tonic.Common
{
    /// <summary>
    /// The kinds of sweep a Tonic session holds, by which the sweep window (042 TonicSweepDataWindowService) keeps
    /// one list each: the spectrum, the UX signal strength and quality sweeps, and the extended spectrum mode.
    /// </summary>
    public enum WifiSweepInstanceType
    {
        SPECTRUM,
        UX_STRENGTH,
        UX_QUALITY,
        SPECTRUM_EXTENDED
    }
}
