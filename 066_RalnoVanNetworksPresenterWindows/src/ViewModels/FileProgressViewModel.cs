using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The data context FileProgressView takes from MEF; the view binds no member of it.
    /// </summary>
    [Export]
    public class FileProgressViewModel : NotificationObject
    {
    }
}
