using System;
using System.Collections.Generic;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The names the sweep window (TonicSweepDataWindowService) reads the recording's sessions, sweeps and time range
    /// by, over the members the Tonic model holds: its sessions are spectrum sweeps, one per band (it keeps no UX
    /// strength or quality sessions, so those read as none, and no selected sweep type, so that reads as spectrum).
    /// </summary>
    internal static class TonicSweepDataWindowNames
    {
        extension(IWsxDataModel dataModel)
        {
            public IEnumerable<ISessionInfo> Sessions => dataModel.GetAllSessions();

            /// <summary>
            /// The first band session the model holds (2.4, 5, then 6 GHz): the window keeps one spectrum list.
            /// </summary>
            public ISessionInfo CurrentSpectrumSession =>
                dataModel.ItsTwoFourGHzSessionInfo ?? dataModel.ItsFiveGHzSessionInfo ?? dataModel.ItsSixGHzSessionInfo;

            public ISessionInfo CurrentUxStrengthSession => null;

            public ISessionInfo CurrentUxQualitySession => null;

            /// <summary>
            /// The session's sweeps between the two times, in either order (the window's two callers pass them both
            /// ways).
            /// </summary>
            public IEnumerable<SweepDataElement> GetSessionElements(ISessionInfo session, DateTime first, DateTime second) =>
                dataModel.GetSweepDataForSession(session, first < second ? first : second, first < second ? second : first);

            public DateTime GetSessionEndTime(ISessionInfo session) => dataModel.GetSessionLastUpdateDateTime(session);
        }

        extension(ISessionInfo session)
        {
            public WifiSweepInstanceType WiFiSweepType() => WifiSweepInstanceType.SPECTRUM;

            public DateTime StartTime => (session as TonicSweepDeviceSessionInfo)?.ItsStartTime ?? DateTime.MinValue;
        }

        extension(SweepDataElement sweep)
        {
            public DateTime Date => sweep.ItsTimestamp;
        }

        extension(CaptureSelectorTimeRangeChangedEventArgs args)
        {
            public DateTime StartTime => args.ItsStartTime;
            public DateTime EndTime => args.ItsEndTime;
        }

        extension(ScanningStateModel scanningStateModel)
        {
            public WifiSweepInstanceType SelectedSweepType => WifiSweepInstanceType.SPECTRUM;
        }
    }
}
