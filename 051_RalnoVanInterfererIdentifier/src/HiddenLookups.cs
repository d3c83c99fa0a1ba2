using System.Globalization;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ResourceArrays
    {
        internal static int GetIntValue(int index)
        {
            return index;
        }

        internal static float GetFloatValue(int index)
        {
            return index;
        }
    }

    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ResourceLookup
    {
        internal static string Lookup(int index)
        {
            return "Lookup" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
