namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Actions a client was seen taking; ClientActionStats counts each kind.
    /// </summary>
    public enum ClientActions
    {
        Unknown,
        Associated,
        Beamforming,
        Roamed,
        NeighborReport,
        SpectrumPowerReport,
    }
}
