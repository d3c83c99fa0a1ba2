/*
 * Keeps at most one session per band, using band codes 4, 7 and 8 both to store and to look up.
 * CreateNewSession puts a session into the slot matching its ItsChannelBand and traces it.
 * LookUpSession reads that slot back. DestroyLogger drops the SweepDataAvailableEvent subscription
 * if one is held, then closes the data model's database.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(ISweepLoggerService))]
    public partial class SweepLogger : ISweepLoggerService
    {
        private const int TWO_POINT_FOUR = 1;
        private const int FIVE = 2;
        private const int SIX = 3;
        private const string TWO_POINT_FOUR_STRING = "Full 2.4 GHz Band";
        private const string FIVE_STRING = "Full 5 GHz Band";
        private const string SIX_STRING = "Full 6 GHz Band";

        /// <summary>
        /// DestroyLogger unsubscribes with this token and then nulls it, so a second call skips the
        /// unsubscribe.
        /// </summary>
        private SubscriptionToken _sweepStorageSubscription;
        private readonly IEventAggregator itsEventService;
        private readonly IWsxDataModel itsWsxDataModel;
        /// <summary>
        /// One slot per band; each stays null until CreateNewSession receives a session with that
        /// band, and a later session for the same band simply overwrites the reference.
        /// </summary>
        private ISessionInfo _twoPointFourSession;
        private ISessionInfo _fiveSession;
        private ISessionInfo _sixSession;
        private object _syncObject;

        /// <summary>
        /// Maps a band code to its slot: 4 gives the 2.4 slot, 7 the five slot and 8 the six slot.
        /// Any other code, for example 5, returns null, as does a known band whose session was
        /// never created.
        /// </summary>
        private ISessionInfo LookUpSession(uint sessionBand)
        {
            switch (sessionBand)
            {
                case 4:
                    return _twoPointFourSession;
                case 7:
                    return _fiveSession;
                case 8:
                    return _sixSession;
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// A band other than 4, 7 or 8 is only traced, so the session is not kept and later lookups
        /// for it return null. A null newSession throws when ItsChannelBand is read.
        /// </summary>
        private void CreateNewSession(ISessionInfo newSession)
        {
            switch (newSession.ItsChannelBand)
            {
                case 4:
                    Trace.TraceInformation(string.Format(Strings.SweepLogger_CreateNewSession_SessionInfo_, newSession.ItsId));
                    _twoPointFourSession = newSession;
                    break;
                case 7:
                    Trace.TraceInformation(string.Format(Strings.SweepLogger_CreateNewSession_SessionInfo_, newSession.ItsId));
                    _fiveSession = newSession;
                    break;
                case 8:
                    Trace.TraceInformation(string.Format(Strings.SweepLogger_CreateNewSession_SessionInfo_, newSession.ItsId));
                    _sixSession = newSession;
                    break;
                default:
                    Trace.TraceInformation(string.Format(Strings.SweepLogger_LookUpSession_Band__0__Not_found, newSession.ItsChannelBand));
                    break;
            }
        }

        /// <summary>
        /// The null check lets this run when no subscription exists. CloseDatabase, however, is
        /// called on every invocation, including repeat calls.
        /// </summary>
        public void DestroyLogger()
        {
            if (_sweepStorageSubscription != null)
            {
                itsEventService.GetEvent<SweepDataAvailableEvent>().Unsubscribe(_sweepStorageSubscription);
                _sweepStorageSubscription = null;
            }
            itsWsxDataModel.CloseDatabase();
        }
    }
}
