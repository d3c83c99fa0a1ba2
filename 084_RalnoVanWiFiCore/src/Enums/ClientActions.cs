using System;

namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Actions a client was seen taking, or that can be run on it; ClientActionStats counts each
    /// kind. One bit each: the network list converters test combined values bit by bit.
    /// </summary>
    [Flags]
    public enum ClientActions
    {
        Unknown = 0,
        Associated = 1 << 0,
        Beamforming = 1 << 1,
        Roamed = 1 << 2,
        NeighborReport = 1 << 3,
        SpectrumPowerReport = 1 << 4,
        Ping = 1 << 5,
        Speed = 1 << 6,
        Locate = 1 << 7,
        Test = 1 << 8,

        BeamforRepMeasurementReport = Beamforming,
        PowerMgmtReport = SpectrumPowerReport,
    }
}
