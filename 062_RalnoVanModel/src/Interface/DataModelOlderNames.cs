using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// The older names the main form calls a data model and its sessions by, each computed from the
    /// members of <see cref="IDataModel"/> and <see cref="ISessionInfo"/> (extension members, so every
    /// implementer has them).
    /// </summary>
    public static class DataModelOlderNames
    {
        extension(IDataModel dataModel)
        {
            /// <summary>The session shown (the active one).</summary>
            public ISessionInfo CurrentSession => dataModel.ItsActiveSession;

            /// <summary>The same active session, under the name the export code reads.</summary>
            public ISessionInfo SessionInfo => dataModel.ItsActiveSession;

            /// <summary>The session compared with it (the inactive, played-back one).</summary>
            public ISessionInfo ComparisonSession => dataModel.ItsInactiveSession;

            /// <summary>Every session of the model.</summary>
            public List<ISessionInfo> Sessions => (dataModel.GetAllISessionInfo() ?? Enumerable.Empty<ISessionInfo>()).ToList();

            /// <summary>Reads the model from its opened stores.</summary>
            public void Load() => dataModel.Initialize();

            /// <summary>Drops what the model holds (its store is closed, its sessions cleared).</summary>
            public void Clear() => dataModel.CloseDataModel();

            /// <summary>
            /// Whether what the model shows is kept in a file: a recording played back is, a live capture
            /// is not.
            /// </summary>
            public bool IsSaved => dataModel.IsPlayingRecording();

            public void UpdateSessionInfo(ISessionInfo session) => dataModel.UpdateSessionValues(session);

            /// <summary>The capture attributes of a file's feature manifest (null when none could be read).</summary>
            public IDictionary<string, string> GetCaptureAttributesFromFeatureManifest(string fileName) =>
                dataModel.GetFeatureManifest(fileName);
        }

        extension(IDataElement element)
        {
            /// <summary>The element's capture time.</summary>
            public DateTime Timestamp => element.MyTimestamp;
        }

        extension(ISessionInfo session)
        {
            public TimeSpan Duration => session.ItsDuration;

            public int SessionId => session.ItsKey;

            public string SessionName => session.ItsName;
        }
    }
}
