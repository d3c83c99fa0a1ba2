using System.Net;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// The older names the profile menu's sign-out (049 UserProfileViewModel) uses for the proxy
    /// and settings services.
    /// </summary>
    public static class SettingsAndProxyNames
    {
        /// <summary>
        /// The setting the sign-in token is kept under beside the token repository.
        /// </summary>
        public const string TokenSettingsKey = "token";

        extension(IProxyConfigurationService proxyConfigurationService)
        {
            public IWebProxy ItsProxy => proxyConfigurationService.ConfigureProxy();
        }

        extension(IAppSettingsAccessor appSettingsAccessor)
        {
            public void SaveTokenInSettings(string token)
            {
                appSettingsAccessor.WriteDefaultSetting(TokenSettingsKey, token);
            }
        }
    }
}
