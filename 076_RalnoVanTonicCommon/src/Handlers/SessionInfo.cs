using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Handlers
{
    /// <summary>
    /// The 6 GHz sweep session of the open recording, taken from the data model when it is made;
    /// with no 6 GHz session recorded it is an empty 6 GHz session.
    /// </summary>
    public class SessionInfo : ISessionInfo
    {
        public SessionInfo(IWsxDataModel dataModel)
        {
            ItsChannelBand = ChannelBand.SIX_GHZ;
            ISessionInfo session = dataModel?.ItsSixGHzSessionInfo;
            if (session == null) return;
            ItsId = session.ItsId;
            ItsChannelBand = session.ItsChannelBand;
            ItsLiveFlag = session.ItsLiveFlag;
            ItsHardwareVersion = session.ItsHardwareVersion;
            ItsDeviceConfig = session.ItsDeviceConfig;
            ItsReadingsPerSweep = session.ItsReadingsPerSweep;
            ItsStartingFrequencyKhz = session.ItsStartingFrequencyKhz;
            ItsStepSizeHz = session.ItsStepSizeHz;
        }

        public int ItsId { get; set; }
        public uint ItsChannelBand { get; set; }
        public bool ItsLiveFlag { get; set; }
        public HardwareVersion ItsHardwareVersion { get; set; }
        public IDeviceConfig ItsDeviceConfig { get; set; }
        public int ItsReadingsPerSweep { get; set; }
        public float ItsStartingFrequencyKhz { get; set; }
        public float ItsStepSizeHz { get; set; }
    }
}
