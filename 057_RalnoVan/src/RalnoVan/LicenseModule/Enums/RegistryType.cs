/*
 * Selects the registry hive a read, write or delete targets; CurrentUser is the interface default.
 */
namespace RalnoVan.LicenseModule.Enums
{
    public enum RegistryType
    {
        LocalMachine,
        CurrentUser
    }
}
