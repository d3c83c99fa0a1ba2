using System;
using System.Diagnostics;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using PlayerState = RalnoVan.Enum.PlayerState;
using ViewPlayerState = RalnoVan.View.PlayerState;
using CommandChangedEventArgs = RalnoVan.View.CommandChangedEventArgs;

namespace RalnoVan.Player
{
    /// <summary>
    /// Runs the current command on its own thread about every 400 ms, over the window
    /// DataWindowProvider holds. The public methods swap the command (the "Immediate" ones also run
    /// it at once); each swap is published as a CommandChangedEvent, and the playback buttons' requests
    /// (PlayerStateChangedEvent) are carried out.
    /// </summary>
    public class DataPlayer : IDataPlayer
    {
        private static readonly TimeSpan DefaultRewindTimeSpan = TimeSpan.FromSeconds(60);
        private const int TickMilliseconds = 400;

        private readonly IStickyEventAggregator _eventAggregator;
        private readonly object _commandChangeLock = new object();
        private readonly ManualResetEvent _executeChange = new ManualResetEvent(false);
        private readonly ManualResetEvent _terminate = new ManualResetEvent(false);
        private readonly SubscriptionToken _playerStateToken;
        private Thread _commandProcessingThread;
        private Command _currentCommand;
        private Command _resumeCommand;
        private PlayerState? _lastExecutedState;

        public DataPlayer(IStickyEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _playerStateToken = _eventAggregator.GetEvent<PlayerStateChangedEvent>().Subscribe(OnPlayerStateRequested, ThreadOption.PublisherThread, true);
        }

        /// <summary>
        /// Never null: before any command is set, a pause stands in.
        /// </summary>
        public Command ItsCurrentCommand
        {
            get { return _currentCommand ?? (_currentCommand = new PauseCommand(_eventAggregator)); }
            set
            {
                Command command = value ?? new PauseCommand(_eventAggregator);
                _currentCommand = command;
                if (command is PlayFileCommand || command is PlayToCurrentCommand)
                {
                    _resumeCommand = command;
                }

                PublishCommandChanged(command.ItsState);
            }
        }

        public DateTime? ItsLastTick { get; set; }

        /// <summary>
        /// Where file playback stops; null plays to the end of the recording.
        /// </summary>
        public DateTime? ItsEndTime { get; private set; }

        public DataPlayerStatus Status
        {
            get
            {
                PlayerState? executed = _lastExecutedState;
                return new DataPlayerStatus(IsRunning && executed.HasValue ? executed.Value : ItsCurrentCommand.ItsState);
            }
        }

        private bool IsRunning
        {
            get { return _commandProcessingThread != null && _commandProcessingThread.IsAlive; }
        }

        public void Start()
        {
            if (_commandProcessingThread != null)
            {
                return;
            }

            _commandProcessingThread = new Thread(Process) { IsBackground = true, Name = "DataPlayer" };
            _commandProcessingThread.Start();
        }

        public void Play()
        {
            PlayFile();
        }

        public void PlayFile()
        {
            if (ItsCurrentCommand is PlayFileCommand && ItsCurrentCommand.ItsState == PlayerState.Play)
            {
                return;
            }

            ItsLastTick = DateTime.Now;
            ItsCurrentCommand = new PlayFileCommand(this, _eventAggregator);
        }

        public void PlayToCurrent()
        {
            if (ItsCurrentCommand.ItsState == PlayerState.PlayToCurrent)
            {
                return;
            }

            ItsCurrentCommand = new PlayToCurrentCommand(_eventAggregator);
        }

        /// <summary>
        /// Doubles the speed while fast-forwarding; otherwise starts at twice the recorded speed.
        /// </summary>
        public void FastForward()
        {
            var playing = ItsCurrentCommand as PlayFileCommand;
            if (playing != null && playing.ItsState == PlayerState.FastForward)
            {
                playing.SpeedUp();
                PublishCommandChanged(playing.ItsState);
                return;
            }

            ItsLastTick = DateTime.Now;
            ItsCurrentCommand = new PlayFileCommand(this, _eventAggregator, null, 2);
        }

        public void Pause()
        {
            ItsCurrentCommand = new PauseCommand(_eventAggregator);
        }

        public void PauseImmediate()
        {
            Pause();
            _executeChange.Set();
        }

        public void Stop()
        {
            ItsCurrentCommand = new StopCommand(_eventAggregator);
            _executeChange.Set();
        }

        /// <summary>
        /// Plays on with the last playing command's kind (the file when nothing has played yet).
        /// </summary>
        public void Resume()
        {
            if (_resumeCommand is PlayToCurrentCommand)
            {
                PlayToCurrent();
            }
            else
            {
                var playing = _resumeCommand as PlayFileCommand;
                ItsLastTick = DateTime.Now;
                ItsCurrentCommand = new PlayFileCommand(this, _eventAggregator, null, playing == null ? 1 : playing.ItsSpeed);
            }
        }

