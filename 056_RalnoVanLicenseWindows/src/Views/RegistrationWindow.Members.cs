using RalnoVan.License.Windows.ViewModels;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// The view models the registration handler hands the window for its deactivation and proxy settings windows,
    /// under the handler's names.
    /// </summary>
    public partial class RegistrationWindow
    {
        public DeactivationWindowViewModel DeactivationWindowViewModel
        {
            get { return DeactivationViewModel; }
            set { DeactivationViewModel = value; }
        }

        public ProxySettingsWindowViewModel ProxySettingsWindowViewModel
        {
            get { return ProxySettingsViewModel; }
            set { ProxySettingsViewModel = value; }
        }
    }
}
