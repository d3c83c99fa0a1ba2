namespace RalnoVan.Capture.Backend
{
    /// <summary>
    /// The capture backend's table of embedded numbers. Its entries are hidden; a lookup hands back an opaque key of
    /// its own (the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class EmbeddedData
    {
        internal static int GetInt(int index)
        {
            return index;
        }
    }
}
