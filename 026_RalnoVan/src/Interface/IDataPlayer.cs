/*
 * Defines a disposable data player driven by play, pause, fast-forward, rewind and seek calls.
 * These calls move a data window set by a head time and a span, and the player tracks the current
 * command and the last tick.
 */
using RalnoVan.Player;
using System;
using RalnoVan.Controller;
using Command = RalnoVan.Player.Command;

namespace RalnoVan.Interface
{
  public partial interface IDataPlayer : IDisposable
  {
    Command ItsCurrentCommand { get; set; }
    DateTime? ItsLastTick { get; set; }

    void FastForward();
    void Pause();
    void PauseImmediate();
    void PlayFile();
    void PlayToCurrent();
    void Rewind();
    void SetEndTime(DateTime endTime, bool filePlay);
    void Start();
    void Resume();
    void UpdateDataWindowTimes(DateTime headTime, TimeSpan span);
    void UpdateDataWindowTimesImmediate(DateTime headTime, TimeSpan span);
    void GoToAndPause(DateTime headTime, TimeSpan span);
    void RefreshDataWindow();
  }
}
