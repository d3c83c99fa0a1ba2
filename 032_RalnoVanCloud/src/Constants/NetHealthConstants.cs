namespace RalnoVan.Cloud.Constants
{
    public static class NetHealthConstants
    {
        /// <summary>
        /// Set when cached sessions could not be sent for want of a network or because of rate limiting.
        /// </summary>
        public const string NETHEALTH_SETTINGS_KEY_ITS_CACHE_SEND_CANCELED = "itsCacheSendCanceled";
    }
}
