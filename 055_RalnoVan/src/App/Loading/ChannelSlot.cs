/*
 * Pairs a Channel with a payload of any type, stored as object.
 */
namespace App.Loading
{
    internal struct ChannelSlot
    {
        public Channel Channel;

        public object Payload;
    }
}
