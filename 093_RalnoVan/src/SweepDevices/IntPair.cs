/*
 * Two public int fields in a value type copied on assignment.
 */
namespace SweepDevices
{
    internal struct IntPair
    {
        public int First;
        public int Second;
    }
}
