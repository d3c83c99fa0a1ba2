using System.Globalization;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ResourceStringStore
    {
        internal static string GetString(int index)
        {
            return "GetString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
