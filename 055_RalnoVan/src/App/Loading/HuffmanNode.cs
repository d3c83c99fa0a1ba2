/*
 * Binary decoding tree node; leaves carry a symbol, inner nodes branch per bit.
 */
namespace App.Loading
{
    internal sealed class HuffmanNode
    {
        internal bool isLeaf;
        internal ushort symbol;
        internal HuffmanNode left;
        internal HuffmanNode right;
    }
}
