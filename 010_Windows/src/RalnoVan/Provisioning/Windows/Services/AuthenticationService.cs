using RalnoVan.Provisioning.Windows.Models;

namespace RalnoVan.Provisioning.Windows.Services
{
    /// <summary>
    /// Signs in users of type T, built through a factory and backed by a token store.
    /// </summary>
    public class AuthenticationService<T> where T : User, new()
    {
        private readonly ITokenRepository _tokenRepository;
        private readonly AuthServer _authServer;
        private readonly UserFactory<T> _userFactory;
    }
}
