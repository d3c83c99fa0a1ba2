namespace RalnoVan.Inssider
{
    /// <summary>
    /// The Inssider assembly's table of embedded numbers. Its entries are hidden; a lookup hands back
    /// an opaque key of its own (the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class EmbeddedData
    {
        internal static int GetInt(int index)
        {
            return index;
        }

        internal static long GetLong(int index)
        {
            return index;
        }

        internal static float GetFloat(int index)
        {
            return index;
        }

        internal static double GetDouble(int index)
        {
            return index;
        }
    }
}
