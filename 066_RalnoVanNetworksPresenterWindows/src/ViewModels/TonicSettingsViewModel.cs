using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The sweep device's settings over the waterfall region; its view reads nothing of it in
    /// code.
    /// </summary>
    [Export]
    public class TonicSettingsViewModel : NotificationObject
    {
    }
}
