namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Lookup whose entries are hidden (the device identifiers' vendor and product numbers); it hands
    /// back an opaque number of its own (the index), so that nothing is decoded or guessed.
    /// </summary>
    internal static class t
    {
        internal static int jp(int index)
        {
            return index;
        }
    }
}
