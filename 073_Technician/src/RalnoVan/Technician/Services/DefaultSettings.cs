namespace RalnoVan.Technician.Services
{
    /// <summary>
    /// Keys of the default settings the technician report reads.
    /// </summary>
    public static class DefaultSettings
    {
        public const string AppVersion = "AppVersion";
        public const string OperatingSystemVersion = "OperatingSystemVersion";
    }
}
