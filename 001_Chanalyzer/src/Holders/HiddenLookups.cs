using System.Globalization;

namespace Chanalyzer
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class StringResources
    {
        internal static string LookupString(int index)
        {
            return "LookupString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class EmbeddedResources
    {
        internal static int GetInt32Value(int index)
        {
            return index;
        }

        internal static float GetSingleValue(int index)
        {
            return index;
        }
    }
}
