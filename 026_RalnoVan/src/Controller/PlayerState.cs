using RalnoVan.Model;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Controller
{
    /// <summary>
    /// whether its playing, paused or stopped
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        /// Members have implicit values, so inserting one renumbers every later member.
        /// </summary>
        Playing,
        FastForward,
        Paused,
        Stopped,
        SettingTimeSpan,
        MovingHead,
        ResettingTail,
        Rewinding
    }
}
