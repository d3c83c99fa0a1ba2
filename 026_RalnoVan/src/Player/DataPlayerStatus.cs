using RalnoVan.Enum;

namespace RalnoVan.Player
{
    /// <summary>
    /// What the player has last done: the state of the last command its thread ran (before the
    /// thread starts, the state of its current command).
    /// </summary>
    public class DataPlayerStatus
    {
        public DataPlayerStatus(PlayerState state)
        {
            State = state;
        }

        public PlayerState State { get; private set; }
    }
}
