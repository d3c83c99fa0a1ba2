using Microsoft.IdentityModel.JsonWebTokens;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Provisioning.Services
{
    /// <summary>
    /// Builds users of type T: a guest, or a user from a token that passed the offline check.
    /// </summary>
    public class UserFactory<T>
        where T : User, new()
    {
        [NotNull]
        public T Guest()
        {
            return new T();
        }

        /// <summary>
        /// A null token (one that failed the check) gives a guest.
        /// </summary>
        [NotNull]
        public T FromToken([CanBeNull] JsonWebToken token)
        {
            if (token == null)
                return Guest();

            var user = new T { ItsToken = token.EncodedToken };
            if (token.TryGetPayloadValue("email", out string email))
                user.ItsEmail = email;
            if (token.TryGetPayloadValue("name", out string name))
                user.ItsFullName = name;
            return user;
        }
    }
}
