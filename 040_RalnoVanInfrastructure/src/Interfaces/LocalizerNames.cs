namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// The older names the capture-program launchers (049 LaunchEyePaService, LaunchWiresharkService,
    /// LaunchOmnipeekService) localize a text of the default dictionary by.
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
        }
    }
}
