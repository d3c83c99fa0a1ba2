using System.Globalization;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Hidden-string holder of the waterfall controller: each lookup hands back an opaque key of its
    /// own (method name + index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class fw
    {
        internal static string crv(int index)
        {
            return "crv" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
