/*
 * A plain pair of two integer fields, First and Second.
 */
namespace Compression
{
    internal struct IntPair
    {
        public int First;
        public int Second;
    }
}
