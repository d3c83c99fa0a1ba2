/*
 * Declares StreamDecoder with an empty public constructor.
 */
namespace App.Wifi
{
    internal sealed class StreamDecoder
    {
        public StreamDecoder()
        {
        }       
    }
}
