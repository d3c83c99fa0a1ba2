/*
 * Turns playback control events into analytics records. The constructor subscribes to player state
 * and time span events, and each is logged as a playControlAction entry tagged with whether the
 * active session is live. That flag is tracked from session map changes and stays false until the
 * first one arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.View;

namespace RalnoVan.Services
{
    [Export]
    public class PlaybackInteractionLogger
    {
        readonly IEventAggregator _eventAggregator;
        readonly IUnilyticsLogger _unilyticsLogger;
        bool _showingLiveData;

        [ImportingConstructor]
        public PlaybackInteractionLogger(IEventAggregator eventAggregator, IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;
            _unilyticsLogger = unilyticsLogger;
            SubscribeToEvents();
        }

        void SubscribeToEvents( )
        {
            _eventAggregator.GetEvent<PlayerStateChangedEvent>().Subscribe(LogPlayerStateChange);
            _eventAggregator.GetEvent<IncreaseTimeSpanEvent>().Subscribe(LogIncreasingTimeSpan);
            _eventAggregator.GetEvent<DecreaseTimeSpanEvent>().Subscribe(LogDecreasingTimeSpan);
            _eventAggregator.GetEvent<SessionMapChangedEvent>().Subscribe(HandleSessionMapChanged);
        }

        private void HandleSessionMapChanged(SessionStateContainer sessionMap)
        {
            _showingLiveData = sessionMap.ItsActiveSession != null && sessionMap.ItsActiveSession.ItsLiveFlag;
        }

        private void LogDecreasingTimeSpan(EventArgs e)
        {
            LogPlay("decreasingTimeSpan","decreaseTimeSpanEvent");
        }

        private void LogIncreasingTimeSpan(System.EventArgs e)
        {
            LogPlay("increasingTimeSpan","increaseTimeSpanEvent");
        }

        private void LogPlayerStateChange(CommandChangedEventArgs arg)
        {
            // The player state's enum name becomes the action name, which LogPlay lowercases. The
            // event's own source is passed through unchanged.
            LogPlay(arg.ItsPlayerState.ToString(), arg.ItsSource);
        }

        private void LogPlay(string actionName, string source)
        {
            // A null action name is sent as an empty string. The live flag is sent as the text of
            // a bool, "True" or "False".
            _unilyticsLogger.LogAsync("playControlAction", new Dictionary<string, string>
            {
                {"actionName", actionName != null ? actionName.ToLower( ) : string.Empty},
                {"source", source},
                {"showingLiveData", _showingLiveData.ToString()}
            });
        }
    }
}
