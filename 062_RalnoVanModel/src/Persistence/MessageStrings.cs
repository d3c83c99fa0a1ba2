namespace RalnoVan.Model.Persistence
{
    /// <summary>
    /// The data store's message titles. Their texts are resources this code base does not hold; each
    /// lookup answers an opaque key of its own (its name).
    /// </summary>
    internal static class MessageStrings
    {
        internal static string InvalidDatabase => nameof(InvalidDatabase);
    }
}
