using System.Globalization;

namespace a
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class c
    {
        internal static string ah(int index)
        {
            return "ah" + index.ToString(CultureInfo.InvariantCulture);
        }

        internal static string ag(int index)
        {
            return "ag" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
