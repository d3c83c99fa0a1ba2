using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// One recorded sweep session: its database id, the band it covers, whether it is still
    /// receiving sweeps, and the analyzer model that recorded it.
    /// </summary>
    public interface ISessionInfo
    {
        int ItsId { get; set; }
        uint ItsChannelBand { get; set; }
        bool ItsLiveFlag { get; set; }
        HardwareVersion ItsHardwareVersion { get; set; }

        // The sweep settings the session was recorded with (the band processors size their
        // buffers from them).
        IDeviceConfig ItsDeviceConfig { get; set; }
        int ItsReadingsPerSweep { get; set; }
        float ItsStartingFrequencyKhz { get; set; }
        float ItsStepSizeHz { get; set; }
    }
}
