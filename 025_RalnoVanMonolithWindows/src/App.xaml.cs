using System.Windows;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows {
    using Settings = RalnoVan.Monolith.Windows.Properties.Settings;

    public partial class App : Application {
        private static Skin _skin;
        private bool _isShuttingDown;

        /// <summary>
        /// Only App itself can replace the skin; every other caller can only read the shared static
        /// value.
        /// </summary>
        public static Skin Skin {
            get { return _skin; }
            private set { _skin = value; }
        }

        /// <summary>
        /// The skin is the one the settings keep (darkModeFlag), set before App.xaml's skin dictionary loads its source.
        /// </summary>
        public App() {
            Skin = Settings.Default.darkModeFlag ? Skin.Dark : Skin.Light;
        }

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            // Sign-in comes first: the stored token gives the user (a guest when there is none). Only a signed-in, paid
            // user gets the product; everyone else gets the sign-in gate.
            var authService = new AuthenticationService<User>(new TonicTokenRepository(new RegistryIO()), new AuthServer(Settings.Default.ClientId, (string)null, Settings.Default.ApiBaseUrl));
            var user = authService.CurrentUser();
            if (user.IsAuthorizedForProduct(false)) {
                // The shared views place their paid parts by the subscription tier (UserSubscriptionTier), as InssiderPro's
                // start sets it: only a paid user gets here.
                UserSubscriptionTier.ItsTier = (int)RalnoVan.WiFiAnalytics.Models.SubscriptionTier.Paid;
                new ProBootstrapper(authService, user).Run();
            }
            else
                new AuthenticationBootstrapper(authService, user).Run();
        }
    }
}
