/*
 * Lists chunk modes; Four equals 4, so the values skip 3.
 */
namespace App.Loading
{
    internal enum ChunkMode
    {
        Zero = 0x00000000,

        One = 0x00000001,

        Two = 0x00000002,

        Four = 0x00000004
    }
}
