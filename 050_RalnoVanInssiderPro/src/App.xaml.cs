/*
 * Applies the saved skin at startup, then builds an authentication service from a registry-backed
 * token repository and an auth server, and reads the current user from it. It sets that user's
 * team and subscription tier on ProProductSelector. It then runs either the bootstrapper that
 * selector returns or, if it returns none, the sign-in bootstrapper. ChangeSkin swaps the static
 * Skin and refreshes the application's merged resource dictionaries.
 */
using RalnoVan.InssiderPro.Properties;
using RalnoVan.InssiderPro.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.InssiderPro.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Services;
using System;
using System.Management;
using System.Windows;
using System.Windows.Resources;

namespace RalnoVan.InssiderPro
{
    using Settings = RalnoVan.InssiderPro.Properties.Settings;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Stays false until SetSkin finishes, so the first skin change reloads only skin
        /// dictionaries and leaves the others alone.
        /// </summary>
        private bool isSkinInitialized;

        public static Skin Skin { get; private set; }

        public void ChangeSkin(Skin newSkin)
        {
            // Setting the same skin again returns before any dictionary is reloaded.
            if (newSkin == Skin)
            {
                return;
            }

            Skin = newSkin;

            foreach (var mergedDictionary in Resources.MergedDictionaries)
            {
                if (mergedDictionary is SkinResourceDictionary dictionary)
                {
                    dictionary.UpdateSource();
                }
                else if (this.isSkinInitialized)
                {
                    // Assigning Source its own value makes WPF load the dictionary again, so
                    // resources built on the old skin pick up the new one.
                    mergedDictionary.Source = mergedDictionary.Source;
                }
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            this.SetSkin();
            var tokenRepository = new InssiderProTokenRepository(new RegistryIO());
            AuthServer authServer = new AuthServer(Settings.Default.ClientId, this.GetInstallationId(), Settings.Default.ApiBaseUrl);
            var authService = new AuthenticationService<User>(tokenRepository, authServer);
            var user = authService.CurrentUser();

            // Team and tier are set before AuthorizedProduct is asked for a bootstrapper, since it
            // receives the same user.
            ProProductSelector.SelectInssiderTeam(user);
            ProProductSelector.SetSubscriptionTier(user);
            this.RunBootstrapper(authService, user);

            base.OnStartup(e);
        }

        private void RunBootstrapper(AuthenticationService<User> authService, User user)
        {
            // A null result means no product bootstrapper was given for this user, so the sign-in
            // window runs instead.
            var bootstrapper = ProProductSelector.AuthorizedProduct(authService, user, false);
            if (bootstrapper == null)
            {
                (new AuthenticationBootstrapper(authService, user)).Run();
            }
            else
            {
                bootstrapper.Run();
            }
        }

        private void SetSkin()
        {
            var darkModeFound = false;

            try
            {
                // Any exception while reading the setting is swallowed, and darkModeFound stays
                // false, so startup keeps the default skin.
                darkModeFound = new ProSettingsAccessor(new EventAggregator(), new ProAppInfo()).ReadDefaultSetting<bool>(SettingsKeys.DarkMode);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (darkModeFound)
                {
                    this.ChangeSkin(Skin.Dark);
                }

                // Set in finally so the flag is true whether or not the setting could be read.
                this.isSkinInitialized = true;
            }
        }
    }
}
