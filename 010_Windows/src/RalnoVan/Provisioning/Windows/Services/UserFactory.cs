using RalnoVan.Provisioning.Windows.Models;

namespace RalnoVan.Provisioning.Windows.Services
{
    /// <summary>
    /// Builds the users of type T that this version's sign-in service holds; no file of this version calls a member of
    /// it (067's UserFactory builds the users of RalnoVan.Provisioning.Models.User).
    /// </summary>
    public class UserFactory<T> where T : User, new()
    {
    }
}
