using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The site on-ramp panel (links into the snapshot sidebar); its view reads nothing of it in code.
    /// </summary>
    [Export]
    public class SiteOnRampartViewModel : NotificationObject
    {
    }
}
