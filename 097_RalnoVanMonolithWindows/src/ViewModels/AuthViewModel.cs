using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.ViewModels;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    /// <summary>
    /// MEF export under this concrete type lets consumers import AuthViewModel directly.
    /// </summary>
    [Export]
    public class AuthViewModel : BaseAuthViewModel<User>
    {
    }
}
