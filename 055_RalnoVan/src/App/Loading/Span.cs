/*
 * A plain pair of integer positions, Start and End, with no checks on them.
 */
namespace App.Loading
{
    using System.Numerics;

    internal struct Span
    {
        public int Start;

        public int End;
    }
}
