using System.Globalization;

namespace a
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class h
    {
        internal static string av(int index)
        {
            return "av" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
