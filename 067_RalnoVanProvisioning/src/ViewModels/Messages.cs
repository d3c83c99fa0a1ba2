using System.Globalization;

namespace RalnoVan.Provisioning.ViewModels
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class Messages
    {
        internal static string le(int index)
        {
            return "le" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
