using RalnoVan.Provisioning.Models;

namespace RalnoVan.Cloud
{
    /// <summary>
    /// Whether room snapshots may be taken: only for the signed-in user the program's start hands
    /// over (ProBootstrapper) whose subscription holds a snapshot entitlement
    /// (<see cref="User.IsLocationServiceEnabled"/>). Without such a user, none are.
    /// </summary>
    public static class SnapshotHelper
    {
        public static User ItsUser { get; set; }

        public static bool CanTakeSnapshot()
        {
            return ItsUser != null && ItsUser.IsLocationServiceEnabled;
        }
    }
}
