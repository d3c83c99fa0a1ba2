/*
 * Picks the registry hive an operation targets: machine-wide or current user.
 */
namespace RalnoVan.Infrastructure.Enums
{
    public enum RegistryType
    {
        LocalMachine,
        CurrentUser
    }
}
