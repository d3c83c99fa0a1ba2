using RalnoVan.License.Windows.ViewModels;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// The window's constructor and the view models the registration handler hands it for its
    /// deactivation and proxy settings.
    /// </summary>
    public partial class RegistrationWindow
    {
        public RegistrationWindow()
        {
            InitializeComponent();
        }

        public DeactivationWindowViewModel DeactivationWindowViewModel
        {
            get { return _deactivationWindowVM; }
            set { _deactivationWindowVM = value; }
        }

        public ProxySettingsWindowViewModel ProxySettingsWindowViewModel
        {
            get { return _proxySettingsWindowVM; }
            set { _proxySettingsWindowVM = value; }
        }
    }
}
