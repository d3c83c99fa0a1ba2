/*
 * Runs whichever command is current on a background worker thread. Public methods such as Play,
 * Pause, Rewind and FastForward only swap the current command, which raises CommandChangedEvent.
 * The loop that Start launches executes that command about every 400 ms, or at once when an
 * Immediate method signals executeChange. Dispose interrupts the worker and falls back to Abort if
 * it has not exited within 500 ms.
 */
using System;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;

namespace RalnoVan.Controller
{
  public partial class DataPlayer : IDisposable
  {
    /// <summary>
    /// Order matters: WaitAny returns the lowest signalled index, so executeCommand (index 0, stop)
    /// wins over executeChange (index 1, run now).
    /// </summary>
    private readonly WaitHandle[] waitHandles;
    private readonly object commandChangeLock = new object();
    private readonly TimeSpan DefaultRewindTimeSpan = TimeSpan.FromSeconds(60);
    private readonly ManualResetEvent executeChange;
    private readonly ManualResetEvent executeCommand;
    private Thread commandProcessingThread;
    private Command itsCurrentCommand;
    private DateTime? itsPlayStartTime;
    private DataWindow dataWindow;

    public RegisteredEventHandler<CommandChangedEventArgs> CommandChangedEvent = 
      new RegisteredEventHandler<CommandChangedEventArgs>();
    
    private static Logger logger;

    public DataPlayer(DataWindow dataWindow)
    {
      this.ItsDataWindow = dataWindow;
      logger = new Logger(this);
      this.executeCommand = new ManualResetEvent(false);
      this.executeChange = new ManualResetEvent(false);

      this.waitHandles = new WaitHandle[] {this.executeCommand, this.executeChange};
    }

    public Command ItsCurrentCommand
    {
      // With no command set yet, each read returns a new PauseCommand that is never stored, so the
      // field stays null until a setter runs.
      get { return this.itsCurrentCommand ?? new PauseCommand(); }
      set
      {
        this.itsCurrentCommand = value;
        // Reads the new command's state to announce it, so the value must not be null; the event
        // fires even when the state is unchanged.
        this.CommandChangedEvent.Raise(this, new CommandChangedEventArgs(this.itsCurrentCommand.ItsState));
      }
    }

    private DataWindow ItsDataWindow
    {
      get { return this.dataWindow; }
      set { this.dataWindow = value; }
    }

    internal DateTime? ItsPlayStartTime
    {
      get { return this.itsPlayStartTime; }
      set { this.itsPlayStartTime = value; }
    }

    public void Dispose()
    {
      this.commandProcessingThread.Interrupt();
      // Interrupt makes the worker's blocking wait throw ThreadInterruptedException, which Process
      // catches to leave its loop; up to 500 ms is allowed before aborting.
      bool exited = this.commandProcessingThread.Join(500);

      if (exited) return;

      this.commandProcessingThread.Abort();
    }

    public void FastForward()
    {
      this.ItsPlayStartTime = DateTime.Now;
      // Repeated calls while fast-forwarding speed up the existing command instead of replacing
      // it; the start time resets either way.
      switch (this.ItsCurrentCommand.ItsState)
      {
        case PlayerState.FastForwarding:
          ((FastForwardCommand) this.ItsCurrentCommand).SpeedUp();
          break;
        default:
          this.ItsCurrentCommand = new FastForwardCommand();
          break;
      }
    }

    public void Pause()
    {
      this.ItsCurrentCommand = new PauseCommand();
    }

    public void PauseImmediate()
    {
      this.Pause();
      // Wakes the worker now instead of at the next 400 ms timeout.
      this.executeChange.Set();
    }

    public void Play()
    {
      // Already playing: nothing changes, and the earlier start time is kept.
      switch (this.ItsCurrentCommand.ItsState)
      {
        case PlayerState.Playing:
          break;
        default:
          this.ItsPlayStartTime = DateTime.Now;
          this.ItsCurrentCommand = new PlayFileCommand();
          break;
      }
    }

    public void PlayFile()
    {
      switch (this.ItsCurrentCommand.ItsState)
      {
        case PlayerState.Playing:
          break;
        default:
          this.ItsPlayStartTime = DateTime.Now;
          this.ItsCurrentCommand = new PlayFileCommand();
          break;
      }
    }

    public void PlayToCurrent()
    {
      switch (this.ItsCurrentCommand.ItsState)
      {
        case PlayerState.Playing:
          break;
        default:
          this.ItsPlayStartTime = DateTime.Now;
          this.ItsCurrentCommand = new PlayToCurrentCommand();
          break;
      }
    }

    public void Rewind()
    {
      Command oldCommand = this.ItsCurrentCommand;
      // The command that was current, possibly a fresh PauseCommand, is passed in along with the
      // 60-second span.
      this.ItsCurrentCommand = new RewindCommand(this.DefaultRewindTimeSpan, oldCommand);
    }

    public void Start()
    {
      if (this.commandProcessingThread != null)
        logger.Warn("There is a warning");
      this.commandProcessingThread = new Thread(this.Process);
      this.commandProcessingThread.Start();
    }

    public void UpdateDataWindowTimes(DateTime headTime, TimeSpan span)
    {
      Command oldCommand = this.ItsCurrentCommand;
      this.ItsCurrentCommand = new UpdateDataWindowTimesCommand(headTime, span, oldCommand);
    }

    public void UpdateDataWindowTimesImmediate(DateTime headTime, TimeSpan span)
    {
      this.UpdateDataWindowTimes(headTime, span);
      this.executeChange.Set();
    }

    private void Process()
    {
      try
      {
        ThreadRegistry.Instance.AddThread();

        // we're just interrupted and asked to close
        while (true)
          try
          {
            if (!this.WaitCommand())
              break;
          }
          catch (ThreadInterruptedException)
          {
            break;
          }
          catch (ThreadAbortException)
          {
            break;
          }
      }
      finally
      {
        ThreadRegistry.Instance.RemoveThread();
      }
    }

    #region dealing with commands

    /// <summary>
    /// Returns false only when executeCommand is signalled, which ends the loop in Process.
    /// </summary>
    private bool WaitCommand()
    {
      int it = WaitHandle.WaitAny(this.waitHandles, 400, false);
      switch (it)
      {
        case 0:
          //execute command is set
          //this means terminate

          return false;
        case 1:
        // A timeout means nothing was signalled within 400 ms, so the current command still runs
        // on a regular beat.
        case WaitHandle.WaitTimeout:
          //either execute change is set or a break between execution
          //in either case, execute the commands

          lock (this.commandChangeLock)
          {
            this.ItsCurrentCommand.Execute();
          }

          // executeChange is a manual-reset event, so without this reset WaitAny would return
          // index 1 at once on every pass and run the command back to back.
          this.executeChange.Reset();

          break;
      }

      return true;
    }

    #endregion
  }
}
