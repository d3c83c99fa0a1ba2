using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalnoVan.SweepDeviceBase.Models;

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

            /// <summary>The store the model's sessions are kept in.</summary>
            public IDataStore SessionStore => dataModel.ItsDataStore;

            /// <summary>
            /// A load is over: the model reads its sessions again from the store and announces them, and
            /// when the active session is not one of them the first session the store holds becomes active.
            /// </summary>
            public void EndLoad()
            {
                dataModel.Initialize();
                ISessionInfo active = dataModel.ItsActiveSession;
                if (active == null || dataModel.GetAllISessionInfo().All(session => session.ItsKey != active.ItsKey))
                {
                    dataModel.SetActiveSession(dataModel.FindFirstValidSessionId());
                }
            }

            /// <summary>
            /// The model shows the session the devices recorded: the first of the given sessions becomes
            /// the active one (none given changes nothing).
            /// </summary>
            public void SetDevices(IEnumerable<ISessionInfo> deviceSessions)
            {
                ISessionInfo first = deviceSessions?.FirstOrDefault();
                if (first != null)
                {
                    dataModel.SetActiveSession(first.ItsKey);
                }
            }
        }

        extension(IDataStore store)
        {
            /// <summary>
            /// The store's connection, under the older name the save code reaches it by: the built store
            /// keeps its connection inside, so the store answers for it.
            /// </summary>
            public IDataStore Connection => store;

            /// <summary>
            /// Copies the store's current data file to <paramref name="filePath"/> (an existing file is
            /// replaced); false when the store has no file or the copy fails.
            /// </summary>
            public bool SaveAs(string filePath)
            {
                string source = store.ItsCurrentDataPath;
                if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(filePath) || !File.Exists(source))
                {
                    return false;
                }

                try
                {
                    if (!string.Equals(Path.GetFullPath(source), Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
                    {
                        File.Copy(source, filePath, true);
                    }

                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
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

            /// <summary>
            /// The devices the session was recorded by: a sweep device's session stands for its device
            /// (hardware, serial number, sweep settings), so it is its own one entry; a Wi-Fi session and
            /// the NULL session hold none.
            /// </summary>
            public IList<SweepDeviceSessionInfo> Devices =>
                session is SweepDeviceSessionInfo sweepSession && !ReferenceEquals(sweepSession, SweepDeviceSessionInfo.NULL)
                    ? new List<SweepDeviceSessionInfo> { sweepSession }
                    : new List<SweepDeviceSessionInfo>();

            /// <summary>Whether a sweep device recorded the session.</summary>
            public bool HasSweepDevices => session.Devices.Count > 0;
        }
    }
}
