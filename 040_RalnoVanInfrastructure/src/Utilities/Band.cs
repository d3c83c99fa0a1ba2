namespace RalnoVan.Infrastructure.Utilities
{
    /// <summary>
    /// A Wi-Fi band as <see cref="Channels"/> knows it, named by its key.
    /// </summary>
    public sealed class Band
    {
        public static readonly Band OfficialTwoPointFourGHz = new Band("2.4GHz");

        private Band(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
