using System.Globalization;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class StringResources
    {
        internal static string GetString(int index)
        {
            return "GetString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ConstantStore
    {
        internal static int IntAt(int index)
        {
            return index;
        }

        internal static float FloatAt(int index)
        {
            return index;
        }
    }
}
