using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;

namespace RalnoVan.Model
{
    /// <summary>
    /// Older names the interferer identifier controller reads sweeps and sessions by, each read from
    /// the member of the built 062/070 model that holds it.
    /// </summary>
    public static class InterfererSampleOlderNames
    {
        extension(IDataElement element)
        {
            /// <summary>When the sweep was taken.</summary>
            public System.DateTime ItsTimestamp => element.MyTimestamp;
        }

        extension(ISessionInfo session)
        {
            /// <summary>
            /// The hardware of a sweep-device session; Unknown for any other session.
            /// </summary>
            public RalnoVan.WiSpy.Enums.HardwareVersion ItsHardwareVersion =>
                session is SweepDeviceSessionInfo sweepSession ? sweepSession.ItsHardwareVersion : RalnoVan.WiSpy.Enums.HardwareVersion.Unknown;
        }
    }
}
