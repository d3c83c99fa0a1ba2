using System.Globalization;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class StringTableLoader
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
    internal static class ResourceArrays
    {
        internal static int GetInt(int index)
        {
            return index;
        }
    }
}
