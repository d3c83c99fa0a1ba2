/*
 * Four states an OUI update can be in: unknown, updating, succeeded or failed.
 */
namespace RalnoVan.WiFiScanner.Windows.Enums
{
    public enum OuiUpdateStatusEnum
    {
        Unknown,
        Updating,
        Success,
        Failure
    }
}
