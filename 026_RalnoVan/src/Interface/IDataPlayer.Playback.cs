using System;
using RalnoVan.Player;

namespace RalnoVan.Interface
{
    /// <summary>
    /// The player's members the main form and the player starter call: play, stop, seek and what the
    /// player has last done.
    /// </summary>
    public partial interface IDataPlayer
    {
        DataPlayerStatus Status { get; }

        void Play();
        void Stop();
        void SeekToTime(DateTime time, bool immediate);
        void SyncTo(DateTime time, TimeSpan span);
    }
}
