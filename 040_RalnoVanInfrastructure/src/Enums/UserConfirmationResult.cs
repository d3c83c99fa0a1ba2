/*
 * Three-way answer returned by the confirmation, close-handler and file-saver interfaces.
 */
namespace RalnoVan.Infrastructure.Enums
{
    public enum UserConfirmationResult
    {
        Yes,
        No,
        Cancel
    }
}
