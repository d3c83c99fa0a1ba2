using System;

namespace RalnoVan.Controller
{
  /// <summary>
  /// The names the player's commands reset its play clock by (the time file playback measures the
  /// next step from): all of them are the clock Play and FastForward start.
  /// </summary>
  public partial class DataPlayer
  {
    internal DateTime? ItsLastUpdateTime
    {
      get { return this.ItsPlayStartTime; }
      set { this.ItsPlayStartTime = value; }
    }

    internal DateTime ItsStartTime
    {
      set { this.ItsPlayStartTime = value; }
    }

    internal DateTime ItsCurrentTime
    {
      set { this.ItsPlayStartTime = value; }
    }
  }
}