        public void Rewind()
        {
            Command oldCommand = ItsCurrentCommand;
            ItsCurrentCommand = new RewindCommand(this, _eventAggregator, DefaultRewindTimeSpan, oldCommand);
        }

        public void SetEndTime(DateTime endTime, bool filePlay)
        {
            ItsEndTime = filePlay ? endTime : (DateTime?)null;
        }

        /// <summary>
        /// Moves the window to the head time and span on the next tick, then goes on with the command
        /// it had.
        /// </summary>
        public void UpdateDataWindowTimes(DateTime headTime, TimeSpan span)
        {
            Command oldCommand = ItsCurrentCommand;
            ItsCurrentCommand = CreateUpdateCommand(headTime, span, head => ItsCurrentCommand = oldCommand);
        }

        public void UpdateDataWindowTimesImmediate(DateTime headTime, TimeSpan span)
        {
            UpdateDataWindowTimes(headTime, span);
            _executeChange.Set();
        }

        public void GoToAndPause(DateTime headTime, TimeSpan span)
        {
            ItsCurrentCommand = CreateUpdateCommand(headTime, span, head => Pause());
            _executeChange.Set();
        }

        /// <summary>
        /// Moves the window to the time keeping its span; immediate runs it at once.
        /// </summary>
        public void SeekToTime(DateTime time, bool immediate)
        {
            if (immediate)
            {
                UpdateDataWindowTimesImmediate(time, default(TimeSpan));
            }
            else
            {
                UpdateDataWindowTimes(time, default(TimeSpan));
            }
        }

        /// <summary>
        /// Moves the window to the time with the span at once.
        /// </summary>
        public void SyncTo(DateTime time, TimeSpan span)
        {
            UpdateDataWindowTimesImmediate(time, span);
        }

        public void RefreshDataWindow()
        {
            IDataWindow dataWindow = DataWindowProvider.ItsDataWindow;
            if (dataWindow != null)
            {
                dataWindow.Refresh();
            }
        }

        public void Dispose()
        {
            _eventAggregator.GetEvent<PlayerStateChangedEvent>().Unsubscribe(_playerStateToken);
            if (_commandProcessingThread == null)
            {
                return;
            }

            _terminate.Set();
            if (!_commandProcessingThread.Join(1000))
            {
                _commandProcessingThread.Interrupt();
            }
        }

        private UpdateDataWindowTimesCommand CreateUpdateCommand(DateTime headTime, TimeSpan span, Action<DateTime> nextAction)
        {
            return new UpdateDataWindowTimesCommand(nextAction, _eventAggregator, headTime, span, this,
                DataWindowProvider.ItsDataWindow, DataWindowProvider.ItsWifiDataWindow);
        }

        private void OnPlayerStateRequested(CommandChangedEventArgs args)
        {
            switch (args.ItsPlayerState)
            {
                case ViewPlayerState.Playing:
                    PlayFile();
                    break;
                case ViewPlayerState.PlayToCurrent:
                    PlayToCurrent();
                    break;
                case ViewPlayerState.FastForward:
                    FastForward();
                    break;
                case ViewPlayerState.Paused:
                    PauseImmediate();
                    break;
                case ViewPlayerState.Rewinding:
                    Rewind();
                    break;
                case ViewPlayerState.Resume:
                    Resume();
                    break;
                case ViewPlayerState.Stopped:
                    Stop();
                    break;
            }
        }

        private void PublishCommandChanged(PlayerState state)
        {
            ViewPlayerState viewState;
            if (System.Enum.TryParse(state.ToString(), out viewState))
            {
                _eventAggregator.GetEvent<CommandChangedEvent>().Publish(new CommandChangedEventArgs(viewState));
            }
        }

        private void Process()
        {
            ThreadRegistry.Instance.AddThread();
            try
            {
                WaitHandle[] waitHandles = { _terminate, _executeChange };
                // Index 0 ends the loop; index 1 or the timeout runs the current command.
                while (WaitHandle.WaitAny(waitHandles, TickMilliseconds, false) != 0)
                {
                    // Reset before running, so a Set during the run makes one more early run.
                    _executeChange.Reset();
                    lock (_commandChangeLock)
                    {
                        Command command = ItsCurrentCommand;
                        try
                        {
                            command.Execute();
                        }
                        catch (Exception ex)
                        {
                            // A failing step is logged and the player goes on with the next tick.
                            Trace.TraceError("DataPlayer: {0} failed: {1}", command.GetType().Name, ex);
                        }

                        _lastExecutedState = command.ItsState;
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                ThreadRegistry.Instance.RemoveThread();
            }
        }
    }
}
