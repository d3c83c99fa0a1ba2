using System.Globalization;

namespace RalnoVan.WiFi.Core
{
    /// <summary>
    /// Lookup table whose entries are hidden; each member hands back an opaque key of its own
    /// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ConstantDecoder
    {
        internal static int bxl(int index)
        {
            return index;
        }

        internal static long fpr(int index)
        {
            return index;
        }

        internal static double fpt(int index)
        {
            return index;
        }
    }
}
