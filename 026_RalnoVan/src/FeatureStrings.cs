namespace RalnoVan.Model
{
    /// <summary>
    /// Hidden-string holder for licence feature names: each member answers an opaque key of its own
    /// (its name).
    /// </summary>
    public static class FeatureStrings
    {
        public static string ItsEarlyAdopterString => nameof(ItsEarlyAdopterString);
    }
}
