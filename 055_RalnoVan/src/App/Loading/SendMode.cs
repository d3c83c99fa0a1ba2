/*
 * Two send modes, immediate or deferred, with values 1 and 2.
 */
namespace App.Loading
{
    internal enum SendMode
    {
        Immediate = 0x0001,

        Deferred = 0x0002
    }
}
