
namespace RalnoVan.Capture
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ArrayLoader
    {
        internal static int IntAt(int index)
        {
            return index;
        }

        internal static float FloatAt(int index)
        {
            return index;
        }

        internal static double DoubleAt(int index)
        {
            return index;
        }
    }
}
