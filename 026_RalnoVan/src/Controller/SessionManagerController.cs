/*
 * Keeps the list of recording sessions from the data model in step with a session manager view,
 * and switches the active session. Aggregator events drive it. The data model provider event
 * stores the model, and map or name changes re-read every session from that model, rebuild the
 * view's block list and select the active block. Clicks, deletes and renames on the view's blocks
 * come back through handlers hooked when the view is assigned, and lead to ChangeSession, a data
 * model deletion or a rename. Listeners learn of these through SessionChangedEvent and
 * SessionRenameEvent. Both the data model and the view must be set before a map change arrives,
 * since its handler uses both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.UnilyticsLogger.Implementation;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    public class SessionManagerController : IDisposable
    {
        #region public Propterties
        /// <summary>
        /// The cached map starts null and is filled by HandleSessionMapChanged; reading this count
        /// before that throws NullReferenceException.
        /// </summary>
        public int ItsSessionCount { get { return ItsSessionMap.Count; } }
        public SweepDeviceSessionInfo ItsSessionInfo { get { return this._ItsSessionInfo; } set { this._ItsSessionInfo = value; } }
        public SessionManagerView ItsSessionManagerView
        {
            get { return _ItsSessionManagerView; }
            set
            {
                // Assigning a view hooks its block click, delete and rename events to this
                // controller, and assigning null only clears the reference. UnsubscribeEvents
                // detaches these handlers from whichever view is held when it runs.
                _ItsSessionManagerView = value;
                if (_ItsSessionManagerView != null)
                {
                    _ItsSessionManagerView.SessionBlockClicked.ItsEvent += HandleSessionBlockClicked;
                    _ItsSessionManagerView.SessionBlockDelete.ItsEvent += HandleSessionBlockDelete;
                    _ItsSessionManagerView.SessionBlockRename.ItsEvent += HandleSessionBlockRename;
                }
            }
        }
        /// <summary>
        /// event raised when the active session changes
        /// </summary>
        public RegisteredEventHandler<EventArgs> SessionChangedEvent = new();
        /// <summary>
        /// event holds EventHandler<SingleEventArgs<SweepDeviceSessionInfo>>() -> so SweepDeviceSessionInfo is in teh args
        /// </summary>
        public RegisteredEventHandler<SingleEventArgs<SweepDeviceSessionInfo>> SessionRenameEvent = new();
        #endregion

        #region Protected Properties
        /// <summary>
        /// Cached copy of the sessions from the data model. Lookups by key, the view list and the
        /// fallback after a deletion all read this cache rather than the model.
        /// </summary>
        protected List<ISessionInfo> ItsSessionMap { get { return this._ItsSessionMap; } set { this._ItsSessionMap = value; } }
        #endregion

        #region privates
        /// <summary>
        /// Supplied by DataModelProviderEvent, not by the constructor; the map-change and delete
        /// handlers dereference it.
        /// </summary>
        IDataModel _ItsDataModel;
        SweepDeviceSessionInfo _ItsSessionInfo;
        List<ISessionInfo> _ItsSessionMap;
        readonly IEventAggregator _ItsEventAggregator;
        readonly IUnilyticsLogger _ItsUnilyticsLogger;
        SessionManagerView _ItsSessionManagerView;
        #endregion
        #region end of class section

        public SessionManagerController(IEventAggregator eventAggregator, IUnilyticsLogger unilyticsLogger)
        {
            _ItsEventAggregator = eventAggregator;
            _ItsUnilyticsLogger = unilyticsLogger;

            // Subscribing here means aggregator events can arrive as soon as the controller
            // exists, before any view is assigned.
            SubscribeEvents();
        }
        public void Dispose()
        {
            // Aggregator subscriptions are always removed. View handlers are removed when a view
            // was set.
            UnsubscribeEvents();
            if (this._ItsSessionManagerView != null)
            {
                // The controller disposes the view it holds, so the view is treated as owned by
                // it.
                this._ItsSessionManagerView.Dispose();
            }
        }

        /// <summary>
        /// all the sessionsession map changed, session name changed, data model provider, color scheme
        /// </summary>
        private void SubscribeEvents()
        {
            _ItsEventAggregator.GetEvent<SessionMapChangedEvent>().Subscribe(HandleSessionMapChanged);
            // Name changes reuse the map handler, so a rename also re-reads all sessions and
            // rebuilds the whole view list.
            _ItsEventAggregator.GetEvent<SessionNameChangedEvent>().Subscribe(HandleSessionMapChanged);
            _ItsEventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(HandleDataModelProvider);
            _ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(HandleColorSchemeChange);
        }

        private void HandleDataModelProvider(DataModelProviderEventArgs a)
        {
            // Replaces the model reference only; the cached session map is not refreshed until the
            // next map or name change.
            _ItsDataModel = a.ItsDataModel;
        }

        private void UnsubscribeEvents()
        {
            if (_ItsSessionManagerView != null)
            {
                _ItsSessionManagerView.SessionBlockClicked.ItsEvent -= HandleSessionBlockClicked;
                _ItsSessionManagerView.SessionBlockDelete.ItsEvent -= HandleSessionBlockDelete;
                _ItsSessionManagerView.SessionBlockRename.ItsEvent -= HandleSessionBlockRename;
            }

            _ItsEventAggregator.GetEvent<SessionMapChangedEvent>().Unsubscribe(HandleSessionMapChanged);
            _ItsEventAggregator.GetEvent<SessionNameChangedEvent>().Unsubscribe(HandleSessionMapChanged);
            _ItsEventAggregator.GetEvent<DataModelProviderEvent>().Unsubscribe(HandleDataModelProvider);
            _ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(HandleColorSchemeChange);
        }

        private void HandleColorSchemeChange(EventArgs a)
        {
            // Forwards to the view; with no view assigned, this throws NullReferenceException.
            ItsSessionManagerView.ResetColorScheme();
        }

        /// <summary>
        /// change session by it's sessioninfo
        /// </summary>
        /// <param name="sessionInfo"></param>
        public void ChangeSession(ISessionInfo sessionInfo)
        {
            // A null target is rejected before any state changes, so SessionChangedEvent is not
            // raised.
            if (sessionInfo == null)
            {
                throw new ArgumentNullException(Strings.ErrorText.ItsSessionInfoNull);
            }
            // A switch from a live session to a recorded one is logged through the analytics
            // logger, and the log call is not awaited.
            if (ChangedSessionIsntLive(sessionInfo))
            {
                _ItsUnilyticsLogger.LogAsync(Strings.ErrorText.ItsArgumentExceptionDatastore, null, null);
            }
            else
            {
                Task.Delay(250);
            }
            // The cast throws InvalidCastException for any ISessionInfo that is not a
            // SweepDeviceSessionInfo, and it does so before the event is raised.
            ItsSessionInfo = (SweepDeviceSessionInfo)sessionInfo;
            this.SessionChangedEvent.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// True only when the target is recorded and a current session exists and is live. Example:
        /// a live current and a recorded target give true; a live target gives false whatever the
        /// current session is; no current session gives false.
        /// </summary>
        private bool ChangedSessionIsntLive(ISessionInfo sessionInfo)
        {
            if (sessionInfo.ItsLiveFlag)
            {
                return false;
            }
            if (ItsSessionInfo == null)
            {
                return false;
            }
            return ItsSessionInfo.ItsLiveFlag;
        }

        #region session view data -> only called from BuildSessionsViewList
        /// <summary>
        /// Appends one view row for the session with the given key, but only when liveFlag equals
        /// that session's live flag; an unknown key adds nothing. BuildSessionsViewList relies on
        /// this filter to split live and recorded sessions into two passes.
        /// </summary>
        private void HandleAddSessionView(int sessionId, bool liveFlag, bool deleteFlag, List<SessionViewData> sessionsList)
        {
            SweepDeviceSessionInfo viewSession = this.ItsSessionMap.ToList().Find(a => a.ItsKey == sessionId) as SweepDeviceSessionInfo;
            if (viewSession == null)
            {
                return;
            }

            // XOR is true when the flags differ. Example: liveFlag false with a live session skips
            // it, so the second pass never repeats live rows.
            if (liveFlag ^ viewSession.ItsLiveFlag)
            {
                return;
            }

            // The row's time span starts with the lowercased start time and a separator. The end
            // part is appended below: an ellipsis for live data, the computed end time otherwise.
            SessionViewData sv = new()
            {
                ItsSessionId = sessionId,
                ItsIsDeletable = deleteFlag,
                ItsSessionName = viewSession.ItsName,
                ItsDeviceName = viewSession.ItsDeviceName,
                ItsFrequencyRange = viewSession.ItsFrequencyRange,
                ItsIsLiveDataFlag = viewSession.ItsLiveFlag,
                ItsTimeSpan = viewSession.ItsStartTime.ToShortTimeString().ToLower() + (" - "), //Time is not neccessarily from today
            };

            if (sv.ItsIsLiveDataFlag)
            {
                sv.ItsTimeSpan += "...";
                sv.ItsDuration = Strings.TextDisplay.ItsDefaultNoDuration;
                sv.ItsDataPoints = "";
            }
            else
            {
                // Shows the two largest units starting from the first nonzero one. Example: 1 day
                // 3 hours 20 minutes gives "1 days and 3 hours"; 0 hours 4 minutes 9 seconds gives
                // "4 minutes and 9 seconds".
                if (viewSession.ItsDuration.Days > 0)
                {
                    sv.ItsDuration = viewSession.ItsDuration.Days + " days and " + viewSession.ItsDuration.Hours + " hours";
                }
                else if (viewSession.ItsDuration.Hours > 0)
                {
                    sv.ItsDuration = viewSession.ItsDuration.Hours + " hours and " + viewSession.ItsDuration.Minutes + " minutes";
                }
                else if (viewSession.ItsDuration.Minutes > 0)
                {
                    sv.ItsDuration = viewSession.ItsDuration.Minutes + " minutes and " + viewSession.ItsDuration.Seconds + " seconds";
                }
                else if (viewSession.ItsDuration.Seconds >= 0)
                {
                    sv.ItsDuration = viewSession.ItsDuration.Seconds + " seconds";
                }
                else
                {
                    // Reached only when no larger component is positive and the Seconds component
                    // is negative. The session's stored duration is overwritten with zero, so the
                    // end time below equals the start time.
                    viewSession.ItsDuration = TimeSpan.Zero;
                    sv.ItsDuration = TimeSpan.Zero.ToString() + Strings.WarningText.ItsSessionInFuture;
                }

                // End time is start plus duration. Example: a start of 14:15:00 with a 90-second
                // duration gives an end short time of 14:16.
                sv.ItsTimeSpan += viewSession.ItsStartTime.Add(viewSession.ItsDuration).ToShortTimeString().ToLower();
                sv.ItsDataPoints = viewSession.ItsSweepCount + " sweeps";  //Currently this is getting count of sweeps, not data points in memory
            }

            sessionsList.Add(sv);
        }
        #endregion
        #region session deletion
        private void HandleActiveSessionDeleted(ISessionInfo deletedSession)
        {
            // Only deleting the data model's active session triggers a switch; deleting any other
            // session leaves the selection as is. This throws when no data model has been
            // provided.
            if (!this._ItsDataModel.ItsActiveSession.Equals(deletedSession))
            {
                return;
            }

            // switch to the first remaining session
            foreach (ISessionInfo session in this.ItsSessionMap.Where(a => !a.Equals(deletedSession)))
            {
                // The first session that is not the deleted one wins, in map order. If the map
                // holds only the deleted session, no switch happens.
                ChangeSession(session);
                return;
            }
        }
        #endregion
        #region session map -> rebuild the sessions view
        private void HandleSessionMapChanged(SessionStateContainer sc)
        {
            // Re-reads all sessions from the model each time. An empty result keeps the previous
            // cache, so the view is rebuilt from the old sessions rather than cleared.
            List<ISessionInfo> infoList = _ItsDataModel.GetAllISessionInfo().ToList();
            if (infoList.Count > 0)
            {
                this.ItsSessionMap = infoList;
            }
            this.ItsSessionManagerView.UpdateSessionsView(BuildSessionsViewList());
            this.ItsSessionManagerView.SetSelectedBlock(sc.ItsActiveSession);
            // The 'as' cast leaves ItsSessionInfo null when the active session is missing or of
            // another type, and ChangedSessionIsntLive then returns false.
            this.ItsSessionInfo = sc.ItsActiveSession as SweepDeviceSessionInfo;
        }

        private List<SessionViewData> BuildSessionsViewList()
        {
            List<SessionViewData> l = new();
            if (this.ItsSessionMap != null)
            {
                foreach (ISessionInfo session in this.ItsSessionMap)
                {
                    if (!session.ItsLiveFlag)
                    {
                        continue;
                    }

                    // First pass adds live sessions, never deletable, at the top of the list.
                    HandleAddSessionView(session.ItsKey, true, false, l);
                }

                // Deletion is offered only when more than one session exists, so the last
                // remaining session shows no delete option. The second pass walks every session,
                // but HandleAddSessionView drops live ones, leaving recorded sessions after the
                // live rows.
                bool canDelete = this.ItsSessionMap.Count() > 1;
                foreach (ISessionInfo session in this.ItsSessionMap)
                {
                    HandleAddSessionView(session.ItsKey, false, canDelete, l);
                }
            }

            return l;
        }
        #endregion
        private void HandleSessionBlockClicked(object sender, EventArgs e)
        {
            SessionManagerBlock s = (SessionManagerBlock)sender;
            // Clicking the already selected block does nothing, so SessionChangedEvent is not
            // raised again.
            if (s.Selected)
            {
                return;
            }

            // Find returns null for an id not in the cached map, and ChangeSession then throws
            // ArgumentNullException.
            ChangeSession(this.ItsSessionMap.Find(c => c.ItsKey == s.ItsSessionId));
        }

        /// <summary>
        /// Rename the ItsSessionInfo
        /// </summary>
        private void HandleSessionBlockRename(object sender, SingleEventArgs<KeyValuePair<long, string>> e)
        {
            // The view's long key is compared with each session's key. No match leaves null and
            // the rename is dropped; a match of another ISessionInfo type makes the cast throw.
            SweepDeviceSessionInfo session = (SweepDeviceSessionInfo)this.ItsSessionMap.ToList().FirstOrDefault(a => a.ItsKey == e.ItsValue.Key);
            if (session == null)
            {
                return;
            }

            // The name is set on the cached session object and announced through
            // SessionRenameEvent; this handler does not rebuild the view list itself.
            session.ItsSessionName = e.ItsValue.Value;
            this.SessionRenameEvent.Raise(this, new SingleEventArgs<SweepDeviceSessionInfo>(session));
        }

        private void HandleSessionBlockDelete(object sender, EventArgs e)
        {
            SessionManagerBlock s = (SessionManagerBlock)sender;
            ISessionInfo session = this.ItsSessionMap.Find(c => c.ItsKey == s.ItsSessionId);
            if (session != null)
            {
                // The switch runs before DeleteSession, so the check compares against the data
                // model's active session as it was before the deletion.
                HandleActiveSessionDeleted(session);
            }
            // DeleteSession is called even when no cached session matched, in which case it
            // receives null.
            _ItsDataModel.DeleteSession(session);
            // Sets a static flag on SaveStateManager after the deletion call returns.
            SaveStateManager.ItsSessionDeletedFlag = true;
        }
    }
    #endregion
}
