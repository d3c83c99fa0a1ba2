using RalnoVan.Infrastructure.Models;
using RalnoVan.Interface;
using RalnoVan.Provisioning.Models;

namespace Chanalyzer
{
    /// <summary>
    /// The older names the main form reads the sign-in service and event payloads by. Each only reads
    /// what the service or payload holds; no decision is made here.
    /// </summary>
    internal static class MainFormOlderNames
    {
        extension(IChanalyzerAuthenticationService service)
        {
            public RalnoVan.LicenseModule.Models.License License => service.ItsLicense;

            public User User => service.ItsUser;

            public User CurrentUser => service.ItsUser;

            /// <summary>The signed-in user's token, null when nobody is signed in.</summary>
            public string AccessToken => string.IsNullOrEmpty(service.ItsUser?.ItsToken) ? null : service.ItsUser.ItsToken;
        }

        extension(User user)
        {
            /// <summary>Whether the user holds a sign-in token (the user's own authenticated flag).</summary>
            public bool IsValid => user.ItsAuthenticatedFlag;
        }

        extension<T>(SingleEventArgs<T> args)
        {
            public T Value => args.ItsValue;
        }
    }
}
