using RalnoVan.WiSpy.Enums;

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
    }
}
