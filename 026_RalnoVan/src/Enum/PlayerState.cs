/*
 * Lists eleven playback states, numbered by declaration order from Play at zero.
 */
namespace RalnoVan.Enum
{
  public enum PlayerState
  {
    Play,
    PlayToCurrent,
    FastForward,
    Paused,
    Stopped,
    SettingTimeSpan,
    MovingHead,
    ResettingTail,
    Rewind,
    Resume,
    Refresh
  }
}
