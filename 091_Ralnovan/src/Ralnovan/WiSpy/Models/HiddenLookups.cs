using System.Globalization;

namespace RalnoVan.WiSpy.Models
{
    // Lookups whose entries are hidden; each hands back an opaque key of its own (method name +
    // index), so that nothing is decoded or guessed.
    internal static class du
    {
        internal static string hy(int index)
        {
            return "hy" + index.ToString(CultureInfo.InvariantCulture);
        }
    }

    internal static class hv
    {
        internal static string my(int index)
        {
            return "my" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
