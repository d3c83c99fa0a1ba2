#pragma warning disable 1591

namespace RalnoVan.Monolith.Windows.Views {
    
    
    /// <summary>
    /// AuthWindow
    /// </summary>
    [global::System.ComponentModel.Composition.ExportAttribute(typeof(AuthWindow))]
    public partial class AuthWindow : System.Windows.Window, RalnoVan.Infrastructure.Windows.Interfaces.ICustomShell, global::System.Windows.Markup.IComponentConnector {

        private const string MAXIMIZE_GLYPH = "\uE922";

        private const string MINIMIZE_GLYPH = "\uE921";

        private bool _isPasswordShown;

        private bool _isLoggingIn;

        private bool _isProxyShown;

        internal System.Windows.Controls.Grid ContainerGrid;

        internal System.Windows.Controls.Image BackgroundImage;

        internal System.Windows.Controls.Border LogoContainer;

        internal System.Windows.Controls.TextBlock Welcome;

        internal System.Windows.Controls.TextBlock WelcomeTagline;

        internal System.Windows.Controls.Border FormContainer;

        internal System.Windows.Controls.DockPanel LoggingIn;

        internal System.Windows.Controls.TextBox EmailAddress;

        internal System.Windows.Controls.Label EmailValidatedLabel;

        internal System.Windows.Controls.PasswordBox PasswordHideBox;

        internal System.Windows.Controls.TextBox PasswordShowBox;

        internal System.Windows.Controls.Button ShowPasswordButton;

        internal System.Windows.Controls.TextBlock NetworkErrorMessage;

        internal System.Windows.Controls.TextBlock CredentialsErrorMessage;

        internal System.Windows.Controls.TextBlock NoSubscriptionErrorMessage;

        internal System.Windows.Controls.Button LoginButton;

        internal System.Windows.Controls.Button StartTrial;

        internal System.Windows.Controls.TextBlock LabelProxy;

        internal System.Windows.Controls.TextBox ProxyHttp;

        internal System.Windows.Controls.TextBox ProxyPort;

        internal System.Windows.Controls.TextBox ProxyUser;

        internal System.Windows.Controls.PasswordBox ProxyPassword;

        private bool _contentLoaded;

        public static readonly global::System.Windows.DependencyProperty ProxyPassProperty;

        public string ProxyPass { get => (string)GetValue(ProxyPassProperty); set => SetValue(ProxyPassProperty, value); }
    }
}

#pragma warning restore 1591
