namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// Texts of the interferer identifier tool whose wording is hidden; each member hands back an
    /// opaque key of its own (its name), so that nothing is decoded or guessed.
    /// </summary>
    internal static class ConstantsForInterfererIdentifierTool
    {
        internal const string SampleStartMhzArgOutOfRange = nameof(SampleStartMhzArgOutOfRange);

        internal const string SampleStopMhzArgOutOfRange = nameof(SampleStopMhzArgOutOfRange);
    }
}
