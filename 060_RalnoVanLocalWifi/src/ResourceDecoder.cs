using System.Globalization;

namespace RalnoVan.Local.Wifi
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    public static class ResourceDecoder
    {
        public static string GetStringFromTable(int index)
        {
            return "GetStringFromTable" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
