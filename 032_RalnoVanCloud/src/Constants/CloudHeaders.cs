namespace RalnoVan.Cloud.Constants
{
    /// <summary>
    /// Names of the HTTP headers the cloud calls send.
    /// </summary>
    public static class CloudHeaders
    {
        public const string TeamId = "Team-Id";
        public const string Bssids = "Bssids";
        public const string Authorization = "Authorization";
        public const string BearerPrefix = "Bearer ";
    }
}
