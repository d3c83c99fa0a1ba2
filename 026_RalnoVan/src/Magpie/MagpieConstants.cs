namespace RalnoVan.Magpie
{
    /// <summary>
    /// Names the updater reads; each answers an opaque key of its own (its name).
    /// </summary>
    public static class MagpieConstants
    {
        /// <summary>
        /// The registry value under the local-machine prefix that may hold another update URL.
        /// </summary>
        public const string REGISTRY_URL_KEY = nameof(REGISTRY_URL_KEY);
    }
}
