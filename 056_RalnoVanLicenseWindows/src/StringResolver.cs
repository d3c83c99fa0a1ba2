using System.Globalization;

namespace RalnoVan.License.Windows
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: a URN of the method name + index, so that a string the code reads as an address parses as one;
    /// numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class StringResolver
    {
        internal static string LookupString(int index)
        {
            return "urn:LookupString" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
