using System.Globalization;

namespace RalnoVan.License.Windows
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class StringResolver
    {
        internal static string LookupString(int index)
        {
            return "LookupString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
