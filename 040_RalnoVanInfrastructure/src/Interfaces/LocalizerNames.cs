namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// The older names the capture-program launchers (049 LaunchEyePaService, LaunchWiresharkService,
    /// LaunchOmnipeekService) and the alert service localize a text by.
    /// </summary>
    public static class LocalizerNames
    {
        extension(ILocalizer localizer)
        {
            public string GetString(string key)
            {
                return localizer.Localize(key);
            }

            public string GetMessage(string key)
            {
                return localizer.Localize(key);
            }

            /// <summary>
            /// The alert service's name (042 AlertService).
            /// </summary>
            public string Get(string key, string resourceDictionary)
            {
                return localizer.Localize(key, resourceDictionary);
            }
        }
    }
}
