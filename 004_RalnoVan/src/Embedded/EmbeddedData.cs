namespace Embedded
{
    /// <summary>
    /// The Settings assembly's table of embedded strings. Its entries are hidden; a lookup hands back
    /// an opaque key of its own (the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class EmbeddedData
    {
        internal static string GetString(int index)
        {
            return "EmbeddedData." + index;
        }
    }
}
