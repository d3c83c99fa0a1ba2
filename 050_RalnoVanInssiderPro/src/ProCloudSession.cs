using System.ComponentModel.Composition.Hosting;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The cloud session of a run (032 SessionService), started by <see cref="ProBootstrapper"/> once the modules have
    /// composed the main screen: its cache in the program's folder, its site and room limits those of the user's snapshot
    /// entitlement (none without one). From then on it uploads the snapshots taken and the sessions cached by earlier runs, and looks
    /// up the sites of the networks heard.
    /// </summary>
    public static class ProCloudSession
    {
        [NotNull]
        public static ISessionService Start([NotNull] ExportProvider container, [NotNull] User user, [NotNull] string cacheFolderPath)
        {
            var entitlement = user.ItsSelectedTeam?.ItsSubscription?.ItsEntitlements?.ItsSnapShotEntitlement;
            var sessionService = container.GetExportedValue<ISessionService>();
            sessionService.Initialize(cacheFolderPath, entitlement?.ItsUnlimited ?? false, entitlement?.ItsMaxSite ?? 0, entitlement?.ItsMaxRoom ?? 0);
            return sessionService;
        }
    }
}
