using System;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.View;

namespace RalnoVan.Player
{
    /// <summary>
    /// Connects the playback controls to the player: the time-span buttons step the span of the
    /// window DataWindowProvider holds through fixed presets, and each command the player takes is
    /// shown on the buttons. The store hands it the playback controls view after construction.
    /// </summary>
    public class PlaybackController : IDisposable
    {
        private static readonly TimeSpan[] TimeSpanPresets =
        {
            TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(5),
            TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(20), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(45),
            TimeSpan.FromMinutes(60)
        };

        private readonly IEventAggregator _eventAggregator;
        private readonly IDataPlayer _dataPlayer;
        private readonly SubscriptionToken _increaseToken;
        private readonly SubscriptionToken _decreaseToken;
        private readonly SubscriptionToken _commandChangedToken;

        internal PlaybackUserControl _playbackUserControl;

        public PlaybackController(IEventAggregator eventAggregator, IDataPlayer dataPlayer)
        {
            _eventAggregator = eventAggregator;
            _dataPlayer = dataPlayer;
            _increaseToken = _eventAggregator.GetEvent<IncreaseTimeSpanEvent>().Subscribe(e => ChangeTimeSpan(IncreasedTimeSpan), true);
            _decreaseToken = _eventAggregator.GetEvent<DecreaseTimeSpanEvent>().Subscribe(e => ChangeTimeSpan(DecreasedTimeSpan), true);
            _commandChangedToken = _eventAggregator.GetEvent<CommandChangedEvent>().SubscribeOnUIThread(OnCommandChanged, true);
        }

        public void Dispose()
        {
            _eventAggregator.GetEvent<IncreaseTimeSpanEvent>().Unsubscribe(_increaseToken);
            _eventAggregator.GetEvent<DecreaseTimeSpanEvent>().Unsubscribe(_decreaseToken);
            _eventAggregator.GetEvent<CommandChangedEvent>().Unsubscribe(_commandChangedToken);
        }

        /// <summary>
        /// The next larger preset (30 s up to 60 min); a span equal to a preset moves past it. From
        /// 60 minutes on, the span is kept, cut to whole minutes.
        /// </summary>
        internal static TimeSpan IncreasedTimeSpan(TimeSpan span)
        {
            foreach (TimeSpan preset in TimeSpanPresets)
            {
                if (span < preset)
                {
                    return preset;
                }
            }

            return TimeSpan.FromMinutes((int)span.TotalMinutes);
        }

        /// <summary>
        /// The next smaller preset (60 min down to 30 s); a span equal to a preset moves below it,
        /// and 30 seconds is the floor.
        /// </summary>
        internal static TimeSpan DecreasedTimeSpan(TimeSpan span)
        {
            for (int i = TimeSpanPresets.Length - 1; i > 0; i--)
            {
                if (span > TimeSpanPresets[i])
                {
                    return TimeSpanPresets[i];
                }
            }

            return TimeSpanPresets[0];
        }

        /// <summary>
        /// The head time stays; only the span changes. Nothing happens before a window is set.
        /// </summary>
        private void ChangeTimeSpan(Func<TimeSpan, TimeSpan> step)
        {
            IDataWindow dataWindow = DataWindowProvider.ItsDataWindow;
            if (dataWindow == null)
            {
                return;
            }

            TimeSpan span = step(dataWindow.ItsTimeSpan);
            _dataPlayer.UpdateDataWindowTimesImmediate(dataWindow.ItsHeadTime, span);
            if (_playbackUserControl != null)
            {
                _playbackUserControl.SetTimespan(span);
            }
        }

        private void OnCommandChanged(CommandChangedEventArgs e)
        {
            if (_playbackUserControl != null)
            {
                _playbackUserControl.SetPlayerState(e.ItsPlayerState);
            }
        }
    }
}
