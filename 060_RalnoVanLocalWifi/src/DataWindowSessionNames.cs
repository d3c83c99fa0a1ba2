using System;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.Local.Wifi
{
    /// <summary>
    /// The older names the Wi-Fi data window reads a session by, computed from <see cref="ISessionInfo"/>.
    /// </summary>
    public static class DataWindowSessionNames
    {
        extension(ISessionInfo session)
        {
            public bool IsLive => session.ItsLiveFlag;

            /// <summary>The end of the session's capture: its start plus its duration.</summary>
            public DateTime End => session.ItsStartTime + session.ItsDuration;

            /// <summary>The kind of data the session holds: a Wi-Fi session's, or unknown.</summary>
            public DataModelType SourceType => session is WifiSessionInfo ? DataModelType.Wifi : DataModelType.Unknown;
        }
    }
}
