using System.Windows;

namespace RalnoVan.Monolith.Windows {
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

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            // Sign-in comes first: the authentication bootstrapper composes and shows its gate.
            new AuthenticationBootstrapper().Run();
        }
    }
}
