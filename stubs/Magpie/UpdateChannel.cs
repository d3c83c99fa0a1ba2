// Stand-in for the Magpie client library (not served by any registry here): the update channel a user subscribes to.
namespace Magpie.Models
{
    /// <summary>
    /// Update channels by id; the id is what the updater is switched to. Stable is 1, as the
    /// project's own STABLE_CHANNEL_ID says.
    /// </summary>
    public enum UpdateChannel
    {
        Stable = 1
    }

    public static class UpdateChannelExtensions
    {
        /// <summary>The channel's id.</summary>
        public static int ToInt(this UpdateChannel channel)
        {
            return (int)channel;
        }
    }
}
