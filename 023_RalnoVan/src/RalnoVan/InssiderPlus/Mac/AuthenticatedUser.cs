using RalnoVan.Provisioning.Models;

namespace RalnoVan.InssiderPlus.Mac
{
    /// <summary>
    /// The product chosen for a signed-in user: the program's bootstrapper, made for that user.
    /// </summary>
    internal class AuthenticatedUser : MacAppBootstrapper
    {
        public AuthenticatedUser(User user) : base(user)
        {
        }
    }
}
