namespace RalnoVan.Cloud
{
    /// <summary>
    /// Names of the cloud services' analytics events; each value is the event's own name.
    /// </summary>
    public static class RalnoVanCloudProperties
    {
        public const string NewNetwork = nameof(NewNetwork);
    }
}
